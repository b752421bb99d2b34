/*
 * Drives the city selection screen. Cities are numbered from 1, and city n unlocks once the
 * player's total stars reach UnlockNum[n - 1]. Show refreshes star counts on the ClassifySmall
 * entries, hides the lock overlays of cities that have been reached or are recorded in
 * Game.userData.unlockCity, and saves any newly unlocked city. TypeButtonClick either reveals the
 * chosen city's stage group or opens the unlock dialog with the star requirement. The other
 * buttons leave for the stage selection panel or the home panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClassifyPanel : Panel
{


    [HideInInspector]
    public int type;
    public Text total;
    /// <summary>
    /// 解锁界面
    /// </summary>
    public GameObject lockobj;
    public GameObject[] lockobjs;
    //选中关卡
    public GameObject[] selectobjs;
    public ClassifySmall[] cs;
    public GameObject[] locks;
    [HideInInspector]
    public string typeText;

    /// <summary>
    /// 解锁所需星星数
    /// </summary>
    [Header("每个城市解锁所需星星数量")]
    public int[] UnlockNum;

    [Header("普通")]
    public GameObject commomStage;
    [Header("高级")]
    public GameObject highStage;
    /// <summary>
    /// 解锁界面提示文字
    /// </summary>
    [Header("解锁界面提示文字")]
    public Text lockHint;
    [Header("解锁界面提示星星数")]
    public Text lockStar;

    private void Awake()
    {
        // Replaces any inspector value with fixed thresholds, so city 3 needs 80 stars and city 8
        // needs 280. Both Show and TypeButtonClick index into this eight-entry array, so lockobjs
        // must not be longer than it.
        UnlockNum = new int[] { 0, 40, 80, 120, 160, 200, 240, 280 };
    }

    // Use this for initialization
    void Start()
    {
        total.text = Game.userData.TotalStar.ToString();
    }


    public void CloseLockOnclick()
    {
        lockobj.SetActive(false);
    }
    [HideInInspector]
    public int city;

    /// <summary>
    /// 解锁关卡
    /// </summary>
    public void UnlockPay()
    {
        // Requests SDK payment with id 7 and then closes the dialog straight away, without waiting
        // for a payment result.
        SDK.instance.Payment(7);
        lockobj.SetActive(false);
        AudioManager.PlaySound("click", false, true);

    }

    /// <summary>
    /// 打开关卡选关界面
    /// </summary>
    public void ShowPanel()
    {
        UI.HideAllPanel();
        // The stage panel's data is loaded before the panel is shown.
        UI.stagePanel.LoadData();
        UI.stagePanel.Show();
        AudioManager.PlaySound("click", false, true);

    }


    /// <summary>
    /// Deactivates every city group under commom and high and every selection marker, so the case
    /// that follows can switch on just one of each.
    /// </summary>
    void HideAllType()
    {
        transform.Find("commom/xian").gameObject.SetActive(false);
        transform.Find("commom/beijin").gameObject.SetActive(false);
        transform.Find("commom/shanghai").gameObject.SetActive(false);

        transform.Find("high/xian").gameObject.SetActive(false);
        transform.Find("high/beijin").gameObject.SetActive(false);
        transform.Find("high/shanghai").gameObject.SetActive(false);
        transform.Find("high/hangzhou").gameObject.SetActive(false);
        transform.Find("high/haerbing").gameObject.SetActive(false);

        for (int i = 0; i < selectobjs.Length; i++)
        {
            selectobjs[i].SetActive(false);
        }

    }

    /// <summary>
    /// 点击普通关卡type 1-3   点击高级关卡 type 4-8
    /// </summary>
    /// <param name="classify"></param>
    public void TypeButtonClick(int classify)
    {

        if (Game.userData.unlockCity.Contains(classify))
        {
            // Cities 1 to 3 open groups under commom and cities 4 to 8 open groups under high,
            // each with the marker selectobjs[classify - 1]. An unlocked number outside 1 to 8
            // changes nothing.
            switch (classify)
            {
                case 1:
                    HideAllType();
                    transform.Find("commom/xian").gameObject.SetActive(true);
                    selectobjs[0].SetActive(true);
                    break;
                case 2:
                    HideAllType();
                    transform.Find("commom/beijin").gameObject.SetActive(true);
                    selectobjs[1].SetActive(true);
                    break;
                case 3:
                    HideAllType();
                    transform.Find("commom/shanghai").gameObject.SetActive(true);
                    selectobjs[2].SetActive(true);
                    break;
                case 4:
                    HideAllType();
                    transform.Find("high/hangzhou").gameObject.SetActive(true);
                    selectobjs[3].SetActive(true);
                    break;
                case 5:
                    HideAllType();
                    transform.Find("high/haerbing").gameObject.SetActive(true);
                    selectobjs[4].SetActive(true);
                    break;
                case 6:
                    HideAllType();
                    transform.Find("high/shanghai").gameObject.SetActive(true);
                    selectobjs[5].SetActive(true);
                    break;
                case 7:
                    HideAllType();
                    transform.Find("high/beijin").gameObject.SetActive(true);
                    selectobjs[6].SetActive(true);
                    break;
                case 8:
                    HideAllType();
                    transform.Find("high/xian").gameObject.SetActive(true);
                    selectobjs[7].SetActive(true);
                    break;
                default:
                    break;
            }
        }
        else
        {

            // A locked city fills the dialog with its threshold and the current total. For
            // example, 55 stars against city 3 shows 55/80.
            city = classify;

            lockHint.text = string.Format("需要{0}颗星星解锁", UnlockNum[classify - 1]);
            lockStar.text = string.Format("{0}/{1}", Game.userData.TotalStar, UnlockNum[classify - 1]);

            lockobj.SetActive(true);

        }





    }


    /// <summary>
    /// 返回首页
    /// </summary>
    public void ButtonBack_Click()
    {
        UI.HideAllPanel();
        UI.homePanel.Show();
        AudioManager.PlaySound("click", false, true);
    }

    public override void Show()
    {
        base.Show();


        for (int i = 0; i < cs.Length; i++)
        {
            cs[i].ShowStar();
        }
        // Every lock marker is switched on except the one at index type - 1; when type is 0, all
        // of them stay on.
        for (int i = 0; i < locks.Length; i++)
        {
            locks[i].SetActive(true);
            if (type == i + 1)
            {
                locks[i].SetActive(false);
            }
        }

        //根据已经获得星星数量解锁
        for (int i = 0; i < lockobjs.Length; i++)
        {
            // Example: 85 total stars hides the overlays of cities 1, 2 and 3 (thresholds 0, 40
            // and 80). Any of those not yet in unlockCity is added, with one save per newly added
            // city.
            if (Game.userData.TotalStar >= UnlockNum[i])
            {
                lockobjs[i].gameObject.SetActive(false);
                //添加数据
                if (!Game.userData.unlockCity.Contains(i + 1))
                {
                    Game.userData.unlockCity.Add(i + 1);
                    Game.SaveUserData();
                }
            }
            //取消解锁状态
            if (Game.userData.unlockCity.Contains(i + 1))
            {

                // A city already recorded in unlockCity stays unlocked even when the current total
                // is below its threshold.
                lockobjs[i].gameObject.SetActive(false);

            }


        }


        // The star total is refreshed on every show, not only in Start.
        total.text = Game.userData.TotalStar.ToString();

    }

}
