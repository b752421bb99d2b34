/*
 * Drives one bike card in the shop. The Data setter fills in stats, icons, price and name from a
 * store row and wires both buttons to Button_Click. For an unowned bike, Button_Click opens a
 * purchase confirmation; for an owned one, it makes that bike the riding bike and leaves the shop.
 * Ownership, coins and the chosen bike id live in Game.userData and are saved after each change.
 * The card's own row is the one Buy charges for, and the store panel's id decides where the shop
 * exits to.
 */
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BikeBox : MonoBehaviour
{
    public RectTransform TFM;

    public Image imageIcon;

    public Text textMaxSpeed;

    public Text textAccSpeed;

    public Text textMass;

    public Button UseButton;

    public Button BuyButton;

    public Text bikePrice;

    public Text textName;

    public GameObject objectLock;

    public int bikeid;

    public GameObject objectSelected;

    public Text totalCoins;

    public StoreRow _data;

    private bool isLocked;

    private bool isFocus;

    private bool isSelected;
    public StoreRow Data
    {
        get { return _data; }
        set
        {
            _data = value;
            objectLock.GetComponent<Image>().sprite = Resources.Load<Sprite>(string.Format("StoreLock/{0}", _data.Icon));
            imageIcon.sprite = Resources.Load<Sprite>(string.Format("Icon/{0}", _data.Icon));
            textMaxSpeed.text = string.Format("{0}", _data.MaxSpeed);
            textAccSpeed.text = string.Format("{0}", _data.AccSpeed);
            textMass.text = string.Format("{0}", _data.Mass);
            // IsLocked takes the ownership result here, so an owned bike hides its lock overlay;
            // the Use button shows for owned bikes and the Buy button for the rest.
            this.IsLocked = Game.userData.HasBike(_data.Id);
            this.UseButton.gameObject.SetActive(Game.userData.HasBike(_data.Id));
            this.BuyButton.gameObject.SetActive(!Game.userData.HasBike(_data.Id));

            // Listeners are cleared before adding because Data is reassigned every frame the shop
            // ray hits this card, and each assignment would otherwise stack another Button_Click
            // call.
            this.UseButton.onClick.RemoveAllListeners();
            this.BuyButton.onClick.RemoveAllListeners();
            this.UseButton.onClick.AddListener(Button_Click);
            this.BuyButton.onClick.AddListener(Button_Click);
            this.bikePrice.text = _data.Coins.ToString();
            this.textName.text = _data.Name;
            this.bikeid = _data.Id;
            IsSelected = Game.userData.bikeId == _data.Id;
            this.objectSelected.SetActive(Game.userData.bikeId == _data.Id);
        }
    }
    public void BuyIsok()
    {
        UI.messagePanel.Show();
        UI.messagePanel.storelockobj.gameObject.SetActive(true);
        UI.messagePanel.adlockobj.gameObject.SetActive(false);
        // Buy and NoBuy are hooked onto the shared message panel's confirm and cancel buttons each
        // time the confirmation opens; Buy and NoBuy remove the Buy listener when they run.
        UI.messagePanel.storelockobj.transform.Find("Image/ButtonOk").GetComponent<Button>().onClick.AddListener(Buy);
        UI.messagePanel.storelockobj.transform.Find("Image/Button").GetComponent<Button>().onClick.AddListener(NoBuy);
    }
    public void Buy()
    {
        UI.messagePanel.storelockobj.transform.Find("Image/ButtonOk").GetComponent<Button>().onClick.RemoveListener(Buy);
        this.IsLocked = false;
        // Charges for this card's row, then grants that bike and saves; for example, 500 coins and
        // a 300-coin bike leave 200.
        StoreRow data = TableManager.StoreTable.GetRow(this.bikeid);
        Game.userData.coins -= data.Coins;
        this.totalCoins.text = Game.userData.coins.ToString();
        Game.userData.AddBike(data.Id);
        objectLock.SetActive(false);
        Game.SaveUserData();
        this.UseButton.gameObject.SetActive(Game.userData.HasBike(_data.Id));
        this.BuyButton.gameObject.SetActive(!Game.userData.HasBike(_data.Id));
        UI.messagePanel.Hide();
    }
    public void NoBuy()
    {
        UI.messagePanel.storelockobj.transform.Find("Image/ButtonOk").GetComponent<Button>().onClick.RemoveListener(Buy);
        UI.messagePanel.storelockobj.gameObject.SetActive(false);
        UI.messagePanel.Hide();
    }
    public void Button_Click()
    {
        AudioManager.PlaySound("click");
        // Ownership is checked for this card's bike. An unowned bike is bought if the player can
        // afford it; otherwise an ad is preloaded and a message is shown.
        this.IsLocked = Game.userData.HasBike(this.bikeid);
        if (!this.IsLocked)
        {
            if (Game.userData.coins >= this.Data.Coins)
            {
                BuyIsok();
            }
            else
            {
                SDK.instance.GameADprestrain(3);
                UI.messagePanel.Show("金币不足，可通过完成关卡获取");
            }
        }
        else
        {
            Game.userData.bikeId = this.bikeid;
            Game.SaveUserData();
            // Clears the highlight on every sibling card first, so only this one shows as
            // selected.
            BikeBox[] list = this.transform.parent.GetComponentsInChildren<BikeBox>();
            foreach (var item in list)
            {
                item.IsSelected = false;
            }
            this.IsSelected = true;
            // The store panel's id records where the shop was opened from: 0 goes to the classify
            // panel, stageId*2 goes to the stage panel, and any other value restarts that stage in
            // the game panel after loading stage 0.
            if (UI.storePanel.id == 0)
            {
                UI.HideAllPanel();
                UI.classifyPanel.Show();
            }
            else if (UI.storePanel.id == Game.userData.stageId * 2)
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
                Game.LoadStage(UI.storePanel.id);
            }
        }
    }
    public bool IsLocked
    {
        get
        {
            return isLocked;
        }
        set
        {
            isLocked = value;
            // The lock overlay is visible only while isLocked is false.
            objectLock.SetActive(!isLocked);
        }
    }
    public bool IsFocus
    {
        get
        {
            return isFocus;
        }
        set
        {
            isFocus = value;
            if (value)
            {
                // Gaining focus clears focus on the other cards in the same horizontal layout,
                // then resizes and re-lays out that layout; losing focus only stores the flag.
                HorizontalLayoutGroup layoutGroup = this.TFM.GetComponentInParent<HorizontalLayoutGroup>();
                if (layoutGroup != null)
                {
                    BikeBox[] boxes = layoutGroup.GetComponentsInChildren<BikeBox>();
                    for (int i = 0, size = boxes.Length; i < size; i++)
                    {
                        BikeBox item = boxes[i];
                        if (item != this)
                        {
                            boxes[i].IsFocus = false;
                        }
                    }
                    var smartSize = layoutGroup.GetComponent<SmartSize>();
                    smartSize.Resize();
                    layoutGroup.SetLayoutHorizontal();
                }
            }
        }
    }
    public bool IsSelected
    {
        get
        {
            return isSelected;
        }
        set
        {
            isSelected = value;
            objectSelected.SetActive(value);
        }
    }
}
