/*
 * ScriptableObject asset storing four folder path strings for dialog prefabs, screen prefabs,
 * backgrounds and animations.
 */
using UnityEngine;

public class UIManConfig : ScriptableObject
{
	public string dialogPrefabFolder;
	public string screenPrefabFolder;
	public string backgroundRootFolder;
	public string animRootFolder;
}
