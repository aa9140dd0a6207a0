/*
 * Serializable containers for achievement definitions, each pairing a type, an operation and a
 * threshold with per-platform identifiers.
 */
using UnityEngine;

[System.Serializable]
public class AchievementData
{
	public AchievementItem[] items;
}

[System.Serializable]
public class AchievementItem
{
	public string achievementName;
	public AchievementType achievementType;
	public Operation operaionType;
	public int valueNeeded;
	public string androidId;
	public string iOSId;
}
