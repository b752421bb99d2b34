/*
 * Holds speed and turn flags as settable properties. At start it adds the component matching
 * Game.mode and passes this controller to CGame and DuelGame; HistoryPlayer gets no reference, and
 * an unmatched mode adds nothing.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public bool IsSpeedUp { get; set; }
    public bool IsSpeedDown { get; set; }
    public bool IsTurnLeft { get; set; }
    public bool IsTurnRight { get; set; }

    void Start()
    {
        switch (Game.mode)
        {
            case GameMode.CGame :
                CGame cgame = gameObject.AddComponent<CGame>();
                cgame.gameCtrl = this;
                break;
            case GameMode.DuelGame:
                DuelGame duelGame = gameObject.AddComponent<DuelGame>();
                duelGame.gameCtrl = this;
                break;
            case GameMode.HistoryPlayer :
                gameObject.AddComponent<HistoryPlayer>();
                break;
        }
    }
}
