/*
 * Wires the buttons of a level-failed panel to Level actions and plays click sounds. The cross
 * button is shown only when the selected level equals passingLevel. It acts only if ZuanShi covers
 * GameSetting.crossCost, and its label turns red when it does not.
 */
using UnityEngine;
using Mono.Data.Sqlite;
using UnityEngine.UI;

public class GameFail : MonoBehaviour
{
    public Button panel;
    public Button backMain;
    public Button cross;
    public Button restart;
    void Start() {
        // Tapping the background returns to the main menu with no sound.
        panel.onClick.AddListener(() => { Singleton<Level>.Instance.BackMain(); });
        backMain.onClick.AddListener(() => {
            Singleton<AudioController>.Instance.Play(AudioController.AudioType.Dianji, false, 0);
            Singleton<Level>.Instance.BackMain();
        });
        cross.onClick.AddListener(() => {
            // The balance is only checked here and nothing is subtracted; with ZuanShi equal to
            // crossCost the difference is 0 and Cross still runs.
            if (Singleton<MainGameController>.Instance.ZuanShi - GameSetting.crossCost >= 0) {
                Singleton<AudioController>.Instance.Play(AudioController.AudioType.Dianji, false, 0);
                Singleton<Level>.Instance.Cross();
            } else {
                Singleton<AudioController>.Instance.Play(AudioController.AudioType.DianjiShibai, false, 0);
            }
        });
        restart.onClick.AddListener(() => {
            Singleton<AudioController>.Instance.Play(AudioController.AudioType.Dianji, false, 0);
            Singleton<Level>.Instance.Restart();
        });
    }

    void OnEnable() {
        cross.gameObject.SetActive(Singleton<SelectLevel>.Instance.selectLevel == Singleton<SelectLevel>.Instance.passingLevel);
        cross.GetComponentInChildren<Text>().color = Singleton<MainGameController>.Instance.ZuanShi - GameSetting.crossCost < 0 ? Color.red : Color.white;
    }
}
