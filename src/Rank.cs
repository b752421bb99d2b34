/*
 * The win screen's leaderboard. The first Item under the win panel is the row template and its
 * parent holds the rows. InitItem fills count rows ordered by time: count - 1 other racers around
 * the player's time and the player's own row; CleanItem removes every row but the template.
 */
using System.Collections.Generic;
using UnityEngine;

public class Rank
{
    Item Template
    {
        get { return UI.winPanel.GetComponentInChildren<Item>(true); }
    }

    // the look of a row that is not the player's, as the template had it before any row was filled
    static Color rowColor;
    static Sprite rowSprite;
    static bool rowLookKept;

    public void InitItem(int count, float timer)
    {
        Item template = Template;
        if (!rowLookKept)
        {
            rowLookKept = true;
            rowColor = template.bikeText.color;
            rowSprite = template.GetComponent<UnityEngine.UI.Image>().sprite;
        }
        StoreRow[] storeRows = TableManager.StoreTable.GetRows();
        List<float> times = new List<float>();
        for (int i = 0; i < count - 1; i++)
        {
            times.Add(Random.Range(timer * 0.5f, timer * 1.5f));
        }
        times.Add(timer);
        times.Sort();
        bool playerShown = false;
        for (int i = 0; i < count; i++)
        {
            Item item = i == 0 ? template : Object.Instantiate(template, template.transform.parent);
            item.Rank = i + 1;
            item.Timer = times[i];
            if (!playerShown && times[i] == timer)
            {
                playerShown = true;
                item.BikeName = TableManager.StoreTable.GetRow(Game.userData.bikeId).Icon;
                item.Change = Game.userData.username;
            }
            else
            {
                item.BikeName = storeRows[Random.Range(0, storeRows.Length)].Icon;
                item.bikeText.color = rowColor;
                item.GetComponent<UnityEngine.UI.Image>().sprite = rowSprite;
            }
        }
    }

    public void CleanItem()
    {
        Item template = Template;
        foreach (Item item in template.transform.parent.GetComponentsInChildren<Item>(true))
        {
            if (item != template)
            {
                Object.Destroy(item.gameObject);
            }
        }
    }
}
