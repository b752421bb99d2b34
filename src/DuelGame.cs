/*
 * Runs a duel race: the player's bike is simulated against a recorded opponent ghost, and the
 * battle result is decided when either one reaches the flag or after the player drops. Start
 * spawns the battle bike, gives the ghost player the opponent's record and, after a four-second
 * intro, builds the physics bike and road boards and sets gaming. FixedUpdate reads touch and a
 * tilt gain chosen by bike id, runs sub-stepped physics, copies the result to the transforms,
 * records a sample and plays the ghost. EndBattle compares the two records, works out cup and coin
 * changes, saves both data sets and shows the end panel.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityStandardAssets.ImageEffects;

public class DuelGame : MonoBehaviour
{
    public GameController gameCtrl;
    public OpeningAni openingAni;
    public BikeController bikeCtrl;
    public BikeController shadow;
    protected Bike bike;
    /// <summary>
    /// Declared here but not invoked in this class.
    /// </summary>
    public UnityAction onStart;
    public Transform startPoint;
    public Transform endPoint;
    /// <summary>
    /// Both found once in Start and updated manually from LateUpdate, after the camera moves.
    /// </summary>
    Follow follow;
    SpriteCycleParallax spriteCycle;
    public Vector2D gravityToUse = new Vector2D(0.0f, -8.0f);
    private static float PHYSICS_ITERATION_MAX_DT = 0.003f;
    private static float TOUCHING_GROUND_FILTER_K = 3.0f;
    public List<Board> boards = new List<Board>();

    public Transform cameraTFM;

    // Graphics
    public Transform flagTFM;

    public float timer;

    /// <summary>
    /// Not read in this class.
    /// </summary>
    int soundPlay = 1;

    public bool gaming;
    /// <summary>
    /// Set when the player's bike crashes or falls; the camera then follows the ghost, and
    /// PlayRecord ends the battle once the ghost's recording has run out.
    /// </summary>
    bool isDrop;
    StageRecord curRecord = new StageRecord();
    StageRecord bestRecord = new StageRecord();
    RecordPlayer recordPlayer = new RecordPlayer();

    public bool backWheelTouchingGround;
    public bool frontWheelTouchingGround;

    public float timeOfBikeCrash;
    public float runningTime;

    float angleSpeed;
    bool isPlayingAudio;
    public float bikeTouchingGround = 1.0f; // Filtered version of touchingGround

    void Start()
    {
        follow = FindObjectOfType<Follow>();
        spriteCycle = FindObjectOfType<SpriteCycleParallax>();
        cameraTFM = Camera.main.transform;
        flagTFM = Utils.FindChild(transform, "Flag");
        openingAni = GetComponentInChildren<OpeningAni>();
        startPoint = Utils.FindChild(transform, "StartPoint");
        endPoint = Utils.FindChild(transform, "EndPoint");
        if (endPoint == null)
        {
            endPoint = flagTFM;
        }
        if (endPoint == null)
        {
            endPoint = flagTFM;
        }

        flagTFM.GetComponent<Collider2D>().isTrigger = true;        

        // The player's bike comes from the bike table by battleData.bike1.
        BikeRow brow = TableManager.BikeTable.GetRow(Game.battleData.bike1);
        GameObject bgo = Instantiate(Resources.Load<GameObject>(string.Format("Prefab/{0}", brow.Prefab)));
        bgo.transform.SetParent(startPoint);
        bgo.transform.localPosition = new Vector3(0, 0, -0.1f);
        bgo.transform.localScale = Vector3.one;
        bgo.transform.localRotation = Quaternion.identity;
        bikeCtrl = bgo.GetComponent<BikeController>();
        bikeCtrl.onFinish = Bike_OnFinish;

        LoadRecord();
        shadow = transform.Find("Roads/StartPoint/shadow").GetComponent<BikeController>();
        // The shadow bike under the start point plays the opponent; its reaching the flag has its
        // own handler.
        shadow.onFinish = Bike_OnFinishShadow;

        Camera camera = Camera.main;
        cameraTFM = camera.transform;

        // game ready
        DOVirtual.DelayedCall(2, () =>
        {
            openingAni.Play();
        });
        // Unlike single play, gaming is set directly at the end of the four-second delay with no
        // start callback.
        DOVirtual.DelayedCall(4, () =>
        {
            UI.duelGamePanel.Init();
            UI.duelGamePanel.gameCtrl = gameCtrl;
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
            for (int i = 0, imax = roads.Length; i < imax; ++i)
            {
                Road road = roads[i];
                // n road points give n-1 boards, each joining point j to j+1.
                for (int j = 0, jmax = road.RoadTFM.childCount - 1; j < jmax; ++j)
                {
                    Vector3 p0 = road.RoadTFM.GetChild(j).position;
                    Vector3 p1 = road.RoadTFM.GetChild(j + 1).position;
                    Board bd = new Board(p0, p1);
                    bd.name = j.ToString();
                    boards.Add(bd);
                }
            }

            // start to game
            gaming = true;
        });        
    }

    void LoadRecord()
    {
        recordPlayer = new RecordPlayer();
        // The ghost replays record2, the opponent's run.
        recordPlayer.Init(Game.battleData.record2, startPoint);
    }

    void EndBattle()
    {
        // The battle data is read and written in place and then handed to the end panel.
        if (Game.battleData == null)
            return;

        BattleData battledata = Game.battleData;
        curRecord.bikeId = battledata.bike1;
        curRecord.total = timer;
        battledata.datetime = System.DateTime.Now.ToShortTimeString();
        battledata.record1 = curRecord;
        battledata.timer1 = curRecord.total;

        // If both finished, the faster time wins; with timer1 30 and timer2 32,
        // timer2.CompareTo(timer1) is 1, a win. If neither finished it is a draw. Otherwise
        // whoever finished wins.
        if (battledata.record1.isFinished == battledata.record2.isFinished)
        {
            if (battledata.record1.isFinished)
            {
                battledata.result = battledata.timer2.CompareTo(battledata.timer1);
            }
            else
            {
                battledata.result = 0;
            }
        }
        else
        {
            battledata.result = battledata.record1.isFinished ? 1 : -1;
        }

        // Cup changes use integer division; with cup1 100 and cup2 150 a win gives 25 + 50/5 = 35
        // cups and (20 + 50/10) times the grade's coin factor in coins, truncated. A loss with
        // cup1 150 and cup2 100 gives -35 cups and no coins. A draw leaves cups and coins as
        // battledata already held them.
        if (battledata.result == 1)
        {
            GradeRow grow = TableManager.GradeTable.GetRow(Game.duelData.grade);
            battledata.cups = 25 + (battledata.cup2 - battledata.cup1) / 5;
            battledata.coins = (int)((20 + (battledata.cup2 - battledata.cup1) / 10) * grow.CoinFactor);
        }
        else if (battledata.result == -1)
        {
            battledata.cups = -(25 + (battledata.cup1 - battledata.cup2) / 5);
            battledata.coins = 0;
        }

        Game.duelData.AddCup(battledata.cups);
        Game.userData.coins += battledata.coins;
        // Once the total is updated, cup1 holds the player's new cup count and no longer the
        // pre-battle value.
        battledata.cup1 = Game.duelData.cups;        
        Game.SaveDuelData();
        Game.SaveUserData();
        Game.EndBattle();

        UI.duelEndPanel.Show();
        UI.duelEndPanel.battledata = battledata;
        UI.duelEndPanel.SetData(battledata);
    }

    private void Bike_OnDrop()
    {
        // A drop does not clear gaming, so ticks keep running; the battle ends now only if the
        // ghost has already finished its recording, otherwise PlayRecord ends it later.
        if (!gaming)
            return;
        isDrop = true;
        curRecord.isFinished = false;

        if (timer > recordPlayer.TotalTime)
        {
            EndBattle();
        }
    }

    private void Bike_OnFinish()
    {
        if (!gaming)
            return;
        gaming = false;

        if (bike.State != BikeState.IDLE)
        {
            bike.SetState(BikeState.IDLE);
            timeOfBikeCrash = runningTime;
        }

        BlurOptimized filter = Camera.main.gameObject.AddComponent<BlurOptimized>();
        filter.blurShader = Resources.Load<Shader>("MobileBlur");
        curRecord.isFinished = true;
        EndBattle();
    }

    /// <summary>
    /// The opponent reached the flag first, so the player's run counts as unfinished, giving a loss
    /// unless both runs count as unfinished.
    /// </summary>
    private void Bike_OnFinishShadow()
    {
        if (!gaming)
            return;
        gaming = false;

        if (bike.State != BikeState.IDLE)
        {
            bike.SetState(BikeState.IDLE);
            timeOfBikeCrash = runningTime;
        }

        BlurOptimized filter = Camera.main.gameObject.AddComponent<BlurOptimized>();
        filter.blurShader = Resources.Load<Shader>("MobileBlur");

        curRecord.isFinished = false;
        EndBattle();
    }

    void FixedUpdate()
    {
        if (bikeCtrl == null || bike == null)
            return;

        // After a crash the simulation keeps running so the wrecked bike can keep falling.
        if (bike.State != BikeState.CRASHED && !gaming)
            return;

        if (timer == 0)
        {
            WriteRecord();
        }
        timer += Time.fixedDeltaTime;
        UI.duelGamePanel.SetTimer(timer);
        angleSpeed = 0.0f;

        if (bike.State != BikeState.CRASHED)
        {
            if (Input.touchCount > 0)
            {
                // Touches in the top fifth of the screen leave the state unchanged; below that,
                // right accelerates and left brakes.
                if (Input.GetTouch(0).position.y < Screen.height * 0.8f)
                {
                    if (Input.GetTouch(0).position.x > Screen.width * 0.5f)
                    {

                        bike.SetState(BikeState.ACCELERATING);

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
            // Tilt gain depends on the bike id: ids 1 to 5 use 3, 7, 10, 13 and 15, and 6 to 10
            // repeat that pattern; any other id leaves angleSpeed 0, so tilt does nothing. With
            // gain 10, a sideways acceleration of 0.1 gives -1.0.
            switch (Game.userData.bikeId)
            {
                case 1:
                    angleSpeed = Input.acceleration.x * -3f;
                    break;
                case 2:
                    angleSpeed = Input.acceleration.x * -7f;
                    break;
                case 3:
                    angleSpeed = Input.acceleration.x * -10f;
                    break;
                case 4:
                    angleSpeed = Input.acceleration.x * -13f;
                    break;
                case 5:
                    angleSpeed = Input.acceleration.x * -15f;
                    break;
                case 6:
                    angleSpeed = Input.acceleration.x * -3f;
                    break;
                case 7:
                    angleSpeed = Input.acceleration.x * -7f;
                    break;
                case 8:
                    angleSpeed = Input.acceleration.x * -10f;
                    break;
                case 9:
                    angleSpeed = Input.acceleration.x * -13f;
                    break;
                case 10:
                    angleSpeed = Input.acceleration.x * -15f;
                    break;
                default:
                    break;
            }
        }

        // Unlike single play, physics always runs here.
        RunPhysics(Time.fixedDeltaTime);

        if (bike.GetVelocity().Magnitude() > 0.1f)
        {
            bikeCtrl.AniResume();
        }
        else
        {
            bikeCtrl.AniPause();
        }

        // Transforms are updated before WriteRecord samples them.
        bikeCtrl.bodyTFM.position = bike.bodyChassis.position;
        bikeCtrl.bodyTFM.eulerAngles = new Vector3(0, 0, bike.GetAngleDegrees());
        bikeCtrl.frontWheelTFM.position = bike.bodyWheelFront.position;
        bikeCtrl.frontWheelTFM.eulerAngles = new Vector3(0, 0, bike.bodyWheelFront.rotationAngle);
        bikeCtrl.backWheelTFM.position = bike.bodyWheelBack.position;
        bikeCtrl.backWheelTFM.eulerAngles = new Vector3(0, 0, bike.bodyWheelBack.rotationAngle);

        WriteRecord();
        PlayRecord();
    }

    void LateUpdate()
    {
        Vector3 p;
        // After a drop the camera follows the ghost so the player can watch the rest of the race.
        if (isDrop)
        {
            p = recordPlayer.shadowTFM.position;
        }
        else
        {
            p = bikeCtrl.bodyTFM.position;
        }        
        p.x = p.x < -1.0f ? -1.0f : p.x;
        // The camera may run up to eight units past the end point, with y held between 0 and 100.
        p.x = p.x > endPoint.position.x + 8.0f ? endPoint.position.x + 8.0f : p.x;
        p.y = Mathf.Clamp(p.y, 0, 100.0f);
        p.z = -10.0f;
        cameraTFM.position = p;
        // These are updated only after the camera has moved, so they use this frame's camera
        // position.
        if (follow)
        {
            follow.Update2();
        }

        if (spriteCycle)
        {
            spriteCycle.Update2();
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
    /// The ghost is always given the player's body transform, even after a drop.
    /// </summary>
    void PlayRecord()
    {
        if (recordPlayer != null && recordPlayer.IsValid)
        {
            recordPlayer.Play(timer, bikeCtrl.bodyTFM);
        }

        // After a drop, the battle is ended once the timer passes the ghost's total recorded time.
        if(isDrop)
        {
            if(timer > recordPlayer.TotalTime)
            {
                EndBattle();
            }
        }
    }

    void RunPhysics(float timeSinceLastFrame)
    {
        int i;
        float touchingGroundRaw = 0.0f;

        // A 0.02 s fixed step is split into 7 sub-steps of about 0.00286 s, keeping each at or
        // below PHYSICS_ITERATION_MAX_DT.
        int physicsSubIterationNum = (int)(timeSinceLastFrame / PHYSICS_ITERATION_MAX_DT) + 1;
        float physicsSubIterationDt = timeSinceLastFrame / physicsSubIterationNum;

        // Cleared once per call, so a wheel counts as touching if it touched in any sub-step.
        backWheelTouchingGround = false;
        frontWheelTouchingGround = false;

        for (int step = 0; step < physicsSubIterationNum; ++step)
        {
            bike.ApplyGravity(gravityToUse, physicsSubIterationDt);

            bike.IterateSprings(physicsSubIterationDt);

            for (i = 0; i < boards.Count; i++)
            {
                Board currBoard = boards[i];

                // Back wheel, front wheel and chassis are tested against each board in that order.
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
                bike.Rotate(angleSpeed, physicsSubIterationDt, frontWheelTouchingGround);
            }
        }

        // Fatal contact is checked after all sub-steps, and the search stops at the first hit.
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

        // Any fall below y = -5 is a crash here; there is no restart for falling behind the start.
        if (bike.GetChassisPosition().y < -5.0f && bike.State != BikeState.CRASHED)
        {
            bike.SetState(BikeState.CRASHED);
            timeOfBikeCrash = runningTime;
            curRecord.isFinished = false;
            bikeCtrl.Crash();
            Bike_OnDrop();
        }

        if (frontWheelTouchingGround || backWheelTouchingGround)
        {
            touchingGroundRaw = 1.0f;
        }


        // Low-pass filter: with k = 3 and a 0.02 step the value moves 6% toward the raw contact
        // reading each call.
        bikeTouchingGround += (touchingGroundRaw - bikeTouchingGround) * TOUCHING_GROUND_FILTER_K * timeSinceLastFrame;
    }
}
