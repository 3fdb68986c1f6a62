/*
 * Holds an atlas name and the list of its sprites as an asset.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 图集：名称和其中的所有图片
/// </summary>
public class AtlasMap : ScriptableObject
{
    public string mAtalsName;
    public List<Sprite> Sprites = new List<Sprite>();
}
