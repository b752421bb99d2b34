/*
 * Shows the stage grid for the genre chosen on the classify panel. LoadData places the matching
 * table rows into StagePage cells in table order, moving to a new page under contentTFM as each
 * fills, and Start routes every cell's click, inactive cells included, to StageCell_Click. Show
 * refreshes the star totals and each cell's stars and lock from user data, and a click loads an
 * unlocked stage into the game panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StagePage : MonoBehaviour
{
  public StageCell[] cells;
}


public class StagePanel : Panel
{
  public StagePage page;
  public RectTransform contentTFM;
  public Text textStar;
  public Text star;//整体关卡的星星数量

  private int hasStar;//已经获得的星星数量
  private int totalStar;//总星星数量

  // Use this for initialization
  void Start()
  {
    StageCell[] cells = GetComponentsInChildren<StageCell>(true);
    for (int i = 0, length = cells.Length; i < length; i++)
    {
      cells[i].onclick = StageCell_Click;
    }
  }

  public void ButtonBack_Click()
  {
    UI.HideAllPanel();
    UI.classifyPanel.Show();
    AudioManager.PlaySound("click");
	}

	//星星的总和
	public void ShowStar()
	{
		StageCell[] cells = GetComponentsInChildren<StageCell>(true);

		hasStar = 0;
		totalStar = 0;
		for (int i = 0;i < cells.Length;i++)
		{
			// Counts stars over every cell, inactive ones too, since the search includes inactive
			// children.
			hasStar += Game.userData.StageStar(cells[i].StageId);
			totalStar += 3;
		}
		star.text = hasStar.ToString();
    }

    public void StageCell_Click(StageCell sender)
    {
        if (sender.IsLocked)
        {
            // A locked cell only shows a message and loads nothing.
            UI.messagePanel.Show("通过上一关后解锁");
            return;
        }
        Game.LoadStage(sender.StageId);
        UI.HideAllPanel();
        UI.gamePanel.HideContent();
        UI.gamePanel.Show();
        AudioManager.PlaySound("click");
    }

    public override void Show()
    {
        base.Show();
   
		ShowStar();

        textStar.text = Game.userData.TotalStar.ToString();

        UserData userdata = Game.userData;
        StageCell[] cells = GetComponentsInChildren<StageCell>(true);
        for (int i = 0, length = cells.Length; i < length; i++)
        {
            cells[i].Star = Game.userData.StageStar(cells[i].StageId);
            cells[i].IsLocked = userdata.IsStageLocked(cells[i].StageId);
        }
    }

    public void LoadData()//关卡的先后顺序
    {
        StageRow[] stageRows = TableManager.StageTable.GetRows();
        // With no rows, the pages are left untouched.
        if (stageRows.Length == 0) return;

        UserData userdata = Game.userData;
        StageCell[] pageCells = page.cells;
        int stageIndex = 0;
        int pageIndex = 0;
        for (int i = 0; i < stageRows.Length; i++)//获取关卡列表
        {

            if (stageRows[i].Genre == UI.classifyPanel.type)
            {

                // stageIndex counts the cells used on the current page; with 10 cells per page, 23
                // matching stages fill two pages and 3 cells of a third.
                if (stageIndex == pageCells.Length)
                {
                    // a page left from an earlier city is filled again rather than kept beside a new one
                    pageIndex++;
                    StagePage newPage = pageIndex < contentTFM.childCount
                        ? contentTFM.GetChild(pageIndex).GetComponent<StagePage>()
                        : Instantiate<StagePage>(page, contentTFM);
                    newPage.transform.localScale = Vector3.one;
                    pageCells = newPage.cells;
                    stageIndex = 0;
                }

                StageRow row = stageRows[i];
                StageCell cell = pageCells[stageIndex];

                int star = userdata.StageStar(row.Id);
                cell.StageId = row.Id;
                cell.Star = star;
                cell.IsLocked = userdata.IsStageLocked(row.Id);


                stageIndex++;
            }
        }

        // Hides the unused cells of the last page filled: 7 cells in the example above, or every
        // cell of the first page if no stage matched.
        for (; stageIndex < pageCells.Length; stageIndex++)
        {
            pageCells[stageIndex].gameObject.SetActive(false);
        }

        ScrollView s = GetComponentInChildren<ScrollView>(true);
        // Paging is switched on only when contentTFM holds more than one page.
        if (contentTFM.childCount > 1)
        {
            s.enabled = true;
            s.Init();
        }
        else
        {
            s.enabled = false;
        }
    }
}
