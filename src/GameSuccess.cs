/*
 * Level-complete panel whose buttons return to the main menu or start the next level through
 * Level, with click sounds on the two buttons.
 */
using UnityEngine;
using Mono.Data.Sqlite;
using UnityEngine.UI;

public class GameSuccess : MonoBehaviour
{
    public Button panel;
    public Button backMain;
    public Button next;
    public GameObject show;
    void Start() {
        panel.onClick.AddListener(() => { Singleton<Level>.Instance.BackMain(); });
        backMain.onClick.AddListener(() => { 
            Singleton<AudioController>.Instance.Play(AudioController.AudioType.Dianji, false, 0);
            Singleton<Level>.Instance.BackMain(); 
        });
        next.onClick.AddListener(() => {
            Singleton<AudioController>.Instance.Play(AudioController.AudioType.Dianji, false, 0);
            Singleton<Level>.Instance.NextLevel();
        });
    }

    void OnEnable() {
        // Shown only when the selected level is one past passingLevel, e.g. selectLevel 5 with
        // passingLevel 4.
        show.SetActive(Singleton<SelectLevel>.Instance.selectLevel - 1 == Singleton<SelectLevel>.Instance.passingLevel);
    }
}
