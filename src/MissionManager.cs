/*
 * Holds the three active missions and their progress, chooses them from a pool according to player
 * level and keeps progress inside the save data. Start loads the saved mission IDs. It draws three
 * fresh missions instead when the saved set is missing, is not exactly three long, has an empty ID
 * or names a mission the pool cannot find. AddToMission raises progress, fires the completion
 * listeners once when an objective is first reached, and notifies a single half-progress listener.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MissionSaveData
{
    /// <summary>
    /// missionID ties a save entry back to a MissionObject in the pool, currentValue is accumulated
    /// progress, and reward is a flag that the progress slider checks on all three.
    /// </summary>
    public string missionID;
    public int currentValue;
    public bool reward;
}

public class MissionManager : Singleton<MissionManager>
{
    public MissionPool missionPool;
    public MissionObject[] mission;
    public MissionSaveData[] missionData;

    private List<OnMissionCompleted> onMissionCompletedCallbacks;
    private OnHalfMissionCompleted onHalfMissionCallback = null;


    /// <summary>
    /// Levels below 50 use easy missions, 50 to 99 medium and 100 or more hard; three methods
    /// repeat these same thresholds.
    /// </summary>
    private const int maxLevelEasy = 50;
    private const int maxLevelMedium = 100;

    public void Awake()
    {
        base.Awake();

        // There are exactly three slots, and every loop and index in this class assumes positions
        // 0 to 2.
        mission = new MissionObject[3];

        onMissionCompletedCallbacks = new List<OnMissionCompleted>();
    }

    public void Start()
    {
        LoadCurrentMissions();
    }

    public void LoadCurrentMissions()
    {
        MissionSaveData[] missionsSaved = Singleton<SaveManager>.Instance.saveData.missionData;

        if(missionsSaved != null)
        {
            if(missionsSaved.Length == 3)
            {
                for (int i = 0; i < 3; i++)
                {
                    // An empty ID means the slot holds no mission, so the whole set is redrawn.
                    if (!missionsSaved[i].missionID.Equals(string.Empty))
                    {
                        mission[i] = missionPool.GetMission(missionsSaved[i].missionID);

                        if (mission[i] == null)
                        {
                            // Any invalid slot discards all three, and returning early is enough
                            // because RefreshMissions has already set missionData and stored it in
                            // the save data.
                            RefreshMissions();
                            return;
                        }
                    }
                    else
                    {
                        RefreshMissions();
                        return;
                    }
                }
            }
            else
            {
                RefreshMissions();
            }
        }
        else
        {
            RefreshMissions();
        }   
        
        // missionData and the save data then refer to the same array, so progress added later
        // shows up in the save without copying.
        missionData = Singleton<SaveManager>.Instance.saveData.missionData;
    }

    public void RefreshMissions()
    {
        // For example, level 75 fails the first check and passes the second, giving difficulty 1
        // and the medium pool.
        int level = Singleton<SaveManager>.Instance.saveData.statsPermanents.level;
        int difficultyLevel = 0;
        MissionObject[] missionArray = null;

        //EASY
        if (level < maxLevelEasy)
        {
            difficultyLevel = 0;
            missionArray = missionPool.missionsEasy;
        }
        //MEDIUM
        else if(level < maxLevelMedium)
        {
            difficultyLevel = 1;
            missionArray = missionPool.missionsMedium;
        }
        //HARD
        else
        {
            difficultyLevel = 2;
            missionArray = missionPool.missionsHard;
        }

        // The returned values are indexes into the pool array for this difficulty, so the same
        // difficulty must select missionArray.
        int[] misssionChosen = missionPool.Get3RandomMissions(difficultyLevel);

        for(int i = 0; i < 3; i++)
        {
            mission[i] = missionArray[misssionChosen[i]];
        }

        // Fresh entries start with currentValue 0 and reward false, which resets all progress;
        // unlike ReloadMissionSelected, this method does not call SaveLocal.
        missionData = new MissionSaveData[3];


        for (int i = 0; i < missionData.Length; i++)
        {
            missionData[i] = new MissionSaveData();

            missionData[i].missionID = mission[i].missionId;
        }

        Singleton<SaveManager>.Instance.saveData.missionData = missionData;
        Singleton<SaveManager>.Instance.saveData.missionSkip = false;       
    }

    /// <summary>
    /// Returns only an index, meant for ReloadMissionSelected, and the player's level must still
    /// map to the same difficulty there or the index reads a different array.
    /// </summary>
    public int GetNextRandomMission()
    {
        int level = Singleton<SaveManager>.Instance.saveData.statsPermanents.level;
        int difficultyLevel = 0;

        //EASY
        if (level < maxLevelEasy)
        {
            difficultyLevel = 0;
        }
        //MEDIUM
        else if (level < maxLevelMedium)
        {
            difficultyLevel = 1;
        }
        //HARD
        else
        {
            difficultyLevel = 2;
        }     

        int newPos = missionPool.GetRandomMission(difficultyLevel);

        return newPos;
    }

    public void ReloadMissionSelected(int pos, int newPos)
    {
        int level = Singleton<SaveManager>.Instance.saveData.statsPermanents.level;        
        MissionObject[] missionArray = null;

        //EASY
        if (level < maxLevelEasy)
        {
            missionArray = missionPool.missionsEasy;
        }
        //MEDIUM
        else if (level < maxLevelMedium)
        {
            missionArray = missionPool.missionsMedium;
        }
        //HARD
        else
        {
            missionArray = missionPool.missionsHard;
        }       
       
        int missionChosen = newPos;

        mission[pos] = missionArray[missionChosen];

        Debug.Log("New mission pos: " + missionChosen);
        // Replacing the entry resets that slot's progress and reward flag before the array is
        // stored and saved locally.
        missionData[pos] = new MissionSaveData();
        missionData[pos].missionID = mission[pos].missionId;

        Singleton<SaveManager>.Instance.saveData.missionData = missionData;
        Singleton<SaveManager>.Instance.SaveLocal();
    }

    /// <summary>
    /// Uses &gt;=, so progress past the objective still counts as completed.
    /// </summary>
    public bool GetMissionCompleted(int missionNumber)
    {
        if (missionData[missionNumber].currentValue >= mission[missionNumber].objective)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //SI LA CANTIDAD NO SE LE AGREGA 1
    public void AddToMission(MissionType type, MissionInfo info, int value = 1)
    {
        // Every slot matching both type and info advances, so two slots holding the same kind of
        // mission both progress from one call.
        for(int i = 0; i < 3; i++)
        {
            if(mission[i].type == type && mission[i].info == info)
            {
                missionData[i].currentValue += value;

                float currentValue = missionData[i].currentValue;
                float objective = mission[i].objective;
                
                // The check compares the values after and before the addition, so it fires only on
                // the crossing. With objective 10, progress 8 and value 3, progress becomes 11,
                // which is at least 10 while 8 is below 10, so it fires; later additions start at
                // 10 or more and do not. Completion also notifies the half-progress listener.
                if(currentValue >= objective && (currentValue - value) < objective)
                {
                    OnMissionCompleted();

                    SemiSingleton<StatsManager>.Instance.AddMissionsCompleted();
                    if(onHalfMissionCallback != null)
                        onHalfMissionCallback(i);
                }
                else if(currentValue >= (objective / 2) && (currentValue - value) < (objective / 2))
                {
                    if(onHalfMissionCallback != null)
                        onHalfMissionCallback(i);
                }
            }
        }
    }

    private void OnMissionCompleted()
    {
        for (int i = 0; i < onMissionCompletedCallbacks.Count; i++)
        {
            onMissionCompletedCallbacks[i]();
        }
    }

    public void AddOnMissionCompletedCallback(OnMissionCompleted function)
    {
        onMissionCompletedCallbacks.Add(function);
    }

    public void RemoveOnMissionCompletedCallback(OnMissionCompleted function)
    {
        onMissionCompletedCallbacks.Remove(function);
    }

    public void AddOnHalfMissionCompletedCallback(OnHalfMissionCompleted function)
    {
        // Only one half-progress listener is held, a new one replaces the previous, and removal
        // clears whichever is set.
        onHalfMissionCallback = function;
    }

    public void RemoveOnHalfMissionCompletedCallback()
    {
        onHalfMissionCallback = null;
    }
}
