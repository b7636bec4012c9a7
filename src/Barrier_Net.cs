/*
 * Places a UI net barrier on screen from coordinates given in a 1920 by 1080 layout. The rect
 * setter scales position and size to the real screen, while the getter reports the transform's
 * current screen position and size. The angle is fixed at zero.
 */
using UnityEngine;

public class Barrier_Net : Base_Barrier
{
    RectTransform selfRT;
    private void Awake() {
        selfRT = GetComponent<RectTransform>();
    }
    public override float angle {
        get {
            return 0;
        }

        // Assignments are ignored, so this barrier always reads as unrotated.
        set {

        }
    }

    public override Rect rect {
        get {
            // 解析到真实位置
            return new Rect(selfRT.position.x,
                            selfRT.position.y,
                            selfRT.sizeDelta.x,
                            selfRT.sizeDelta.y);
        }
        set {
            //解析到UI尺寸
            selfRT.position = new Vector3(value.x / 1920 * Screen.width,value.y / 1080 * Screen.height, 0);
            print(selfRT.position);
            selfRT.sizeDelta = new Vector2(value.width / 1920 * Screen.width, value.height / 1080 * Screen.height);
        }
    }
}
