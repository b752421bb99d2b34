/*
 * Lists up to ten past duels. Show refreshes the coin and cup totals and treats the prefab itself
 * as the first row, cloning more rows as needed. It binds rows to history entries in order and
 * widens the container per row. Clicking a row enters history replay with that row's BattleData
 * and loads its stage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HistoryPanel : Panel
{
    public HistoryBox prefab;
    public RectTransform container;
    public Text cointext;
    public Text cuptext;
    public List<HistoryBox> boxList = new List<HistoryBox> ();

    public void ButtonBack_Click()
    {
        UI.HideAllPanel();
        UI.duelPanel.Show();
    }

    public void HistoryBox_Click (HistoryBox sender)
    {
        // Mode and battleData are set before LoadStage so the loaded stage sees them.
        Game.mode = GameMode.HistoryPlayer;
        Game.battleData = sender.Data;
        Game.LoadStage (sender.Data.stageId);

        UI.HideAllPanel ();
    }

    public override void Show ()
    {
        base.Show ();
        cointext.text = Game.userData.coins.ToString();
        cuptext.text = Game.duelData.cups.ToString();

        if (boxList.Count == 0)
        {
            // The prefab instance in the scene serves as row 0 rather than being cloned.
            boxList.Add (prefab);
        }

        List<BattleData> dataList = Game.duelData.historyList;
        if (dataList.Count == 0)
        {
            for (int i = 0; i < boxList.Count; i++)
            {
                boxList [i].gameObject.SetActive (false);
            }

            return;
        }

        // Rows are only ever added, up to 10; with 14 entries and one existing row, 9 clones make
        // 10 rows.
        for (int i = boxList.Count; i < dataList.Count && i < 10; i++)
        {
            HistoryBox box = Instantiate (prefab, container);
            box.transform.localScale = Vector3.one;
            boxList.Add (box);
        }

        for (int i = 0; i < boxList.Count; i++)
        {
            HistoryBox box = boxList [i];
            box.gameObject.SetActive (true);
            box.SetData (dataList [i]);
            box.onClick = HistoryBox_Click;
        }

        // Width grows 1103 units per row, so 3 rows give 3309 by 891.
        container.sizeDelta = new Vector2 (1103 * boxList.Count, 891);
    }
}
