/*
 * One duel history row. SetData keeps the BattleData and fills both players' columns: a stage
 * name, a result label, and per side the name, time, cups, bike stats and bike icon. Button_Click
 * passes the row to onClick, and the history panel reads Data back to replay it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class HistoryBox : MonoBehaviour
{
    public Text textStage;
    public Text textResult;
    public Text textDatetime;

    public Text textPlayer1;
    public Text textTimer1;
    public Text textCup1;
    public Text textSpeed1;
    public Text textAcc1;
    public Image imageBike1;

    public Text textPlayer2;
    public Text textTimer2;
    public Text textCup2;
    public Text textSpeed2;
    public Text textAcc2;
    public Image imageBike2;

    public UnityAction<HistoryBox> onClick;

    public void Button_Click ()
    {
        if (onClick != null)
        {
            onClick (this);
        }
    }

    public void SetData (BattleData battleData)
    {
        Data = battleData;

        StageRow stage = TableManager.StageTable.GetRow (battleData.stageId);
        textStage.text = stage.Name;
        // Sign of result picks the label: 0 draw, positive win, negative loss.
        textResult.text = Data.result == 0 ? "平局" : Data.result > 0 ? "胜利" : "失败";
        textDatetime.text = Data.datetime;

        BikeRow bike1 = TableManager.BikeTable.GetRow (battleData.bike1);
        textPlayer1.text = Data.player1;
        // Time shows with two decimals only when record1 finished; otherwise "Fail".
        textTimer1.text = Data.record1.isFinished ? Data.timer1.ToString ("f2") : "Fail";
        textCup1.text = Data.cup1.ToString ();
        textSpeed1.text = "速度：" + bike1.MaxSpeed;
        textAcc1.text = "加速：" + bike1.AccSpeed;
        imageBike1.sprite = Resources.Load<Sprite> ("Icon/" + bike1.Icon);
        imageBike1.rectTransform.localScale = Vector2.one * 0.3f;

        BikeRow bike2 = TableManager.BikeTable.GetRow (battleData.bike2);
        textPlayer2.text = Data.player2;
        textTimer2.text = Data.record2.isFinished ? Data.timer2.ToString ("f2") : "Fail";
        textCup2.text = Data.cup2.ToString ();
        textSpeed2.text = "速度：" + bike2.MaxSpeed;
        textAcc2.text = "加速：" + bike2.AccSpeed;
        imageBike2.sprite = Resources.Load<Sprite> ("Icon/" + bike2.Icon);
        // Negative x scale mirrors player 2's bike so the two icons face each other.
        imageBike2.rectTransform.localScale = new Vector3 (-1, 1, 0) * 0.3f;
    }

    public BattleData Data { get; private set; }
}
