/*
 * Fills one leaderboard row. Setting Rank picks a medal sprite or a number. BikeName loads the
 * bike icon and a random racer name built from two name tables. Timer shows the time, and Change
 * turns the row into the player's own.
 */
using UnityEngine;
using UnityEngine.UI;


public class Item : MonoBehaviour
{
    public Image ranking;
    public Text rankingText;
    public Image bike;
    public Text bikeText;
    public Text time;
    string change;
    int rank;
    string bikeName;
    float timer;
    public int Rank
    {
        get { return rank; }
        set
        {
            rank = value;
            // Ranks 1 to 3 show a medal sprite from ranking/1 to ranking/3 and hide the number
            // text; any other rank, including 0 or negatives, shows the number instead.
            switch (rank)
            {
                case 1:
                    ranking.gameObject.SetActive(true);
                    rankingText.gameObject.SetActive(false);
                    ranking.sprite = Resources.Load("ranking/1", typeof(Sprite)) as Sprite;
                    break;
                case 2:
                    ranking.gameObject.SetActive(true);
                    rankingText.gameObject.SetActive(false);
                    ranking.sprite = Resources.Load("ranking/2", typeof(Sprite)) as Sprite;
                    break;
                case 3:
                    ranking.gameObject.SetActive(true);
                    rankingText.gameObject.SetActive(false);
                    ranking.sprite = Resources.Load("ranking/3", typeof(Sprite)) as Sprite;
                    break;
                default:
                    ranking.gameObject.SetActive(false);
                    rankingText.gameObject.SetActive(true);
                    rankingText.text = rank.ToString();
                    break;
            }
        }
    }

    public string BikeName
    {
        get { return bikeName; }

        set
        {
            bikeName = value;
            bike.sprite = Resources.Load("Icon/" + bikeName, typeof(Sprite)) as Sprite;
            UserNameARow[] namearow = TableManager.UserNameATable.GetRows();
            UserNameBRow[] namebrow = TableManager.UserNameBTable.GetRows();

            // Integer Random.Range excludes the upper bound, so with 20 rows the index runs from 0
            // to 19 and any row can be picked.
            int rand = UnityEngine.Random.Range(0, namearow.Length);
            int rand1 = UnityEngine.Random.Range(0, namebrow.Length);
            // A name that matches the player's username is drawn again once; the second draw is
            // not checked.
            if (namearow[rand].nameA + namebrow[rand1].nameB != Game.userData.username)
            {
                bikeText.text = namearow[rand].nameA + namebrow[rand1].nameB;
            }
            else
            {
                rand = UnityEngine.Random.Range(0, namearow.Length);
                rand1 = UnityEngine.Random.Range(0, namebrow.Length);
                bikeText.text = namearow[rand].nameA + namebrow[rand1].nameB;
            }
        }
    }
    public float Timer
    {
        get { return timer; }

        set
        {
            timer = value;
            // Shows two decimals; for example, 7.5 shows as 7.50.
            time.text = timer.ToString("0.00");

        }
    }
    public string Change
    {
        get
        {
            return change;
        }
        set
        {
            change = value;
            // Any assigned value marks the row as the player's own: the row gets a different
            // background and shows the username in red in place of the random name.
            this.transform.GetComponent<Image>().sprite = Resources.Load("ranking/排行底自己", typeof(Sprite)) as Sprite;
            bikeText.text = Game.userData.username;
            bikeText.color = Color.red;
        }
    }
}
