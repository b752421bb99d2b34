using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Text;

public class Table<T> where T : BaseRow, new()
{
    #region ======Protected Variables=======

    private Dictionary<int, T> dict;

    #endregion

    #region ======Public Properties=======

    public bool IsLoaded { get; protected set; }

    #endregion

    #region ======Constructor

    public Table()
    {
        dict = new Dictionary<int, T>();
    }

    public IEnumerator LoadDataAsync(string fileName)
    {
        ResourceRequest request = Resources.LoadAsync<TextAsset>("DataTable/" + fileName);
        while (!request.isDone)
        {
            yield return 0;
        }
        if (request.asset)
        {
            LoadData(Decrypt((request.asset as TextAsset).bytes));
        }
    }

    private void LoadData(string dataStr)
    {
        if (IsLoaded) return;
        string[] lines = dataStr.Split(ENTER, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 3, imax = lines.Length; i < imax; i++)
        {
            T row = new T();
            if (i == 3)
            {
                FirstRow = row;
            }
            if (i == (imax - 1))
            {
                LastRow = row;
            }
            if (row.Convert(lines[i]))
            {
                if (dict.ContainsKey(row.Id))
                {
                    Debug.LogWarningFormat("{0}: Repeat Id - {1}", typeof(T).ToString(), row.Id);
                }
                else
                {
                    dict.Add(row.Id, row);
                }
            }
            else
            {
                break;
            }
        }
        IsLoaded = true;
    }

    #endregion

    #region ======Public Methods=======

    /// <summary>
    /// 获取所有行
    /// </summary>
    /// <returns></returns>
    public T[] GetRows()
    {
        T[] rows = new T[dict.Count];
        dict.Values.CopyTo(rows, 0);
        return rows;
    }

    /// <summary>
    /// 通过Id获取行
    /// \param Id 行的Id值
    /// </summary>
    public T GetRow(int id)
    {
        if (dict.ContainsKey(id))
        {
            return dict[id];
        }
        Debug.LogError(string.Format("{0}: Id = {1} can not find!", typeof(T).ToString(), id));
        return null;
    }

    #endregion

    #region ======Public Properties=======

    public T FirstRow { get; protected set; }
    public T LastRow { get; protected set; }
    public int RowCount
    {
        get
        {
            return dict.Count;
        }
    }

    public static readonly string[] ENTER = new string[] { "\r\n" };
    public static string ToUTF8String(byte[] bytes)
    {
        byte[] utf8 = Encoding.Convert(Encoding.Default, Encoding.UTF8, bytes);
        return Encoding.UTF8.GetString(utf8);
    }
    public static string Decrypt(byte[] bytes)
    {
        for (int i = 0; i < bytes.Length; i++)
        {
            bytes[i] = (byte)~bytes[i];
        }
        return Encoding.UTF8.GetString(bytes);
    }

    public static string TablePATH
    {
        get
        {
            string path = string.Empty;
#if UNITY_EDITOR
            path = "file://" + Application.dataPath + "/StreamingAssets/";
#elif UNITY_ANDROID
            path = "jar:file://" + Application.dataPath + "!/assets/";
#elif UNITY_IPHONE
            path = Application.dataPath + "/Raw/";
#endif
            return path;
        }
    }

    #endregion
}
