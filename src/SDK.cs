/*
 * Bridges the game to the Android host activity. Awake keeps the object across scene loads and
 * fetches the current activity from UnityPlayer, and most methods forward payment, ad, banner and
 * quit requests to it. Those bridge calls run only on Android and log rather than throw on
 * failure. BuySuccess and IsAddCoins take string results and update coins, unlocked cities or the
 * isAdd flag.
 */
using UnityEngine;

public class SDK : MonoBehaviour
{

    public static readonly SDK instance = new SDK();
    private static AndroidJavaClass unityClass;
    /// <summary>
    /// Set by GetSdk and shared by all bridge calls.
    /// </summary>
    private static AndroidJavaObject currActivity;
    private SDK()
    {
    }

    /// <summary>
    /// A static flag written only by IsAddCoins; it keeps its last value until the next success or
    /// fail result.
    /// </summary>
    public static bool isAdd;

    private void Awake()
    {
        // Keeps this object and its bridge alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
        GetSdk();
    }
    /// <summary>
    /// 获得SDK
    /// </summary>
    public void GetSdk()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                // Reads the static currentActivity field of UnityPlayer; exceptions are only
                // logged, which leaves currActivity unset.
                unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                currActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
        }
    }
    /// <summary>
    /// 开始支付
    /// </summary>
    /// <param name="id">序号</param>
    public void Payment(int id)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                // StartPay is called as an instance method on the activity, unlike the static ad
                // calls.
                currActivity.Call("StartPay", id);
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
        }
    }

    public void BuySuccess(string id)
    {
        // Ids 1–6 add fixed coin amounts, and id 7 unlocks the city currently selected in the
        // classify panel and hides its lock object.
        switch (id)
        {
            case "1":
                Game.userData.coins += 100;
                break;
            case "2":
                Game.userData.coins += 588;
                break;
            case "3":
                Game.userData.coins += 1288;
                break;
            case "4":
                Game.userData.coins += 4288;
                break;
            case "5":
                Game.userData.coins += 7388;
                break;
            case "6":
                Game.userData.coins += 18888;
                break;
            case "7":
                Game.userData.unlockCity.Add(UI.classifyPanel.city);
                // city is counted from 1, so city 1 hides lockobjs[0].
                UI.classifyPanel.lockobjs[UI.classifyPanel.city-1].SetActive(false);
                break;
        }
        // Unknown ids change nothing but still save and refresh the four coin labels.
        Game.SaveUserData();
        UI.homePanel.totalCoins.text = Game.userData.coins.ToString();
        UI.storePanel.totalCoins.text = Game.userData.coins.ToString();
        UI.winPanel.totalCoins.text = Game.userData.coins.ToString();
        UI.duelStorePanel.textCoin.text= Game.userData.coins.ToString();
        Debug.LogFormat("Unity支付成功"+id);
    }

    /// <summary>
    /// 退出游戏弹出SDK游戏推荐界面
    /// </summary>
    public void QuiteGame()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                currActivity.CallStatic("QuiteGame");
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
        }
    }
    /// <summary>
    /// 游戏激励广告预加载
    /// </summary>
    /// <param name="ADindex"></param>
    public void GameADprestrain(int ADindex)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                currActivity.CallStatic("GameADprestrain", ADindex);
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
        }
    }
    /// <summary>
    /// 游戏激励广告播放
    /// </summary>
    /// <param name="ADindex"></param>
    public void GameADshow(int ADindex)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                // The Java-side method is named GameAD.
                currActivity.CallStatic("GameAD", ADindex);
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
        }
    }
    /// <summary>
    /// Banner预加载
    /// </summary>
    public void BannerADprestrain()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                // Banner calls use instance methods on the activity.
                currActivity.Call("BannerADprestrain");
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
        }
    }
    /// <summary>
    /// 开启Banner
    /// </summary>
    public void BannerAdShow()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                currActivity.Call("BannerAdShow");

            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
        }
    }
    /// <summary>
    /// 关闭Banner
    /// </summary>
    public void CloseBannerAd()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                currActivity.Call("CloseBannerAd");

            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
        }
    }
    /// <summary>
    /// 是否显示广告按钮
    /// </summary>
    /// <returns></returns>
    public static bool IsShowAdButton()
    {
        // Defaults to showing the button off Android or when the Java call fails.
        bool isADActive = true;
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                isADActive = currActivity.CallStatic<bool>("IsShowAdButton");
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }            
        }
        return isADActive;
    }
    /// <summary>
    /// 是否添加金币（通关之后，加倍领取，观看视频返回的判定是否可以加金币的布尔值）
    /// </summary>
    /// <param name="str"></param>
    public void IsAddCoins(string str)
    {
        Debug.Log("加金币"+str);
        // Strings other than success and fail leave isAdd unchanged.
        switch (str)
        {
            case "success":
                isAdd = true;
                break;
            case "fail":
                isAdd = false;
                break;
            default:
                break;
        }
        Debug.Log("isAdd" + isAdd);
    }
}
