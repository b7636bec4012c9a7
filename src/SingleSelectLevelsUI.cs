/*
 * One page of level tiles: Set maps a page number to a range of level ids and fills the tiles one
 * per frame. Each tile is marked passed, current or locked against passingLevel, and slots past
 * the last level are hidden.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Mono.Data.Sqlite;

public class SingleSelectLevelsUI : MonoBehaviour 
{

    public List<SingleSelectLevelUI> group;
    Coroutine initCoroutine;
    public void Set(int groupID,int passingLevel ,int totalLevelCount) {
        if(groupID != 0) {
            gameObject.SetActive(true);
        } else {
            gameObject.SetActive(false);
            return;
        }
        // With 12 slots, page 3 of 30 levels covers ids 25 to min(36, 30) = 30, so 6 tiles.
        int startIndex = (groupID - 1) * group.Count + 1;
        int endIndex = Mathf.Min(groupID * group.Count, totalLevelCount);
        // Stopping an unfinished fill keeps an older page from overwriting the new one.
        if (initCoroutine != null) {
            StopCoroutine(initCoroutine);
        }
        initCoroutine = StartCoroutine(InitCoroutine(startIndex, endIndex - startIndex + 1, passingLevel));
    }
    IEnumerator InitCoroutine(int startIndex, int count, int passingLevel) {
        yield return null;
        int i = 0;
        for(i = 0; i < count; i++) {
            try {
                SingleSelectLevelUI.LevelStatus status = SingleSelectLevelUI.LevelStatus.locking;
                // With passingLevel 27, ids 25 and 26 are pass, 27 is passing and 28 to 30 are
                // locking.
                if (passingLevel == startIndex + i) {
                    status = SingleSelectLevelUI.LevelStatus.passing;
                } else if (startIndex+i <= passingLevel) {
                    status = SingleSelectLevelUI.LevelStatus.pass;
                } else {
                    status = SingleSelectLevelUI.LevelStatus.locking;
                }

                group[i].Set(startIndex + i, Singleton<SelectLevel>.Instance.suoluetuData.suoluetu[startIndex + i -1], status);
            } catch (System.NullReferenceException) {
                throw;
            }
            yield return null;
        }
        // Slots from the first unused index on are hidden; a page starting past the last level
        // hides them all.
        for (int j=i;j<group.Count; j++) {
            group[j].Set(0, null, SingleSelectLevelUI.LevelStatus.locking);
        }
    }
}
