/*
 * Parses a line mapping an id to a record file name, which Game.StartBattle loads from
 * Resources/Record.
 */
using UnityEngine;

public class RecordRow : BaseRow
{
    public string File { get; protected set; }

    public override bool Convert(string s)
    {
        string[] arr = s.Split(SEP);
        Id = ToInt(arr[0]);
        File = ToString(arr[1]);
        return Id != 0;
    }
}
