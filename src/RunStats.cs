/*
 * Holds per-run counters as plain serializable fields, mostly paired as found and killed,
 * available and explored, or performed and successful totals.
 */
using System;

[Serializable]
public class RunStats 
{
    public float time;
    public float timeInit;

    public int enemiesFound;
    public int enemiesKilled;

    public int zombiesFound;
    public int zombiesKilled;

    public int retardKnightFound;
    public int retardKnightKilled;

    public int knightFound;
    public int knightKilled;

    public int archerFound;
    public int archerKilled;

    public int spearmanFound;
    public int spearmanKilled;

    public int canonFound;
    public int canonKilled;

    public int destructiblesFound;
    public int destructiblesKilled;

    public int roomsAvailable;
    public int roomsExplored;

    public int performedSlashes;
    public int successfulSlashes;

    public int spellsCast;

    public int chestsFound;
    public int chestsOpened;

    public int totalMedals;
    /// <summary>
    /// Has no initializer, so it stays null until something assigns it.
    /// </summary>
    public int[] levelsWithMedal;
}
