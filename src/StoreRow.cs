/*
 * Parses a store table line into the same item fields as a bike line, without the type column,
 * plus a trailing Hard text.
 */
using UnityEngine;

public class StoreRow : BaseRow
{
    public string Name { get; protected set; }
    public string Icon { get; protected set; }
    public string Prefab { get; protected set; }
    public int Star { get; protected set; }
    public int Coins { get; protected set; }
    public float MaxSpeed { get; protected set; }
    public float AccSpeed { get; protected set; }
    public float Mass { get; protected set; }
    public string Hard { get; protected set; }

    public override bool Convert(string s)
    {
        // Ten columns are required, with Hard last; an id of 0 rejects the line.
        string[] arr = s.Split(SEP);
        Id = ToInt(arr[0]);
        Name = ToString(arr[1]);
        Icon = ToString(arr[2]);
        Prefab = ToString(arr[3]);
        Star = ToInt(arr[4]);
        Coins = ToInt(arr[5]);
        MaxSpeed = ToFloat(arr[6]);
        AccSpeed = ToFloat(arr[7]);
        Mass = ToFloat(arr[8]);
        Hard = ToString(arr[9]);
        return Id != 0;
    }
}
