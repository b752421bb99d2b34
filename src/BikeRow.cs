/*
 * Parses one comma-separated bike table line into the id, display and prefab names, type, star and
 * coin values, and the max speed, acceleration and mass, in fixed column order.
 */
using UnityEngine;

public class BikeRow : BaseRow
{
    public string Name { get; protected set; }
    public string Icon { get; protected set; }
    public string Prefab { get; protected set; }
    public string BType { get; protected set; }
    public int Star { get; protected set; }
    public int Coins { get; protected set; }
    public float MaxSpeed { get; protected set; }
    public float AccSpeed { get; protected set; }
    public float Mass { get; protected set; }

    public override bool Convert(string s)
    {
        // Needs at least ten columns, or indexing throws; returns false when the id column is 0 or
        // not a number.
        string[] arr = s.Split(SEP);
        Id = ToInt(arr[0]);
        Name = ToString(arr[1]);
        Icon = ToString(arr[2]);
        Prefab = ToString(arr[3]);
        BType = ToString(arr[4]);
        Star = ToInt(arr[5]);
        Coins = ToInt(arr[6]);
        MaxSpeed = ToFloat(arr[7]);
        AccSpeed = ToFloat(arr[8]);
        Mass = ToFloat(arr[9]);
        return Id != 0;
    }
}
