/*
 * Holds the Jingli and ZuanShi counts, writes changes to the gszP_WanJia table and the Text
 * fields, and refills Jingli by one every timePerJingli seconds up to JingliLimit. OnEnable
 * credits refills earned while inactive from the stored JingliTime and starts a once-per-second
 * countdown coroutine that OnDisable stops. Diamond gains go through AddDiamondAni, which animates
 * a marker and credits ZuanShi at the end. It queues requests while inactive and credits an
 * interrupted animation's amount at once, so no gain is dropped.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using System;

public class MainGameController : Singleton<MainGameController> {
    /// <summary>
    /// 生成一次体力的时间
    /// </summary>
    public const float timePerJingli = 6 * 60;
    public const int JingliLimit = 30;
    /// <summary>
    /// 剩余体力
    /// </summary>
    int _jingli;
    /// <summary>
    /// 钻石个数
    /// </summary>
    int _zuanshi;
    /// <summary>
    /// 是否在冷却
    /// </summary>
    public bool inCoolTime;
    /// <summary>
    /// 体力冷却时间
    /// </summary>
    float coolTime;
    /// <summary>
    /// 冷却协程
    /// </summary>
    Coroutine coolCoroutine;
    /// <summary>
    /// 体力值，剩余体力 / 体力上限
    /// </summary>
    public Text JingliText;
    /// <summary>
    /// 体力冷却时间
    /// </summary>
    public Text JingliCoolTimeText;
    /// <summary>
    /// 钻石显示
    /// </summary>
    public Text ZuanshiText;
    public int Jingli {
        get {
            return _jingli;
        }

        set {
            // Only the upper bound is enforced: 35 becomes 30, while a negative value passes
            // through unchanged.
            _jingli = Mathf.Min(value, JingliLimit);
            using (SQLite sql = new SQLite(DataBase.Instance.databasePath)) {
                sql.UpdateData("gszP_WanJia", new string[] { "JingliShu = " + _jingli }, null);
            }
            JingliText.text = _jingli + "/" + JingliLimit;
        }
    }
    public int ZuanShi {
        get {
            return _zuanshi;
        }

        set {
            // The table is written before the field, and no bounds apply, so any int, negative
            // included, is stored.
            using (SQLite sql = new SQLite(DataBase.Instance.databasePath)) {
                sql.UpdateData("gszP_WanJia", new string[] { "ZuanShiShu = " + value }, null);
            }
            _zuanshi = value;
            ZuanshiText.text = value.ToString();
        }
    }
    /// <summary>
    /// 增加钻石动画参考物体
    /// </summary>
    public RectTransform addDiamondAni;
    /// <summary>
    /// 增加钻石动画协程
    /// </summary>
    Coroutine addDiamondCoroutine;
    /// <summary>
    /// 上一次增加钻石的数量
    /// </summary>
    int preAddCount;
    /// <summary>
    /// 待执行的钻石增加动画请求
    /// </summary>
    Queue<int> taskAddAni = new Queue<int>();
    void Awake() {
        Init(this, false, false);
    }
    void OnEnable() {
        using (SQLite sql = new SQLite(DataBase.Instance.databasePath)) {
            SqliteDataReader read = sql.SelectData(new string[] { "gszP_WanJia" }, new string[] { "JingliShu", "JingliTime", "ZuanShiShu" }, null);
            int returnJingliCount = 0;
            if (read.Read()) {
                _jingli = read.GetInt32(0);
                _zuanshi = read.GetInt32(2);
                // Duration makes the gap non-negative, so a stored time later than now counts the
                // same as one earlier.
                coolTime = (float)(DateTime.Now - DateTime.Parse(read.GetString(1))).Duration().TotalSeconds;
                // Worked example: 1000 s elapsed gives 2 refills (720 s) and a remainder of 280 s,
                // so coolTime becomes 80 s until the next refill.
                returnJingliCount = (int)(coolTime / timePerJingli);
                _jingli = Mathf.Min(_jingli + returnJingliCount, JingliLimit);
                coolTime = timePerJingli - (coolTime % timePerJingli);
                inCoolTime = _jingli != JingliLimit;
            }
            read.Close();
            // The setter clamps and writes the refilled count; with no refill the stored count is
            // already current.
            if (returnJingliCount > 0) {
                Jingli = _jingli;
            }
            JingliText.text = _jingli + "/" + JingliLimit;
            ZuanshiText.text = _zuanshi.ToString();
            // Stopping the previous coroutine keeps a single countdown running.
            if (coolCoroutine != null) {
                StopCoroutine(coolCoroutine);
            }
            coolCoroutine = StartCoroutine(CoolCoroutine());
            // Backdates the stored time by the part of the cycle already spent (coolTime - 360 =
            // -280 in the example), so the next load resumes the same countdown.
            DateTime time = DateTime.Now.AddSeconds(coolTime - timePerJingli);
            // Written with ToString and read back with DateTime.Parse, so both sides use the
            // current culture's format.
            sql.UpdateData("gszP_WanJia", new string[] { "JingliTime = " + SQLiteTempTools.StringConvertSqlString(time.ToString()) }, null);
        }
        //若待执行的动画超过一个，则直接添加钻石而不执行动画
        int tempTotalAddCount = ZuanShi;
        // Oldest requests are folded into one ZuanShi write; a queue of 5, 10, 20 adds 15 at once
        // and animates only the 20.
        while (taskAddAni.Count > 1) {
            tempTotalAddCount += taskAddAni.Dequeue();
        }
        if (tempTotalAddCount != ZuanShi) {
            ZuanShi = tempTotalAddCount;
        }
        if (taskAddAni.Count == 1) {
            // Animated with no delay, whatever delay the original request carried.
            AddDiamondAni(taskAddAni.Dequeue(), 0);
        }
    }
    void OnDisable() {
        if (coolCoroutine != null) {
            StopCoroutine(coolCoroutine);
        }
        if (addDiamondCoroutine != null) {
            //如果动画正在较进行，则直接增加钻石而不播放动画
            StopCoroutine(addDiamondCoroutine);
            // The stopped coroutine never reached its own credit, so preAddCount is added here;
            // clearing the handle keeps a later AddDiamondAni from adding it again.
            ZuanShi += preAddCount;
            addDiamondCoroutine = null;
        }
    }
    IEnumerator CoolCoroutine() {
        // When not cooling, the else branch clears this text in the same first pass, before any
        // wait.
        JingliCoolTimeText.text = Convert(coolTime);
        while (true) {
            if (inCoolTime) {
                // One second per loop; the clamp keeps the value within 0 to 360.
                coolTime = Mathf.Clamp(coolTime - 1, 0, timePerJingli);
                JingliCoolTimeText.text = Convert(coolTime);
                if (coolTime == 0) {
                    print("一次冷却结束");
                    coolTime = timePerJingli;
                    // Bypasses the setter and writes the count and the current time together, so a
                    // reload measures the next cycle from this moment.
                    _jingli += 1;
                    JingliText.text = _jingli + "/" + JingliLimit;
                    using (SQLite sql = new SQLite(DataBase.Instance.databasePath)) {
                        sql.UpdateData("gszP_WanJia", new string[] { "JingliTime = " + SQLiteTempTools.StringConvertSqlString(DateTime.Now.ToString()), "JingliShu = " + _jingli }, null);
                    }
                    // Rechecks through the getter; reaching the limit stops the countdown.
                    inCoolTime = Jingli != JingliLimit;
                }
            }
            else {
                // When Jingli drops below the limit, counting resumes from the current coolTime,
                // which is 360 after a completed refill.
                inCoolTime = _jingli != JingliLimit;
                JingliCoolTimeText.text = string.Empty;
            }
            // WaitForSeconds follows Unity's scaled time, not GameSetting.timeScale.
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Zero-padded minutes and seconds plus " +1": 80 s gives "01:20 +1" and 75.9 s truncates to
    /// "01:15 +1".
    /// </summary>
    string Convert(float seconds) {
        int minute = (int)(seconds / 60);
        int second = (int)(seconds % 60);
        string str = string.Empty;
        str += (minute > 9) ? minute.ToString() : "0" + minute;
        str += ":";
        str += (second > 9) ? second.ToString() : "0" + second;
        str += " +1";
        return str;
    }
    /// <summary>
    /// 增加钻石的动画
    /// </summary>
    /// <param name="addcount"></param>
    public void AddDiamondAni(int addcount, float delay) {
        //若不能开启协程的状态则请求这次增加钻石动画并延迟到下一次执行
        if (!gameObject.activeSelf) {
            // StartCoroutine cannot run on an inactive object, so the amount waits for OnEnable.
            taskAddAni.Enqueue(addcount);
            return;
        }
        if (addDiamondCoroutine != null) {
            //如果动画正在较进行，则直接增加钻石而不播放动画
            StopCoroutine(addDiamondCoroutine);
            ZuanShi += preAddCount;
        }
        // Remembered so OnDisable or a later call can credit this amount if the animation is cut
        // short.
        preAddCount = addcount;
        addDiamondCoroutine = StartCoroutine(AddDiamondAnimation(addcount, delay));
    }
    IEnumerator AddDiamondAnimation(int addCount, float delay) {
        // Realtime wait, so the delay holds even when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(delay);
        float duration = 1;
        Vector3 startPos = Vector3.zero;
        Vector3 startScale = Vector3.one * 3;
        Vector3 targetPos = new Vector3(700, 470, 1);
        Vector3 targetScale = Vector3.one;
        Singleton<AudioController>.Instance.Play(AudioController.AudioType.AddDiamond, false, 0);
        // Steps are counted from one frame's unscaledDeltaTime: at 60 fps, 1 / 0.0167 gives 60
        // steps, so the motion lasts about a second only while the frame rate holds.
        int count = (int)(duration / Time.unscaledDeltaTime);
        // Per-step moves carry the marker from the origin to (700, 470, 1) and shrink it from
        // scale 3 to 1.
        Vector3 unit = (targetPos - startPos) / count;
        Vector3 offsetScale = (targetScale - startScale) / count;
        addDiamondAni.gameObject.SetActive(true);
        addDiamondAni.localPosition = startPos;
        addDiamondAni.localScale = startScale;
        for (int i = 0; i < count; i++) {
            addDiamondAni.localPosition += unit;
            addDiamondAni.localScale += offsetScale;
            yield return null;
        }
        // Credited only after the last step; an interrupted run is credited by AddDiamondAni or
        // OnDisable instead.
        ZuanShi += addCount;
        addDiamondAni.gameObject.SetActive(false);
        addDiamondCoroutine = null;
    }
}
