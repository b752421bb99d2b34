/*
 * Parses a goods table line into id, name, icon, coin amount and price; five columns are required,
 * and an id of 0 rejects the line.
 */
using UnityEngine;

public class GoodsRow : BaseRow
{
    public string Name { get; protected set; }
    public string Icon { get; protected set; }
    public int Coins { get; protected set; }
    public float Price { get; protected set; }

    public override bool Convert(string s)
    {
        string[] arr = s.Split(SEP);
        Id = ToInt(arr[0]);
        Name = ToString(arr[1]);
        Icon = ToString(arr[2]);
        Coins = ToInt(arr[3]);
        Price = ToFloat(arr[4]);
        return Id != 0;
    }
}
