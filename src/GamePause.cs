/*
 * Pause panel: enabling it zeroes GameSetting.timeScale and disabling it restores the value saved
 * on enable, while its buttons hide the panel, leave, cross or restart through Level.
 */
using UnityEngine;
using UnityEngine.UI;
using Mono.Data.Sqlite;

public class GamePause : MonoBehaviour
{
    public Button panel;
    public Button backMain;
    public Button cross;
    public Button restart;
    float preTimeScale;
    void Start() {
        // Hiding the panel fires OnDisable, which puts the saved time scale back.
        panel.onClick.AddListener(() => { gameObject.SetActive(false); });
        backMain.onClick.AddListener(() => { Singleton<Level>.Instance.BackMain(); });
        cross.onClick.AddListener(() => {
            // An unaffordable cross press does nothing here and plays no sound.
            if (Singleton<MainGameController>.Instance.ZuanShi - GameSetting.crossCost >= 0) {
                Singleton<Level>.Instance.Cross();
            }
        });
        restart.onClick.AddListener(() => { Singleton<Level>.Instance.Restart(); });
    }

    void OnEnable() {
        // Saved before zeroing so OnDisable can restore the pre-pause value.
        preTimeScale = GameSetting.timeScale;
        GameSetting.timeScale = 0;
        cross.gameObject.SetActive(Singleton<SelectLevel>.Instance.selectLevel == Singleton<SelectLevel>.Instance.passingLevel);
        cross.GetComponentInChildren<Text>().color = Singleton<MainGameController>.Instance.ZuanShi - GameSetting.crossCost < 0 ? Color.red : Color.white;
    }

    void OnDisable() {
        GameSetting.timeScale = preTimeScale;
    }
}
