using UnityEngine;

/// <summary>
/// One entry of LevelsBtScr.LevelList: the scene to load, its picture, the language key number
/// of its title ("val" + LangTextIndex) and its price in gems (0 for the free first level).
/// </summary>
[System.Serializable]
public class LevelStruct {

	public string LevelName;
	public Sprite LevelSprite;
	public int LangTextIndex;
	public int Cost;
}
