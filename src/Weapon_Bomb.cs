/*
 * A weapon that flies and then explodes. Set launches it and restarts a fuse coroutine. When the
 * fuse ends, Bomb freezes the body, shows a scaled effect sprite, pushes each rigidbody on the
 * weapon layer within the radius away from its centre, and calls Level.Fail if a boss lies inside
 * the radius.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Weapon_Bomb : Base_Weapon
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
        _selfRB.mass = data.WuQiZhiLiang == 0 ? selfRB.mass : data.WuQiZhiLiang;
        _selfRB.drag = 0;
        _selfRB.angularDrag = 0;
        _selfRB.gravityScale = 0;
    }

    public override void Set(Vector2 position, Vector2 velocity)
    {
        _selfRB.position = position;
        _selfRB.velocity = velocity.normalized * data.WuQiYiSu / GameSetting.timeScale;
        // Clears the FreezeAll left by an earlier explosion so the bomb can move again.
        _selfRB.constraints = RigidbodyConstraints2D.None;
        // Only one fuse runs at a time; calling Set again restarts it.
        if (bomb!=null)StopCoroutine(bomb);
        bomb = StartCoroutine(Bomb(data.ZuoYongShiJian));
    }

    Coroutine bomb;
    /// <summary>
    /// 爆炸
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    IEnumerator Bomb(float time)
    {
        // WaitForSeconds follows Unity's scaled time, and the fuse is multiplied by the game
        // scale: ZuoYongShiJian 2 at scale 1 waits 2 seconds.
        yield return new WaitForSeconds(time * GameSetting.timeScale);

        _selfRB.velocity = Vector2.zero;
        _selfRB.constraints = RigidbodyConstraints2D.FreezeAll;
        SpriteRenderer zySR = null;
        if (data.ZuoYongTuPian)
        {
            zySR = Instantiate(data.ZuoYongTuPian).GetComponent<SpriteRenderer>();
            if (zySR)
            {
                zySR.transform.position = transform.position;
                // Scales the sprite so its width equals the blast diameter: radius 3 with a sprite
                // 2 units wide gives scale 3, or 6 units across; z stays 1.
                Vector3 scale = Vector3.one * (data.ZuoYongBanJing * 2 / zySR.sprite.bounds.size.x);
                scale.z = 1;
                zySR.transform.localScale = scale;
            }
        }
        Collider2D[] tempResult = Physics2D.OverlapCircleAll(transform.position, data.ZuoYongBanJing, LayerMask.GetMask(GameSetting.WeaponLayer));
        // One entry per rigidbody, so a body with several colliders is pushed only once.
        List<Rigidbody2D> results = new List<Rigidbody2D>();
        foreach (Collider2D item in tempResult)
        {
            if (item && item.attachedRigidbody && !results.Contains(item.attachedRigidbody))
            {
                results.Add(item.attachedRigidbody);
            }
        }
        foreach (Rigidbody2D item in results)
        {
            // Impulse of ZuoYongLi along the line from the bomb's centre; a body exactly at the
            // centre normalizes to zero and gets no push.
            item.AddForce((item.transform.position - transform.position).normalized * data.ZuoYongLi, ForceMode2D.Impulse);
        }

        // Any boss collider inside the blast radius loses the level.
        Collider2D bossResult = Physics2D.OverlapCircle(transform.position, data.ZuoYongBanJing, LayerMask.GetMask(GameSetting.BossLayer));
        if (bossResult && bossResult.transform)
        {
            Singleton<Level>.Instance.Fail();
        }

        // The spent bomb is moved far off to the right rather than destroyed; Level keeps it in
        // its list and destroys it in ExitGame.
        transform.position = Vector3.right * 1000;
        if (zySR) Destroy(zySR.gameObject,30);
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (_selfRB)
        {
            selfRB.drag = data.XianXingZuLi;
            selfRB.angularDrag = data.XuanZhuanZuLi;
        }
    }
}
