/*
 * Static helpers for colors and vectors: Change replaces only the channels not passed as -1, so
 * Change(c, -1, -1, -1, 0.5f) keeps c's RGB and sets its alpha to 0.5.
 */
using UnityEngine;

public class EvilMath {
    /// <summary>
    /// 修改颜色的通道，值为-1的通道保持不变
    /// </summary>
    public static Color Change(Color color, float r, float g, float b, float a) {
        return new Color(r == -1 ? color.r : r,
                         g == -1 ? color.g : g,
                         b == -1 ? color.b : b,
                         a == -1 ? color.a : a);
    }

    public static Vector3 to_Vector3(Vector2 v) {
        return new Vector3(v.x, v.y, 0);
    }

    /// <summary>
    /// 把y设为指定的值
    /// </summary>
    public static Vector3 y_to_zero(Vector3 v, float y) {
        v.y = y;
        return v;
    }
}
