/*
 * Parses a stage table line into genre, id, name and three float star values.
 */
using UnityEngine;

public class StageRow : BaseRow
{
    public string Name { get; protected set; }
    public float Star1 { get; protected set; }
    public float Star2 { get; protected set; }
    public float Star3 { get; protected set; }

    public override bool Convert(string s)
    {
        string[] arr = s.Split(SEP);
        // Unlike the other row types, column 0 is Genre and the id sits in column 1.
        Genre = ToInt(arr[0]);
        Id = ToInt(arr[1]);
        Name = ToString(arr[2]);
        Star1 = ToFloat(arr[3]);
        Star2 = ToFloat(arr[4]);
        Star3 = ToFloat(arr[5]);
        return Id != 0;
    }
}
