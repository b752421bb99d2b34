/*
 * Failure screen shown when a stage is lost. Show plays an ad chosen by stage number, preloads
 * another ad, swings the two flags, counts the failure, picks a random tip and switches the audio
 * to the destroy sound. The buttons either clear the stage and return to the stage list, or reload
 * the stage and show the game panel.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class FailPanel : Panel
{
    public Text tiptext;

    [HideInInspector]
    public int failNums;

    [Header("失败旗帜")]
    public Transform l1;
    public Transform r1;

    /// <summary>
    /// Rotations captured in Start, so each showing starts the flag swing from the same pose.
    /// </summary>
    private Quaternion ql, qr;

    // Use this for initialization
    void Start()
    {
        ql = l1.localRotation;
        qr = r1.localRotation;
    }

    private void SetQiZhi()
    {
        l1.localRotation = ql;
        r1.localRotation = qr;

        // Both flags rotate over 0.5 s to fixed z angles of -15 and 5.
        r1.DORotate(new Vector3(0, 0, -15), 0.5f);
        l1.DORotate(new Vector3(0, 0, 5), 0.5f);
    }

    /// <summary>
    /// 回到首页
    /// </summary>
	public void ButtonHome_Click()
    {
        Game.ClearStage();
        UI.HideAllPanel();

        UI.stagePanel.Show();
        AudioManager.PlaySound("click", false, true);
    }

    /// <summary>
    /// 回到游戏重新开始
    /// </summary>
    public void ButtonRestart_Click()
    {
        // The game panel's content is hidden before the stage reloads and the panel is shown
        // again.
        UI.gamePanel.HideContent();
        Game.LoadStage(0);
        UI.HideAllPanel();
        UI.gamePanel.Show();

        AudioManager.PlaySound("click", false, true);
       
    }

    public override void Show()
    {
        base.Show();
        //播放广告   0~48展示插屏   49~79展示横幅 同时预加载横幅
        if (Game.userData.stageId <= 48)
        {
            SDK.instance.GameADshow(4);
        }
        else
        {
            SDK.instance.GameADshow(5);
        }
        // Ad 7 is preloaded on every failure, whatever the stage.
        SDK.instance.GameADprestrain(7);
        //播放旗帜动画
        SetQiZhi();

        //增加失败次数
        failNums++;

        // The int overload of Random.Range excludes its upper bound, so index runs from 1 to 6 and
        // one of the six cases always runs.
        int index = Random.Range(1, 7);
        switch (index)
        {
            case 1:
                tiptext.text = "适当控制速度让你更好的通关";
                break;
            case 2:
                tiptext.text = "更换车辆获得更强的战斗力";
                break;
            case 3:
                tiptext.text = "左右倾斜手机通过重力感应控制车身";
                break;
            case 4:
                tiptext.text = "有时候刹车也是必须的";
                break;
            case 5:
                tiptext.text = "是不是该换一辆车啦？";
                break;
            case 6:
                tiptext.text = "别灰心，继续加油哦";
                break;
        }

        //背景音效停止
        AudioManager.StopMusic(null);
        AudioManager.StopSound(null);

        //失败声音，火爆
        AudioManager.PlaySound("destroy", false, false);
              
    }

    public override void Hide()
    {
        base.Hide();
    }
}
