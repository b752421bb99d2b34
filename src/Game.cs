/*
 * Bootstrap object that survives scene loads. Awake restores userData from PlayerPrefs JSON and
 * duelData from a binary file, creating and saving defaults when either is missing. Start loads
 * the tables, resets daily sign-in and online-award state on a new day, and starts music. Update
 * counts the award timer down and saves it. The static members carry the profile, the game mode
 * and the current battle between scenes for LoadStage, StartBattle and EndBattle.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

public class Game : MonoBehaviour
{
    public const int MAX_STAGE = 120;
    
    /// <summary>
    /// Static, so every scene reads the same profile that Awake loads.
    /// </summary>
    public static UserData userData;

    private OpeningAni oa;
    private DateTime today = System.DateTime.Today;
    public GameObject signView;
    public GameObject look1;
    public GameObject lookback;
    public static bool suofang;
    private SignView sv;

    private DateTime lastDay;
    // Use this for initialization
    
    private void Awake()
    {
        // Loading here makes userData and duelData non-null before Start runs.
        LoadUserData();
        LoadDuelData();
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        // The callback runs only after all tables have loaded, so the store data and tryBike read
        // filled tables.
        StartCoroutine(TableManager.LoadDataAsync(this, delegate()
        {
            UI.storePanel.LoadData();
            SignView sv = new SignView();
            sv.tryBike();
        }));
        
        suofang = true;
        // A missing key defaults to DateTime.MinValue, so the first launch never matches today and
        // the daily branch runs.
        lastDay = DateTime.Parse(PlayerPrefs.GetString("lastDay", DateTime.MinValue.ToString()));
        // Once per calendar day: show the sign view, store the date, and reset the online-award
        // count and countdown.
        if (lastDay!= today)
        {
           signView.SetActive(true);
           lastDay = today;
           PlayerPrefs.SetString("lastDay",lastDay.ToString());
           PlayerPrefs.SetInt("awardOnlineNums", 0);
           
           PlayerPrefs.SetFloat("countDownTime", 0);
           UI.homePanel.countDownTime = PlayerPrefs.GetFloat("countDownTime");
        }
        

       AudioManager.PlayMusic("bgm",true);

    }

    /// <summary>
    /// Accumulates frame time so the countdown text and saved value change about once per second.
    /// </summary>
    private float secondTimer = 0;
    // Update is called once per frame
    void Update()
    {

        if (UI.homePanel.countDownTime > 0)
        {
            secondTimer+=Time.deltaTime;
            if (secondTimer>= 1)
            {
                // Subtracts the whole accumulated second. Example: 3725 seconds gives hh=1,
                // mm=(3725-3600)/60=2, ss=5, shown as "01:02:05".
                UI.homePanel.countDownTime -= secondTimer;
                int hh1 = (int)UI.homePanel.countDownTime / 3600;
                int mm1 = ((int)UI.homePanel.countDownTime - hh1 * 3600) / 60;
                int ss1 = (int)UI.homePanel.countDownTime % 60;
                UI.homePanel.timetext.text = string.Format("{0:D2}:{1:D2}:{2:D2}", hh1, mm1, ss1);
                PlayerPrefs.SetFloat("countDownTime",UI.homePanel.countDownTime);
                secondTimer = 0;
            }
           
            
        }
        else
        {
            // The activeInHierarchy check makes the expiry step run once: hide the timer,
            // re-enable its parent button and refresh the online award.
            if(UI.homePanel.timeOgj.activeInHierarchy)
            {
                UI.homePanel.timeOgj.SetActive(false);
                UI.homePanel.timeOgj.transform.parent.GetComponent<Button>().enabled = true;
                UI.homePanel.SetOnlineAward();
            }
            
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SDK.instance.QuiteGame();
        }
    }

    public void LookMap()
    {
        if (!UI.winPanel.isBack)
        {
            // Looks the OpeningAni up by path on each call; this throws if that object is absent.
            oa = GameObject.Find("GameController/Roads").GetComponent<OpeningAni>();
            oa.LookBack();
            suofang = false;
            UI.gamePanel.canStart = false;
            look1.GetComponent<Button>().enabled = false;
            look1.SetActive(false);
            lookback.SetActive(true);   
        }
    }

    public void BackMap()
    {
        if (!UI.winPanel.isBack)
        {
            oa = GameObject.Find("GameController/Roads").GetComponent<OpeningAni>();
            oa.Play();
            suofang = true;
            // After 3 seconds, re-initialise the game panel and re-enable starting and the look
            // button.
            DOVirtual.DelayedCall(3, delegate()
            {
                UI.gamePanel.Init();
                UI.gamePanel.canStart = true;
                look1.GetComponent<Button>().enabled = true;
            });
            UI.gamePanel.look.SetActive(true);
            UI.gamePanel.lookback.SetActive(false);
        }
    }

    public static DuelData duelData;
    public static GameMode mode;

    void LoadDuelData()
    {
        try
        {

            // Stored under persistentDataPath.
            string path = Application.persistentDataPath + "/DuelData.bytes";
            if (File.Exists(path))
            {
                using (FileStream filestream = File.Open(path, FileMode.Open))
                {
                    var bf = new BinaryFormatter();
                    duelData = (DuelData)bf.Deserialize(filestream);
                }
            }
        }
        catch
        {
            Debug.LogWarning("Load DuelData Fail.");
        }
        // A missing or unreadable file leaves duelData null, so a fresh profile replaces it and is
        // written straight back.
        if (duelData == null)
        {
            duelData = new DuelData();
            SaveDuelData();
        }
    }

    void LoadUserData()
    {
        try
        {

            string json = PlayerPrefs.GetString("UserData");
            // An empty or corrupt string either throws or yields null; both fall through to a new
            // UserData.
            userData = JsonMapper.ToObject<UserData>(json);
        }
        catch
        {
            Debug.LogWarning("Load UserData Fail.");
        }
        if (userData == null)
        {
            userData = new UserData();
            SaveUserData();
        }
        // maxStage is always overwritten with the constant, whatever was saved.
        userData.maxStage = MAX_STAGE;
    }

    public static void SaveUserData()
    {
        if (userData == null) return;

        string json = JsonMapper.ToJson(userData);
        PlayerPrefs.SetString("UserData", json);
        PlayerPrefs.Save();
    }

    public static void SaveDuelData()
    {
        if (duelData == null) return;

        string path = Application.persistentDataPath + "/DuelData.bytes";
        // The old file is deleted and rewritten in full each save.
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        FileStream filestream= File.Create(path);
        var bf = new BinaryFormatter();
        bf.Serialize(filestream, duelData);
        filestream.Close();
    }

    public static void LoadStage(int stageId = 0)
    {
        // Clamps to MAX_STAGE, so 150 becomes 120. A positive id is saved; 0 or less replays the
        // saved stage. The scene name is the number, so stage 5 loads scene "5".
        stageId = stageId > MAX_STAGE ? MAX_STAGE : stageId;
        if (stageId > 0)
        {
            userData.stageId = stageId;
            SaveUserData();
        }
        else
        {
            stageId = userData.stageId;
        }
            
        // Falls back to bike 1 when the selected bike is not owned.
        if (!userData.HasBike(userData.bikeId))
        {
            userData.bikeId = 1;
            SaveUserData();
        }
        
        
        SceneManager.LoadScene(stageId.ToString());
    }
    
    

    public static void ClearStage()
    {
        SceneManager.LoadScene("Clear");
        AudioManager.PlayMusic("bgm",true);
    }

    public static void UpdateStage(int stageId, int star)
    {
        if (userData != null)
        {
            userData.UpdateStage(stageId, star);
            SaveUserData();
        }
    }

    // Duel
    public static BattleData battleData;

    public static void StartBattle(int bikeId)
    {
        RecordRow[] rows = TableManager.RecordTable.GetRows();
        // The integer Random.Range excludes its max, so any row index from 0 to Length-1 can be
        // picked.
        RecordRow row = rows[UnityEngine.Random.Range(0, rows.Length)];
        // The opponent is a stored run, binary-deserialized from Resources/Record/<File>; its
        // stage, bike and total time define the battle.
        TextAsset textAsset = Resources.Load<TextAsset>(string.Format("Record/{0}", row.File));
        Stream s = new MemoryStream(textAsset.bytes);
        IFormatter bf = new BinaryFormatter();
        StageRecord r = (StageRecord)bf.Deserialize(s);

        battleData = new BattleData();
        battleData.stageId = r.stageId;
        UI.duelEndPanel.stageid = r.stageId;
        battleData.result = 0;

        battleData.datetime = System.DateTime.Now.ToShortTimeString();
        battleData.player1 = duelData.player;
        battleData.bike1 = bikeId;
        battleData.record1 = null;
        battleData.timer1 = 0;
        battleData.cup1 = duelData.cups;

        battleData.player2 = NameCreater.Create();
        battleData.bike2 = r.bikeId;
        battleData.record2 = r;
        battleData.timer2 = r.total;
        // The opponent's cups are the player's cups plus a value in [-50, 49], clamped at 0: 30
        // cups and a roll of -45 give 0.
        battleData.cup2 = duelData.cups + UnityEngine.Random.Range(-50, 50);
        battleData.cup2 = battleData.cup2 > 0 ? battleData.cup2 : 0;
    }

    public static void EndBattle()
    {
        // Needs a prior StartBattle; the battle is added to the capped history and saved, then
        // cleared.
        duelData.AddHistory(battleData);

        SaveDuelData();

        battleData = null;
    }
}
