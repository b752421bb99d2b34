/*
 * Parses a line with an id and a nameB text column; an id of 0 rejects the line.
 */
using UnityEngine;

public class UserNameBRow : BaseRow
{
    public string nameB { get; protected set; }

    public override bool Convert(string s)
    {
        string[] arr = s.Split(SEP);
        Id = ToInt(arr[0]);
        nameB = ToString(arr[1]);
        return Id != 0;
    }
}
