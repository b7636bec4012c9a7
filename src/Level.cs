/*
 * Runs a single level. StartGame stores the extra allowances and starts LoadGame, which reads the
 * level row and the boss, barrier and weapon rows from the database copy, spawns prefabs from
 * modelData, builds the level UI, starts CheckIsWin and runs a countdown. During play, Pause and
 * PauseCorountine spend a per-level pause budget; meanwhile Update lets the player click a weapon
 * to adjust it and ShowLine draws each weapon's heading. The level ends through Success when every
 * weapon is stopped or off screen, or through Fail, which Weapon_Bomb calls. ExitGame tears
 * everything down and is called by BackMain, Restart, Cross and NextLevel.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.Advertisements;
using UnityEngine;
using System;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class Level : Singleton<Level>
{
    /// <summary>模型管理类</summary>
    public ModelReference modelData;
    /// <summary>主界面的大Panel</summary>
    public GameObject mainActivity;
    public GameSuccess successCanvas;
    public GameFail failCanvas;
    public GamePause pauseCanvas;

    /// <summary>当前的关卡数</summary>
    int currentLevel = 0;
    /// <summary>武器集合</summary>
    List<Base_Weapon> weapons;
    /// <summary>障碍物集合</summary>
    List<Base_Barrier> barriers;
    /// <summary>boss集合</summary>
    List<Boss> boss;
    /// <summary>
    /// Created in LoadGame from modelData.levelUI and destroyed in ExitGame.
    /// </summary>
    LevelUI levelUI;
    /// <summary>当前背景</summary>
    GameObject backGround;

    /// <summary>加载游戏协程</summary>
    Coroutine loadCoroutine;
    /// <summary>检查是否胜利协程</summary>
    Coroutine checkIsWinCoroutine;

    /// <summary>是否暂停（仅限于点击开始按钮前）</summary>
    public bool isPause;
    /// <summary>暂停</summary>
    Coroutine pauseCorountine;
    /// <summary>
    /// Created for each level as the parent of barriers of type net; destroyed in ExitGame.
    /// </summary>
    Transform netCanvas;
    /// <summary>
    /// Pause budget at level start, kept so PauseCorountine can compare what is left against it.
    /// </summary>
    float beginPauseTime = 0;
    Material mat;
    /// <summary>
    /// Added to the level row's handle count when the level loads; extraPauseTime is added to its
    /// pause time the same way.
    /// </summary>
    int extraHandleCount;
    float extraPauseTime;

    /// <summary>
    /// Set in LoadGame from the level row plus extraHandleCount.
    /// </summary>
    [HideInInspector]
    public int handleCount;
    /// <summary>
    /// Remaining pause budget in seconds for the whole level. All pauses share it and it is not
    /// reset between them; the weapon-adjust click in Update only works while it is above zero.
    /// </summary>
    [HideInInspector]
    public float pauseTime;
    /// <summary>
    /// Whether ShowLine draws heading lines while paused; StartGame sets it and ExitGame clears it.
    /// </summary>
    [HideInInspector]
    public bool isShowLine;


    void Awake()
    {
        Init(this, isDontDestroyOnLoad: false, isAutoInstantiate: true);
    }

    void OnEnable()
    {
        // Subscribed on enable and removed in OnDisable, so the static camera event stops calling
        // this object once it is disabled.
        Camera.onPostRender += ShowLine;
        if (successCanvas) successCanvas.gameObject.SetActive(false);
        if (failCanvas) failCanvas.gameObject.SetActive(false);
        if (pauseCanvas) pauseCanvas.gameObject.SetActive(false);
        // Clears the fail latch so Fail can act again in the next session.
        isFail = false;
    }

    void OnDisable()
    {
        Camera.onPostRender -= ShowLine;
    }

    /// <summary>
    /// Runs after each camera renders. While paused with isShowLine on, it draws a white line in
    /// immediate-mode GL from each weapon, 30 units along its current velocity direction.
    /// </summary>
    void ShowLine(Camera c)
    {
        // The material is built on first use and kept; HideAndDontSave keeps it out of the scene
        // and out of scene unloads.
        if (!mat)
        {
            Shader shader = Shader.Find("Hidden/Internal-Colored");
            mat = new Material(shader);
            mat.hideFlags = HideFlags.HideAndDontSave;
            // Set blend mode to opaque
            mat.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
            mat.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
            // Turn off culling
            mat.SetInt("_Cull", (int)CullMode.Off);
            // Disable depth writes
            mat.SetInt("_ZWrite", 0);
            // Disable depth testing (always pass)
            mat.SetInt("_ZTest", (int)CompareFunction.Always);
        }

        // weapons is only assigned by StartGame, so a level must have been started before lines
        // can be drawn.
        if (isShowLine && isPause)
        {
            foreach (Base_Weapon item in weapons)
            {
                mat.SetPass(0);
                GL.Begin(GL.LINES);
                GL.Color(Color.white);
                GL.Vertex(item.transform.position);
                // Only the direction is used, so every line is 30 units long whatever the speed. A
                // zero velocity gives a zero vector and a line of no length.
                Vector2 dir = item.selfRB.velocity.normalized;
                GL.Vertex(item.transform.position + new Vector3(dir.x, dir.y, 0) * 30);

                GL.End();
            }
        }
    }

    /// <summary>
    /// 加载关卡
    /// </summary>
    /// <param name="enterLevel">0-开始教程，i>1-为相对应的关卡</param>
    public void StartGame(int enterLevel,int extraHandleCount = 0, float extraPauseTime = 0, bool isShowLine = true)
    {
        // The extras are only applied later, when LoadGame reads the level row.
        this.extraHandleCount = extraHandleCount;
        this.extraPauseTime = extraPauseTime;
        this.isShowLine = isShowLine;
        // Fresh lists on each start; objects from an earlier run must already have been destroyed
        // by ExitGame.
        weapons = new List<Base_Weapon>();
        barriers = new List<Base_Barrier>();
        boss = new List<Boss>();
        currentLevel = enterLevel;
        // Stopping a load still in progress keeps two LoadGame coroutines from spawning into the
        // same lists.
        if (loadCoroutine != null) StopCoroutine(loadCoroutine);
        loadCoroutine = StartCoroutine(LoadGame(enterLevel));
    }

    public void Pause()
    {
        // Toggles: one call pauses and starts the budget countdown, the next call resumes.
        isPause = !isPause;
        if (isPause)
        {
            if (pauseCorountine != null) StopCoroutine(pauseCorountine);
            pauseCorountine = StartCoroutine(PauseCorountine());
        }
        else
        {
            // Stopping the countdown here leaves any unspent budget in pauseTime for later pauses.
            if (pauseCorountine != null) StopCoroutine(pauseCorountine);
            if (levelUI)
            {
                levelUI.CloseAdjustUI();
            }
            GameSetting.timeScale = GameSetting.normalScale;
            Singleton<AudioController>.Instance.Play(AudioController.AudioType.BJ, true);
        }
    }

    void Update()
    {
        // A press that lands on UI is ignored, so buttons do not also select or deselect weapons.
        if (Input.GetMouseButtonDown(0))
        {
            // While a touch is active its fingerId is passed so the UI check applies to that
            // finger; -1 stands for the mouse pointer.
            if (!EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1))
            {
                // Weapon adjustment is only offered for levels above 0 (so not level 0, and not
                // after ExitGame sets -1) and while pause budget remains.
                if (currentLevel > 0 && pauseTime > 0)
                {
                    Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // A raycast with zero direction acts as a point test, returning a collider on
                    // the weapon child layer that contains the clicked world point.
                    RaycastHit2D hit = Physics2D.Raycast(point, Vector2.zero, 100, LayerMask.GetMask(GameSetting.WeaponSonLayer));
                    if (hit && hit.transform && isPause)
                    {
                        // The hit collider may be on the weapon itself or on a direct child, so
                        // the component is looked up on the object first and then on its parent.
                        Base_Weapon weapon = hit.transform.GetComponent<Base_Weapon>() ? hit.transform.GetComponent<Base_Weapon>() : hit.transform.parent.GetComponent<Base_Weapon>();
                        levelUI.ShowAdjustUI(weapon);
                    }
                    else
                    {
                        // Clicking empty space, or a weapon while not paused, closes the adjust
                        // panel.
                        if (levelUI) levelUI.CloseAdjustUI();
                    }
                }
            }
        }
    }

    /// <summary>
    /// 暂停
    /// </summary>
    /// <returns></returns>
    IEnumerator PauseCorountine()
    {
        // With no budget left the speed is not changed; only the adjust panel is closed.
        if (pauseTime > 0)
        {
            GameSetting.timeScale = GameSetting.pauseScale;
        }
        else
        {
            levelUI.CloseAdjustUI();
            yield break;
        }
        
        // Counts down once per frame until the player resumes through Pause or the budget runs
        // out.
        while (isPause)
        {
            pauseTime -= Time.deltaTime;
            // Budget spent: resumes automatically, the same way a manual resume does.
            if (pauseTime < 0)
            {
                isPause = false;
                GameSetting.timeScale = GameSetting.normalScale;
                Singleton<AudioController>.Instance.Play(AudioController.AudioType.BJ, true);
                if (levelUI) levelUI.CloseAdjustUI();
                yield break;
            }

            // Picks the alarm clip by the fraction of budget left. With beginPauseTime 10 and
            // pauseTime 4 the ratio is 0.4, below 0.5, so BaoJingZhong plays; above half,
            // BaoJingKaiShi plays.
            Singleton<AudioController>.Instance.Play(pauseTime/beginPauseTime<0.5f? AudioController.AudioType.BaoJingZhong: AudioController.AudioType.BaoJingKaiShi, true);

            yield return null;
        }

        Singleton<AudioController>.Instance.Play(AudioController.AudioType.BJ, true);
    }

    /// <summary>
    /// 加载游戏
    /// </summary>
    IEnumerator LoadGame(int level)
    {
        // Normal speed while spawning, so each weapon's Set divides its speed by the normal scale
        // and not by a pause scale or zero.
        GameSetting.timeScale = GameSetting.normalScale;

        // Created first because the net barriers read below are parented to it.
        netCanvas = Instantiate(modelData.netCanvas).transform;

        // One connection serves all four reads; the using block disposes of it before the UI is
        // built.
        using (SQLite sql = new SQLite(DataBase.Instance.databasePath))
        {
            // 读取对应的关卡数据
            Mono.Data.Sqlite.SqliteDataReader guanQia = sql.SelectFullTableData("gszM_GuanQia_TiaoJian", new[] { "GuanQiaID = " + level });
            // Only the first matching row is used: column 3 is a Resources path for the background
            // sprite, column 2 the handle count and column 1 the pause time, each with its extra
            // allowance added.
            if (guanQia.Read())
            {
                backGround = Instantiate(modelData.backGround);
                backGround.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(guanQia.GetString(3));
                handleCount = guanQia.GetInt32(2) + extraHandleCount;
                pauseTime = guanQia.GetFloat(1) + extraPauseTime;
                beginPauseTime = pauseTime;
            }
            else
            {
                guanQia.Close();
                Debug.LogError("没有该关卡数据");
            }
            guanQia.Close();

            // 读取对应的红心数据
            Mono.Data.Sqlite.SqliteDataReader _boss = sql.SelectFullTableData("gszM_GuanQia_HongXin", new[] { "GuanQiaID = " + level });
            while (_boss.Read())
            {
                GameObject bossObject = Instantiate(modelData.boss);
                // Uses the prefab's Boss component, or adds one if the prefab has none.
                Boss newBoss = bossObject.GetComponent<Boss>() ? bossObject.GetComponent<Boss>() : bossObject.AddComponent<Boss>();
                // Each boss row spawns one boss: columns 2–3 and 5–6 go to Boss.Set as two
                // vectors, and column 4 as a float.
                newBoss.Set(new Vector2(_boss.GetFloat(2), _boss.GetFloat(3)), new Vector2(_boss.GetFloat(5), _boss.GetFloat(6)), _boss.GetFloat(4));

                boss.Add(newBoss);
            }
            _boss.Close();

            // 读取对应的障碍物数据
            Mono.Data.Sqlite.SqliteDataReader zhangAiWu = sql.SelectFullTableData("gszM_GuanQia_ZhangAiWu", new[] { "GuanQiaID = " + level });
            while (zhangAiWu.Read())
            {
                // Column 2 is an index into modelData.barriers; an index past the end of the list
                // is logged and the row skipped instead of throwing.
                if (modelData.barriers.Count > zhangAiWu.GetInt32(2))
                {
                    Base_Barrier barrier = Instantiate(modelData.barriers[zhangAiWu.GetInt32(2)]).GetComponent<Base_Barrier>();
                    // Net barriers are placed under the net canvas so they are destroyed along
                    // with it.
                    if (barrier.barrierType == BarrierType.net) barrier.transform.SetParent(netCanvas);
                    // The rect's position comes from columns 6–7 and its size from columns 3–4;
                    // column 5 is the angle.
                    barrier.rect = new Rect(new Vector3(zhangAiWu.GetFloat(6), zhangAiWu.GetFloat(7)), new Vector2(zhangAiWu.GetFloat(3), zhangAiWu.GetFloat(4)));
                    barrier.angle = zhangAiWu.GetFloat(5);
                    barriers.Add(barrier);
                }
                else
                {
                    Debug.LogError("modelData里的障碍物没有数据库中的类型 : 数值 : " + zhangAiWu.GetInt32(2));
                }
            }

            zhangAiWu.Close();

            // 读取对应的武器数据
            Mono.Data.Sqlite.SqliteDataReader wuqi = sql.SelectFullTableData("gszM_GuanQia_WuQi", new[] { "GuanQiaID = " + level });
            while (wuqi.Read())
            {
                // Same index rule as for barriers, checked against modelData.weapons.
                if (modelData.weapons.Count > wuqi.GetInt32(2))
                {
                    Base_Weapon weapon = Instantiate(modelData.weapons[wuqi.GetInt32(2)]).GetComponent<Base_Weapon>();
                    // Init must come before Set: it fetches WeaponData and the Rigidbody2D that
                    // Set writes to, and throws if the prefab has no WeaponData.
                    weapon.Init();
                    // Columns 3–4 are the start position and 5–6 the launch direction; Set
                    // normalizes the direction and applies the weapon's own speed.
                    weapon.Set(new Vector2(wuqi.GetFloat(3), wuqi.GetFloat(4)), new Vector2(wuqi.GetFloat(5), wuqi.GetFloat(6)));
                    weapons.Add(weapon);
                    Vector3 dir = new Vector3(wuqi.GetFloat(5), wuqi.GetFloat(6), 0);
                    // Turns the weapon's local x axis to face the launch direction.
                    weapon.transform.right = dir;
                }
                else
                {
                    Debug.LogError("modelData里的武器没有数据库中的类型 : 数值 : " + wuqi.GetInt32(2));
                }
            }
            wuqi.Close();
        }

        levelUI = Instantiate(modelData.levelUI).GetComponent<LevelUI>();
        levelUI.Init(this);

        yield return null;

        // Started only after the weapons list is complete, because CheckIsWin computes its batch
        // size once, on entry.
        if (checkIsWinCoroutine != null) StopCoroutine(checkIsWinCoroutine);
        checkIsWinCoroutine = StartCoroutine(CheckIsWin());

        // Countdown with the game scale at 0: waitTime goes 3→2→1→0, showing 2, 1 and 0 for one
        // real second each, so it still advances while the scale is 0.
        float waitTime = 3f;
        GameSetting.timeScale = 0;
        while (waitTime > 0)
        {
            waitTime--;
            levelUI.waitTimeText.text = ((int)waitTime).ToString();
            yield return new WaitForSecondsRealtime(1);
        }
        levelUI.waitTimeText.gameObject.SetActive(false);
        GameSetting.timeScale = GameSetting.normalScale;
        Singleton<AudioController>.Instance.Play(AudioController.AudioType.BJ, true);
        levelUI.on_off = true;
    }

    /// <summary>
    /// 检查是否胜利（每帧分批检查武器，全部停止或离开屏幕时胜利）
    /// </summary>
    IEnumerator CheckIsWin()
    {
        // Splits the weapons into three batches and checks one batch per frame. With 7 weapons
        // countPer is ceil(7/3) = 3, giving indices 0–2, 3–5 and 6; with 2 weapons the third batch
        // clamps back to index 1.
        int count = 3;
        int countPer = Mathf.CeilToInt(weapons.Count * 1f / count);

        while (true)
        {
            bool isWin = true;
            for (int j = 0; j < count; j++)
            {
                // Both ends are clamped to the last index. With no weapons countPer is 0 and the
                // range is -1..-2, so no weapon is checked and Success fires after three frames.
                int startIndex = Mathf.Min(j * countPer, weapons.Count - 1);
                int endIndex = Mathf.Min(startIndex + countPer - 1, weapons.Count - 1);
                for (int i = startIndex; i <= endIndex; i++)
                {
                    if (!weapons[i].isStopOrOut)
                    {
                        isWin = false;
                        break;
                    }
                }
                // A moving weapon ends this pass; after one frame the scan restarts from the first
                // batch, so all batches must pass in consecutive frames for a win.
                if (!isWin)
                {
                    yield return null;
                    break;
                }
                yield return null;
            }
            // Reached with isWin true only when all three batches passed.
            if (isWin)
            {
                Success();
                yield break;
            }
        }
    }

    /// <summary>
    /// Each menu action resets the game scale before ExitGame, which resets it again at its end.
    /// </summary>
    public void BackMain()
    {
        GameSetting.timeScale = GameSetting.defaultScale;
        ExitGame();
    }

    public void Restart()
    {
        GameSetting.timeScale = GameSetting.defaultScale;
        ExitGame();
        // ExitGame runs first so the new StartGame begins with empty lists and no level coroutines
        // running.
        Singleton<SelectLevel>.Instance.StartLevel(Singleton<SelectLevel>.Instance.selectLevel);
    }

    public void Cross()
    {
        GameSetting.timeScale = GameSetting.defaultScale;
        // The player row changes only when this is the furthest unlocked level (passingLevel
        // equals selectLevel): the unlock count rises by one and GameSetting.crossCost is deducted
        // from ZuanShiShu, both as arithmetic in the SQL.
        if (Singleton<SelectLevel>.Instance.passingLevel == Singleton<SelectLevel>.Instance.selectLevel)
        {
            using (SQLite sql = new SQLite(DataBase.Instance.databasePath))
            {
                sql.UpdateData("gszP_WanJia", new[] { "YiXingJieSuoGuanQia = YiXingJieSuoGuanQia + 1", "ZuanShiShu  = ZuanShiShu - " + GameSetting.crossCost }, null);
            }
        }
        ExitGame();
    }

    public void NextLevel()
    {
        GameSetting.timeScale = GameSetting.defaultScale;
        ExitGame();
        // Success has already incremented selectLevel, so this starts the level after the one just
        // won.
        Singleton<SelectLevel>.Instance.StartLevel(Singleton<SelectLevel>.Instance.selectLevel);
    }

    /// <summary>
    /// 游戏胜利
    /// </summary>
    public void Success()
    {
        GameSetting.timeScale = GameSetting.defaultScale;
        pauseCanvas.gameObject.SetActive(false);
        Singleton<AudioController>.Instance.Stop(true);
        Singleton<AudioController>.Instance.Play(AudioController.AudioType.Success);

        // Rewards and unlocking apply only on the furthest unlocked level; replaying an earlier
        // level gives nothing but still advances selectLevel.
        if (Singleton<SelectLevel>.Instance.passingLevel == Singleton<SelectLevel>.Instance.selectLevel)
        {
            int zuanshi = 1;
            int jingli = 2;
            using (SQLite sql = new SQLite(DataBase.Instance.databasePath))
            {
                // Sets the unlock column to passingLevel + 1 and adds zuanshi to ZuanShiShu.
                // JingliShu becomes the current Jingli plus jingli, capped at JingliLimit: with
                // Jingli 9 and a limit of 10, min(10, 11) writes 10.
                sql.UpdateData("gszP_WanJia", new[] { "YiXingJieSuoGuanQia = " + (Singleton<SelectLevel>.Instance.passingLevel + 1), "ZuanShiShu = ZuanShiShu + " + zuanshi, "JingliShu = " + Mathf.Min(MainGameController.JingliLimit,Singleton<MainGameController>.Instance.Jingli + jingli) }, null);
            }

        }
        // Advanced on every win so NextLevel starts the following level.
        Singleton<SelectLevel>.Instance.selectLevel++;

        print("游戏胜利");
        if (successCanvas) successCanvas.gameObject.SetActive(true);
    }

    public bool isFail;
    Coroutine failCoroutine;

    /// <summary>
    /// 游戏失败
    /// </summary>
    public void Fail()
    {
        // Latch: only the first Fail call acts, until OnEnable or ExitGame clears isFail.
        if (isFail) return;
        // Stopping the win check keeps Success from firing after a loss.
        if (checkIsWinCoroutine != null) StopCoroutine(checkIsWinCoroutine);
        pauseCanvas.gameObject.SetActive(false);
        Singleton<AudioController>.Instance.Stop(true);

        isFail = true;
        GameSetting.timeScale = GameSetting.defaultScale;
        print("游戏失败");
        if (failCoroutine != null) StopCoroutine(failCoroutine);
        failCoroutine = StartCoroutine(FailCoroutine());
    }

    IEnumerator FailCoroutine()
    {
        // Waits in real time, so the delay does not depend on the game scale.
        yield return new WaitForSecondsRealtime(1);
        if (failCanvas) failCanvas.gameObject.SetActive(true);
    }

    /// <summary>
    /// Tears down a session: stops the level coroutines, destroys spawned objects and shows the
    /// main panel again. It iterates the lists that StartGame creates, so a level must have been
    /// started first.
    /// </summary>
    public void ExitGame()
    {
        if (checkIsWinCoroutine != null) StopCoroutine(checkIsWinCoroutine);
        if (loadCoroutine != null) StopCoroutine(loadCoroutine);
        if (pauseCorountine != null) StopCoroutine(pauseCorountine);

        foreach (Base_Weapon item in weapons)
        {
            // Destroyed Unity objects compare as false, so entries that are already gone are
            // skipped.
            if (item) Destroy(item.gameObject);
        }
        weapons.Clear();

        foreach (Base_Barrier item in barriers)
        {
            if (item) Destroy(item.gameObject);
        }
        barriers.Clear();

        foreach (Boss item in boss)
        {
            if (item) Destroy(item.gameObject);
        }
        boss.Clear();

        if (backGround) Destroy(backGround.gameObject);

        // -1 makes Update ignore clicks until the next StartGame.
        currentLevel = -1;

        if (netCanvas) Destroy(netCanvas.gameObject);
        if (levelUI) Destroy(levelUI.gameObject);

        isFail = false;
        isShowLine = false;
        Singleton<AudioController>.Instance.Stop(true);
        Singleton<AudioController>.Instance.Stop(false);

        GC.Collect();

        if (successCanvas) successCanvas.gameObject.SetActive(false);
        if (failCanvas) failCanvas.gameObject.SetActive(false);
        if (pauseCanvas) pauseCanvas.gameObject.SetActive(false);
        if (mainActivity) mainActivity.SetActive(true);

        GameSetting.timeScale = GameSetting.defaultScale;
    }
}
