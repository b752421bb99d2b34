/*
 * Main duel screen. It shows the player's name, grade, cups and coins, plus a row of duel bikes to
 * pick or buy. LoadBikes builds one DuelBikeBox per bike row of type duel and reuses the prefab as
 * the first tile. Clicking an owned bike selects it and saves its id to Game.duelData; clicking a
 * locked one opens a purchase dialog whose OK spends coins, adds the bike and selects it. Show
 * recomputes the grade from cups before LoadData reads it, and ButtonStart_Click starts a battle
 * and hands off to the matching panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class DuelPanel : Panel
{

    public Text textPlayer;
    public Image imageGrade;
    public Text textGrade;
    public Text textCup;
    public Text textCoin;

    public Text textSpeed;
    public Text textAccelerate;
    public Text textMass;
    public Image imageBike;
    public Text textBike;
    public RectTransform bikeContrainer;
    public DuelBikeBox prefab;

    public GameObject objectDialog;
    public Text textDialogContent;
    /// <summary>
    /// 当前选中的车
    /// </summary>
    private DuelBikeBox selectedBox;
    /// <summary>
    /// 待解锁的车
    /// </summary>
    private DuelBikeBox willUnlockBox;
    /// <summary>
    /// Holds every tile, including the prefab itself. It is used to clear all highlights before one
    /// tile is selected.
    /// </summary>
    private List<DuelBikeBox> boxList = new List<DuelBikeBox>();


    // Use this for initialization
    void Start()
    {
        LoadBikes();
    }

    private void LoadData()
    {
        var data = Game.duelData;
        textPlayer.text = data.player;
        var gradeinfo = TableManager.GradeTable.GetRow(data.grade);
        imageGrade.sprite = Resources.Load<Sprite>(string.Format("Grade/{0}", gradeinfo.Icon));
        textGrade.text = gradeinfo.Name;
        textCup.text = data.cups.ToString();
        textCoin.text = Game.userData.coins.ToString();
        UI.historyPanel.cointext.text = Game.userData.coins.ToString();
        if (data.bikeId == 0)
        {
            // A bike id of 0 falls back to bike 1 before the table lookup.
            data.bikeId = 1;
        }
        var bike = TableManager.BikeTable.GetRow(data.bikeId);
        imageBike.sprite = Resources.Load<Sprite>("Icon/" + bike.Icon);
        textBike.text = bike.Name;
        textSpeed.text = bike.MaxSpeed.ToString();
        textAccelerate.text = bike.AccSpeed.ToString();
        textMass.text = bike.Mass.ToString();
        var r = imageBike.sprite.rect;
        // Height is fixed at 400 and width keeps the sprite's aspect ratio, so a 300x150 sprite is
        // shown at 800x400.
        imageBike.rectTransform.sizeDelta = new Vector2(400 * r.width / r.height, 400);
    }

    /// <summary>
    /// 加载所有可用车
    /// </summary>
    private void LoadBikes()
    {
        var rows = TableManager.BikeTable.GetRows();
        List<BikeRow> datas = new List<BikeRow>();
        foreach (var row in rows)
        {
            if (row.BType == "duel")
            {
                datas.Add(row);
            }
        }
        // When there are no duel bikes, boxList and the container are left untouched.
        if (datas.Count == 0)
        {
            return;
        }

        boxList.Clear();
        // The prefab object is itself the first tile, so only datas.Count - 1 copies are created.
        prefab.Data = datas[0];
        prefab.IsSelected = false;
        prefab.onClick = DuelBikeBox_Click;
        boxList.Add(prefab);
        for (int i = 1, len = datas.Count; i < len; i++)
        {
            var box = Instantiate(prefab, bikeContrainer);
            box.transform.localScale = Vector3.one;
            box.onClick = DuelBikeBox_Click;
            box.Data = datas[i];
            box.IsSelected = false;
            boxList.Add(box);
        }

        // Each tile takes 533 units of width, so five bikes give a container of 2665 x 219.
        bikeContrainer.sizeDelta = new Vector2(533 * boxList.Count, 219);
    }

    /// <summary>
    /// 选择车行为
    /// </summary>
    /// <param name="sender"></param>
    private void DuelBikeBox_Click(DuelBikeBox sender)
    {
        if (sender.IsLocked)
        {
            // A locked bike opens the dialog only when the user's coins cover its price. The
            // dialog keeps the box in willUnlockBox for DialogOK_Click.
            if (Game.userData.coins < sender.Data.Coins)
            {
                UI.messagePanel.Show("金币不足，可通过完成关卡获取");
            }
            else
            {
                willUnlockBox = sender;
                objectDialog.SetActive(true);
                textDialogContent.text = string.Format("花费{0}金币解锁【{1}】", willUnlockBox.Data.Coins, willUnlockBox.Data.Name);
            }
        }
        else
        {
            for (int i = 0; i < boxList.Count; i++)
            {
                boxList[i].IsSelected = false;
            }
            selectedBox = sender;
            selectedBox.IsSelected = true;
            SetBikeInfo(sender);
        }
    }

    private void SetBikeInfo(DuelBikeBox sender)
    {
        textBike.text = sender.Data.Name;
        textSpeed.text = sender.Data.MaxSpeed.ToString();
        textAccelerate.text = sender.Data.AccSpeed.ToString();
        textMass.text = sender.Data.Mass.ToString();
        imageBike.sprite = sender.imageIcon.sprite;
        var r = imageBike.sprite.rect;
        imageBike.rectTransform.sizeDelta = new Vector2(400 * r.width / r.height, 400);
        // Saving the id here makes the choice persist as Game.duelData.bikeId.
        Game.duelData.bikeId = sender.Data.Id;
        Game.SaveDuelData();
    }

    public void ButtonBack_Click()
    {
        UI.HideAllPanel();
        UI.homePanel.Show();
    }

    public void ButtonPlayer_Click()
    {
        UI.renamePanel.Show();
    }

    public void ButtonGrade_Click()
    {
        UI.HideAllPanel();
        UI.gradePanel.Show();
    }

    public void ButtonHistory_Click()
    {
        UI.HideAllPanel();
        UI.historyPanel.Show();
    }

    public void ButtonStart_Click()
    {
        // If no tile was clicked this session, the saved duelData.bikeId is used.
        if (selectedBox == null)
        {
            Game.StartBattle(Game.duelData.bikeId);
        }
        else
        {
            Game.StartBattle(selectedBox.Data.Id);
        }
        UI.HideAllPanel();
        UI.matchingPanel.Show();
        // The matching panel is given Game.battleData only after StartBattle has been called.
        UI.matchingPanel.SetData(Game.battleData);
    }

    public void ButtonStore_Click()
    {
        UI.HideAllPanel();
        UI.duelStorePanel.Show();
    }

    /// <summary>
    /// Reached only after DuelBikeBox_Click has opened the dialog and set willUnlockBox. It spends
    /// the coins, records the bike and saves, then selects the new bike the same way a click on an
    /// owned bike would.
    /// </summary>
    public void DialogOK_Click()
    {
        objectDialog.SetActive(false);
        Game.userData.coins -= willUnlockBox.Data.Coins;
        Game.userData.AddBike(willUnlockBox.Data.Id);
        Game.SaveUserData();
        textCoin.text = Game.userData.coins.ToString();
        willUnlockBox.IsLocked = false;
        for (int i = 0; i < boxList.Count; i++)
        {
            boxList[i].IsSelected = false;
        }
        selectedBox = willUnlockBox;
        selectedBox.IsSelected = true;
        selectedBox.textDescription.enabled = false;
        SetBikeInfo(selectedBox);
        willUnlockBox = null;
    }

    public void DialogCancel_Click()
    {
        objectDialog.SetActive(false);
        willUnlockBox = null;
    }

    public override void Show()
    {
        base.Show();
        objectDialog.SetActive(false);
        GradeRow[] rows = TableManager.GradeTable.GetRows();
        // grade counts the grade rows whose Cups threshold is met. For example, thresholds 0, 100
        // and 300 with 150 cups give grade 2, which LoadData then looks up in GradeTable.
        Game.duelData.grade = 0;
        for (int i = 0; i < rows.Length; i++)
        {
            if (Game.duelData.cups >= rows[i].Cups)
            {
                Game.duelData.grade++;
            }
        }
        LoadData();
    }
}
