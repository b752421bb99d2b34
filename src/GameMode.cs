/// <summary>
/// The kind of session being played: CGame, DuelGame or HistoryPlayer.
/// </summary>
public enum GameMode
{
    CGame,
    DuelGame,
    HistoryPlayer,
}
