/*
 * Asset holding thumbnail sprites, one per level, indexed from zero.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 缩略图
/// </summary>
[CreateAssetMenu(menuName = "Evil/SuoLueTu")]
public class SuoLueTuList : ScriptableObject
{
    [Header("缩略图集合,第一关对应0号,第二关对应1号")]
    public List<Sprite> suoluetu;
}
