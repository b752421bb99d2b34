/*
 * Shows the stage-win screen. Show plays the win ad and sound, lights one star per earned star,
 * awards coins, and animates the stars in one after another with DOTween delayed calls. The button
 * handlers clear or reload stages and switch panels. The store button passes stageId*2, so the
 * shop's back button returns to the stage panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WinPanel : Panel
{
    public Image[] stars;

    public Text textTimer;

    public Text hintText;

    public Text totalCoins;

    public Text awardCoins;

    [HideInInspector]
    public bool isBack;
    

    public void PlaybackButtonOn_Click()
    {
        CGame game = new CGame();
        game.PlayBack();
        SDK.instance.GameADshow(7);
    }

    public void CleanRank()
    {
        // Rank items are cleaned only while the win panel is active.
        if (UI.winPanel.gameObject.activeSelf)
        {
            Rank rank = new Rank();
            rank.CleanItem();
        }
    }

    public void ButtonRestart_Click()
    {
        UI.gamePanel.HideContent();
        Game.LoadStage(0);
        UI.HideAllPanel();
        UI.gamePanel.Show();
        AudioManager.PlaySound("click");
    }

    public void ButtonNext_Click()
    {
        UI.gamePanel.HideContent();
        Game.ClearStage();
        UI.HideAllPanel();
        float num = Game.userData.stageId / 8f;
        // Every eighth stage returns to stage select. For example, stageId 16 gives 2.0 with no
        // remainder, while 13 gives 1.625 and loads stage 14.
        if (num % 1f == 0)
        {
            UI.stagePanel.Show();
        }
        else
        {
            Game.LoadStage(Game.userData.stageId + 1);
            UI.gamePanel.Show();
        }
        AudioManager.PlaySound("click");
    }

    public void ButtonStore_Click()
    {
        Game.ClearStage();
        UI.HideAllPanel();
        UI.storePanel.Show(Game.userData.stageId * 2);
        AudioManager.StopSound();
        AudioManager.StopMusic();
    }

    public void ButtonBack_Click()
    {
        Game.ClearStage();
        UI.HideAllPanel();
        UI.stagePanel.Show();
        AudioManager.PlaySound("click");
    }

    public void Show(int star, float timer, float star1t, float star2t, float star3t)
    {
        // Stages up to 48 show ad 4 and later stages show ad 5; ad 7 is preloaded for the playback
        // button.
        if (Game.userData.stageId <= 48)
        {
            SDK.instance.GameADshow(4);
        }
        else
        {
            SDK.instance.GameADshow(5);
        }
        SDK.instance.GameADprestrain(7);
        AudioManager.StopMusic();
        AudioManager.PlaySound("victory",false,false);

        base.Show();
        CleanRank();
        stars[0].enabled = star > 0;
        stars[1].enabled = star > 1;
        stars[2].enabled = star > 2;
        transform.Find("ImageFrame/Text").gameObject.SetActive(true);
        // The hint gives the time needed for the next star; a star count of 0 leaves the hint text
        // unchanged.
        switch (star)
        {
            case 1:
                hintText.text = "获得2颗星需要达到：" + star2t;
                break;
            case 2:
                hintText.text = "获得3颗星需要达到：" + star3t;
                break;
            case 3:
                hintText.text = "恭喜你完美过关！";
                transform.Find("ImageFrame/Text").gameObject.SetActive(false);
                break;
            
        }

        if (star > 0)
        {
            // isBack suppresses the coin award. A first clear pays 30, and a repeat pays 5 per
            // star, so 2 stars give 10.
            if (isBack == false)
            {
                if (Game.userData.IsFirstPlayStage(Game.userData.stageId))
                {
                    Game.userData.coins += 30;
                    this.awardCoins.text = "30";
                }
                else
                {
                    Game.userData.coins += star * 5;
                    awardCoins.text = (star * 5).ToString();
                }

            }

            Game.SaveUserData();
            RectTransform star1 = stars[0].transform as RectTransform;
            // Each earned star is hidden at scale 0. After 0.5, 0.7 or 0.9 seconds it pops in at
            // three times its size, 200 units below its place, then tweens into place over 0.2
            // seconds with an overshooting ease, so the stars land in sequence.
            star1.localScale = new Vector3(0, 0, 0);

            DOVirtual.DelayedCall(0.5f, delegate
            {
                star1.localScale = new Vector3(3, 3, 3);
                star1.anchoredPosition = new Vector2(0, -200);
                star1.DOScale(1, 0.2f);
                star1.DOAnchorPos(Vector2.zero, 0.2f).SetEase(Ease.OutBack);
                AudioManager.PlaySound("star");
            });
        }

        if (star > 1)
        {
            RectTransform star2 = stars[1].transform as RectTransform;
            star2.localScale = new Vector3(0, 0, 0);
            DOVirtual.DelayedCall(0.7f, delegate
            {
                star2.localScale = new Vector3(3, 3, 3);
                star2.anchoredPosition = new Vector2(0, -200);
                star2.DOScale(1, 0.2f);
                star2.DOAnchorPos(Vector2.zero, 0.2f).SetEase(Ease.OutBack);
                AudioManager.PlaySound("star");
            });
        }

        if (star > 2)
        {
            RectTransform star3 = stars[2].transform as RectTransform;
            star3.localScale = new Vector3(0, 0, 0);
            DOVirtual.DelayedCall(0.9f, delegate
            {
                star3.localScale = new Vector3(3, 3, 3);
                star3.anchoredPosition = new Vector2(0, -200);
                star3.DOScale(1, 0.2f);
                star3.DOAnchorPos(Vector2.zero, 0.2f).SetEase(Ease.OutBack);
                AudioManager.PlaySound("star");
            });
        }

        this.textTimer.text = timer.ToString("f2");
        totalCoins.text = Game.userData.coins.ToString();
    }

  

}
