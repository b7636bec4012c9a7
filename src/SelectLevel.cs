/*
 * Drives the level-select screen: three tile pages sit side by side, a one-finger horizontal drag
 * moves them together, and on release the screen snaps back or pages by one, reusing the page that
 * leaves view as the new neighbour. Level totals and the highest unlocked level come from SQLite.
 * StartLevel records the chosen level, opens grv and freezes swiping. Play hands the choice and
 * flags to Level and hides the screen, and Back re-enables swiping.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityEngine.EventSystems;

public class SelectLevel : Singleton<SelectLevel>
{
    public SuoLueTuList suoluetuData;
    /// <summary>
    /// 三个关卡组
    /// </summary>
    public SingleSelectLevelsUI leftGroup;
    public SingleSelectLevelsUI centerGroup;
    public SingleSelectLevelsUI rightGroup;
    /// <summary>
    /// 玩法选择视图
    /// </summary>
    public GameReadyView grv;
    /// <summary>
    /// 总关卡数
    /// </summary>
    int totalLevelCount;
    /// <summary>
    /// 最大关卡组数
    /// </summary>
    int totalGroupCount;
    /// <summary>
    /// 已通关的最大关卡id
    /// </summary>
    public int passingLevel;
    /// <summary>
    /// 当前中心关卡组id
    /// </summary>
    int centerGroupID;
    /// <summary>
    /// 关卡组中心固定的相对坐标
    /// </summary>
    Vector3 centerPos = new Vector3(0,-66,0);
    /// <summary>
    /// 手指按下坐标
    /// </summary>
    Vector3 downPos;
    /// <summary>
    /// 滑动执行处理的阈值
    /// </summary>
    float handleRate = 0.17f;
    /// <summary>
    /// 正在切换关卡组
    /// </summary>
    bool isChanging;
    /// <summary>
    /// Gate for touch handling; StartLevel clears it, OnEnable and Back set it.
    /// </summary>
    public bool update = true;
    /// <summary>
    /// Handle to the running FocusCenter so a new release can stop it first.
    /// </summary>
    Coroutine focusCoroutine;
    void Awake() {
        Init(this, false, false);
        print(DataBase.Instance.databasePath);
        using (SQLite sql = new SQLite(DataBase.Instance.databasePath)) {
            SqliteDataReader read = sql.SelectData(new string[] { "gszM_GuanQia_TiaoJian" }, new string[] { "count(GuanQiaID)" }, null);
            if (read.Read()) {
                totalLevelCount = read.GetInt32(0);
            }
            read.Close();
        }
        // The center page's slot count serves as page size: 25 levels at 12 slots gives ceil(2.08)
        // = 3 pages.
        totalGroupCount = Mathf.CeilToInt(totalLevelCount * 1f / centerGroup.group.Count);
    }
    void OnEnable() {
        update = true;
        downPos = Input.mousePosition;
        FocusPassing();
        Debug.Log("场景宽:" + Screen.width + ",场景高:" + Screen.height);
    }
    public void FocusPassing() {
        using (SQLite sql = new SQLite(DataBase.Instance.databasePath)) {
            SqliteDataReader read = sql.SelectData(new string[] { "gszP_WanJia" }, new string[] { "YiXingJieSuoGuanQia" }, null);
            if (read.Read()) {
                passingLevel = read.GetInt32(0);
            }
            read.Close();
        }
        // A level chosen earlier wins; otherwise the page holding passingLevel is shown. With 12
        // slots, level 13 gives page 2 and level 12 gives page 1.
        if(selectLevel == 0) {
            centerGroupID = Mathf.CeilToInt(passingLevel * 1f / centerGroup.group.Count);
        } else {
            centerGroupID = Mathf.CeilToInt(selectLevel * 1f / centerGroup.group.Count);
        }
        centerGroup.Set(centerGroupID, passingLevel, totalLevelCount);
        // Page 0 hides a group, so the left page is hidden on page 1 and the right page past the
        // last one.
        leftGroup.Set(centerGroupID - 1, passingLevel, totalLevelCount);
        rightGroup.Set(centerGroupID + 1 <= totalGroupCount ? centerGroupID + 1 : 0, passingLevel, totalLevelCount);
        // Initial spacing is a fixed 1920 local units, while FocusCenter spaces pages by
        // Screen.width in world units.
        centerGroup.transform.localPosition = Vector3.zero;
        leftGroup.transform.localPosition = -Vector3.right * 1920f;
        rightGroup.transform.localPosition = Vector3.right * 1920f;
    }

    void Update() {
        if (!update) {
            return;
        }
        if(Input.touchCount == 1) {
            Touch touch = Input.GetTouch(0);
            // isChanging blocks a new start until FocusCenter finishes; Moved and Ended are
            // handled regardless.
            if (!isChanging && touch.phase == TouchPhase.Began) {
                isChanging = true;
                downPos = touch.position;
                prePos = downPos;
            } else if (touch.phase == TouchPhase.Moved) {
                // The offset from the previous Moved position, after EvilMath.y_to_zero, is added
                // to all three pages so they drag as one row.
                Vector3 offsetPos = EvilMath.to_Vector3(touch.position) - prePos;
                offsetPos = EvilMath.y_to_zero(offsetPos, 0);
                centerGroup.transform.localPosition += offsetPos;
                leftGroup.transform.localPosition += offsetPos;
                rightGroup.transform.localPosition += offsetPos;
                prePos = touch.position;
            } else if(touch.phase == TouchPhase.Ended) {
                // Measured from the touch start as a fraction of screen width: a 300 px leftward
                // swipe on a 1080 px screen gives -0.28, past -0.17, so the next page is shown.
                float offsetRate = (EvilMath.to_Vector3(touch.position) - downPos).x / Screen.width;
                // Short swipes, and swipes beyond the first or last page, snap back through
                // FocusCenter(0).
                if (Mathf.Abs(offsetRate) <= handleRate || offsetRate < -handleRate && centerGroupID == totalGroupCount || offsetRate > handleRate && centerGroupID == 1) {
                    if (focusCoroutine != null) {
                        StopCoroutine(focusCoroutine);
                    }
                    focusCoroutine = StartCoroutine(FocusCenter(0));
                } else if (offsetRate < -handleRate) {
                    if (focusCoroutine != null) {
                        StopCoroutine(focusCoroutine);
                    }
                    focusCoroutine = StartCoroutine(FocusCenter(-1));
                }else if (offsetRate > handleRate) {
                    if (focusCoroutine != null) {
                        StopCoroutine(focusCoroutine);
                    }
                    focusCoroutine = StartCoroutine(FocusCenter(1));
                }
            }
        }
    }
    /// <summary>
    /// Touch position at the previous Moved frame.
    /// </summary>
    Vector3 prePos;
    /// <summary>
    /// dir -1 advances a page, 1 goes back and 0 re-centres. Pages jump into place in one step, and
    /// isChanging is cleared so the next swipe can begin.
    /// </summary>
    IEnumerator FocusCenter(int dir) {
        Vector3 temp_offset = Vector3.zero;
        //两个挨着的画布的中心在xy平面上距离一个画布宽度
        if (dir == -1) {
            temp_offset = transform.position - Vector3.right * Screen.width - centerGroup.transform.position;
            centerGroupID += 1;
            // The outgoing left page is refilled as the page after the new centre, or hidden with
            // 0 past the end, then the three references rotate.
            leftGroup.Set(centerGroupID + 1 <= totalGroupCount ? centerGroupID + 1 : 0, passingLevel, totalLevelCount);
            var temp1 = leftGroup;
            leftGroup = centerGroup;
            centerGroup = rightGroup;
            rightGroup = temp1;
            rightGroup.transform.position = centerGroup.transform.position + Vector3.right * Screen.width;
        } else if (dir == 0) {
            temp_offset = centerGroup.transform.position - transform.position;
        } else if (dir == 1) {
            temp_offset = transform.position + Vector3.right * Screen.width - centerGroup.transform.position;
            centerGroupID -= 1;
            // Mirror case: the outgoing right page becomes the page before the new centre, which
            // is 0 and hidden on page 1.
            rightGroup.Set(centerGroupID - 1, passingLevel, totalLevelCount);
            var temp1 = rightGroup;
            rightGroup = centerGroup;
            centerGroup = leftGroup;
            leftGroup = temp1;
            leftGroup.transform.localPosition = -Vector3.right * Screen.width;
        }
        // Every branch ends here: centre on this object, neighbours one screen width to each side.
        centerGroup.transform.position = transform.position;
        leftGroup.transform.position = transform.position - Screen.width * Vector3.right;
        rightGroup.transform.position = transform.position + Screen.width * Vector3.right;
        isChanging = false;
        yield return null;
    }
    /// <summary>
    /// 选择的关卡id，内存中保存选择的关卡，在玩法选择面板点击开始时再传入进关卡设置
    /// </summary>
    public int selectLevel;
    /// <summary>
    /// 开始关卡选择视图
    /// </summary>
    /// <param name="level"></param>
    public void StartLevel(int level) {
        selectLevel = level;
        // Clearing update stops swipes behind the play-mode panel until Back runs.
        grv.gameObject.SetActive(true);
        update = false;
    }
    /// <summary>
    /// 关卡开始
    /// </summary>
    /// <param name="handle"></param>
    /// <param name="assist"></param>
    public void Play(bool handle, bool pause, bool assist) {
        grv.gameObject.SetActive(false);
        // Each true flag becomes 3 and each false one 0 for Level.StartGame.
        Singleton<Level>.Instance.StartGame(selectLevel, handle ? 3 : 0, pause ? 3 : 0, assist);
        // Hiding the parent also disables this component, whose OnDisable stops FocusCenter.
        transform.parent.gameObject.SetActive(false);
    }
    public void Back() {
        update = true;
        downPos = Input.mousePosition;
    }

    void OnDisable() {
        if(focusCoroutine != null) {
            StopCoroutine(focusCoroutine);
        }
    }
}
