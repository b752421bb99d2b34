/*
 * Serializable duel profile holding the player name, cup count, a grade derived from cups, the
 * chosen bike and the most recent battles; Game saves it as a binary file.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DuelData
{
    public string player;
    public int grade;
    public int cups;
    public int bikeId;
    public List<BattleData> historyList;

    public DuelData()
    {
        player = string.Empty;
        grade = 1;
        cups = 0;
        bikeId = 0;
        historyList = new List<BattleData>();
    }

    public void AddCup(int val)
    {
        cups += val;
        // Cups are clamped at 0. Grade rises by at most one step per call, checked only against
        // the next grade's Cups: at grade 1 with a threshold of 100, 90 cups plus 20 reaches grade
        // 2.
        cups = cups > 0? cups : 0;
        GradeRow gradeRow = TableManager.GradeTable.GetRow(grade+1);
        if (gradeRow != null && cups >= gradeRow.Cups)
        {
            grade++;
        }
    }

    public void AddHistory(BattleData bat)
    {
        // Newest battle goes first; the list is capped at ten entries by dropping the oldest.
        historyList.Insert(0, bat);
        if (historyList.Count > 10)
        {
            historyList.RemoveAt(10);
        }
    }
}
