/*
 * Holds the scoring tuning as an asset. One group sets thresholds for per-level medals: completion
 * fractions from 0 to 1, time limits, and how many gold medals are needed for the level-wide
 * medal. The other group sets how many points each kind of achievement adds to the final score.
 */
using UnityEngine;

public class ScoreData : ScriptableObject
{
    [Header("Level score variables")]
    [Tooltip("Porcentaje mínimo para conseguir una medalla")] [Range(0, 1)] public float minPercentForMedal;
    [Tooltip("Porcentaje para conseguir una medalla de PLATA")] [Range(0, 1)] public float minPercentForSilver;
    [Tooltip("Porcentaje para conseguir una medalla de ORO")] [Range(0, 1)] public float minPercentForGold;
    /// <summary>
    /// There are three time thresholds, one per medal grade, just as the three percentage fields
    /// above set one threshold per grade.
    /// </summary>
    [Tooltip("Tiempo mínimo para conseguir medalla de TIEMPO")] public float maxTimeForMedal;
    [Tooltip("Tiempo mínimo para conseguir medalla de TIEMPO de PLATA")] public float maxTimeForSilver;
    [Tooltip("Tiempo mínimo para conseguir medalla de TIEMPO de ORO")] public float maxTimeForGold;
    [Tooltip("Número mínimo de medallas de oro dentro del nivel para conseguir la del nivel global")] public int medalsForLevelMedal;

    [Space]
    [Header("Final score variables")]
    [Tooltip("Puntuación por enemigo matado")] public int scoreForEnemyKilled;
    [Tooltip("Puntuación por oro recogido")] public int scoreForCoin;
    [Tooltip("Puntuación por poder aprendido")] public int scoreForPower;
    [Tooltip("Puntuación por medalla de nivel")] public int scoreForLevelMedal;
    [Tooltip("Puntuación por derrotar al boss")] public int scoreForBoss;
    [Tooltip("Puntuación por prestigio")] public int scoreForPrestige;
}
