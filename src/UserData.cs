/*
 * Holds one player's saved progress: the current and highest unlocked stage, stars earned per
 * stage, owned bikes and the selected bike, coins, unlocked cities, a name and a stored time. The
 * constructor's values are what a new player starts with. Stage numbers are one-based throughout,
 * so stage n's stars live at stars[n - 1].
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;

public class UserData
{
    public int stageId;
    public int maxStage;
    public int bikeId;
    public List<int> stars;
    public List<int> bikes;
    public int coins;
    public List<int> firstStages;
    public List<int> unlockCity;
    public string username;
	public DateTime oldtime;

    public UserData()
    {
        // A new player owns bike 1, can reach only stage 1, and has cities 1, 4 and 8 unlocked.
        // firstStages starts out holding 0.
        stageId = 1;
        maxStage = 1;
        bikeId = 1;
        coins = 0;
        username = string.Empty;
		oldtime = new DateTime();

        stars = new List<int>();
        bikes = new List<int>();
        firstStages = new List<int>();
        unlockCity = new List<int>();

        unlockCity.Add(1);
        unlockCity.Add(4);
        unlockCity.Add(8);
        bikes.Add(1);
        firstStages.Add(0);
    }

    public void UpdateStage(int stageId, int star)
    {
        // Pads stars with zeros so the stage has a slot. Recording stage 5 on an empty list gives
        // [0, 0, 0, 0, star].
        while (stars.Count < stageId)
        {
            stars.Add(0);
        }
        stars[stageId - 1] = star;
        // Finishing stage n below 120 unlocks stage n + 1, and maxStage never falls. Replaying
        // stage 2 after reaching 10 leaves maxStage at 10.
        if (stageId < Game.MAX_STAGE)
        {
            stageId++;
            maxStage = maxStage < stageId ? stageId : maxStage;
        }
    }

    public void AddBike(int bikeId)
    {
        // Adding a bike the player already owns changes nothing, so each id appears at most once.
        if (!bikes.Contains(bikeId))
        {
            bikes.Add(bikeId);
        }
    }

    public void RemoveBike(int bikeId)
    {
        if (bikes.Contains(bikeId))
        {
            bikes.Remove(bikeId);
        }
    }

    /// <summary>
    /// 是否包含某个bakeID
    /// </summary>
    /// <returns><c>true</c>, if bike was hased, <c>false</c> otherwise.</returns>
    /// <param name="bikeId">Bike identifier.</param>
    public bool HasBike(int bikeId)
    {
        if (bikes == null) return false;
        return bikes.Contains(bikeId);
    }

    /// <summary>
    /// 是否锁住
    /// </summary>
    /// <returns><c>true</c>, if stage locked was ised, <c>false</c> otherwise.</returns>
    /// <param name="stageId">Stage identifier.</param>
    public bool IsStageLocked(int stageId)
    {
        // Every stage up to maxStage is open; with maxStage 6, stage 7 is locked.
        return stageId > maxStage;
    }

    /// <summary>
    /// 是否是第一次玩该关卡
    /// </summary>
    /// <returns><c>true</c>, if first play stage was ised, <c>false</c> otherwise.</returns>
    /// <param name="stageId">Stage identifier.</param>
    public bool IsFirstPlayStage(int stageId)
    {
        // Marks the stage as played as a side effect, so only the first call for a given stage
        // returns true.
        if (firstStages.Contains(stageId))
        {
            return false;
        }
        firstStages.Add(stageId);
        return true;
    }

    /// <summary>
    /// 关卡星级
    /// </summary>
    /// <returns>The star.</returns>
    /// <param name="stageId">Stage identifier.</param>
    public int StageStar(int stageId)
    {
        // Stages beyond the recorded list have no stars yet and read as 0.
        if (stageId <= stars.Count)
        {
            return stars[stageId - 1];
        }
        return 0;
    }

    /// <summary>
    /// 总星级
    /// </summary>
    /// <value>The total star.</value>
    public int TotalStar
    {
        get
        {
            int star = 0;
            for (int i = 0, len = stars.Count; i < len; i++)
            {
                star += stars[i];
            }
            return star;
        }
    }
}
