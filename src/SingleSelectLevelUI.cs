/*
 * One level tile: Set fills its thumbnail, number and status look, or hides it for id 0. A tap
 * that does not drag opens that level through SelectLevel.StartLevel unless the tile is locked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Mono.Data.Sqlite;

public class SingleSelectLevelUI : MonoBehaviour,IPointerDownHandler,IPointerUpHandler {
    /// <summary>
    /// 关卡背景框
    /// </summary>
    public Image frameUI;
    /// <summary>
    /// 关卡略缩图
    /// </summary>
    public Image suoluetuUI;
    /// <summary>
    /// 编号
    /// </summary>
    public Text idText;
    /// <summary>
    /// 锁黑板
    /// </summary>
    public GameObject lockBG;
    /// <summary>
    /// 已通关颜色
    /// </summary>
    public static Color passColor = new Color(0.234375f, 0.234375f, 0.234375f, 1);
    /// <summary>
    /// 当前可游玩颜色
    /// </summary>
    public static Color passingColor = Color.white;

    public enum LevelStatus {
        pass,/// 已通关
        passing,/// 正在通关
        locking/// 未解锁
    }
    LevelStatus currentStatus;
    int levelID;
    /// <summary>
    /// 通过关卡id设置关卡，若id=0，则视为未解锁的关卡
    /// </summary>
    /// <param name="id"></param>
    public void Set(int id, Sprite suoluetu, SingleSelectLevelUI.LevelStatus status) {
        // Id 0 hides the tile and returns early, leaving levelID and currentStatus from the
        // previous call.
        if (id != 0) {
            gameObject.SetActive(true);
        } else {
            gameObject.SetActive(false);
            return;
        }
        currentStatus = status;
        levelID = id;
        suoluetuUI.sprite = suoluetu;
        idText.text = id.ToString();
        // pass and locking share passColor and differ only by the lock overlay; passing alone gets
        // passingColor.
        switch (status) {
            case LevelStatus.pass:
                lockBG.SetActive(false);
                frameUI.color = passColor;
                break;
            case LevelStatus.passing:
                lockBG.SetActive(false);
                frameUI.color = passingColor;
                break;
            case LevelStatus.locking:
                lockBG.SetActive(true);
                frameUI.color = passColor;
                break;
            default:
                break;
        }
    }

    public void OnPointerClick(PointerEventData eventData) {
    }

    /// <summary>
    /// Empty, but Unity only delivers pointer-up to an object that also handles pointer-down.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData) {
    }

    public void OnPointerUp(PointerEventData eventData) {
        // Presses that moved more than 10 px count as page swipes; a press at (100, 200) released
        // at (100, 215) is 15 px away and ignored.
        if (Vector2.Distance(eventData.pressPosition, eventData.position) > 10) {
            return;
        }
        if (currentStatus != LevelStatus.locking) {
            Singleton<SelectLevel>.Instance.StartLevel(levelID);
        }
    }
}
