/*
 * Per-weapon tuning set in the inspector: Init reads the mass, Set the speed and collisions the
 * two drag values; Weapon_Axe reads the rotation, and Weapon_Bomb the fuse time, radius, force and
 * effect prefab.
 */
using UnityEngine;

public class WeaponData : MonoBehaviour
{
    [Header("武器类型")]
    public Weapon weaponType;
    [Header("旋转角度")]
    public float XuanZhuanJiaoDu;
    [Header("作用图片(爆炸效果)")]
    public GameObject ZuoYongTuPian;
    [Header("作用时间(多少秒后爆炸")]
    public float ZuoYongShiJian;
    [Header("作用半径")]
    public float ZuoYongBanJing;
    [Header("作用力")]
    public float ZuoYongLi;
    [Header("武器质量")]
    public float WuQiZhiLiang;
    [Header("武器速度")]
    public float WuQiYiSu;
    [Header("线性阻力(被碰到后产生的线性阻力)")]
    public float XianXingZuLi;
    [Header("旋转阻力(被碰到后产生的旋转阻力)")]
    public float XuanZhuanZuLi;

    [Header("移动声音")]
    public AudioClip YiDongShengYin;
    [Header("作用声音(爆炸声音)")]
    public AudioClip ZuoYongShengYin;
}
