/*
 * Shows the result of a finished duel and lets the player go back or replay it. SetData fills both
 * players' names, cups, times and bike icons from a BattleData. PlayBackButton_click switches Game
 * to HistoryPlayer mode and reloads the stage. BackButton reverses that switch through isPlayBack
 * and then picks the duel panel or the history panel by mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class DuelEndPanel : Panel
{
    public Sprite[] resultSprites;

    public Text textCups;
    public Text textCoins;

    public Image imageResult;

    public Text textPlayer1;
    public Text textCup1;
    public Text textTimer1;
    public Image imageBike1;

    public Text textPlayer2;
    public Text textCup2;
    public Text textTimer2;
    public Image imageBike2;
    public int stageid;

    public BattleData battledata;

    public void SetData(BattleData battle)
    {

        textCups.text = string.Empty + battle.cups;
        textCoins.text = string.Empty + battle.coins;

        // resultSprites is indexed by result + 1, so a result of -1 picks the first sprite and a
        // result of 1 picks the third.
        imageResult.sprite = resultSprites[battle.result + 1];

        var bike = TableManager.BikeTable.GetRow(battle.bike1);
        textPlayer1.text = battle.player1;
        textCup1.text = battle.cup1.ToString();
        // Times show two decimals, so 41.237 becomes 41.24, or Fail when that record did not
        // finish.
        textTimer1.text = battle.record1.isFinished ? battle.timer1.ToString("f2") : "Fail";
        imageBike1.sprite = Resources.Load<Sprite>("Icon/" + bike.Icon);

        var bike2 = TableManager.BikeTable.GetRow(battle.bike2);
        textPlayer2.text = battle.player2;
        textCup2.text = battle.cup2.ToString();
        textTimer2.text = battle.record2.isFinished ? battle.timer2.ToString("f2") : "Fail";
        imageBike2.sprite = Resources.Load<Sprite>("Icon/" + bike2.Icon);
    }

    public void BackButton()
    {
        UI.HideAllPanel();
        Game.ClearStage();
        if (isPlayBack)
        {
            Game.mode = GameMode.DuelGame;
            isPlayBack = false;
        }
        if (Game.mode == GameMode.DuelGame)
        {
            UI.duelPanel.Show();
        }
        else if (Game.mode == GameMode.HistoryPlayer)
        {
            UI.historyPanel.Show();
        }

    }
    /// <summary>
    /// Set while a replay runs, so the next BackButton returns to duel mode.
    /// </summary>
    bool isPlayBack;
    public void PlayBackButton_click()
    {
        SDK.instance.GameADshow(8);
        isPlayBack = true;
        Game.mode = GameMode.HistoryPlayer;
        // The replay uses whatever BattleData is held in the battledata field.
        Game.battleData = battledata;
        Game.LoadStage(battledata.stageId);
        UI.HideAllPanel();
    }

    public override void Show()
    {
        base.Show();
        SDK.instance.GameADshow(6);
        // Stops the opening sound that DuelGamePanel.Show starts.
        AudioManager.StopSound("openning");
    }
}
