/*
 * Coin store screen listing GoodsTable rows as GoodsBox tiles. Start builds the tiles, reusing the
 * prefab as the first one. A click logs the item name and starts an SDK payment with the row's Id,
 * and Show refreshes the coin count.
 */
using UnityEngine;
using UnityEngine.UI;

public class DuelStorePanel : Panel
{

    public GoodsBox prefab;
    public Transform container;
    public Text textCoin;


	// Use this for initialization
	void Start () {
        LoadData();
	}

    public void ButtonBack_Click()
    {
        UI.HideAllPanel();
        UI.homePanel.Show();
    }

    //引用给控件
    public void GoodsBox_Click(GoodsBox sender)
    {
        Debug.LogFormat("购买了{0}", sender.Data.Name);

        SDK.instance.Payment(sender.Data.Id);
    }

    public void LoadData()
    {
        var rows = TableManager.GoodsTable.GetRows();
        if (rows.Length == 0)
        {
            // An empty table returns early and leaves the prefab unfilled.
            return;
        }
        prefab.Data = rows[0];
        prefab.onClick = GoodsBox_Click;
        // Each further row gets its own copy, with its scale reset to one.
        for (int i = 1, len = rows.Length; i < len; i++)
        {
            var box = Instantiate(prefab, container);
            box.Data = rows[i];
            box.onClick = GoodsBox_Click;
            box.transform.localScale = Vector3.one;
        }
    }

    public override void Show()
    {
        base.Show();
        textCoin.text = Game.userData.coins.ToString();
    }
}
