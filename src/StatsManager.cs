using System.Linq;
using UnityEngine;

// Stats used in a game. 
// It has a SemiSingleton that can be used to update, show and save them.
public class StatsManager : SemiSingleton<StatsManager>
{
	// Descriptive stats for the current run
	[SerializeField]
	private RunStats runStats;

	// Descriptive stats for the level that is being played
	[SerializeField]
	private RunStats levelStats;

	// Reference to SaveManager
	private SaveManager _saveManager;

	// Use this for initialization
	void Awake ()
	{
		// Both blocks are built here so the reset methods and the add methods never touch a null
		// RunStats, whatever the inspector held.
		runStats = new RunStats();
		levelStats = new RunStats();

		// SaveManager is looked up in Awake, so every method below assumes it is reached only
		// after this object has woken up.
		_saveManager = Singleton<SaveManager>.Instance;
	}

	/// <summary>
	/// Start runs after every Awake, so the GameManager state read below is already set; in the
	/// menu the stats are left as they are.
	/// </summary>
	void Start()
	{
		// Check whether the current number of posions is higher than the max ever recorded
		if (_saveManager.saveData.EpicPotions > _saveManager.saveData.globalStats.EpicPotionsCollected) 
			_saveManager.saveData.globalStats.EpicPotionsCollected = _saveManager.saveData.EpicPotions;

		// Start clean if not in menu
		if (Singleton<GameManager>.Instance.GetState() != State.Menu)
			ResetAllStats ();
	}

	// Reset stats related to the actual level
	public void ResetLevelStats()
	{
		levelStats.time = 0;
		// timeInit is a mark on the played-time clock, not a duration; the level time is later
		// taken as the clock reading minus this mark.
		levelStats.timeInit = Singleton<GameManager>.Instance.GetPlayedTime();
		levelStats.enemiesFound = 0;
		levelStats.enemiesKilled = 0;
		levelStats.zombiesFound = 0;
		levelStats.zombiesKilled = 0;
		levelStats.retardKnightFound = 0;
		levelStats.retardKnightKilled = 0;
		levelStats.knightFound = 0;
		levelStats.knightKilled = 0;
		levelStats.archerFound = 0;
		levelStats.archerKilled = 0;
		levelStats.spearmanFound = 0;
		levelStats.spearmanKilled = 0;
		levelStats.canonFound = 0;
		levelStats.canonKilled = 0;
		levelStats.destructiblesFound = 0;
		levelStats.destructiblesKilled = 0;
		levelStats.roomsAvailable = 0;
		levelStats.roomsExplored = 0;
		levelStats.performedSlashes = 0;
		levelStats.successfulSlashes = 0;
		levelStats.spellsCast = 0;
		levelStats.chestsFound = 0;
		levelStats.chestsOpened = 0;
		levelStats.totalMedals = 0;
		// An empty array rather than null, so AddLevelMedal can read Length straight away.
		levelStats.levelsWithMedal = new int[0];
	}

	// Reset all the stats
	public void ResetAllStats()
	{
		runStats.time = 0;
		// Run and level share the same starting mark here, so right after a full reset both times
		// are measured from the same moment.
		runStats.timeInit = Singleton<GameManager>.Instance.GetPlayedTime();
		runStats.enemiesFound = 0;
		runStats.enemiesKilled = 0;
		runStats.zombiesFound = 0;
		runStats.zombiesKilled = 0;
		runStats.retardKnightFound = 0;
		runStats.retardKnightKilled = 0;
		runStats.knightFound = 0;
		runStats.knightKilled = 0;
		runStats.archerFound = 0;
		runStats.archerKilled = 0;
		runStats.spearmanFound = 0;
		runStats.spearmanKilled = 0;
		runStats.canonFound = 0;
		runStats.canonKilled = 0;
		runStats.destructiblesFound = 0;
		runStats.destructiblesKilled = 0;
		runStats.roomsAvailable = 0;
		runStats.roomsExplored = 0;
		runStats.performedSlashes = 0;
		runStats.successfulSlashes = 0;
		runStats.spellsCast = 0;
		runStats.chestsFound = 0;
		runStats.chestsOpened = 0;
		runStats.totalMedals = 0;
		// An empty array rather than null, because AddLevelMedal reads Length before it grows the
		// array.
		runStats.levelsWithMedal = new int[0];

		// The level block is cleared in the same way as ResetLevelStats, so a full reset leaves
		// both blocks equal.
		levelStats.time = 0;
		levelStats.timeInit = Singleton<GameManager>.Instance.GetPlayedTime();
		levelStats.enemiesFound = 0;
		levelStats.enemiesKilled = 0;
		levelStats.zombiesFound = 0;
		levelStats.zombiesKilled = 0;
		levelStats.retardKnightFound = 0;
		levelStats.retardKnightKilled = 0;
		levelStats.knightFound = 0;
		levelStats.knightKilled = 0;
		levelStats.archerFound = 0;
		levelStats.archerKilled = 0;
		levelStats.spearmanFound = 0;
		levelStats.spearmanKilled = 0;
		levelStats.canonFound = 0;
		levelStats.canonKilled = 0;
		levelStats.destructiblesFound = 0;
		levelStats.destructiblesKilled = 0;
		levelStats.roomsAvailable = 0;
		levelStats.roomsExplored = 0;
		levelStats.performedSlashes = 0;
		levelStats.successfulSlashes = 0;
		levelStats.spellsCast = 0;
		levelStats.chestsFound = 0;
		levelStats.chestsOpened = 0;
		levelStats.totalMedals = 0;
		levelStats.levelsWithMedal = new int[0];


	}

	// This method updates the record of the score (and the achievements related to it)
	public void UpdateScoreRecord(int score)
	{
		// Check if it is the best score ever
		if (score > _saveManager.saveData.globalStats.ScoreRecord) 
		{
			// Only a strictly higher score is kept; an equal score changes nothing and sends no
			// achievement update.
			_saveManager.saveData.globalStats.ScoreRecord = score;

			// When the connection is blocked only the saved record changes; achievements get the
			// whole record value on a later call, not the missed steps.
			if (!Singleton<SocialManager>.Instance.blockConnection)
			{
				// Update progress in 'A Squire with potential'
				Singleton<AchievementManager>.Instance.SetASquireWithPotentialValue (_saveManager.saveData.globalStats.ScoreRecord);
				// Each Set is followed by its Check, so the check sees the value that was just
				// set.
				Singleton<AchievementManager>.Instance.CheckASquireWithPotential ();
				// Update progress in 'Armored Knight'
				Singleton<AchievementManager>.Instance.SetArmoredKnightValue (_saveManager.saveData.globalStats.ScoreRecord);
				Singleton<AchievementManager>.Instance.CheckArmoredKnight ();
				// Update progress in 'The Birth of a Legend'
				Singleton<AchievementManager>.Instance.SetTheBirthOfALegendValue (_saveManager.saveData.globalStats.ScoreRecord);
				Singleton<AchievementManager>.Instance.CheckTheBirthOfALegend ();
			}
		}
	}

	// This method updates the max level reached so far
	public void UpdateMaxLevelReached(int level)
	{
		// Check if it is the max level by now
		if (level > _saveManager.saveData.globalStats.MaxLevelReached) 
		{
			// MaxLevelReached only grows; a lower or equal level leaves the save data alone and
			// skips the local save.
			_saveManager.saveData.globalStats.MaxLevelReached = level;
			// Save it locally
			_saveManager.SaveLocal ();
		}
	}

	// Add the time played in a run to the total time played
	public void AddTotalTime()
	{
		// This adds the whole runStats.time, so calling it twice for the same run counts that run
		// twice in TotalTime.
		_saveManager.saveData.globalStats.TotalTime += runStats.time;
	}

	// This method add gold to the total gathered (and to achievements)
	public void AddGoldCollected(int gold)
	{
		// The gold is added as given, so a negative value lowers the lifetime total and then sends
		// that lower total to the achievements.
		_saveManager.saveData.globalStats.GoldCollected += gold;

		if (!Singleton<SocialManager>.Instance.blockConnection)
		{
			// Every achievement gets the lifetime total, not this pickup; 40 gold on top of 960
			// sets the values to 1000.
			Singleton<AchievementManager>.Instance.SetBrilliantValue (_saveManager.saveData.globalStats.GoldCollected);
			Singleton<AchievementManager>.Instance.CheckBrilliant ();

			// Set and check the 'Treasurer' achievement
			Singleton<AchievementManager>.Instance.SetTreasurerValue (_saveManager.saveData.globalStats.GoldCollected);
			Singleton<AchievementManager>.Instance.CheckTreasurer ();

			// Set and check the 'Billionaire' achievement
			Singleton<AchievementManager>.Instance.SetBillionaireValue (_saveManager.saveData.globalStats.GoldCollected);
			Singleton<AchievementManager>.Instance.CheckBillionaire ();
		}
	}

	// This method add gems to the total gathered
	public void AddGemsCollected(int gems)
	{
		_saveManager.saveData.globalStats.GemsCollected += gems;

		// Save it locally
		_saveManager.SaveLocal ();
	}

	// This method add missions completed total gathered
	public void AddMissionsCompleted()
	{
		
		// Exactly one mission is counted on each call.
		_saveManager.saveData.globalStats.MissionsCompleted++;

		if (!Singleton<SocialManager>.Instance.blockConnection)
		{
			Singleton<AchievementManager>.Instance.SetMissionaryValue (_saveManager.saveData.globalStats.MissionsCompleted);
			Singleton<AchievementManager>.Instance.CheckMissionary ();
		
			// Set and check the 'A knight accomplishes his duty' achievement
			Singleton<AchievementManager>.Instance.SetAKnightAccomplishesHisDutyValue (_saveManager.saveData.globalStats.MissionsCompleted);
			Singleton<AchievementManager>.Instance.CheckAKnightAccomplishesHisDuty ();

			// Set and check the 'Loyal to the Court' achievement
			Singleton<AchievementManager>.Instance.SetLoyalToTheCourtValue (_saveManager.saveData.globalStats.MissionsCompleted);
			Singleton<AchievementManager>.Instance.CheckLoyalToTheCourt ();
		}

		// Save it locally
		_saveManager.SaveLocal ();
	}

	// This method add gems to the total gathered
	public void UpdateGemsCollected(int gems)
	{
		// This does the same as AddGemsCollected, including the local save.
		_saveManager.saveData.globalStats.GemsCollected += gems;

		// Save it locally
		_saveManager.SaveLocal ();
	}

	// This method add dungeon keys to the total bought
	public void AddDungeonKeysBought()
	{
		// Unlike most counters here, this one is not saved locally on its own.
		_saveManager.saveData.globalStats.DungeonKeysBought++;
	}

	// This method add levels to the total completed
	public void AddLevelsCompleted()
	{
		_saveManager.saveData.globalStats.LevelsCompleted++;

		// Save it locally
		_saveManager.SaveLocal ();
	}

	// Add rooms to the total explored
	public void AddTotalRoomsExplored()
	{
		// The whole run count is added, so this should be called once per run, after the last
		// room.
		_saveManager.saveData.globalStats.RoomsExplored += runStats.roomsExplored;
	}

	// Update total number of powers learnt
	public void AddTotalPowersLearned(int powers)
	{
		_saveManager.saveData.globalStats.PowersLearned += powers;

		if (!Singleton<SocialManager>.Instance.blockConnection)
		{
			Singleton<AchievementManager>.Instance.SetHowLegendsAreForgedValue (_saveManager.saveData.globalStats.PowersLearned);
			Singleton<AchievementManager>.Instance.CheckHowLegendsAreForged ();
		
			// Set and check the 'A Great Help for A Great Hero' achievement
			Singleton<AchievementManager>.Instance.SetAGreatHelpForAGreatHeroValue (_saveManager.saveData.globalStats.PowersLearned);
			Singleton<AchievementManager>.Instance.CheckAGreatHelpForAGreatHero ();

			// Set and check the 'Almighty' achievement
			Singleton<AchievementManager>.Instance.SetAlmightyValue (_saveManager.saveData.globalStats.PowersLearned);
			Singleton<AchievementManager>.Instance.CheckAlmighty ();
		}
	}

	// Add enemies to the total killed
	public void AddTotalEnemiesKilled()
	{
		// The run's killed total is added to the lifetime count; calling it again in the same run
		// counts those kills twice.
		_saveManager.saveData.globalStats.EnemiesKilled += runStats.enemiesKilled;

		if (!Singleton<SocialManager>.Instance.blockConnection)
		{
			Singleton<AchievementManager>.Instance.SetTooEasyValue (_saveManager.saveData.globalStats.EnemiesKilled);
			Singleton<AchievementManager>.Instance.CheckTooEasy ();
		
			// Set and check the 'I haven't even noticed' achievement
			Singleton<AchievementManager>.Instance.SetIHaventEvenNoticedValue (_saveManager.saveData.globalStats.EnemiesKilled);
			Singleton<AchievementManager>.Instance.CheckIHaventEvenNoticed ();

			// Set and check the 'Destroyer' achievement
			Singleton<AchievementManager>.Instance.SetDestroyerValue (_saveManager.saveData.globalStats.EnemiesKilled);
			Singleton<AchievementManager>.Instance.CheckDestroyer ();

			// Set and check the 'Unstoppable' achievement
			Singleton<AchievementManager>.Instance.SetUnstoppableValue (_saveManager.saveData.globalStats.EnemiesKilled);
			Singleton<AchievementManager>.Instance.CheckUnstoppable ();
		}
	}

	// Add chests to the total open
	public void AddTotalChestsOpened()
	{
		// Only runStats.chestsOpened is added, so this belongs at the end of a run, called once.
		_saveManager.saveData.globalStats.ChestsOpened += runStats.chestsOpened;
	}

	// Add destructibles to the total broken
	public void AddTotalObjectsBroken()
	{
		// Broken objects are tracked in the run as destructiblesKilled.
		_saveManager.saveData.globalStats.ObjectsBroken += runStats.destructiblesKilled;
	}

	// Update max critical hit achieved
	public void UpdateMaxCritical(int critical)
	{
		// Only a larger critical replaces the stored maximum.
		if (critical > _saveManager.saveData.globalStats.MaxCritical) 
		{
			_saveManager.saveData.globalStats.MaxCritical = critical;
		}
	}

	// Add to the number of times the player died
	public void AddDieTimes()
	{
		// One death is counted on each call, before the death achievements are updated.
		_saveManager.saveData.globalStats.DieTimes++;

		if (!Singleton<SocialManager>.Instance.blockConnection)
		{
			Singleton<AchievementManager>.Instance.SetOuchValue (_saveManager.saveData.globalStats.DieTimes);
			Singleton<AchievementManager>.Instance.CheckOuch ();
		
			// Set and check the 'The Worst Part of the Job' achievement
			Singleton<AchievementManager>.Instance.SetTheWorstPartOfTheJobValue (_saveManager.saveData.globalStats.DieTimes);
			Singleton<AchievementManager>.Instance.CheckTheWorstPartOfTheJob ();

			// Set and check the 'And The Ones Left' achievement
			Singleton<AchievementManager>.Instance.SetAndTheOnesLeftValue (_saveManager.saveData.globalStats.DieTimes);
			Singleton<AchievementManager>.Instance.CheckAndTheOnesLeft ();

			// Set and check the 'Immortal' achievement
			Singleton<AchievementManager>.Instance.SetInmortalValue (_saveManager.saveData.globalStats.DieTimes);
			Singleton<AchievementManager>.Instance.CheckInmortal ();
		}
	}

	// Add spells casted to the total
	public void AddTotalSpellCast()
	{
		// The run's spell count is added in one go, so call this once at the end of each run.
		_saveManager.saveData.globalStats.SpellsCast += runStats.spellsCast;

		if (!Singleton<SocialManager>.Instance.blockConnection)
		{
			Singleton<AchievementManager>.Instance.SetYoureAWizardHorryValue (_saveManager.saveData.globalStats.SpellsCast);
			Singleton<AchievementManager>.Instance.CheckYoureAWizardHorry ();
		
			// Set and check the 'Gondalf Would Be Proud' achievement
			Singleton<AchievementManager>.Instance.SetGondalfWouldBeProudValue (_saveManager.saveData.globalStats.SpellsCast);
			Singleton<AchievementManager>.Instance.CheckGondalfWouldBeProud ();

			// Set and check the 'Unlimited Power' achievement
			Singleton<AchievementManager>.Instance.SetUnlimitedPowerValue (_saveManager.saveData.globalStats.SpellsCast);
			Singleton<AchievementManager>.Instance.CheckUnlimitedPower ();
		}
	}

	// Add number of epic potions found (might be used not in sequence)
	public void AddEpicPotionsCollected(int value)
	{
		// Here value is added, unlike Start, which only raises the lifetime count to the current
		// potion count.
		_saveManager.saveData.globalStats.EpicPotionsCollected += value;
				
		// Save it locally
		_saveManager.SaveLocal ();
	}

	// Add number of epic potions used in a run
	public void AddEpicPotionsUsed()
	{
		_saveManager.saveData.globalStats.EpicPotionsUsed++;

		// Save it locally
		_saveManager.SaveLocal ();
	}

	// Add number of boss trophies taken
	public void AddBossTrophies()
	{
		_saveManager.saveData.globalStats.BossTrophies++;

		// One trophy is enough to complete this achievement, so it is set to true instead of being
		// given a count.
		if (!Singleton<SocialManager>.Instance.blockConnection)
		{
			// Complete 'Goodbye Igniar!'
			Singleton<AchievementManager>.Instance.SetAndCheckGoodbyeIgniarValue (true);
		}

		// Save it locally
		_saveManager.SaveLocal ();
	}

	// Add number of level medals taken
	public void AddLevelMedals()
	{
		_saveManager.saveData.globalStats.LevelMedals++;

		if (!Singleton<SocialManager>.Instance.blockConnection)
		{
			// Complete 'Explorer' just for having obtained one
			Singleton<AchievementManager>.Instance.SetAndCheckExplorerValue (true);

			// Set and check the 'Adventurous' achievement
			Singleton<AchievementManager>.Instance.SetAdventurousValue (_saveManager.saveData.globalStats.LevelMedals);
			Singleton<AchievementManager>.Instance.CheckAdventurous ();

			// Set and check the 'Perfectionist' achievement
			Singleton<AchievementManager>.Instance.SetPerfectionistValue (_saveManager.saveData.globalStats.LevelMedals);
			Singleton<AchievementManager>.Instance.CheckPerfectionist ();
		}

		// Save it locally
		_saveManager.SaveLocal ();
	}

	// Add to global stats number of time medals taken
	public void AddTimeMedal(MedalType medal)
	{
		// A medal type not listed in the cases changes no counter, but the save below still runs.
		switch (medal)
		{
		case MedalType.Bronze:
			_saveManager.saveData.globalStats.TimeBronzeMedals++;
			break;
		case MedalType.Silver:
			_saveManager.saveData.globalStats.TimeSilverMedals++;
			break;
		case MedalType.Gold:
			_saveManager.saveData.globalStats.TimeGoldMedals++;
			break;
		}

		// Save it locally
		_saveManager.SaveLocal ();
	}

	// Add to global stats number of enemies medals taken
	public void AddEnemiesMedal(MedalType medal)
	{
		switch (medal)
		{
		case MedalType.Bronze:
			_saveManager.saveData.globalStats.EnemiesBronzeMedals++;
			break;
		case MedalType.Silver:
			_saveManager.saveData.globalStats.EnemiesSilverMedals++;
			break;
		case MedalType.Gold:
			_saveManager.saveData.globalStats.EnemiesGoldMedals++;
			break;
		}

		// Save it locally
		_saveManager.SaveLocal ();
	}

	// Add to global stats number of rooms medals taken
	public void AddRoomsMedal(MedalType medal)
	{
		switch (medal)
		{
		case MedalType.Bronze:
			_saveManager.saveData.globalStats.RoomsBronzeMedals++;
			break;
		case MedalType.Silver:
			_saveManager.saveData.globalStats.RoomsSilverMedals++;
			break;
		case MedalType.Gold:
			_saveManager.saveData.globalStats.RoomsGoldMedals++;
			break;
		}

		// Save it locally
		_saveManager.SaveLocal ();
	}

	// Add to global stats number of chests medals taken
	public void AddChestsMedal(MedalType medal)
	{
		switch (medal)
		{
		case MedalType.Bronze:
			_saveManager.saveData.globalStats.ChestsBronzeMedals++;
			break;
		case MedalType.Silver:
			_saveManager.saveData.globalStats.ChestsSilverMedals++;
			break;
		case MedalType.Gold:
			_saveManager.saveData.globalStats.ChestsGoldMedals++;
			break;
		}

		// Save it locally
		_saveManager.SaveLocal ();
	}

	// Add to global stats number of destructibles medals taken
	public void AddDestrucMedal(MedalType medal)
	{
		switch (medal)
		{
		case MedalType.Bronze:
			_saveManager.saveData.globalStats.DestrucBronzeMedals++;
			break;
		case MedalType.Silver:
			_saveManager.saveData.globalStats.DestrucSilverMedals++;
			break;
		case MedalType.Gold:
			_saveManager.saveData.globalStats.DestrucGoldMedals++;
			break;
		}

		// Save it locally
		_saveManager.SaveLocal ();
	}

	// Add enemies to the total found
	public void AddEnemyFound()
	{
		// Run and level counters always change together, so the level count is never above the run
		// count until the level is reset.
		runStats.enemiesFound++;
		levelStats.enemiesFound++;
	}

	// Add enemies to the total killed
	public void AddEnemyKilled()
	{
		// The general kill is sent to missions with MissionInfo.None, so a typed kill reaches the
		// missions twice: once typed and once general.
		runStats.enemiesKilled++;
		levelStats.enemiesKilled++;

		// Add kill to mission
		Singleton<MissionManager>.Instance.AddToMission(MissionType.Kill, MissionInfo.None, 1);
	}

	// Add zombies to the total found
	public void AddZombieFound()
	{
		// The typed count goes up first, then AddEnemyFound raises the general count, so
		// enemiesFound includes every type.
		runStats.zombiesFound++;
		levelStats.zombiesFound++;

		// Also it counts as enemy found
		AddEnemyFound ();
	}

	// Add enemies to the total killed
	public void AddZombieKilled()
	{
		// This call and the one inside AddEnemyKilled add two mission entries per zombie kill, one
		// typed and one general.
		runStats.zombiesKilled++;
		levelStats.zombiesKilled++;

		// Add kill to mission
		Singleton<MissionManager>.Instance.AddToMission(MissionType.Kill, MissionInfo.Zombie, 1);

		// Also it counts as enemy killed
		AddEnemyKilled();
	}

	// Add retard knights to the total found
	public void AddRetardKnightFound()
	{
		runStats.retardKnightFound++;
		levelStats.retardKnightFound++;

		// Also it counts as enemy found
		AddEnemyFound ();
	}

	// Add retard knights to the total killed
	public void AddRetardKnightKilled()
	{
		runStats.retardKnightKilled++;
		levelStats.retardKnightKilled++;

		// Add kill to mission
		Singleton<MissionManager>.Instance.AddToMission(MissionType.Kill, MissionInfo.RetardKnight, 1);

		// Also it counts as enemy killed
		AddEnemyKilled();
	}

	// Add knights to the total found
	public void AddKnightFound()
	{
		runStats.knightFound++;
		levelStats.knightFound++;

		// Also it counts as enemy found
		AddEnemyFound ();
	}

	// Add knights to the total killed
	public void AddKnightKilled()
	{
		runStats.knightKilled++;
		levelStats.knightKilled++;

		// Add kill to mission
		Singleton<MissionManager>.Instance.AddToMission(MissionType.Kill, MissionInfo.Knight, 1);

		// Also it counts as enemy killed
		AddEnemyKilled();
	}

	// Add archers to the total found
	public void AddArcherFound()
	{
		runStats.archerFound++;
		levelStats.archerFound++;

		// Also it counts as enemy found
		AddEnemyFound ();
	}

	// Add archers to the total killed
	public void AddArcherKilled()
	{
		runStats.archerKilled++;
		levelStats.archerKilled++;

		// Add kill to mission
		Singleton<MissionManager>.Instance.AddToMission(MissionType.Kill, MissionInfo.Archer, 1);

		// Also it counts as enemy killed
		AddEnemyKilled();
	}

	// Add spearmen to the total found
	public void AddSpearmanFound()
	{
		runStats.spearmanFound++;
		levelStats.spearmanFound++;

		// Also it counts as enemy found
		AddEnemyFound ();
	}

	// Add spearmen to the total killed
	public void AddSpearmanKilled()
	{
		runStats.spearmanKilled++;
		levelStats.spearmanKilled++;

		// Add kill to mission
		Singleton<MissionManager>.Instance.AddToMission(MissionType.Kill, MissionInfo.Spearman, 1);

		// Also it counts as enemy killed
		AddEnemyKilled();
	}

	// Add canons to the total found
	public void AddCanonFound()
	{
		runStats.canonFound++;
		levelStats.canonFound++;

		// Also it counts as enemy found
		AddEnemyFound ();
	}

	// Add canons to the total killed
	public void AddCanonKilled()
	{
		runStats.canonKilled++;
		levelStats.canonKilled++;

		// Add kill to mission
		Singleton<MissionManager>.Instance.AddToMission(MissionType.Kill, MissionInfo.Canon, 1);

		// Also it counts as enemy killed
		AddEnemyKilled();
	}

	// Add destructibles to the total found
	public void AddDestructibleFound(int value)
	{
		// Destructibles are counted in bulk and are not counted as enemies found.
		runStats.destructiblesFound += value;
		levelStats.destructiblesFound += value;
	}

	// Add destructibles to the total killed
	public void AddDestructibleKilled()
	{
		// Destroyed objects go to a Destroy mission and do not count as enemy kills.
		runStats.destructiblesKilled++;
		levelStats.destructiblesKilled++;

		// Add kill to mission
		Singleton<MissionManager>.Instance.AddToMission(MissionType.Destroy, MissionInfo.None, 1);
	}

	// Add rooms to the total available
	public void AddRoomsAvailable(int value)
	{
		// Rooms are made available in bulk but explored one at a time.
		runStats.roomsAvailable += value;
		levelStats.roomsAvailable += value;
	}

	// Add rooms to the total explored
	public void AddRoomExplored()
	{
		// Each room explored also counts as one Explore mission step.
		runStats.roomsExplored++;
		levelStats.roomsExplored++;

		// Add exploration to mission
		Singleton<MissionManager>.Instance.AddToMission(MissionType.Explore, MissionInfo.None, 1);
	}

	// Add attack to slash
	public void AddPerformSlash()
	{
		runStats.performedSlashes++;
		levelStats.performedSlashes++;
	}

	// Add success to slash
	public void AddSuccessfulSlash()
	{
		runStats.successfulSlashes++;
		levelStats.successfulSlashes++;
	}

	// Add number of casted spells
	public void AddSpellCast()
	{
		runStats.spellsCast++;
		levelStats.spellsCast++;
	}

	// Add chests to the total found
	public void AddChestsFound()
	{
		runStats.chestsFound++;
		levelStats.chestsFound++;
	}

	// Add chests to the total opened
	public void AddChestsOpened()
	{
		runStats.chestsOpened++;
		levelStats.chestsOpened++;
	}

	// Add level medals
	public void AddLevelMedal(int level)
	{
		// This is the only level medal update shown, and it changes only the run block;
		// levelStats.levelsWithMedal stays empty until it is reset.
		runStats.totalMedals++;
		// The array grows by one each call, so duplicates are kept: winning on level 3 twice gives
		// {3, 3}.
		int[] temp = new int[runStats.levelsWithMedal.Length + 1];
		for (int i = 0; i < temp.Length; i++)
		{
			// Old entries are copied in order and the new level goes into the last slot; for {2,
			// 5} plus 7 this gives {2, 5, 7}.
			if (i < runStats.levelsWithMedal.Length)
			{
				temp[i] = runStats.levelsWithMedal[i];
			} else
			{
				temp[i] = level;
			}
		}
		runStats.levelsWithMedal = temp;

		// Each medal here also goes into the lifetime count and the save.
		AddLevelMedals ();
	}

	// Sets the time spent since the beginning of the playing time
	public float SetTimeSinceRunStarted()
	{
		// This adds to time instead of assigning it, and timeInit then moves to the clock reading,
		// so each call adds only the span since the previous one; with timeInit 10, a clock at 40
		// and time 0 it gives 30, then still 30 with the clock still at 40.
		var playedTime = Singleton<GameManager>.Instance.GetPlayedTime();
		runStats.time += playedTime - runStats.timeInit;
		runStats.timeInit = playedTime;
		return runStats.time;
	}

	// Gets all the stats
	public RunStats GetRunStats()
	{
		// The live object is returned, so a caller that changes it changes the tracked stats.
		return runStats;
	}

	// Gets all the stats relative to the actual level
	public RunStats GetLevelStats()
	{
		return levelStats;
	}

	// Gets stats related to the run
	public int GetEnemiesKilled()
	{
		return runStats.enemiesKilled;
	}

	public int GetEnemiesFound()
	{
		return runStats.enemiesFound;
	}

	public int GetZombiesKilled()
	{
		return runStats.zombiesKilled;
	}

	public int GetZombiesFound()
	{
		return runStats.zombiesFound;
	}

	public int GetRetardKnightFound()
	{
		return runStats.retardKnightFound;
	}

	public int GetRetardKnightKilled()
	{
		return runStats.retardKnightKilled;
	}

	public int GetKnightFound()
	{
		return runStats.knightFound;
	}

	public int GetKnightKilled()
	{
		return runStats.knightKilled;
	}

	public int GetArcherFound()
	{
		return runStats.archerFound;
	}

	public int GetArcherKilled()
	{
		return runStats.archerKilled;
	}

	public int GetSpearmanFound()
	{
		return runStats.spearmanFound;
	}

	public int GetSpearmanKilled()
	{
		return runStats.spearmanKilled;
	}

	public int GetCanonFound()
	{
		return runStats.canonFound;
	}

	public int GetCanonKilled()
	{
		return runStats.canonKilled;
	}

	public int GetRoomsAvailable()
	{
		return runStats.roomsAvailable;
	}

	public int GetRoomsExplored()
	{
		return runStats.roomsExplored;
	}

	public int GetPerformedSlashes()
	{
		return runStats.performedSlashes;
	}

	public int GetSuccessfulSlashes()
	{
		return runStats.successfulSlashes;
	}

	public int GetSpellsCasted()
	{
		return runStats.spellsCast;
	}

	/// <summary>
	/// This is only up to date after one of the time setters has run.
	/// </summary>
	public float GetTime()
	{
		return runStats.time;
	}

	public int GetDestructibleFound()
	{
		return runStats.destructiblesFound;
	}

	public int GetDestructibleKilled()
	{
		return runStats.destructiblesKilled;
	}

	public int GetChestsFound()
	{
		return runStats.chestsFound;
	}

	public int GetChestsOpened()
	{
		return runStats.chestsOpened;
	}

	public int GetMedals()
	{
		return runStats.totalMedals;
	}
		
	public int[] GetLevelsWithMedals()
	{
		// The live array is returned; it is replaced, not changed, when a medal is added.
		return runStats.levelsWithMedal;
	}

	// Gets stats related to the actual level
	public int GetLevelEnemiesKilled()
	{
		return levelStats.enemiesKilled;
	}

	public int GetLevelEnemiesFound()
	{
		return levelStats.enemiesFound;
	}

	public int GetLevelZombiesKilled()
	{
		return levelStats.zombiesKilled;
	}

	public int GetLevelZombiesFound()
	{
		return levelStats.zombiesFound;
	}

	public int GetLevelRetardKnightFound()
	{
		return levelStats.retardKnightFound;
	}

	public int GetLevelRetardKnightKilled()
	{
		return levelStats.retardKnightKilled;
	}

	public int GetLevelKnightFound()
	{
		return levelStats.knightFound;
	}

	public int GetLevelKnightKilled()
	{
		return levelStats.knightKilled;
	}

	public int GetLevelArcherFound()
	{
		return levelStats.archerFound;
	}

	public int GetLevelArcherKilled()
	{
		return levelStats.archerKilled;
	}

	public int GetLevelSpearmanFound()
	{
		return levelStats.spearmanFound;
	}

	public int GetLevelSpearmanKilled()
	{
		return levelStats.spearmanKilled;
	}

	public int GetLevelCanonFound()
	{
		return levelStats.canonFound;
	}

	public int GetLevelCanonKilled()
	{
		return levelStats.canonKilled;
	}

	public int GetLevelRoomsAvailable()
	{
		return levelStats.roomsAvailable;
	}

	public int GetLevelRoomsExplored()
	{
		return levelStats.roomsExplored;
	}

	public int GetLevelPerformedSlashes()
	{
		return levelStats.performedSlashes;
	}

	public int GetLevelSuccessfulSlashes()
	{
		return levelStats.successfulSlashes;
	}

	public int GetLevelSpellsCasted()
	{
		return levelStats.spellsCast;
	}

	// Sets the time spent (for level and run) since the beginning of the level
	public void SetTimeSinceLevelStarted()
	{
		// Level time is set, not added, so calling this again only moves it forward; the run time
		// below grows on every call.
		levelStats.time = Singleton<GameManager>.Instance.GetPlayedTime() - levelStats.timeInit;
		// Run time adds the level time, so calling this twice for one level counts that level
		// twice in the run.
		runStats.time += levelStats.time;
	}

	public float GetLevelTime()
	{
		return levelStats.time;
	}

	public int GetLevelDestructibleFound()
	{
		return levelStats.destructiblesFound;
	}

	public int GetLevelDestructibleKilled()
	{
		return levelStats.destructiblesKilled;
	}

	public int GetLevelChestsFound()
	{
		return levelStats.chestsFound;
	}

	public int GetLevelChestsOpened()
	{
		return levelStats.chestsOpened;
	}


	// Copy to the run stats the progress achieved in a battle (it can used when the player becomes dead and the stats are lost)
	public void SetAllStats(RunStats newStats)
	{
		// Every counter is added, and the given medal levels follow the ones the run already had.
		runStats.time += newStats.time;
		runStats.chestsFound += newStats.chestsFound;
		runStats.chestsOpened += newStats.chestsOpened;
		runStats.enemiesFound += newStats.enemiesFound;
		runStats.enemiesKilled += newStats.enemiesKilled;
		runStats.zombiesFound += newStats.zombiesFound;
		runStats.zombiesKilled += newStats.zombiesKilled;
		runStats.retardKnightFound += newStats.retardKnightFound;
		runStats.retardKnightKilled += newStats.retardKnightKilled;
		runStats.knightFound += newStats.knightFound;
		runStats.knightKilled += newStats.knightKilled;
		runStats.archerFound += newStats.archerFound;
		runStats.archerKilled += newStats.archerKilled;
		runStats.spearmanFound += newStats.spearmanFound;
		runStats.spearmanKilled += newStats.spearmanKilled;
		runStats.canonFound += newStats.canonFound;
		runStats.canonKilled += newStats.canonKilled;
		runStats.destructiblesFound += newStats.destructiblesFound;
		runStats.destructiblesKilled += newStats.destructiblesKilled;
		runStats.roomsAvailable += newStats.roomsAvailable;
		runStats.roomsExplored += newStats.roomsExplored;
		runStats.performedSlashes += newStats.performedSlashes;
		runStats.successfulSlashes += newStats.successfulSlashes;
		runStats.spellsCast += newStats.spellsCast;
		runStats.totalMedals += newStats.totalMedals;
		runStats.levelsWithMedal = runStats.levelsWithMedal.Concat(newStats.levelsWithMedal).ToArray();
	}
}
