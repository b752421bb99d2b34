/*
 * Base class for rows read from text data tables. Each subclass overrides Convert to split one
 * line on SEP and fill Id and its own properties, using the static parsers here. The parsers turn
 * strings into int, float, Vector2/3, Rect and list values, and compound values are split on SEP1.
 * The parsers never throw on a bad number: ToInt and ToFloat fall back to 0. Genre and Id have
 * protected setters, so only a row's own Convert fills them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseRow
{
    public const char SEP = ',';
    public const char SEP1 = ';';
    public const char SEP2 = '_';

    //种类
    public int Genre { get; protected set; }

    public int Id { get; protected set; }

    /// <summary>
    /// Returning false marks the line invalid, so Table.LoadData would stop at the first line of a
    /// row type that does not override this.
    /// </summary>
    public virtual bool Convert(string s)
    {
        return false;
    }

    /// <summary>
    /// 将字符串转化为字符串
    /// </summary>
    public static string ToString(string s)
    {
        return s;
    }

    /// <summary>
    /// 将字符串转化为int
    /// </summary>
    /// <returns></returns>
    public static int ToInt(string s)
    {
        // TryParse leaves i at 0 on failure, so "abc", "" and null all give 0; row types then
        // reject an Id of 0.
        int i = 0;
        int.TryParse(s, out i);
        return i;
    }

    /// <summary>
    /// 将字符串转化为float
    /// </summary>
    /// <returns></returns>
    public static float ToFloat(string s)
    {
        // As with ToInt, an unparsable string yields 0 instead of throwing.
        float f = 0;
        float.TryParse(s, out f);
        return f;
    }

    public static Vector3 ToVector3(string s)
    {
        Vector3 v3 = Vector3.zero;
        // Missing parts stay 0 and parts after the third are ignored: "1;2" gives (1,2,0) and
        // "1;2;3;4" gives (1,2,3).
        string[] arr = s.Split(SEP1);
        for (int i = 0,imax = arr.Length>3? 3 : arr.Length; i < imax; i++)
        {
            if (i == 0)
            {
                v3.x = ToFloat(arr[0]);
            }
            else if (i == 1)
            {
                v3.y = ToFloat(arr[1]);
            }
            else 
            {
                v3.z = ToFloat(arr[2]);
            }
        }
        return v3;
    }

    public static Vector2 ToVector2(string s)
    {
        // Relies on Unity's implicit Vector3-to-Vector2 conversion, which drops z, so "1;2;3"
        // gives (1,2).
        return ToVector3(s);
    }

    /// <summary>
    /// 将字符串转化为int
    /// </summary>
    /// <returns></returns>
    public static List<int> ToListInt(string s)
    {        
        // An empty string splits into one empty part, so the result is a one-element list holding
        // 0, not an empty list.
        string[] arr = s.Split(SEP1);
        List<int> list = new List<int>();
        for (int i = 0,imax = arr.Length; i < imax; i++)
        {
            list.Add(ToInt(arr[i]));
        }
        return list;
    }

    /// <summary>
    /// 将字符串转化为float
    /// </summary>
    /// <returns></returns>
    public static List<float> ToListFloat(string s)
    {
        string[] arr = s.Split(SEP1);
        List<float> list = new List<float>();
        for (int i = 0, imax = arr.Length; i < imax; i++)
        {
            list.Add(ToFloat(arr[i]));
        }
        return list;
    }

    public static List<Vector2> ToListVector2(string s)
    {
        List<Vector2> list = new List<Vector2>();
        List<float> listFloat = ToListFloat(s);
        // Reads the floats in pairs; the bound imax-1 drops an odd trailing value, so "1;2;3"
        // gives only (1,2).
        for (int i =0,imax = listFloat.Count; i<(imax-1); i+=2)
        {
            Vector2 v2 = new Vector2
            {
                x = listFloat[i],
                y = listFloat[i + 1]
            };
            list.Add(v2);
        }
        return list;
    }

    public static List<Vector3> ToListVector3(string s)
    {
        List<Vector3> list = new List<Vector3>();
        List<float> listFloat = ToListFloat(s);
        // Reads the floats in triples; one or two leftover values at the end are dropped.
        for (int i = 0, imax = listFloat.Count; i < (imax - 2); i += 3)
        {
            Vector3 v3 = new Vector3
            {
                x = listFloat[i],
                y = listFloat[i + 1],
                z = listFloat[i + 2]
            };
            list.Add(v3);
        }
        return list;
    }

    public static Rect ToRect(string s)
    {
        Rect r = new Rect();
        string[] arr = s.Split(SEP1);
        // Fields without a part stay 0: "5;6" gives x=5, y=6, width=0, height=0.
        for (int i = 0, imax = arr.Length>4? 4 : arr.Length; i < imax; i++)
        {
            if (i == 0)
            {
                r.x = ToFloat(arr[i]);
            }
            else if (i == 1)
            {
                r.y = ToFloat(arr[i]);
            }
            else if (i == 2)
            {
                r.width = ToFloat(arr[i]);
            }
            else if (i == 3)
            {
                r.height = ToFloat(arr[i]);
            }
        }
        return r;
    }

    public static List<Rect> ToListRect(string s)
    {
        List<Rect> list = new List<Rect>();
        List<float> listFloat = ToListFloat(s);
        // Reads the floats in groups of four; a remainder of up to three values is ignored.
        for (int i = 0, imax = listFloat.Count; i < (imax - 3); i += 4)
        {
            Rect v4 = new Rect
            {
                x = listFloat[i],
                y = listFloat[i + 1],
                width = listFloat[i + 2],
                height = listFloat[i + 3]
            };
            list.Add(v4);
        }
        return list;
    }


}
