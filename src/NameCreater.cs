/*
 * Joins a random nameA row with a random nameB row; the int Random.Range excludes Length, so
 * indices stay in range.
 */
using UnityEngine;

/// <summary>
/// 名字产生器
/// </summary>
public class NameCreater
{
    public static string Create()
    {
        var rowa = TableManager.UserNameATable.GetRows();
        int indexa = Random.Range(0, rowa.Length);

        var rowb = TableManager.UserNameBTable.GetRows();
        int indexb = Random.Range(0, rowb.Length);
        return rowa[indexa].nameA + rowb[indexb].nameB;
    }
}
