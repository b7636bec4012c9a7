/*
 * A spinning weapon. Init prepares a gravity-free Rigidbody2D from WeaponData and sets its spin,
 * Set places it and launches it at the data's speed, and collisions apply the data's drag. Level
 * polls isStopOrOut to decide a win.
 */
using UnityEngine;

public class Weapon_Axe : Base_Weapon
{
    Rigidbody2D _selfRB;
    public override Rigidbody2D selfRB
    {
        get
        {
            return _selfRB;
        }
    }

    public override bool isStopOrOut
    {
        get
        {
            Vector3 viewPos = Camera.main.WorldToViewportPoint(selfRB.position);
            // Counts as out when outside the 0–1 viewport range and as stopped only at a velocity
            // of exactly zero, whatever the spin.
            return selfRB.velocity.sqrMagnitude == 0 || (viewPos.x < 0 || viewPos.x > 1 || viewPos.y < 0 || viewPos.y > 1);
        }
    }

    public override void Init()
    {
        data = GetComponent<WeaponData>();
        if (!data)
        {
            throw new UnityException(gameObject.name + "身上没有武器数据");
        }

        _selfRB = GetComponent<Rigidbody2D>() ? GetComponent<Rigidbody2D>() : gameObject.AddComponent<Rigidbody2D>();
        // A mass of 0 in the data keeps the Rigidbody2D's own mass.
        _selfRB.mass = data.WuQiZhiLiang == 0 ? _selfRB.mass : data.WuQiZhiLiang;
        _selfRB.drag = 0;
        _selfRB.angularDrag = 0;
        _selfRB.gravityScale = 0;
        // Spin is set in Init rather than Set and is also divided by the game scale; Rigidbody2D
        // angular velocity is in degrees per second.
        _selfRB.angularVelocity = data.XuanZhuanJiaoDu / GameSetting.timeScale;
    }

    public override void Set(Vector2 position, Vector2 velocity)
    {
        _selfRB.position = position;
        // WuQiYiSu 6 at scale 2 gives a speed of 3.
        _selfRB.velocity = velocity.normalized * data.WuQiYiSu / GameSetting.timeScale;
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (_selfRB)
        {
            _selfRB.drag = data.XianXingZuLi;
            _selfRB.angularDrag = data.XuanZhuanZuLi;
        }
    }
}
