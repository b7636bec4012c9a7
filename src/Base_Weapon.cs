/*
 * Abstract weapon with data, setup, position and velocity setter, body and stop state.
 */
using UnityEngine;

public abstract class Base_Weapon : MonoBehaviour {
    public WeaponData data;
    public abstract void Init();
    public abstract void Set(Vector2 position, Vector2 velocity);
    public abstract Rigidbody2D selfRB { get; }
    public abstract bool isStopOrOut { get; }
}
