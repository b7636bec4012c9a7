/*
 * Holds prefab references and one tuning value as an asset. Level instantiates these prefabs while
 * loading, using the integer type read from the database as an index into the weapons and barriers
 * lists.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Evil/ModelPreference")]
public class ModelReference : ScriptableObject
{
    [Header("背景图片")]
    public GameObject backGround;
    [Header("保护对象模型")]
    public GameObject boss;
    [Header("武器模型(前面的序号对应着Weapon这个枚举的整形")]
    public List<GameObject> weapons;
    [Header("网对应的Canvas")]
    public GameObject netCanvas;
    [Header("障碍物模型(对应的位置对应着Barrier这个枚举的整形")]
    public List<GameObject> barriers;
    [Header("关卡UI管理预制体")]
    public GameObject levelUI;
    [Header("失败时爆炸模型特效")]
    public GameObject baozhaModel;
    [Header("每次需要他旋转的角度")]
    public float rotateAngle = 10;
}
