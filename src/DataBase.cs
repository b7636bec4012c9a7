/*
 * Keeps one instance alive across scenes that copies the SQLite database file from StreamingAssets
 * into persistent storage when it starts, then raises isReady. Other code waits for isReady and
 * then opens databasePath.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using Mono.Data.Sqlite;
using System.Collections.Generic;

public class DataBase : MonoBehaviour
{
    private static DataBase _instance;
    public bool isReady = false;

    /// <summary>
    /// 数据库的位置（此时是在StreamingAssets的目录下,带文件名）
    /// </summary>
    [SerializeField, Header("数据库位置(此时是在StreamingAssets的目录下,带文件名)")]
    string path;
    [HideInInspector]
    public string databasePath;

    /// <summary>
    /// 版本号
    /// </summary>
    [Header("版本号")]
    public int dataBaseVersion;

    /// <summary>
    /// 单例
    /// </summary>
    public static DataBase Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(this);
    }

    IEnumerator Start()
    {
        WWW www = new WWW(Path.Combine(Application.streamingAssetsPath, path));
        yield return www;

        databasePath = Path.Combine(Application.persistentDataPath, path);
        // An existing copy is never overwritten, so changes written to it, such as the player row
        // that Level updates, carry over to later runs.
        if (!File.Exists(databasePath))
        {
            File.WriteAllBytes(databasePath, www.bytes);
        }
        yield return null;
        // Set one frame after the copy is in place; TestGame waits on this flag before starting a
        // level.
        isReady = true;
    }
}
