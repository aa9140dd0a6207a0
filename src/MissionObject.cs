/*
 * Asset data for one mission: an ID for saving, type and info matched by AddToMission, a target
 * count, text, a reward and an image.
 */
using UnityEngine;

public class MissionObject : ScriptableObject
{
    public string missionId;

    public MissionType type;
    public MissionInfo info;
    public int objective;
    public string description1;
    public string description2;

    public RewardType rewardType;
    public int reward;
    public Sprite image;
}
