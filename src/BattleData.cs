/*
 * Serializable record of one two-player stage result: shared stage totals plus each player's name,
 * bike, timer, cups and record.
 */
using UnityEngine;

[System.Serializable]
public class BattleData
{
	public int stageId;
	public int result;
	public int cups;
	public int coins;
	public string datetime;

	public string player1;
	public int bike1;
	public float timer1;
	public int cup1;
	public StageRecord record1;

	public string player2;
	public int bike2;
	public float timer2;
	public int cup2;
	public StageRecord record2;

	public float TotalTime
	{
		get
		{
			// The finish takes the slower timer, e.g. 41.2 and 39.8 give 41.2.
			return Mathf.Max(timer1, timer2);
		}
	}
}
