/*
 * Parses a grade table line into id, name, description, icon, the cup threshold and a coin factor.
 */
using UnityEngine;

public class GradeRow : BaseRow
{
    public string Name { get; protected set; }
    public string Description { get; protected set; }
    public string Icon { get; protected set; }
    public int Cups { get; protected set; }
    public float CoinFactor { get; protected set; }

    public override bool Convert(string s)
    {
        string[] arr = s.Split(SEP);
        Id = ToInt(arr[0]);
        Name = ToString(arr[1]);
        Description = ToString(arr[2]);
        Icon = ToString(arr[3]);
        // DuelData.AddCup compares cups against this value to reach this grade.
        Cups = ToInt(arr[4]);
        CoinFactor = ToFloat(arr[5]);
        return Id != 0;
    }
}
