/*
 * Runs a simulated matchmaking screen: SetData fills both players' names and bike icons, and Show
 * starts the DOTimer coroutine. The coroutine counts down, slides the player images apart, drops
 * in the VS badge, then switches to the duel game panel and loads the stage in Game.battleData.
 * The names passed to the duel panel are read from the text fields when the countdown ends.
 * ButtonCancel_Click stops the coroutine before the stage load, and Hide returns the player
 * holders to x 0 and 1440 for the next run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;


public class MatchingPanel : Panel
{
  public Text textTimer;
  public Text textPlayer1;
  public Text textPlayer2;
  public Image imagePlayer1;
  public Image imagePlayer2;
  public Image imageVS;
  public Button buttonCancel;

  IEnumerator DOTimer()
  {
    int begin = 9;
    // Integer Random.Range excludes the top value, so the stop value is 2 to 6; with end 4 the
    // display steps 9, 8, 7, 6, 5, 4 over five seconds.
    int end = Random.Range(2, 7);
    SetTimer(begin);

    while (begin > end)
    {
      yield return new WaitForSeconds(1);
      begin--;
      SetTimer(begin);
    }

    textTimer.transform.parent.gameObject.SetActive(false);
    buttonCancel.gameObject.SetActive(false);


    (imagePlayer1.rectTransform.parent as RectTransform).DOAnchorPosX(-480, 0.5f);
    (imagePlayer2.rectTransform.parent as RectTransform).DOAnchorPosX(520, 0.5f);
    // Waits for the 0.5 second slide to finish before the names and badge appear.
    yield return new WaitForSeconds(0.5f);

    textPlayer1.enabled = true;
    textPlayer2.enabled = true;
    imageVS.enabled = true;
    imageVS.rectTransform.anchoredPosition = new Vector2(0, 300);
    imageVS.rectTransform.DOAnchorPosY(0, 0.2f).SetEase(Ease.InOutBack);

    yield return new WaitForSeconds(1);
    UI.HideAllPanel();
    UI.duelGamePanel.Show();
    UI.duelGamePanel.SetPlayer1(textPlayer1.text);
    UI.duelGamePanel.SetPlayer2(textPlayer2.text);
    Game.mode = GameMode.DuelGame;
    Game.LoadStage(Game.battleData.stageId);


  }

  public void SetData(BattleData battle)
  {
    BikeRow bike1 = TableManager.BikeTable.GetRow(battle.bike1);
    textPlayer1.text = battle.player1;
    textPlayer1.enabled = false;
    imagePlayer1.sprite = Resources.Load<Sprite>("Icon/" + bike1.Icon);
    Rect rect1 = imagePlayer1.sprite.rect;
    // Height is fixed at 400 and width follows the sprite's aspect ratio, so a 200 by 100 sprite
    // becomes 800 by 400.
    imagePlayer1.rectTransform.sizeDelta = new Vector2(400 * rect1.width / rect1.height, 400);

    BikeRow bike2 = TableManager.BikeTable.GetRow(battle.bike2);
    textPlayer2.text = battle.player2;
    textPlayer2.enabled = false;
    imagePlayer2.sprite = Resources.Load<Sprite>("Icon/" + bike2.Icon);
    Rect rect2 = imagePlayer2.sprite.rect;
    imagePlayer2.rectTransform.sizeDelta = new Vector2(400 * rect2.width / rect2.height, 400);

  }

  public void SetTimer(float t)
  {
    textTimer.text = string.Format("预计时间  <color=#FF9200>{0}秒</color>", t);
  }

  public void ButtonCancel_Click()
  {
    // Stopping the coroutine is what keeps a cancelled match from loading the stage.
    StopAllCoroutines();
    UI.HideAllPanel();
    UI.duelPanel.Show();
    Game.battleData = null;
  }

  public override void Show()
  {
    base.Show();
    imageVS.enabled = false;
    buttonCancel.gameObject.SetActive(true);
    textTimer.transform.parent.gameObject.SetActive(true);
    StartCoroutine(DOTimer());
  }

  public override void Hide()
  {
    base.Hide();
    buttonCancel.gameObject.SetActive(true);
    (imagePlayer1.rectTransform.parent as RectTransform).anchoredPosition = new Vector2(0, 0);
    (imagePlayer2.rectTransform.parent as RectTransform).anchoredPosition = new Vector2(1440, 0);
  }
}
