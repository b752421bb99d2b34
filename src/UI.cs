/*
 * Gathers the game screens under this object into static fields at Awake, so other scripts reach a
 * screen as UI.homePanel, UI.gamePanel and so on. The hierarchy survives scene loads. Awake hides
 * the screens and then shows the home screen, so play starts there. HideAllPanel lets callers
 * clear the view before showing the next screen, and OnApplicationQuit destroys the screens'
 * objects and clears the static fields it lists.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class UI : MonoBehaviour
{

    /// <summary>
    /// These fields are static so any script can reach a screen without holding a reference; they
    /// stay null until this Awake has run.
    /// </summary>
    public static HomePanel homePanel;
    public static StagePanel stagePanel;
    public static StorePanel storePanel;
    public static GamePanel gamePanel;
    public static WinPanel winPanel;
    public static FailPanel failPanel;
    public static PausePanel pausePanel;
    public static MessagePanel messagePanel;
    public static GuidePanel guidePanel;
    public static ClassifyPanel classifyPanel;
    public static DuelPanel duelPanel;
    public static HistoryPanel historyPanel;
    public static MatchingPanel matchingPanel;
    public static DuelGamePanel duelGamePanel;
    public static DuelEndPanel duelEndPanel;
    public static RenamePanel renamePanel;
    public static GradePanel gradePanel;
    public static DuelStorePanel duelStorePanel;

    void Awake()
    {
        // Keeps the UI root, and with it every screen, when a new scene loads, so the static
        // fields keep pointing at live objects between scenes.
        DontDestroyOnLoad(gameObject);

        // Passing true includes inactive children, so screens disabled in the scene are still
        // found. A screen that is absent leaves its field null, and the Hide calls below then
        // throw.
        homePanel = GetComponentInChildren<HomePanel>(true);
        stagePanel = GetComponentInChildren<StagePanel>(true);
        storePanel = GetComponentInChildren<StorePanel>(true);
        gamePanel = GetComponentInChildren<GamePanel>(true);
        guidePanel = GetComponentInChildren<GuidePanel>(true);
        winPanel = GetComponentInChildren<WinPanel>(true);
        failPanel = GetComponentInChildren<FailPanel>(true);
        pausePanel = GetComponentInChildren<PausePanel>(true);
        messagePanel = GetComponentInChildren<MessagePanel>(true);
        classifyPanel = GetComponentInChildren<ClassifyPanel>(true);
        duelPanel = GetComponentInChildren<DuelPanel>(true);
        historyPanel = GetComponentInChildren<HistoryPanel>(true);
        matchingPanel = GetComponentInChildren<MatchingPanel>(true);
        duelGamePanel = GetComponentInChildren<DuelGamePanel>(true);
        duelEndPanel = GetComponentInChildren<DuelEndPanel>(true);
        renamePanel = GetComponentInChildren<RenamePanel>(true);
        gradePanel = GetComponentInChildren<GradePanel>(true);
        duelStorePanel = GetComponentInChildren<DuelStorePanel>(true);
        // Hiding everything first means only the home screen is visible at start, whatever active
        // state the screens had in the scene.
        HideAllPanel();
        homePanel.Show();
    }

    /// <summary>
    /// Hides the listed screens so the caller can then show just the one it wants. It works only
    /// through the static fields, so Awake must have run first.
    /// </summary>
    public static void HideAllPanel()
    {
        homePanel.Hide();
        stagePanel.Hide();
        storePanel.Hide();
        gamePanel.Hide();
        guidePanel.Hide();
        winPanel.Hide();
        failPanel.Hide();
        pausePanel.Hide();
        messagePanel.Hide();
        classifyPanel.Hide();
        duelPanel.Hide();
        historyPanel.Hide();
        matchingPanel.Hide();
        duelGamePanel.Hide();
        duelEndPanel.Hide();
        duelStorePanel.Hide();
        gradePanel.Hide();
        renamePanel.Hide();
    }

    void OnApplicationQuit()
    {
        // Destroys the listed screens' objects and then nulls the matching fields, so those fields
        // do not point at destroyed screens.
        Destroy(homePanel.gameObject);
        Destroy(stagePanel.gameObject);
        Destroy(storePanel.gameObject);
        Destroy(gamePanel.gameObject);
        Destroy(guidePanel.gameObject);
        Destroy(winPanel.gameObject);
        Destroy(failPanel.gameObject);
        Destroy(pausePanel.gameObject);
        Destroy(messagePanel.gameObject);
        Destroy(classifyPanel.gameObject);
        Destroy(duelPanel.gameObject);
        Destroy(historyPanel.gameObject);
        Destroy(matchingPanel.gameObject);
        Destroy(duelStorePanel.gameObject);
        Destroy(gradePanel.gameObject);
        homePanel = null;
        stagePanel = null;
        storePanel = null;
        gamePanel = null;
        winPanel = null;
        failPanel = null;
        pausePanel = null;
        messagePanel = null;
        classifyPanel = null;
        duelPanel = null;
        historyPanel = null;
        matchingPanel = null;
        duelStorePanel = null;
        gradePanel = null;
    }
}
