/*
 * Serializable snapshot of one run's state, stored in SaveData.runData beside the isRunSaved flag.
 */
using System;


[Serializable]
public class RunData 
{
    public int Gold;
    public int Life;
    public int Mana;
    public PowerType[] Powers;
    public RunStats Stats;
    public int Level;
    public int Stage;
    public bool hasUsedFreeRevive;
    public int EpicPotions;

    public PlayerStats StatsTemp;
}
