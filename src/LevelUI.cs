/*
 * Drives the in-level controls for the Level passed to Init, which has to be called before any
 * button is used, because the listeners and Rotate read that Level. The pause and menu buttons do
 * nothing while on_off is false. The left and right buttons turn the weapon handed to ShowAdjustUI
 * by the level's rotateAngle and spend one handleCount each time.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡UI：倒计时、慢动作、菜单、调整武器方向
/// </summary>
public class LevelUI : MonoBehaviour {
    /// <summary>
    /// 倒计时
    /// </summary>
    public Text waitTimeText;
    /// <summary>
    /// 慢动作按钮
    /// </summary>
    public Button pause;
    /// <summary>
    /// 菜单按钮
    /// </summary>
    public Button menu;
    /// <summary>
    /// 调整面板
    /// </summary>
    public GameObject adjustPanel;
    public Button left;
    public Button right;
    /// <summary>
    /// 剩余调整次数
    /// </summary>
    public Text handleCountText;
    /// <summary>
    /// 倒计时结束后按钮才响应
    /// </summary>
    [HideInInspector]
    public bool on_off;
    Level level;
    /// <summary>
    /// 正在调整的武器
    /// </summary>
    Base_Weapon weapon;

    public void Init(Level level) {
        this.level = level;
        pause.onClick.AddListener(() => {
            if (on_off) {
                level.Pause();
            }
        });
        menu.onClick.AddListener(() => {
            if (on_off) {
                level.pauseCanvas.gameObject.SetActive(true);
            }
        });
        left.onClick.AddListener(() => { Rotate(level.modelData.rotateAngle); });
        right.onClick.AddListener(() => { Rotate(-level.modelData.rotateAngle); });
        CloseAdjustUI();
    }

    public void ShowAdjustUI(Base_Weapon weapon) {
        this.weapon = weapon;
        handleCountText.text = level.handleCount.ToString();
        adjustPanel.SetActive(true);
    }

    public void CloseAdjustUI() {
        weapon = null;
        adjustPanel.SetActive(false);
    }

    /// <summary>
    /// 旋转武器的方向，用掉一次调整次数
    /// </summary>
    void Rotate(float angle) {
        // A refusal plays the failure sound and spends nothing: either no turns are left or there
        // is no weapon, as after CloseAdjustUI.
        if (level.handleCount <= 0 || !weapon) {
            Singleton<AudioController>.Instance.Play(AudioController.AudioType.DianjiShibai, false, 0);
            return;
        }
        Singleton<AudioController>.Instance.Play(AudioController.AudioType.Dianji, false, 0);
        // Turns the velocity about z, keeping its speed, and points the weapon's x axis along it;
        // rotateAngle 30 applied to (1, 0) gives about (0.87, 0.5).
        Vector2 velocity = Quaternion.Euler(0, 0, angle) * weapon.selfRB.velocity;
        weapon.selfRB.velocity = velocity;
        weapon.transform.right = velocity;
        level.handleCount--;
        handleCountText.text = level.handleCount.ToString();
    }
}
