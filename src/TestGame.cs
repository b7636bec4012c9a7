/*
 * Starts the chosen level once the database copy is ready, then applies the inspector's line
 * setting.
 */
using System.Collections;
using UnityEngine;

public class TestGame : MonoBehaviour
{
    public int level;
    public bool isShowLine;

    IEnumerator Start()
    {
        yield return new WaitUntil(() => DataBase.Instance.isReady);

        Singleton<Level>.Instance.StartGame(level);
        Singleton<Level>.Instance.isShowLine = isShowLine;
    } 
}
