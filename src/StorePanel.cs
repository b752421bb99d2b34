/*
 * Runs the bike shop screen. LoadData builds one card per store row by cloning a template card
 * into the scrolling content. Each frame, Update casts a ray from originCamera to find the current
 * card and stores its id in bikeid. The left and right buttons and ShowCar slide the content by
 * whole grid cells. Show sets id to record where the shop was opened from, so the back button can
 * return there.
 */
using UnityEngine;
using UnityEngine.UI;


public class StorePanel : Panel
{
    public Text textStar;
    public Text totalCoins;
    public RectTransform contentTFM;
    public BikeBox bikeBox;
    public GameObject btnBack;
    public Transform originCamera;
    [HideInInspector]
    public int id;
    public int bikeid;
    int ad;
    float length;
    void Update()
    {
        // The ray reaches 100 units. The hit card is matched to its store row by id; that id
        // becomes bikeid, and the row is re-applied to the card's Data on every frame the hit
        // continues.
        Ray ray = new Ray(originCamera.position, originCamera.forward);
        Debug.DrawLine(ray.origin, originCamera.forward, Color.red);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 100))
        {
            if (hit.collider != null)
            {
                StoreRow[] storeRows = TableManager.StoreTable.GetRows();
                for (int i = 0; i < storeRows.Length; i++)
                {
                    if (hit.transform.GetComponent<BikeBox>().bikeid == storeRows[i].Id)
                    {
                        this.bikeid = storeRows[i].Id;
                        hit.transform.GetComponent<BikeBox>().Data = storeRows[i];
                    }
                }
            }
        }
        // SDK.isAdd is cleared after 30 coins are credited, so each raised flag pays out once.
        if (SDK.isAdd == true)
        {
            Game.userData.coins += 30;
            Game.SaveUserData();
            UI.storePanel.totalCoins.text = Game.userData.coins.ToString();
            SDK.isAdd = false;
        }
     }
    public void ButtonBack_Click()
    {
        // id 0 means the shop was opened from home, and stageId*2 means the win screen opened it;
        // any other value is a stage to reload. For example, stageId 5 gives 10, which returns to
        // the stage panel.
        if (this.id == 0)
        {
            UI.HideAllPanel();
            UI.homePanel.Show();
        }

        else if (this.id == Game.userData.stageId * 2)
        {
            UI.HideAllPanel();
            UI.stagePanel.Show();
        }
        else
        {
            UI.HideAllPanel();
            Game.LoadStage(0);
            UI.gamePanel.HideContent();
            UI.gamePanel.Show();
            Game.LoadStage(this.id);
        }
        AudioManager.PlaySound("click");
    }

    public void ButtonStage_Click()
    {
        UI.HideAllPanel();
        UI.classifyPanel.Show();
        AudioManager.PlaySound("click");
    }
    public void ButtonLeftClick()
    {
        // Each step is one cell width plus spacing. With a cell width of 400, spacing of 20 and
        // bikeid 4, the content moves to x -840; a bikeid of 1 or less clamps to 0.
        length = (bikeid - 2) * (contentTFM.GetComponent<GridLayoutGroup>().cellSize.x + contentTFM.GetComponent<GridLayoutGroup>().spacing.x);
        if (bikeid <= 1)
        {
            length = 0;
        }
        ad = 0;
        contentTFM.localPosition = new Vector3(-length, 0, 0);
        AudioManager.PlaySound("click");
    }
    public void ButtonRightClick()
    {
        length = (bikeid) * (contentTFM.GetComponent<GridLayoutGroup>().cellSize.x + contentTFM.GetComponent<GridLayoutGroup>().spacing.x);
        ad = 0;
        // A bikeid of 9 or more clamps the offset to nine steps, so with 420 per step the content
        // stops at -3780.
        if (bikeid >= 9)
        {
            length = 9 * (contentTFM.GetComponent<GridLayoutGroup>().cellSize.x + contentTFM.GetComponent<GridLayoutGroup>().spacing.x);
        }
        contentTFM.localPosition = new Vector3(-length, 0, 0);
        AudioManager.PlaySound("click");
    }
    public void ShowCar(int carid)
    {
        length = (carid) * (contentTFM.GetComponent<GridLayoutGroup>().cellSize.x + contentTFM.GetComponent<GridLayoutGroup>().spacing.x);
        contentTFM.localPosition = new Vector3(-length, 0, 0);
    }
    public void Show(int stageid)
    {
        totalCoins.text = Game.userData.coins.ToString();
        gameObject.SetActive(true);
        this.id = stageid;
        this.textStar.text = Game.userData.TotalStar.ToString();
    }

    public void LoadData()
    {
        this.textStar.text = Game.userData.TotalStar.ToString();
        StoreRow[] datas = TableManager.StoreTable.GetRows();
        // The first row fills the template card itself, and the other rows get clones parented to
        // contentTFM, so the cards follow table order.
        if (datas.Length == 0) return;
        bikeBox.Data = datas[0];
        bikeBox.IsLocked = false;

        BikeBox usingItem = this.bikeBox;
        for (int i = 1, size = datas.Length; i < size; i++)
        {
            BikeBox item = GameObject.Instantiate(bikeBox, contentTFM);
            item.transform.localScale = Vector3.one;
            item.IsFocus = false;
            item.IsLocked = !Game.userData.HasBike(datas[i].Id);
            item.Data = datas[i];
            if (Game.userData.bikeId == datas[i].Id)
            {
                usingItem = item;
            }
        }
        this.contentTFM.GetComponent<SmartSize>().Resize();
        this.contentTFM.GetComponent<GridLayoutGroup>().SetLayoutHorizontal();

    }
    public void RefreshBike()
    {
        // Boxes, inactive ones included, are paired with store rows by index, so there must be at
        // least as many rows as boxes.
        BikeBox[] bikeboxs = transform.Find("Scroll View (1)/Viewport/Content").GetComponentsInChildren<BikeBox>(true);
        StoreRow[] bikerow = TableManager.StoreTable.GetRows();
        for (int i = 0; i < bikeboxs.Length; i++)
        {
            bikeboxs[i].Data = bikerow[i];
        }
    }
}
