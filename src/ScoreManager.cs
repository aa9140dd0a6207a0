using UnityEngine;

/// <summary>
/// Works out medals and level scores from StatsManager, PlayerManager, InventoryManager and
/// GamePlayManager data, with the thresholds and point values from scoreData.
/// </summary>
public class ScoreManager : SemiSingleton<ScoreManager>
{
    public ScoreData scoreData;

    private StatsManager _stats;

    // Start is called before the first frame update
    void Start()
    {
        _stats = SemiSingleton<StatsManager>.Instance;
    }

    /// <summary>
    /// Devuelve el tipo de medalla recibido, según el tiempo. 
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public MedalType CalculateTimeMedal(float time)
    {
        MedalType medal = MedalType.None;
        // Lower is better: the time has to be within maxTimeForMedal, then the gold and silver
        // limits are checked in that order, so gold must be the smallest.
        if (time <= scoreData.maxTimeForMedal)
        {
            if (time <= scoreData.maxTimeForGold)
            {
                medal = MedalType.Gold;
            }
            else if (time <= scoreData.maxTimeForSilver)
            {
                medal = MedalType.Silver;
            }
            else
            {
                medal = MedalType.Bronze;
            }
        }

        return medal;
    }

    /// <summary>
    /// Devuelve el tipo de medalla recibido, según el número de enemigos y de habitaciones. 
    /// </summary>
    /// <param name="done"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    public MedalType CalculateMedalWithValues(int done, int max)
    {
        MedalType medal = MedalType.None;
        float realDone = done;
        float realMax = max;
        // The counts are converted to float before dividing so the result is a fraction and not an
        // integer quotient. With max 0 the result is infinity or NaN; NaN fails every comparison
        // and gives None.
        float total = realDone / realMax;

        // Higher is better here: minPercentForGold should be the largest threshold, because the
        // checks run from gold down to bronze.
        if (total >= scoreData.minPercentForMedal)
        {
            if (total >= scoreData.minPercentForGold)
            {
                medal = MedalType.Gold;
            }
            else if (total >= scoreData.minPercentForSilver)
            {
                medal = MedalType.Silver;
            }
            else
            {
                medal = MedalType.Bronze;
            }
        }

        return medal;
    }

    /// <summary>
    /// Devuelve la puntuación de un nivel a partir de los datos proporcionados. 
    /// </summary>
    /// <returns></returns>
    public int CalculateFinalScore()
    {
        int totalScore = 0;

        int killScore = _stats.GetEnemiesKilled() * scoreData.scoreForEnemyKilled;
        int coinScore = SemiSingleton<PlayerManager>.Instance.GetNGold() * scoreData.scoreForCoin;
        int powerScore = ( SemiSingleton<InventoryManager>.Instance.GetAllPowers().Length - 1 ) * scoreData.scoreForPower; //Restamos 1 porque el BasicSword no debe contar
        int medalsScore = _stats.GetMedals() * scoreData.scoreForLevelMedal;//Medallas de nivel
        // Prestige 1 gives 0 points and the value is capped at 5 shadows. A prestige of 0 would
        // give -1 here, which takes points away.
        int prestigeScore = Singleton<SaveManager>.Instance.saveData.Prestige - 1; //Sumamos por prestigio, -1 porque prestigio 1 no da puntos
        if (prestigeScore > 5) prestigeScore = 5;
        prestigeScore = scoreData.scoreForPrestige * prestigeScore; //Sombras de prestigio (5 como máximo) que hacen sumar scoreForPrestige puntos cada una
        int lvl = SemiSingleton<GamePlayManager>.Instance.GetLvl();
        int stage = SemiSingleton<GamePlayManager>.Instance.GetStage();
        // Each stage counts as 3 levels. Example: stage 2, lvl 1 gives 1 + 3 - 1 = 3, so the
        // factor is 1 + 3 * 0.3 = 1.9.
        int levelScore = lvl + ((stage - 1) * 3) - 1;
        float level = 1 + (levelScore * 0.3f); //A partir del nivel actual, se calcula el factor a multiplicar
        int bossScore = 0;
        // Boss points count only on a boss level that the player finished alive.
        if (SemiSingleton<GamePlayManager>.Instance.GetIsBossLvl() && !SemiSingleton<PlayerManager>.Instance.GetIsDead()) bossScore = scoreData.scoreForBoss;//Pillar la corona de jefazo de nivel... 

        // The multiplier applies to the whole sum, and the cast to int drops the fraction instead
        // of rounding.
        totalScore = (int)( ( killScore + coinScore + powerScore + medalsScore + bossScore + prestigeScore ) * level );

        return totalScore;
    }

    /// <summary>
    /// Devuelve la suma de Enemigos, Bosses y Monedas, sin multiplicadores, para contar positivamente el score y subirlo. 
    /// </summary>
    /// <returns></returns>
    public int CalculateNumbersFinalScore()
    {
        int totalScore = 0;

        int killScore = _stats.GetEnemiesKilled() * scoreData.scoreForEnemyKilled;
        int coinScore = SemiSingleton<PlayerManager>.Instance.GetNGold() * scoreData.scoreForCoin;
        int bossScore = 0;
        if (SemiSingleton<GamePlayManager>.Instance.GetIsBossLvl() && !SemiSingleton<PlayerManager>.Instance.GetIsDead()) 
            bossScore = scoreData.scoreForBoss;//Pillar la corona de jefazo de nivel... 

        totalScore = killScore + coinScore + bossScore;

        return totalScore;
    }

    /// <summary>
    /// Devuelve el multiplicador de puntos que el jugador obtendrá según el nivel al que ha llegado. 
    /// </summary>
    /// <returns></returns>
    public float CalculateLevelScore()
    {
        int lvl = SemiSingleton<GamePlayManager>.Instance.GetLvl();
        int stage = SemiSingleton<GamePlayManager>.Instance.GetStage();
        int levelScore = lvl + ((stage - 1) * 3) - 1;
        float level = 1 + (levelScore * 0.3f); //A partir del nivel actual, se calcula el factor a multiplicar

        return level;
    }

    /// <summary>
    /// Builds one entry per level reached, with nLevels = lvl + (stage - 1) * 3. The entry for
    /// level 10 is a boss medal if the player is alive and Dead if not, and a death before level 10
    /// marks the last entry Dead.
    /// </summary>
    public LevelMedal[] GetLevelMedals()
    {
        int lvl = SemiSingleton<GamePlayManager>.Instance.GetLvl();
        int stage = SemiSingleton<GamePlayManager>.Instance.GetStage();
        int nLevels = lvl + ((stage - 1) * 3);

        LevelMedal[] levelMedals = new LevelMedal[nLevels];        

        for (int i = 0; i < nLevels; i++)
        {
            // Above 10 levels, none of these branches matches, so even the last level is only
            // checked for a medal.
            if (i == nLevels - 1 && nLevels == 10 && !SemiSingleton<PlayerManager>.Instance.GetIsDead())
            {
                levelMedals[i] = LevelMedal.BossMedal;
            }
            else if (i == nLevels - 1 && nLevels == 10 && SemiSingleton<PlayerManager>.Instance.GetIsDead())
            {
                levelMedals[i] = LevelMedal.Dead;
            }
            else if (i == nLevels - 1 && SemiSingleton<PlayerManager>.Instance.GetIsDead() && nLevels < 10)
            {
                levelMedals[i] = LevelMedal.Dead;
            }
            else
            {
                // Medal levels are numbered from 1, so array index i is level i + 1.
                if (LevelHasMedal(i + 1))
                {
                    levelMedals[i] = LevelMedal.Medal;
                }
                else
                {
                    levelMedals[i] = LevelMedal.None;
                }
            }
        }

        return levelMedals;
    }

    private bool LevelHasMedal(int level)
    {
        int[] allLevelsWithMedal = _stats.GetLevelsWithMedals();

        for (int i = 0; i < allLevelsWithMedal.Length; i++)
        {
            if (level == allLevelsWithMedal[i]) return true;
        }

        return false;
    }

    public ScoreData GetScoreData()
    {
        return scoreData;
    }
}
