/*
 * Wires the view's two buttons when it starts: start passes the three toggles' states to
 * SelectLevel's Play, and back hides this view before calling SelectLevel's Back.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 玩法选择视图
/// </summary>
public class GameReadyView : MonoBehaviour {
    /// <summary>
    /// 增加调整次数
    /// </summary>
    public Toggle handle;
    /// <summary>
    /// 增加慢动作时间
    /// </summary>
    public Toggle pause;
    /// <summary>
    /// 显示辅助线
    /// </summary>
    public Toggle assist;
    public Button start;
    public Button back;

    void Start() {
        start.onClick.AddListener(() => {
            Singleton<SelectLevel>.Instance.Play(handle.isOn, pause.isOn, assist.isOn);
        });
        back.onClick.AddListener(() => {
            gameObject.SetActive(false);
            Singleton<SelectLevel>.Instance.Back();
        });
    }
}
