/*
 * Shows one city button's star progress. When clicked, it passes its type and title to
 * ClassifyPanel and opens stage selection. ShowStar counts stars only from stage table rows whose
 * Genre equals type.
 */
using UnityEngine;
using UnityEngine.UI;
public class ClassifySmall : MonoBehaviour
{
    public Text starText;
    public int type;
    public Text stageTypeText;
    public int unlock;
    public Text locktotalstar;
    private Text title;

    private int hasStar;
    private int totalStar;

    // Use this for initialization
    void Start()
    {
        ShowStar();
        // title is set only here, so the click handler relies on Start having already run.
        title = transform.Find("title").GetComponent<Text>();

        transform.GetComponent<Button>().onClick.AddListener(ButtonTypeLock_Click);
    }

    public void ShowStar()
    {
        StageRow[] rows = TableManager.StageTable.GetRows();
        if (rows.Length == 0)
        {
            return;
        }
        hasStar = 0;
        totalStar = 0;
        // Each matching stage can give 3 stars. For example, four stages earning 2, 3, 0 and 1
        // stars show 6/12. An empty table returns early and leaves the text unchanged.
        for (int i = 0; i < rows.Length; i++)
        {
            if (rows[i].Genre == type)
            {
                hasStar += Game.userData.StageStar(rows[i].Id);
                totalStar += 3;
            }
        }

        starText.text = hasStar + "/" + totalStar;


    }

    /// <summary>
    /// 进入关卡
    /// </summary>
    public void ButtonTypeLock_Click()
    {

        // These values are set on classifyPanel before ShowPanel runs.
        UI.classifyPanel.type = type;
        UI.classifyPanel.typeText = title.text;
        stageTypeText.text = title.text;
        UI.classifyPanel.ShowPanel();
        AudioManager.PlaySound("click", false, true);
    }
}
