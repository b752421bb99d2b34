/*
 * Runs one single-player stage: it spawns the chosen bike, builds a segment-based physics model of
 * the road, and steps that model each physics tick from touch and tilt input. Start wires
 * everything but defers building the Bike and the road boards by four seconds, so FixedUpdate does
 * nothing until then. Each tick advances the timer, runs sub-stepped physics, copies the result
 * onto the bike's transforms, appends a sample to the current run's record and drives the ghost
 * player. Finishing grades the time into stars and keeps the fastest run per stage on disk. Replay
 * mode, chosen by UI.winPanel.isBack, drives the shadow bike instead and skips physics.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class CGame : MonoBehaviour
{
    public GameController gameCtrl;
    public OpeningAni openingAni;
    public BikeController bikeCtrl;
    public BikeController shadow;
    protected Bike bike;
    public Transform startPoint;
    public Transform endPoint;

    // Physics simulation
    public float bikeTouchingGround = 1.0f; // Filtered version of touchingGround
    public Vector2D gravityToUse = new Vector2D(0.0f, -8.0f);
    /// <summary>
    /// Largest physics sub-step in seconds; RunPhysics splits each fixed step into enough sub-steps
    /// to stay at or below it.
    /// </summary>
    private static float PHYSICS_ITERATION_MAX_DT = 0.003f;
    private static float TOUCHING_GROUND_FILTER_K = 3.0f;

    /// <summary>
    /// Straight collision segments between consecutive road points, rebuilt once the start delay
    /// ends.
    /// </summary>
    public List<Board> boards = new List<Board>();

    public Transform cameraTFM;

    // Graphics
    public Transform flagTFM;
    public Item itemtfm;

    public float timer;

    public bool gaming;

    /// <summary>
    /// The run being recorded now; bestRecord holds whatever SaveRecord last read from disk.
    /// </summary>
    StageRecord curRecord = new StageRecord();
    StageRecord bestRecord = new StageRecord();
    RecordPlayer recordPlayer = new RecordPlayer();

    public bool backWheelTouchingGround;
    public bool frontWheelTouchingGround;

    public float timeOfBikeCrash;
    public float runningTime;

    float angleSpeed;
    bool isPlayingAudio;

    void Start()
    {
        cameraTFM = Camera.main.transform;
        // Looks the flag up by name first and falls back to the fixed path "Road/Flag"; the end
        // point falls back to the flag when there is no EndPoint child.
        flagTFM = Utils.FindChild(transform, "Flag");
        openingAni = GetComponentInChildren<OpeningAni>();
        startPoint = Utils.FindChild(transform, "StartPoint");
        endPoint = Utils.FindChild(transform, "EndPoint");
        if (flagTFM == null)
        {
            flagTFM = transform.Find("Road/Flag");
        }
        if (endPoint == null)
        {
            endPoint = flagTFM;
        }

        // The flag must be a trigger so the bike passes through it.
        flagTFM.GetComponent<BoxCollider2D>().isTrigger = true;

        StoreRow storerow = TableManager.StoreTable.GetRow(Game.userData.bikeId);
        // The bike prefab is picked through the store table row for the player's current bike id.
        GameObject bgo = Instantiate(Resources.Load<GameObject>(string.Format("Prefab/{0}", storerow.Prefab)));
        bgo.transform.SetParent(startPoint);
        bgo.transform.localPosition = new Vector3(0, 0, -0.1f);
        bgo.transform.localScale = Vector3.one;
        bgo.transform.localRotation = Quaternion.identity;

        // Runs before either delayed call, so the ghost is ready before the bike can move.
        LoadRecord();

        // In replay mode the scene's shadow bike becomes the controlled bike and the freshly
        // spawned prefab is not used for control.
        if (UI.winPanel.isBack)
        {
            shadow = transform.Find("Roads/StartPoint/shadow").GetComponent<BikeController>();
            bikeCtrl = shadow;
            bikeCtrl.onFinish = Bike_OnFinish;
        }
        else
        {
            bikeCtrl = bgo.GetComponent<BikeController>();
            bikeCtrl.onFinish = Bike_OnFinish;
        }

        cameraTFM = Camera.main.transform;

        // game ready
        DOVirtual.DelayedCall(2, () =>
        {
            openingAni.Play();
        });
        // Four seconds in, the physics bike and the boards are created; FixedUpdate returns early
        // until bike exists.
        DOVirtual.DelayedCall(4, () =>
        {
            UI.gamePanel.Init();
            UI.gamePanel.ShowContent();

            Vector3 offset = bikeCtrl.GetComponent<Collider2D>().offset;
            bike = new Bike(
               bikeCtrl.maxPower,
               bikeCtrl.maxAcceleration,
               bikeCtrl.maxBreaking,
               bikeCtrl.c,
               startPoint.position,
               offset,
               bikeCtrl.frontWheelTFM.localPosition,
               bikeCtrl.backWheelTFM.localPosition);

            boards = new List<Board>();
            Road[] roads = GetComponentsInChildren<Road>();
            // Each Road with n child points gives n-1 boards, each joining point j to j+1; for
            // example five points give boards "0" to "3".
            for (int i = 0, imax = roads.Length; i < imax; ++i)
            {
                Road road = roads[i];
                for (int j = 0, jmax = road.RoadTFM.childCount - 1; j < jmax; ++j)
                {
                    Vector3 p0 = road.RoadTFM.GetChild(j).position;
                    Vector3 p1 = road.RoadTFM.GetChild(j + 1).position;
                    Board bd = new Board(p0, p1);
                    bd.name = j.ToString();
                    boards.Add(bd);
                }
            }

            // Replay starts without waiting for the player: onStart, assigned below before this
            // call runs, sets gaming, and is then cleared so it cannot fire again.
            if (UI.winPanel.isBack)
            {
                UI.gamePanel.onStart();
                UI.gamePanel.onStart = null;
            }


        });

        UI.gamePanel.HideContent();
        UI.gamePanel.game = gameCtrl;
        UI.gamePanel.onStart = () =>
        {
            gaming = true;
        };
    }

    private void Bike_OnDrop()
    {
        // Both end handlers test and clear gaming, so only the first of a drop or a finish takes
        // effect.
        if (!gaming)
            return;
        gaming = false;
        BlurOptimized filter = Camera.main.gameObject.AddComponent<BlurOptimized>();
        filter.blurShader = Shader.Find("MobileBlur");

        UI.gamePanel.Hide();
        UI.failPanel.Show();

        // A drop shows only the fail panel and does not call SaveRecord.
        curRecord.isFinished = false;
    }

    private void Bike_OnFinish()
    {
        if (!gaming)
            return;
        gaming = false;

        // Stops drive or braking so the bike coasts after crossing the flag.
        if (bike.State != BikeState.IDLE)
        {
            bike.SetState(BikeState.IDLE);
            timeOfBikeCrash = runningTime;
        }

        BlurOptimized filter = Camera.main.gameObject.AddComponent<BlurOptimized>();
        filter.blurShader = Resources.Load<Shader>("MobileBlur");

        int star = 0;
        int id = Game.userData.stageId;
        StageRow srow = TableManager.StageTable.GetRow(id);
        // Lower times earn more stars; with Star3 30, Star2 40 and Star1 50, a time of 35 gives 2
        // stars and 55 gives 0, which shows the fail panel.
        if (timer <= srow.Star3)
        {
            star = 3;
        }
        else if (timer <= srow.Star2)
        {
            star = 2;
        }
        else if (timer <= srow.Star1)
        {
            star = 1;
        }

        if (star > 0)
        {
            UI.guidePanel.HideAll();
            UI.gamePanel.Hide();
            // The stored star count is only ever raised, never lowered.
            if (star > Game.userData.StageStar(id))
            {
                Game.UpdateStage(id, star);
            }
            UI.winPanel.Show(star, timer, srow.Star1, srow.Star2, srow.Star3);
            Rank r = new Rank();
            r.InitItem(10, timer);
        }
        else
        {
            UI.gamePanel.Hide();
            UI.failPanel.Show();
        }
        UI.winPanel.isBack = false;
        curRecord.isFinished = true;
        // The run is saved whether or not it earned a star.
        SaveRecord();
    }

    void SaveRecord()
    {
        curRecord.stageId = Game.userData.stageId;
        curRecord.bikeId = Game.userData.bikeId;
        curRecord.total = timer;
        string file = string.Format("{0}/stage{1}.bytes",
        Application.persistentDataPath, Game.userData.stageId);
        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf =
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
        if (System.IO.File.Exists(file))
        {
            using (System.IO.FileStream saved = System.IO.File.OpenRead(file))
                bestRecord = (StageRecord)bf.Deserialize(saved);
        }
        // A total of 0 means nothing was read from disk; otherwise a faster time wins, so a stored
        // 42.5 is replaced by a run of 40.1 but not by 45.
        if (bestRecord.total == 0 || curRecord.total < bestRecord.total)
        {
            if (System.IO.File.Exists(file))
            {
                System.IO.File.Delete(file);
            }
            System.IO.FileStream fs = System.IO.File.Create(file);
            bf.Serialize(fs, curRecord);
            fs.Close();
        }
    }

    public void PlayBack()
    {        
        // The restart runs first, then isBack is set; Start and FixedUpdate read that flag to pick
        // replay mode.
        UI.gamePanel.ButtonRestart_Click();
        UI.winPanel.isBack = true;
    }

    void Update()
    {
        // The camera follows the bike body but stays between x = -1 and five units past the end
        // point, and between y = 0 and 100; with the end at x 200 and the bike at 210, it sits at
        // 205.
        if (bikeCtrl != null)
        {
            Vector3 p = bikeCtrl.bodyTFM.position;
            p.x = p.x < -1.0f ? -1.0f : p.x;
            p.x = p.x > endPoint.position.x + 5.0f ? endPoint.position.x + 5.0f : p.x;
            p.y = Mathf.Clamp(p.y, 0, 100.0f);
            p.z = -10.0f;
            cameraTFM.position = p;
        }
    }

    void FixedUpdate()
    {
        if (bikeCtrl == null || bike == null)
            return;        

        // After a crash the simulation keeps running so the wrecked bike can keep falling;
        // otherwise ticks only advance while gaming.
        if (bike.State != BikeState.CRASHED && !gaming)
            return;

        // The first tick records a sample at time 0 before the timer advances.
        if (timer == 0)
        {
            WriteRecord();
        }
        timer += Time.fixedDeltaTime;
        UI.gamePanel.SetTimer(timer);

        angleSpeed = 0.0f;

        if (bike.State != BikeState.CRASHED)
        {
            if (Input.touchCount > 0)
            {
                // Touches in the top fifth of the screen (Unity measures y from the bottom) leave
                // the bike state unchanged; below that, the right half accelerates and the left
                // half brakes.
                if (Input.GetTouch(0).position.y < Screen.height * 0.8f)
                {
                    if (Input.GetTouch(0).position.x > Screen.width * 0.5f)
                    {

                        bike.SetState(BikeState.ACCELERATING);

                        // The flag keeps the engine audio from being restarted on every tick while
                        // the throttle is held.
                        if (!isPlayingAudio)
                        {
                            bikeCtrl.PlayAudio();
                            isPlayingAudio = true;
                        }
                    }
                    else
                    {
                        bike.SetState(BikeState.BRAKING);

                        isPlayingAudio = false;
                        AudioManager.StopMusic(null);
                    }


                }

            }
            else
            {
                bike.SetState(BikeState.IDLE);

                isPlayingAudio = false;
                AudioManager.StopMusic(null);

            }

            // Tilt becomes a rotation speed; a sideways acceleration of 0.2 gives -1.0.
            angleSpeed = Input.acceleration.x * -5f;

        }

        // In replay mode the physics bike does not advance.
        if (!UI.winPanel.isBack)
        {
            RunPhysics(Time.fixedDeltaTime);
        }

        // Wheel animation pauses once speed falls to 0.1 or below.
        if (bike.GetVelocity().Magnitude() > 0.1f)
        {
            bikeCtrl.AniResume();
        }
        else
        {
            bikeCtrl.AniPause();
        }

        // The physics result is copied onto the visible transforms before WriteRecord samples
        // them.
        bikeCtrl.bodyTFM.position = bike.bodyChassis.position;
        bikeCtrl.bodyTFM.eulerAngles = new Vector3(0, 0, bike.GetAngleDegrees());
        bikeCtrl.frontWheelTFM.position = bike.bodyWheelFront.position;
        bikeCtrl.frontWheelTFM.eulerAngles = new Vector3(0, 0, bike.bodyWheelFront.rotationAngle);
        bikeCtrl.backWheelTFM.position = bike.bodyWheelBack.position;
        bikeCtrl.backWheelTFM.eulerAngles = new Vector3(0, 0, bike.bodyWheelBack.rotationAngle);

        WriteRecord();
        PlayRecord();
    }

    void LoadRecord()
    {
        // Any failure while loading the ghost record is logged and swallowed so Start can
        // continue; when the stage has no record row, the default recordPlayer from the field
        // initializer stays in place.
        try
        {
            RecordRow rrow = TableManager.RecordTable.GetRow(Game.userData.stageId);
            if(rrow!=null)
            {
                System.IO.MemoryStream ms = new System.IO.MemoryStream(
                    Resources.Load<TextAsset>(string.Format("Record/{0}", rrow.File)).bytes);
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf =
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                StageRecord record = (StageRecord)bf.Deserialize(ms);              
                recordPlayer = new RecordPlayer();
                recordPlayer.Init(record, startPoint);
            }
            
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }
    }

    void WriteRecord()
    {
        BikeSample sample = new BikeSample();
        sample.x = bikeCtrl.bodyTFM.position.x;
        sample.y = bikeCtrl.bodyTFM.position.y;
        sample.z = bikeCtrl.bodyTFM.eulerAngles.z;
        sample.x1 = bikeCtrl.frontWheelTFM.position.x;
        sample.y1 = bikeCtrl.frontWheelTFM.position.y;
        sample.z1 = bikeCtrl.frontWheelTFM.eulerAngles.z;
        sample.x2 = bikeCtrl.backWheelTFM.position.x;
        sample.y2 = bikeCtrl.backWheelTFM.position.y;
        sample.z2 = bikeCtrl.backWheelTFM.eulerAngles.z;
        sample.t = timer;
        curRecord.AddSample(sample);
    }

    /// <summary>
    /// In normal play the ghost gets the player's body transform; in replay it is passed null.
    /// </summary>
    void PlayRecord()
    {
        if (recordPlayer != null && recordPlayer.IsValid)
        {
            if (!UI.winPanel.isBack)
            {
                recordPlayer.Play(timer, bikeCtrl.bodyTFM);
            }
            else
            {
                recordPlayer.Play(timer, null);
            }
        }
    }

    void RunPhysics(float timeSinceLastFrame)
    {
        int i;
        float touchingGroundRaw = 0.0f;

        // For example a fixed step of 0.02 gives 0.02 / 0.003 = 6.67, truncated to 6, plus 1,
        // which is 7 sub-steps of about 0.00286 s each.
        int physicsSubIterationNum = (int)(timeSinceLastFrame / PHYSICS_ITERATION_MAX_DT) + 1;
        float physicsSubIterationDt = timeSinceLastFrame / physicsSubIterationNum;

        // Cleared once per call rather than per sub-step, so a wheel counts as touching if it
        // touched in any sub-step.
        backWheelTouchingGround = false;
        frontWheelTouchingGround = false;

        for (int step = 0; step < physicsSubIterationNum; ++step)
        {
            bike.ApplyGravity(gravityToUse, physicsSubIterationDt);

            bike.IterateSprings(physicsSubIterationDt);

            for (i = 0; i < boards.Count; i++)
            {
                Board currBoard = boards[i];

                // Each board is tested against the back wheel, the front wheel and then the
                // chassis, in that order, once per sub-step.
                if (bike.CheckAnyCollisionPossible(currBoard))
                {
                    float collisionLevel;

                    //
                    // wheelBack <> world
                    //
                    collisionLevel = bike.CollideBackWheelToBoard(currBoard, physicsSubIterationDt);

                    if (collisionLevel > 0.0f)
                    {
                        backWheelTouchingGround = true;
                    }

                    //
                    // wheelFront <> world
                    //
                    collisionLevel = bike.CollideFrontWheelToBoard(currBoard, physicsSubIterationDt);

                    if (collisionLevel > 0.0f)
                    {
                        frontWheelTouchingGround = true;
                    }

                    //
                    // chassis <> world
                    //
                    collisionLevel = bike.CollideChassisToBoard(currBoard, physicsSubIterationDt);
                }
            }

            bike.Update(physicsSubIterationDt);

            if (!bike.HasCrashed())
            {
                // Tilt steering applies only before a crash and is told whether the front wheel is
                // grounded.
                bike.Rotate(angleSpeed, physicsSubIterationDt, frontWheelTouchingGround);
            }
        }

        // Fatal contact is checked once per call, after all sub-steps; the first board that hits
        // stops the search.
        for (i = 0; i < boards.Count; ++i)
        {
            Board curBoard = boards[i];
            if (bike.CheckFatalCollision(curBoard))
            {
                if (bike.State != BikeState.CRASHED)
                {
                    bike.SetState(BikeState.CRASHED);
                    timeOfBikeCrash = runningTime;
                    bikeCtrl.Crash();
                    Bike_OnDrop();
                }

                break;
            }
        }

        if (bike.GetChassisPosition().y < -5.0f)
        {
            // Falling below y = -5 behind the start point calls Game.LoadStage(0) outside replay
            // mode; falling anywhere else counts as a crash.
            if (bike.GetChassisPosition().x < startPoint.position.x)
            {
                if (!UI.winPanel.isBack)
                {
                    UI.HideAllPanel();
                    Game.LoadStage(0);
                    UI.gamePanel.Show();
                }
            }
            else if (bike.State != BikeState.CRASHED)
            {
                bike.SetState(BikeState.CRASHED);
                timeOfBikeCrash = runningTime;
                bikeCtrl.Crash();
                Bike_OnDrop();
            }

        }

        if (frontWheelTouchingGround || backWheelTouchingGround)
        {
            touchingGroundRaw = 1.0f;
        }


        // A first-order low-pass: with k = 3 and a 0.02 step the value moves 6% toward the raw
        // reading, so 1.0 with no contact becomes 0.94.
        bikeTouchingGround += (touchingGroundRaw - bikeTouchingGround) * TOUCHING_GROUND_FILTER_K * timeSinceLastFrame;
    }
}
