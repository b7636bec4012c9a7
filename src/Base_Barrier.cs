/*
 * Abstract barrier exposing its type plus settable placement rectangle and rotation.
 */
using UnityEngine;
public abstract class Base_Barrier : MonoBehaviour {
    public BarrierType barrierType;
    public abstract Rect rect { get; set; }
    public abstract float angle { get; set; }
}
