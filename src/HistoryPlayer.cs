/*
 * Replays two recorded runs as ghost bikes, with the lead chosen from Game.battleData. Start
 * orders playerList so that index 0 is the lead and bikeTFM is its shadow. FixedUpdate advances
 * one shared clock for both runs, and LateUpdate aims the camera at the lead before refreshing
 * Follow and the parallax.
 */
using System.Collections.Generic;
using UnityEngine;

public class HistoryPlayer : MonoBehaviour
{
    public OpeningAni openingAni;
    public Transform startPoint;
    public Transform endPoint;
    public Transform cameraTFM;
    public Transform flagTFM;

    private float timer = 0f;

    private Follow follow;
    private SpriteCycleParallax spriteCycle;
    private Transform bikeTFM;

    private RecordPlayer player1 = new RecordPlayer();
    private RecordPlayer player2 = new RecordPlayer();
    private List<RecordPlayer> playerList = new List<RecordPlayer>();
    void Start()
    {
        follow = FindObjectOfType<Follow>();
        spriteCycle = FindObjectOfType<SpriteCycleParallax>();
        cameraTFM = Camera.main.transform;
        flagTFM = Utils.FindChild(transform, "Flag");


        this.openingAni = this.GetComponentInChildren<OpeningAni>();
        // Snaps the opening animation to its end pose.
        this.openingAni.EndState();
        startPoint = Utils.FindChild(transform, "StartPoint");
        endPoint = Utils.FindChild(transform, "EndPoint");
        // Without an EndPoint child, the flag bounds the camera.
        if (endPoint == null)
            endPoint = flagTFM;

        flagTFM.GetComponent<Collider2D>().isTrigger = true;

        //获取数据
        player1.Init(Game.battleData.record1, startPoint);
        player2.Init(Game.battleData.record2, startPoint);
        // A result of -1 leads with record2 and 1 leads with record1; on 0, record1 leads unless
        // its total time is the smaller one.
        switch (Game.battleData.result)
        {
            case -1:
                bikeTFM = player2.shadowTFM;
                playerList.Add(player2);
                playerList.Add(player1);
                break;
            case 0:
                if (player1.TotalTime < player2.TotalTime)
                {
                    bikeTFM = player2.shadowTFM;
                    playerList.Add(player2);
                    playerList.Add(player1);
                }
                else
                {
                    bikeTFM = player1.shadowTFM;
                    playerList.Add(player1);
                    playerList.Add(player2);
                }
                break;
            case 1:
                bikeTFM = player1.shadowTFM;
                playerList.Add(player1);
                playerList.Add(player2);
                break;
        }
    }

    private void FixedUpdate()
    {
        timer += Time.fixedDeltaTime;
        playerList[0].Play(timer, null);
        // The lead is drawn fully opaque, and the second bike fades by its distance to the lead.
        playerList[1].Play(timer, bikeTFM);
        if (timer > Game.battleData.TotalTime)
        {
            UI.duelEndPanel.Show();
            UI.duelEndPanel.SetData(Game.battleData);
            // Disabling stops further FixedUpdate and LateUpdate calls, so the panel opens once.
            enabled = false;
        }
    }

    private void LateUpdate()
    {
        Vector3 point = bikeTFM.position;
        point.x = point.x < -1 ? -1 : point.x;
        // Camera x is clamped to [-1, end x + 8] and y to [0, 100]; a bike at x 120 with the end
        // at 100 puts the camera at 108.
        point.x = point.x > endPoint.position.x + 8 ? endPoint.position.x + 8 : point.x;
        point.y = Mathf.Clamp(point.y, 0, 100);
        point.z = -10f;
        cameraTFM.position = point;
        // These run after the camera moves, so they read this frame's position.
        if (follow)
        {
            follow.Update2();
        }
        if (spriteCycle)
        {
            spriteCycle.Update2();
        }
    }
}
