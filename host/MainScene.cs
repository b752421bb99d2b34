/*
 * The main scene, built in code as the game's scene file would hold it: Game, SDK, AudioManager and
 * UI with its 18 panels. Public fields are filled with child objects; every handler method a button
 * serves is a child named after the method (an int argument in brackets: "TypeButtonClick(3)"),
 * its onClick calling the method, as the scene's inspector would wire it. Objects the scripts find
 * by path sit at that path. The roots are built inactive, then activated in the order Game, SDK,
 * AudioManager, UI, so Game.Awake runs before UI.Awake.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each builder returns the component it creates, and the Build methods store those components
/// straight into the scripts' public fields. The child name passed in is what GameHost.Find
/// matches, so renaming a child changes the path that commands use.
/// </summary>
public static class MainScene
{
    // --- small builders -------------------------------------------------------------------------

    /// <summary>A UI object under parent.</summary>
    public static GameObject Go(string name, Transform parent, bool active = true)
    {
        // RectTransform makes every object a UI layout object. SetParent with false keeps the new
        // local position, rotation and scale, instead of shifting them to hold a world position.
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        // The object is deactivated after parenting. It still sits in the hierarchy and Find still
        // reaches it, but the host refuses input to it until a script activates it.
        if (!active) go.SetActive(false);
        return go;
    }

    /// <summary>A root object, inactive until the scene is complete.</summary>
    public static GameObject Root(string name, params Type[] components)
    {
        // Components passed here are added at creation, and Build passes only RectTransform. The
        // game scripts are added after SetActive(false), so their Awake waits for Build's
        // activation step, when every field has been filled.
        GameObject go = new GameObject(name, components);
        go.SetActive(false);
        return go;
    }

    static T C<T>(Transform parent, string name, bool active = true) where T : Component
    {
        // The object takes the name argument, not the type's name; Panel is the builder that names
        // by type.
        return Go(name, parent, active).AddComponent<T>();
    }

    static Text Txt(Transform parent, string name, string text = "")
    {
        Text t = C<Text>(parent, name);
        t.text = text;
        return t;
    }

    static Image Img(Transform parent, string name, bool active = true)
    {
        return C<Image>(parent, name, active);
    }

    static Button Btn(Transform parent, string name, UnityAction action, bool active = true)
    {
        GameObject go = Go(name, parent, active);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        // A null action leaves onClick empty, so clicking the button runs only listeners that
        // other code adds later.
        if (action != null) b.onClick.AddListener(action);
        return b;
    }

    /// <summary>A button named after the handler method of target, calling it.</summary>
    static Button H(MonoBehaviour target, string method, Transform parent = null)
    {
        // With no parent the button sits right under the script's own object, so the sign button
        // ends up at UI/HomePanel/ButtonSign_Click.
        return Btn(parent != null ? parent : target.transform, method, Call(target, method));
    }

    static UnityAction Call(MonoBehaviour target, string method)
    {
        // Binds to the named instance method on target, matched case-sensitively. A misspelt name,
        // or a method that doesn't fit UnityAction (no parameters, void), throws ArgumentException
        // while the scene is built rather than on click. Handlers that take an int are wired with
        // a lambda instead, as the classify tabs are.
        return (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, method);
    }

    static T Panel<T>(Transform ui) where T : Component
    {
        // The panel object is named after its type, for example UI/ClassifyPanel, and starts
        // inactive.
        return C<T>(ui, typeof(T).Name, false);
    }

    static Text[] Texts(Transform parent, params string[] names)
    {
        // ConvertAll keeps the order of names, so result[i] is the Text named names[i];
        // BuildHistory relies on this.
        return Array.ConvertAll(names, n => Txt(parent, n));
    }

    // --- the scene ------------------------------------------------------------------------------

    public static void Build()
    {
        GameObject gameGo = Root("Game");
        // Game is added after Root deactivated its object, so its Awake is held until the
        // activation at the end of Build.
        Game game = gameGo.AddComponent<Game>();
        GameObject sdkGo = Root("SDK");
        sdkGo.AddComponent<SDK>();
        GameObject audioGo = Root("AudioManager");
        AudioManager audio = audioGo.AddComponent<AudioManager>();
        // Only the UI root gets a RectTransform, since it is the parent of every panel.
        GameObject uiGo = Root("UI", typeof(RectTransform));
        uiGo.AddComponent<UI>();
        Transform ui = uiGo.transform;

        // audio: two effect sources, one music source, the clips the scripts play by name
        audio.SoundSourceList = new[] { Source(audioGo, "Sound"), Source(audioGo, "Sound") };
        // The two effect sources above share the name Sound, so a path tells them apart by index:
        // AudioManager/Sound[1] is the second one.
        audio.MusicSource = Source(audioGo, "Music");
        foreach (string clip in new[] { "bgm", "click", "movebgm", "openning", "victory", "star", "destroy", "award" })
        {
            // Each clip is one second long: 44100 samples of one channel at 44100 Hz, not
            // streamed, and silent because no sample data is written.
            audio.clips.Add(AudioClip.Create(clip, 44100, 1, 44100, false));
        }

        // Each builder appends its panel to UI, so this call order is the panels' sibling order.
        // BuildStage must follow BuildClassify, because it searches UI for the ClassifySmall cards
        // that BuildClassify made; run earlier, it would find none and leave every card's
        // stageTypeText unset.
        BuildHome(ui, game, audio);
        BuildClassify(ui);
        BuildStage(ui);
        BuildStore(ui);
        BuildGame(ui, game);
        BuildWin(ui);
        BuildFail(ui);
        BuildPause(ui);
        BuildMessage(ui);
        BuildGuide(ui);
        BuildDuel(ui);
        BuildHistory(ui);
        BuildMatching(ui);
        BuildDuelGame(ui);
        BuildDuelEnd(ui);
        BuildRename(ui);
        BuildGrade(ui);
        BuildDuelStore(ui);

        // The roots are activated only now, so each script's Awake runs with its fields already
        // set.
        gameGo.SetActive(true);
        sdkGo.SetActive(true);
        audioGo.SetActive(true);
        uiGo.SetActive(true);
    }

    static AudioSource Source(GameObject parent, string name)
    {
        // A plain GameObject without a RectTransform, since audio sources are not UI.
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<AudioSource>();
    }

    static void BuildHome(Transform ui, Game game, AudioManager audio)
    {
        HomePanel p = Panel<HomePanel>(ui);
        Transform t = p.transform;
        p.username = Txt(t, "username");
        // The name Text gets a Button but no Image; clicking UI/HomePanel/username calls ReName.
        p.username.gameObject.AddComponent<Button>().onClick.AddListener(p.ReName);
        p.totalCoins = Txt(t, "totalCoins");
        p.tips = Txt(t, "tips", "按右边屏幕加速，左边刹车，倾斜手机调整车身").gameObject;
        // Builds the chain stagechose/bikechose/car under the panel. Nothing is stored in a field;
        // the chain exists so lookups by that path find it.
        Img(Go("bikechose", Go("stagechose", t).transform).transform, "car");
        H(p, "ButtonCommom_Click");
        H(p, "ButtonHigh_Click");
        p.signBut = H(p, "ButtonSign_Click").transform;
        H(p, "ButtonSetOn_Click");
        H(p, "ButtonStore_Click");
        H(p, "ButtonDuel_Click");

        // the online gift: its own button opens the award view (child 0) and starts the countdown
        GameObject oaGo = Go("OnlineAward", t);
        // Image, Button and OnlineAward share one object, so awardButs holds the very button that
        // opens the award view.
        oaGo.AddComponent<Image>();
        Button oaButton = oaGo.AddComponent<Button>();
        oaButton.onClick.AddListener(p.OnlineAwardButtonOn_Click);
        OnlineAward oa = oaGo.AddComponent<OnlineAward>();
        p.oaBut = oaGo.transform;
        // The view is created before time, which makes it child 0 of OnlineAward and time child 1.
        Transform view = Go("Image", oaGo.transform, false).transform;
        p.onlineAward = view.gameObject;
        oa.awardGuang = Img(view, "guang").gameObject;
        oa.awardButs = new[] { oaButton };
        p.OAcoinText = new[] { Txt(view, "coin") };
        Btn(view, "Button", null);
        p.adbuts = new[] { Btn(view, "adButton", null).gameObject };
        H(p, "CloseOnlineAward", view);
        // time starts hidden, and timetext is the Text inside it.
        p.timeOgj = Go("time", oaGo.transform, false);
        p.timetext = Txt(p.timeOgj.transform, "Text");

        // settings view: volume slider, sound toggle (the audio manager's), close
        p.setobj = Go("setobj", t, false);
        // value and isOn are set before their listeners are added, so building the scene calls
        // neither Setvolume nor ToggleSound_Changed.
        p.soundSlider = C<Slider>(p.setobj.transform, "Setvolume");
        p.soundSlider.value = 1;
        // The lambda drops the slider's new value and calls Setvolume with no arguments.
        p.soundSlider.onValueChanged.AddListener(v => p.Setvolume());
        // The toggle is stored on the audio manager, but its listener is the home panel's handler.
        // It lives under setobj, at UI/HomePanel/setobj/ToggleSound_Changed.
        audio.soundtoggle = C<Toggle>(p.setobj.transform, "ToggleSound_Changed");
        audio.soundtoggle.isOn = true;
        audio.soundtoggle.onValueChanged.AddListener(p.ToggleSound_Changed);
        H(p, "CloseSet", p.setobj.transform);
        // sound is the first of the two effect sources, and music is the same source as
        // audio.MusicSource.
        p.sound = audio.SoundSourceList[0];
        p.music = audio.MusicSource;

        // daily sign-in view
        p.signView = Go("SignView", t, false);
        p.signView.AddComponent<SignView>();
        GameObject sign = p.signView;
        // The lambda captures the local sign, so Close hides exactly the view that game.signView
        // also holds.
        Btn(sign.transform, "Close", () => sign.SetActive(false));
        game.signView = sign;

        // coin top-up view, opened and closed by plain buttons
        GameObject topGo = Go("Topup", t, false);
        Topup top = topGo.AddComponent<Topup>();
        top.totalCoins = Txt(topGo.transform, "totalCoins");
        Transform bg = Go("bg", topGo.transform).transform;
        // Builds six offers named 1 to 6 under bg, each with a price Text and a Button with no
        // listener, for example UI/HomePanel/Topup/bg/3/Button.
        for (int i = 1; i <= 6; i++)
        {
            Transform item = Go(i.ToString(), bg).transform;
            Txt(item, "price");
            Btn(item, "Button", null);
        }
        Btn(topGo.transform, "Close", () => topGo.SetActive(false));
        // The opening button sits on the home panel, outside Topup, so it can be clicked while
        // Topup is hidden.
        Btn(t, "ButtonTopup", () => topGo.SetActive(true));
    }

    /// <summary>
    /// Parent/child pairs for the eight city cards, in type order 1 to 8: the first three go under
    /// commom and the other five under high. Index i matches CityTitles[i], tab
    /// TypeButtonClick(i+1) and cs[i]. The same child name can occur under both parents.
    /// </summary>
    static readonly string[] CityPaths =
    {
        "commom/xian", "commom/beijin", "commom/shanghai",
        "high/hangzhou", "high/haerbing", "high/shanghai", "high/beijin", "high/xian",
    };
    static readonly string[] CityTitles = { "西安", "北京", "上海", "高级杭州", "高级哈尔滨", "高级上海", "高级北京", "高级西安" };

    static void BuildClassify(Transform ui)
    {
        ClassifyPanel p = Panel<ClassifyPanel>(ui);
        Transform t = p.transform;
        p.total = Txt(t, "total");
        H(p, "ButtonBack_Click");
        p.commomStage = Go("commom", t);
        p.highStage = Go("high", t);
        // The four arrays have one slot per type, at index type-1.
        p.lockobjs = new GameObject[8];
        p.selectobjs = new GameObject[8];
        p.locks = new GameObject[8];
        p.cs = new ClassifySmall[8];
        for (int i = 0; i < 8; i++)
        {
            // type is declared inside the loop, so each lambda captures its own copy. Capturing i
            // instead would give every tab the value i holds after the loop, 8, which means type
            // 9.
            int type = i + 1;
            // The first three tabs go under commom and the rest under high, the same split as
            // CityPaths. For example, the tab for type 3 is named TypeButtonClick(3) and calls
            // TypeButtonClick(3).
            Transform tab = Btn((i < 3 ? p.commomStage : p.highStage).transform, "TypeButtonClick(" + type + ")", () => p.TypeButtonClick(type)).transform;
            p.lockobjs[i] = Img(tab, "lock").gameObject;
            p.selectobjs[i] = Img(tab, "select", false).gameObject;
            p.locks[i] = Img(tab, "mark").gameObject;
        }
        for (int i = 0; i < 8; i++)
        {
            string[] path = CityPaths[i].Split('/');
            // t.Find resolves commom or high, which were created above, so each card follows that
            // group's tabs. For example, high holds TypeButtonClick(4) to (8), then hangzhou,
            // haerbing, shanghai, beijin and xian.
            GameObject card = Go(path[1], t.Find(path[0]), false);
            card.AddComponent<Image>();
            card.AddComponent<Button>();
            ClassifySmall cs = card.AddComponent<ClassifySmall>();
            // The card's Button has no listener here. cs.type equals the tab's type, so card i and
            // tab i stand for the same city.
            cs.type = i + 1;
            Txt(card.transform, "title", CityTitles[i]);
            cs.starText = Txt(card.transform, "starText");
            cs.locktotalstar = Txt(card.transform, "locktotalstar");
            p.cs[i] = cs;
        }
        // lockobj is one hidden dialog shared by all cards, with hint and star texts and the close
        // and pay buttons.
        p.lockobj = Go("lockobj", t, false);
        p.lockHint = Txt(p.lockobj.transform, "lockHint");
        p.lockStar = Txt(p.lockobj.transform, "lockStar");
        H(p, "CloseLockOnclick", p.lockobj.transform);
        H(p, "UnlockPay", p.lockobj.transform);
    }

    static void BuildStage(Transform ui)
    {
        StagePanel p = Panel<StagePanel>(ui);
        Transform t = p.transform;
        Text title = Txt(t, "title");
        // Passing true includes inactive objects, which is needed because ClassifyPanel and all
        // its cards are inactive. Every card gets this panel's one title Text.
        foreach (ClassifySmall cs in ui.GetComponentsInChildren<ClassifySmall>(true))
        {
            cs.stageTypeText = title;
        }
        p.textStar = Txt(t, "textStar");
        p.star = Txt(t, "star");
        H(p, "ButtonBack_Click");
        ScrollView scroll = C<ScrollView>(t, "ScrollView");
        ((RectTransform)scroll.transform).sizeDelta = new Vector2(1920, 1080);
        p.contentTFM = (RectTransform)Go("Content", scroll.transform).transform;
        // The panel and the scroll view share the same Content transform.
        scroll.contentTFM = p.contentTFM;
        p.page = C<StagePage>(p.contentTFM, "Page");
        ((RectTransform)p.page.transform).sizeDelta = new Vector2(1920, 1080);
        // The page holds four cells, each with a lock image and three star images, star1 to star3
        // in order.
        p.page.cells = new StageCell[4];
        for (int i = 0; i < 4; i++)
        {
            StageCell cell = C<StageCell>(p.page.transform, "Cell" + i);
            cell.gameObject.AddComponent<Image>();
            cell.imageLock = Img(cell.transform, "lock");
            cell.stars = new[] { Img(cell.transform, "star1"), Img(cell.transform, "star2"), Img(cell.transform, "star3") };
            p.page.cells[i] = cell;
        }
    }

    static void BuildStore(Transform ui)
    {
        StorePanel p = Panel<StorePanel>(ui);
        Transform t = p.transform;
        p.textStar = Txt(t, "textStar");
        p.totalCoins = Txt(t, "totalCoins");
        p.btnBack = H(p, "ButtonBack_Click").gameObject;
        H(p, "ButtonStage_Click");
        H(p, "ButtonLeftClick");
        H(p, "ButtonRightClick");
        // The path is UI/StorePanel/Scroll View (1)/Viewport. The name holds spaces, which the
        // host's toggle, slide and drag commands accept because they read their value from the end
        // of the line.
        Transform viewport = Go("Viewport", Go("Scroll View (1)", t).transform).transform;
        // the shop camera looks straight into the card row; the card in front of it is the current one
        p.originCamera = Go("originCamera", viewport).transform;
        // Placed ten units back along the viewport's local z axis.
        p.originCamera.localPosition = new Vector3(0, 0, -10);
        p.contentTFM = (RectTransform)Go("Content", viewport).transform;
        GridLayoutGroup grid = p.contentTFM.gameObject.AddComponent<GridLayoutGroup>();
        // Cells are 400 by 600 with 20 units between them, so card centres are 420 apart along the
        // row.
        grid.cellSize = new Vector2(400, 600);
        grid.spacing = new Vector2(20, 0);
        p.contentTFM.gameObject.AddComponent<SmartSize>();

        BikeBox box = C<BikeBox>(p.contentTFM, "BikeBox");
        Transform b = box.transform;
        box.TFM = (RectTransform)b;
        box.TFM.sizeDelta = new Vector2(400, 600);
        box.gameObject.AddComponent<Image>();
        // The BoxCollider matches the card's 400 by 600 rect, with 10 units of depth, giving the
        // card a physics shape.
        box.gameObject.AddComponent<BoxCollider>().size = new Vector3(400, 600, 10);
        box.imageIcon = Img(b, "icon");
        box.textName = Txt(b, "name");
        box.textMaxSpeed = Txt(b, "maxSpeed");
        box.textAccSpeed = Txt(b, "accSpeed");
        box.textMass = Txt(b, "mass");
        box.bikePrice = Txt(b, "price");
        box.UseButton = Btn(b, "UseButton", null);
        box.BuyButton = Btn(b, "BuyButton", null);
        box.objectLock = Img(b, "lock").gameObject;
        box.objectSelected = Img(b, "selected", false).gameObject;
        // The card writes coins into the panel's own totalCoins Text.
        box.totalCoins = p.totalCoins;
        // This single card is the template the panel keeps as bikeBox.
        p.bikeBox = box;
    }

    static void BuildGame(Transform ui, Game game)
    {
        GamePanel p = Panel<GamePanel>(ui);
        // All game controls hang under Content, which starts hidden.
        Transform c = Go("Content", p.transform, false).transform;
        Transform timer = Img(c, "ImageTimer").transform;
        Txt(timer, "stageText");
        p.textTimer = Txt(timer, "Timer", "0.00");
        // look calls Game.LookMap, and lookback, hidden at first, calls Game.BackMap. The game and
        // the panel hold the same two objects.
        p.look = Btn(c, "look", game.LookMap).gameObject;
        p.lookback = Btn(c, "lookback", game.BackMap, false).gameObject;
        game.look1 = p.look;
        game.lookback = p.lookback;
        Transform store = Go("titlestore", c, false).transform;
        Img(store, "bikeimage");
        Txt(store, "bikename");
        p.storeBtn = H(p, "ButtonStore_Click", c).gameObject;
        H(p, "ButtonPause_Click", c);
        H(p, "ButtonRestart_Click", c);
        p.objTips = Txt(c, "tips", "点击屏幕开始").gameObject;
        // The four drive controls get LongPressButton and an Image but no Button. The host's click
        // therefore reaches them through their pointer handlers: a down in one step, then up and
        // click in the next.
        p.buttonSpeedUp = LongPress(c, "ButtonSpeedUp");
        p.buttonSpeedDown = LongPress(c, "ButtonSpeedDown");
        p.buttonLeft = LongPress(c, "ButtonLeft");
        p.buttonRight = LongPress(c, "ButtonRight");
    }

    static LongPressButton LongPress(Transform parent, string name)
    {
        LongPressButton b = C<LongPressButton>(parent, name);
        b.gameObject.AddComponent<Image>();
        return b;
    }

    static void BuildWin(Transform ui)
    {
        WinPanel p = Panel<WinPanel>(ui);
        Transform t = p.transform;
        Transform frame = Img(t, "ImageFrame").transform;
        p.stars = new[] { Img(frame, "star1"), Img(frame, "star2"), Img(frame, "star3") };
        Txt(frame, "Text", "下一颗星");
        p.hintText = Txt(t, "hintText");
        p.textTimer = Txt(t, "textTimer");
        p.totalCoins = Txt(t, "totalCoins");
        p.awardCoins = Txt(t, "awardCoins");
        H(p, "PlaybackButtonOn_Click");
        H(p, "ButtonRestart_Click");
        H(p, "ButtonNext_Click");
        H(p, "ButtonStore_Click");
        H(p, "ButtonBack_Click");

        // leaderboard: the row template; Rank clones it beside itself
        Item item = C<Item>(Go("Rank", t).transform, "Item");
        item.gameObject.AddComponent<Image>();
        item.ranking = Img(item.transform, "ranking");
        item.rankingText = Txt(item.transform, "rankingText");
        item.bike = Img(item.transform, "bike");
        item.bikeText = Txt(item.transform, "bikeText");
        item.time = Txt(item.transform, "time");

        // bonus chest: the chest opens the award view (st)
        NewResult nr = C<NewResult>(t, "NewResult");
        // One chest, a button named ButtonOclick that calls NewResult.ButtonOclick.
        nr.boxs = new[] { H(nr, "ButtonOclick").transform };
        nr.st = Go("award", nr.transform, false);
        Img(nr.st.transform, "jiangli");
        nr.coinText = Txt(nr.st.transform, "coin");
        // This button is named adButton but calls AdButtonOnClick, so its path doesn't follow the
        // handler's name.
        Btn(nr.st.transform, "adButton", nr.AdButtonOnClick);
        H(nr, "Close", nr.st.transform);
    }

    static void BuildFail(Transform ui)
    {
        FailPanel p = Panel<FailPanel>(ui);
        p.tiptext = Txt(p.transform, "tiptext");
        p.l1 = Img(p.transform, "l1").transform;
        p.r1 = Img(p.transform, "r1").transform;
        H(p, "ButtonHome_Click");
        H(p, "ButtonRestart_Click");
    }

    static void BuildPause(Transform ui)
    {
        PausePanel p = Panel<PausePanel>(ui);
        H(p, "ButtonContinue_Click");
        H(p, "ButtonRestart_Click");
        H(p, "ButtonHome_Click");
        H(p, "ButtonStore_Click");
    }

    static void BuildMessage(Transform ui)
    {
        MessagePanel p = Panel<MessagePanel>(ui);
        Transform t = p.transform;
        Transform image = Go("Image", t, false).transform;
        Txt(image, "Text", "金币不足请充值");
        // There are two different CloseButton objects, one under Image and one under adlockobj,
        // and both call CloseButton.
        H(p, "CloseButton", image);
        p.storelockobj = Go("storelockobj", t, false);
        Transform confirm = Img(p.storelockobj.transform, "Image").transform;
        Txt(confirm, "Text", "确定购买吗？");
        // Neither confirm button has a listener here.
        Btn(confirm, "ButtonOk", null);
        Btn(confirm, "Button", null);
        p.adlockobj = Go("adlockobj", t, false);
        Txt(p.adlockobj.transform, "Text", "金币不足，可通过完成关卡获取");
        H(p, "AdButton", p.adlockobj.transform);
        H(p, "CloseButton", p.adlockobj.transform);
    }

    static void BuildGuide(Transform ui)
    {
        GuidePanel p = Panel<GuidePanel>(ui);
        Transform t = p.transform;
        Txt(t, "hint", "按右边屏幕加速");
        // buttonOK has no listener here.
        p.buttonOK = Btn(t, "buttonOK", null);
        GameObject[] guides = new GameObject[5];
        Text[] hints = new Text[5];
        for (int i = 0; i < 5; i++)
        {
            // Objects are named guide2 to guide6 (i+2), matching the panel fields guide2 to guide6
            // below.
            GameObject g = Go("guide" + (i + 2), t, false);
            Guide1 g1 = g.AddComponent<Guide1>();
            g1.obj1 = Img(g.transform, "obj1").transform;
            // obj2 starts hidden while obj1 shows.
            g1.obj2 = Img(g.transform, "obj2", false).transform;
            hints[i] = Txt(g.transform, "hint");
            // Each guide's button calls that guide's own Guide1.Button_OnClick.
            H(g1, "Button_OnClick");
            guides[i] = g;
        }
        p.guide2 = guides[0];
        p.guide3 = guides[1];
        p.guide4 = guides[2];
        p.guide5 = guides[3];
        p.guide6 = guides[4];
        // Only the hints of guide2, guide3 and guide4 are stored on the panel.
        p.hintText2 = hints[0];
        p.hintText3 = hints[1];
        p.hintText4 = hints[2];
    }

    static void BuildDuel(Transform ui)
    {
        DuelPanel p = Panel<DuelPanel>(ui);
        Transform t = p.transform;
        p.textPlayer = Txt(t, "textPlayer");
        H(p, "ButtonPlayer_Click");
        p.imageGrade = Img(t, "imageGrade");
        p.textGrade = Txt(t, "textGrade");
        p.textCup = Txt(t, "textCup");
        p.textCoin = Txt(t, "textCoin");
        p.imageBike = Img(t, "imageBike");
        p.textBike = Txt(t, "textBike");
        p.textSpeed = Txt(t, "textSpeed");
        p.textAccelerate = Txt(t, "textAccelerate");
        p.textMass = Txt(t, "textMass");
        p.bikeContrainer = (RectTransform)Go("bikeContrainer", t).transform;
        // One DuelBikeBox is built as the panel's prefab, and its Button_Click button calls that
        // box's own method.
        DuelBikeBox box = C<DuelBikeBox>(p.bikeContrainer, "DuelBikeBox");
        Transform b = box.transform;
        box.imageSelected = Img(b, "imageSelected");
        box.imageIcon = Img(b, "imageIcon");
        box.imageLock = Img(b, "imageLock");
        box.textName = Txt(b, "textName");
        box.textPrice = Txt(b, "textPrice");
        box.textDescription = Txt(b, "textDescription");
        H(box, "Button_Click");
        p.prefab = box;
        p.objectDialog = Go("objectDialog", t, false);
        p.textDialogContent = Txt(p.objectDialog.transform, "textDialogContent");
        H(p, "DialogOK_Click", p.objectDialog.transform);
        H(p, "DialogCancel_Click", p.objectDialog.transform);
        // These five buttons are added under the panel after objectDialog, in this order.
        foreach (string m in new[] { "ButtonStart_Click", "ButtonGrade_Click", "ButtonHistory_Click", "ButtonStore_Click", "ButtonBack_Click" })
        {
            H(p, m);
        }
    }

    static void BuildHistory(Transform ui)
    {
        HistoryPanel p = Panel<HistoryPanel>(ui);
        Transform t = p.transform;
        p.cointext = Txt(t, "cointext");
        p.cuptext = Txt(t, "cuptext");
        H(p, "ButtonBack_Click");
        p.container = (RectTransform)Go("container", t).transform;
        HistoryBox box = C<HistoryBox>(p.container, "HistoryBox");
        Transform b = box.transform;
        box.textStage = Txt(b, "textStage");
        box.textResult = Txt(b, "textResult");
        box.textDatetime = Txt(b, "textDatetime");
        // Texts returns the five texts in the order named, so for each side index 0 is the player
        // text and index 4 the acc text.
        Text[] p1 = Texts(b, "textPlayer1", "textTimer1", "textCup1", "textSpeed1", "textAcc1");
        Text[] p2 = Texts(b, "textPlayer2", "textTimer2", "textCup2", "textSpeed2", "textAcc2");
        box.textPlayer1 = p1[0]; box.textTimer1 = p1[1]; box.textCup1 = p1[2]; box.textSpeed1 = p1[3]; box.textAcc1 = p1[4];
        box.textPlayer2 = p2[0]; box.textTimer2 = p2[1]; box.textCup2 = p2[2]; box.textSpeed2 = p2[3]; box.textAcc2 = p2[4];
        box.imageBike1 = Img(b, "imageBike1");
        box.imageBike2 = Img(b, "imageBike2");
        H(box, "Button_Click");
        p.prefab = box;
    }

    static void BuildMatching(Transform ui)
    {
        MatchingPanel p = Panel<MatchingPanel>(ui);
        Transform t = p.transform;
        p.textTimer = Txt(Go("Timer", t).transform, "textTimer");
        Transform p1 = Go("Player1", t).transform;
        p.imagePlayer1 = Img(p1, "imagePlayer1");
        p.textPlayer1 = Txt(p1, "textPlayer1");
        Transform p2 = Go("Player2", t).transform;
        // Player2 is moved 1440 units to the right of its parent's origin; Player1 stays at the
        // origin.
        p2.localPosition = new Vector3(1440, 0, 0);
        p.imagePlayer2 = Img(p2, "imagePlayer2");
        p.textPlayer2 = Txt(p2, "textPlayer2");
        p.imageVS = Img(t, "imageVS");
        p.buttonCancel = H(p, "ButtonCancel_Click");
    }

    static void BuildDuelGame(Transform ui)
    {
        DuelGamePanel p = Panel<DuelGamePanel>(ui);
        p.textPlayer1 = Txt(p.transform, "textPlayer1");
        p.textPlayer2 = Txt(p.transform, "textPlayer2");
        p.textTimer = Txt(p.transform, "textTimer", "0.00");
    }

    static void BuildDuelEnd(Transform ui)
    {
        DuelEndPanel p = Panel<DuelEndPanel>(ui);
        Transform t = p.transform;
        // Resources.Load returns null for an asset it can't find, so the build still completes
        // with a null slot. Slots 0 to 2 hold grade1 to grade3.
        p.resultSprites = new[] { Resources.Load<Sprite>("Grade/grade1"), Resources.Load<Sprite>("Grade/grade2"), Resources.Load<Sprite>("Grade/grade3") };
        p.imageResult = Img(t, "imageResult");
        p.textCups = Txt(t, "textCups");
        p.textCoins = Txt(t, "textCoins");
        p.textPlayer1 = Txt(t, "textPlayer1");
        p.textCup1 = Txt(t, "textCup1");
        p.textTimer1 = Txt(t, "textTimer1");
        p.imageBike1 = Img(t, "imageBike1");
        p.textPlayer2 = Txt(t, "textPlayer2");
        p.textCup2 = Txt(t, "textCup2");
        p.textTimer2 = Txt(t, "textTimer2");
        p.imageBike2 = Img(t, "imageBike2");
        H(p, "BackButton");
        H(p, "PlayBackButton_click");
    }

    static void BuildRename(Transform ui)
    {
        RenamePanel p = Panel<RenamePanel>(ui);
        // input is a plain Text, not an InputField; the host's type command sets its text
        // directly.
        p.input = Txt(p.transform, "input", "随机你的昵称");
        H(p, "ButtonRename_Click");
        H(p, "ButtonOk_Click");
        H(p, "ButtonCancel_Click");
    }

    static void BuildGrade(Transform ui)
    {
        GradePanel p = Panel<GradePanel>(ui);
        Transform t = p.transform;
        p.imageGrade = Img(t, "imageGrade");
        p.textName = Txt(t, "textName");
        p.textDescription = Txt(t, "textDescription");
        p.textCup = Txt(t, "textCup");
        p.textCoin = Txt(t, "textCoin");
        H(p, "ButtonLeft_Click");
        H(p, "ButtonRight_Click");
        H(p, "ButtonBack_Click");
        p.container = Go("container", t).transform;
        // One GradeBox is built as the template, and its Button_Click button calls that box's own
        // method.
        GradeBox box = C<GradeBox>(p.container, "GradeBox");
        box.imageIcon = Img(box.transform, "imageIcon");
        box.imageLock = Img(box.transform, "imageLock");
        box.imageLine = Img(box.transform, "imageLine");
        H(box, "Button_Click");
        p.gradeBox = box;
    }

    static void BuildDuelStore(Transform ui)
    {
        DuelStorePanel p = Panel<DuelStorePanel>(ui);
        p.textCoin = Txt(p.transform, "textCoin");
        H(p, "ButtonBack_Click");
        p.container = Go("container", p.transform).transform;
        // One GoodsBox is built as the panel's prefab, wired the same way as the other template
        // boxes.
        GoodsBox box = C<GoodsBox>(p.container, "GoodsBox");
        box.icon = Img(box.transform, "icon");
        box.txt = Txt(box.transform, "txt");
        H(box, "Button_Click");
        p.prefab = box;
    }
}
