/*
 * Holds cumulative player totals as public fields of a serializable class, with no logic of its
 * own; medal counts are kept as separate bronze, silver and gold counters for each of five
 * categories.
 */
using System;

[Serializable]
public class GlobalStats 
{
    public int ScoreRecord;
    public int MaxLevelReached;

    public float TotalTime;
    /// <summary>
    /// Starts at 3 rather than 0, so a freshly created instance already counts three collected epic
    /// potions.
    /// </summary>
    public int EpicPotionsCollected = 3;
    public int GoldCollected;
    public int GemsCollected;

    public int MissionsCompleted;
    public int DungeonKeysBought;
    public int LevelsCompleted;
    public int RoomsExplored;
    public int PowersLearned;
    public int EnemiesKilled;
    public int ChestsOpened;
    public int ObjectsBroken;
    public int MaxCritical;
    public int DieTimes;
    public int SpellsCast;
    public int EpicPotionsUsed;
    public int BossTrophies;
    public int LevelMedals;

    public int TimeBronzeMedals = 0;
    public int TimeSilverMedals = 0;
    public int TimeGoldMedals = 0;

    public int EnemiesBronzeMedals = 0;
    public int EnemiesSilverMedals = 0;
    public int EnemiesGoldMedals = 0;

    public int RoomsBronzeMedals = 0;
    public int RoomsSilverMedals = 0;
    public int RoomsGoldMedals = 0;

    public int ChestsBronzeMedals = 0;
    public int ChestsSilverMedals = 0;
    public int ChestsGoldMedals = 0;

    public int DestrucBronzeMedals = 0;
    public int DestrucSilverMedals = 0;
    public int DestrucGoldMedals = 0;
}
