/*
 * Parses a line with an id and a nameA text column; an id of 0 rejects the line.
 */
using UnityEngine;

public class UserNameARow : BaseRow
{
    public string nameA { get; protected set; }

    public override bool Convert(string s)
    {
        string[] arr = s.Split(SEP);
        Id = ToInt(arr[0]);
        nameA = ToString(arr[1]);
        return Id != 0;
    }
}
