/*
 * Holds shared game constants and a time-scale value that is mirrored into Unity's global time
 * scale on every set.
 */
using UnityEngine;

public class GameSetting {
    //默认速度
    public const float defaultScale = 1f;
    //正常速度的速度值
    public const float normalScale = 15f;
    //暂停的速度值
    public const float pauseScale = 0.8f;
    //武器层级名称
    public const string WeaponLayer = "Weapon";
    //障碍物层级名称
    public const string BarrierLayer = "Barrier";
    public const string WeaponSonLayer = "WeaponSon";
    public const string BossLayer = "Boss";
    //加速渡江消耗
    public const int crossCost = 10;
    //穿越模式素材剪切时间
    public const float clipByTime = 0.5f;

    /// <summary>
    /// Writing this field directly skips the setter and leaves Unity's Time.timeScale unchanged.
    /// </summary>
    public static float _timeScale = defaultScale;

    public static float timeScale {
        get {
            return _timeScale;
        }
        set {
            _timeScale = value;
            // Every assignment through the property changes the global time scale for all
            // scaled-time code, including physics and coroutine waits.
            Time.timeScale = _timeScale;
        }
    }
}
