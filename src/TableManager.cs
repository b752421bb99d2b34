/*
 * Loads every data table in a fixed order on the caller's MonoBehaviour, one coroutine after
 * another, then marks loading done, frees unused assets and invokes the callback. The static table
 * properties stay null until their own step starts, so readers should wait for IsLoaded or the
 * callback.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public static class TableManager
{
    // 加载数据接口
    public static IEnumerator LoadDataAsync(MonoBehaviour mono, Action callback = null)
    {
        // Once loading has succeeded, a later call returns immediately and its callback is never
        // invoked.
        if (IsLoaded) yield break;
        IsLoaded = false;

        StageTable = new Table<StageRow>();
        // Yielding the nested coroutine waits until this table has finished before the next one
        // starts.
        yield return mono.StartCoroutine(StageTable.LoadDataAsync("StageTable"));

        StoreTable = new Table<StoreRow>();
        yield return mono.StartCoroutine(StoreTable.LoadDataAsync("StoreTable"));

        BikeTable = new Table<BikeRow>();
        yield return mono.StartCoroutine(BikeTable.LoadDataAsync("BikeTable"));

        GoodsTable = new Table<GoodsRow>();
        yield return mono.StartCoroutine(GoodsTable.LoadDataAsync("GoodsTable"));

        GradeTable = new Table<GradeRow>();
        yield return mono.StartCoroutine(GradeTable.LoadDataAsync("GradeTable"));

        RecordTable = new Table<RecordRow>();
        yield return mono.StartCoroutine(RecordTable.LoadDataAsync("RecordTable"));

        UserNameATable = new Table<UserNameARow>();
        // The resource file names differ from the property names: UserNameTableA and
        // UserNameTableB.
        yield return mono.StartCoroutine(UserNameATable.LoadDataAsync("UserNameTableA"));

        UserNameBTable = new Table<UserNameBRow>();
        yield return mono.StartCoroutine(UserNameBTable.LoadDataAsync("UserNameTableB"));

        IsLoaded = true;
        // Runs after every table has parsed its TextAsset, so those assets can be released.
        Resources.UnloadUnusedAssets();//一般资源释放放在这里。
        if (callback != null) callback();
    }

    public static bool IsLoaded { get; private set; }

    public static Table<BikeRow> BikeTable { get; private set; }
    public static Table<GoodsRow> GoodsTable { get; private set; }
    public static Table<GradeRow> GradeTable { get; private set; }
    public static Table<RecordRow> RecordTable { get; private set; }
    public static Table<StageRow> StageTable { get; private set; }
    public static Table<StoreRow> StoreTable { get; private set; }
    public static Table<UserNameARow> UserNameATable { get; private set; }
    public static Table<UserNameBRow> UserNameBTable { get; private set; }
}
