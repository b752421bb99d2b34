/*
 * Runs the bonus popup. Opening the award grants 10 to 30 random coins, and an ad button can pay
 * the same amount again. While the award view is hidden, the reward boxes pulse in repeating scale
 * loops.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NewResult : MonoBehaviour
{
    public GameObject st;
    int coin;
    public Text coinText;
    public Transform[] boxs;
    int pulseStarted;
    public void ButtonOclick()
    {
        transform.Find("award/adButton").GetComponent<Button>().enabled = true;
        // Integer Random.Range excludes 31, so the award is 10 to 30 coins.
        coin = UnityEngine.Random.Range(10, 31);
        Game.userData.coins += coin;
        Game.SaveUserData();
        UI.winPanel.totalCoins.text = Game.userData.coins.ToString();
        st.SetActive(true);
        this.coinText.text = "X" + coin.ToString();
        AudioManager.PlaySound("award");
    }
    public void Update()
    {
        if(transform.Find("award").gameObject.activeSelf)
        {
            // Rotates 0.4 degrees per frame, so the spin speed follows the frame rate.
            transform.Find("award/jiangli").Rotate(Vector3.forward, -0.4f);
        }
        else
        {
            // pulseStarted stays 1 once set, so the pulse loops begin only once per component.
            if (pulseStarted == 0)
            {
                for (int i = 0; i < boxs.Length; i++)
                {
                    SetSuofang(i);
                }
                pulseStarted = 1;
            }
        }
     
      
       
    }
    public void AdButtonOnClick()
    {
        // Pays coin a second time and shows the doubled amount, so 17 becomes X34; disabling the
        // button blocks another payout.
        Game.userData.coins += coin;
        Game.SaveUserData();
        UI.winPanel.totalCoins.text = Game.userData.coins.ToString();
        this.coinText.text = "X" + (2 * coin).ToString();
        transform.Find("award/adButton").GetComponent<Button>().enabled = false;
    }
  public  void SetSuofang(int i)
    {
        boxs[i].DOScale( new Vector2(1.1f, 1.1f), 1.5f);
        // Grows for 1.5 seconds and shrinks for 1.5, then repeats only while the award view is
        // hidden; ignoreTimeScale keeps the loop running when the time scale is zero.
        DOVirtual.DelayedCall(1.5f, delegate
        {
            boxs[i].DOScale(Vector3.one, 1.5f);
            DOVirtual.DelayedCall(1.5f, delegate
            {
                if(transform.Find("award").gameObject.activeSelf)
                {

                }
                else
                {
                    SetSuofang(i);
                }
               
            }, ignoreTimeScale: true);
        }, ignoreTimeScale: true);
    }
    public void Close()
    {
        // The click sound plays at once; the popup and st hide 0.6 real seconds later.
        DOVirtual.DelayedCall( 0.6f , delegate 
        {
            this.gameObject.SetActive(false);
            st.SetActive(false);
        }, ignoreTimeScale: true);
       
        AudioManager.PlaySound("click");
    }
}
