/*
 * Places a sprite barrier in world space by copying a rect into the transform: position from x and
 * y, and scale from width and height. Angle reads and writes the rotation about the z axis.
 */
using UnityEngine;

public class Barrier_Normal : Base_Barrier
{
    SpriteRenderer selfSR;

    private void Awake() {
        selfSR = GetComponent<SpriteRenderer>();
    }

    public override Rect rect {
        get {
            // Width and height come back as the local scale, not the sprite's drawn size, which is
            // the sprite's own size multiplied by this scale.
            return new Rect(selfSR.transform.position.x, selfSR.transform.position.y, selfSR.transform.localScale.x, selfSR.transform.localScale.y);
        }

        set {
            // The getter has no such check, so reading rect without a SpriteRenderer fails with a
            // null reference instead.
            if (!selfSR)
                throw new UnityException("资源错误");
            selfSR.transform.position = new Vector3(value.x, value.y, 0);
            // z scale stays 1 so the 2D sprite is only stretched in the plane.
            selfSR.transform.localScale = new Vector3(value.size.x, value.size.y, 1);
        }
    }

    public override float angle {
        get {
            return selfSR.transform.rotation.eulerAngles.z;
        }

        set {
            selfSR.transform.rotation = Quaternion.Euler(Vector3.forward * value);
        }
    }
}
