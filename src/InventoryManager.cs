/*
 * Keeps the player's acquired spells and talents, the equipped spell and the on/off state of each
 * talent effect, and runs the timed effects of three talents each frame. Start builds the combined
 * _powers list from the inspector-assigned spell and talent arrays, activating each talent, then
 * redraws the equipped-power UI. AddSpell and AddTalent grow their arrays one slot at a time,
 * append to _powers and refresh either the boss-level or the normal-level UI, chosen by
 * GamePlayManager.isBoosLvl. GetNewRandomPower offers three shuffled powers whose type is not yet
 * owned, and SetAllPowers replays a saved list through the same add methods.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class InventoryManager : SemiSingleton<InventoryManager>
{
    public Spell equippedSpell;
    /// <summary>
    /// Spells in acquisition order. The index here is what GetSpellPosition returns, and a length
    /// above one shows the second-spell tutorial on enable.
    /// </summary>
    public Spell[] acquiredSpells;
    public Talent[] acquiredTalents;    
    /// <summary>
    /// Every power that can be offered. GetNewRandomPower filters it by type against what is
    /// already owned, and when nothing is owned it is shuffled in place.
    /// </summary>
    public Power[] allPowers;
    /// <summary>
    /// Spells and talents in the order they were added. It stays null until Start or SetAllPowers
    /// creates it, and AddPower needs it to be non-null.
    /// </summary>
    private Power[] _powers;    


    private PlayerManager _player;

    // ReSharper disable once InconsistentNaming
    private bool _advancedMedicineActive;
    private Talent_AdvancedMedicine _advancedMedicine;
    /// <summary>
    /// Seconds since the last regeneration tick. It is reset to 0 on each tick, so any time past
    /// the threshold is dropped rather than carried over.
    /// </summary>
    private float timeToRegenerateLife;

    // ReSharper disable once InconsistentNaming
    private bool _arcaneRecoveryActive;
    private Talent_ArcaneRecovery _arcaneRecovery;
    /// <summary>
    /// Same accumulate-and-reset timer as for life, compared against the arcane recovery interval.
    /// </summary>
    private float timeToRegenerateMana;

    // ReSharper disable once InconsistentNaming
    private bool _arcaneSacrificeActive;
    private Talent_ArcaneSacrifice _arcaneSacrifice;

    // ReSharper disable once InconsistentNaming
    private bool _asLightAsAFeatherActive;

    // ReSharper disable once InconsistentNaming
    private bool _vampirismActive;
    private Talent_Vampirism _vampirism;
    /// <summary>
    /// Same accumulate-and-reset timer, compared against the vampirism life-loss interval.
    /// </summary>
    private float timeToLoseLife;

    // ReSharper disable once InconsistentNaming
    private bool _sangrealActive;
    private Talent_Sangreal _sangreal;

    // ReSharper disable once InconsistentNaming
    private bool _bloodsuckerActive;
    private Talent_Bloodsucker _bloodsucker;

    // ReSharper disable once InconsistentNaming
    private bool _soulsuckerActive;
    private Talent_Soulsucker _soulsucker;

    // ReSharper disable once InconsistentNaming
    private bool _ghostfireActive;
    

    // Start is called before the first frame update
    void Start()
    {
        // The guard below rebuilds _powers only when it is null or its length differs from spells
        // plus talents. Otherwise talents keep their earlier activation and are not activated a
        // second time.
        _player = SemiSingleton<PlayerManager>.Instance;
        //Hacemos esto porque sino al resuscitar en pve se añadirian los spells de nuevo, interesa ahora que sea singleton.
        if (_powers == null || _powers != null && _powers.Length != acquiredSpells.Length + acquiredTalents.Length)
        {
            
            // 1- Añadimos a lista de poderes y activo los talentos
            _powers = new Power[0];
            // Spells are added first and talents after, so a rebuilt _powers lists every spell
            // before any talent.
            for (int i = 0; i < acquiredSpells.Length; i++)
            {
                AddPower(acquiredSpells[i]);
            }

            for (int i = 0; i < acquiredTalents.Length; i++)
            {
                acquiredTalents[i].ActivateTalent();
                AddPower(acquiredTalents[i]);
            }
        }

        //  2- Se ejecuta aqui porque puede ser que algun hechizo deba de dar algo a la hora de conseguirlo, como dinero por ejemplo
        
        for (int i = 0; i < acquiredSpells.Length; i++)
        {
            // This runs for every spell on every Start, whether or not the list above was rebuilt.
            acquiredSpells[i].Start();
        }

        // The equipped-power UI is skipped in tutorial and testing. Otherwise the boss or normal
        // in-game UI is chosen by the level flag.
        if (!SemiSingleton<PlayerManager>.Instance.inTutorial && !SemiSingleton<PlayerManager>.Instance.inTesting)
        {
            if (SemiSingleton<GamePlayManager>.Instance.isBoosLvl)
            {
                SemiSingleton<InGameBossUI>.Instance.UpdatePowerEquiped();
            }
            else
            {
                SemiSingleton<InGameUI>.Instance.UpdatePowerEquiped();
            }
        } 
    }

    private void OnEnable()
    {
        if (SemiSingleton<PlayerManager>.Instance.inTesting)
        {
            return;
        }
        // Shows the second-spell tutorial once the player holds at least two spells and the save
        // data has not recorded it yet. secondSpellTutorial must be assigned.
        if (acquiredSpells.Length > 1 && !Singleton<SaveManager>.Instance.saveData.TutorialSecondSpell)
        {
            secondSpellTutorial.SetActive(true);
        }
    }
    

    // Update is called once per frame
    void Update()
    {
        // Timers only advance while the game state is Game, the player is alive and the time scale
        // is not zero. Menus, death and pause therefore freeze both regeneration and life loss.
        if (Singleton<GameManager>.Instance.GetState() != State.Game)
            return;
        
        if (_player.GetIsDead())
            return;
        
        if (Time.timeScale == 0)
            return;

        if (_advancedMedicineActive)
        {
            timeToRegenerateLife += Time.deltaTime;

            if (timeToRegenerateLife >= _advancedMedicine.secondsForRegeneration)
            {
                // Rounds up: maxLife 100 with lifeIncreasePerc 0.033 gives 3.3, so 4 life per
                // tick. Any positive percentage heals at least 1.
                var toAdd = Mathf.CeilToInt(_player.statsTemp.maxLife * _advancedMedicine.lifeIncreasePerc);
                _player.AddLife(toAdd);
                timeToRegenerateLife = 0;
            }
        }

        if (_arcaneRecoveryActive)
        {
            timeToRegenerateMana += Time.deltaTime;

            if (timeToRegenerateMana >= _arcaneRecovery.secondsForRegeneration)
            {
                // Uses the same rounding up as life: maxMana 50 with manaIncreasePerc 0.05 gives
                // 2.5, which is added as 3.
                var toAdd = Mathf.CeilToInt(_player.statsTemp.maxMana * _arcaneRecovery.manaIncreasePerc);
                _player.AddMana(toAdd);
                timeToRegenerateMana = 0;
            }
        }

        if (_vampirismActive)
        {
            timeToLoseLife += Time.deltaTime;

            if (timeToLoseLife >= _vampirism.secondsForLifeLoss)
            {
                // Rounds down, unlike the regeneration ticks: maxLife 100 with lifeDecreasePerc
                // 0.033 loses 3. A product below 1 loses nothing.
                var toLose = Mathf.FloorToInt(_player.statsTemp.maxLife * _vampirism.lifeDecreasePerc);
                _player.SubstractLife(toLose, false);
                timeToLoseLife = 0;
            }
        }
    }

    /// <summary>
    /// Appends by copying into an array one slot longer, so each call allocates a new array. With
    /// an empty _powers the result holds only the new power. Duplicates are not checked.
    /// </summary>
    public void AddPower(Power power)
    {
        var newPowers = new Power[_powers.Length + 1];

        for (int i = 0; i < newPowers.Length; i++)
        {
            if (i < _powers.Length)
            {
                newPowers[i] = _powers[i];
            }
            else
            {
                newPowers[i] = power;
            }
        }

        _powers = newPowers;
    }

    /// <summary>
    /// Appends the spell, makes it the equipped spell and registers it in _powers, then refreshes
    /// the powers lists so they include it. Passing createPanel false skips the shortcut panel, as
    /// SetAllPowers does.
    /// </summary>
    public void AddSpell(Spell newSpell, bool createPanel = true)
    {
        var newSpells = new Spell[acquiredSpells.Length + 1];

        for (int i = 0; i < newSpells.Length; i++)
        {
            if (i < acquiredSpells.Length)
            {
                newSpells[i] = acquiredSpells[i];
            }
            else
            {
                newSpells[i] = newSpell;
            }
        }

        acquiredSpells = newSpells;
        ChangeSpell(newSpell); // También cambia el poder equipado

        AddPower(newSpell);

        if (createPanel)
        {
            if (SemiSingleton<GamePlayManager>.Instance.isBoosLvl)
                SemiSingleton<InGameBossUI>.Instance.pnlShortcutSpell.GetComponentInChildren<SpellShortcutManagerUI>().CreatePanel();
            else
                SemiSingleton<InGameUI>.Instance.pnlShortcutSpell.GetComponentInChildren<SpellShortcutManagerUI>()
                    .CreatePanel();
        }

        // A normal level refreshes both the end-level and the run-stats powers lists; a boss level
        // refreshes only run stats.
        if (SemiSingleton<GamePlayManager>.Instance.isBoosLvl)
        {
            SemiSingleton<InGameBossUI>.Instance.cnvRunStats.GetComponent<RunStatsUI>().UpdatePowersContent();
        }
        else
        {
            SemiSingleton<InGameUI>.Instance.cnvEndLevel.GetComponent<EndLevelUI>().UpdatePowersContent();
            SemiSingleton<InGameUI>.Instance.cnvRunStats.GetComponent<RunStatsUI>().UpdatePowersContent();
        }
    }

    /// <summary>
    /// Mirrors AddSpell, but nothing is equipped and no shortcut panel is created. The talent is
    /// activated before it joins _powers.
    /// </summary>
    public void AddTalent(Talent newTalent)
    {
        var newTalents = new Talent[acquiredTalents.Length + 1];

        for (int i = 0; i < newTalents.Length; i++)
        {
            if (i < acquiredTalents.Length)
            {
                newTalents[i] = acquiredTalents[i];
            }
            else
            {
                newTalents[i] = newTalent;
            }
        }

        acquiredTalents = newTalents;
        newTalent.ActivateTalent();
        AddPower(newTalent);
        
        if (SemiSingleton<GamePlayManager>.Instance.isBoosLvl)
        {
            SemiSingleton<InGameBossUI>.Instance.cnvRunStats.GetComponent<RunStatsUI>().UpdatePowersContent();
        }
        else
        {
            SemiSingleton<InGameUI>.Instance.cnvEndLevel.GetComponent<EndLevelUI>().UpdatePowersContent();
            SemiSingleton<InGameUI>.Instance.cnvRunStats.GetComponent<RunStatsUI>().UpdatePowersContent();
        }
    }

    /// <summary>
    /// Only sets the reference and redraws the equipped-power UI. The spell does not need to be in
    /// acquiredSpells.
    /// </summary>
    public void ChangeSpell(Spell newSpell)
    {
        equippedSpell = newSpell;
        if (SemiSingleton<GamePlayManager>.Instance.isBoosLvl)
        {
            SemiSingleton<InGameBossUI>.Instance.UpdatePowerEquiped();
        }
        else
        {
            SemiSingleton<InGameUI>.Instance.UpdatePowerEquiped();
        }
    }


    public Power[] GetNewRandomPower()
    {
        // Owned powers are gathered as spells then talents. Ownership is judged by type, not by
        // reference.
        Power[] actualPowers = new Power[acquiredSpells.Length + acquiredTalents.Length];
        for (int i = 0; i < actualPowers.Length; i++)
        {
            if (i < acquiredSpells.Length)
            {
                actualPowers[i] = acquiredSpells[i];
            }
            else
            {
                actualPowers[i] = acquiredTalents[i - acquiredSpells.Length];
            }
        }

        Power[] candidatePowers;
        if (actualPowers.Length > 0)
        {
            //Set candidates
            var len = allPowers.Length - actualPowers.Length;
            // len assumes each owned type matches exactly one entry in allPowers: 10 powers with 3
            // owned gives 7 slots. An owned type missing from allPowers leaves trailing null
            // slots, which the warning below reports.
            candidatePowers = new Power[len];
            int j = 0;
            bool found = false;
            for (int k = 0; k < allPowers.Length; k++)
            {
                for (int f = 0; f < actualPowers.Length; f++)
                {
                    if (allPowers[k].type == actualPowers[f].type)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    candidatePowers[j] = allPowers[k];
                    j++;
                }

                // The flag is shared across iterations, so it is cleared before the next candidate
                // is checked.
                found = false;
            }

            if (j < len)
            {
                Debug.LogWarning("Algun poder no se ha pasado. Huecos vacios en el array. Puede fallar");
            }
        }
        else
        {
            // With nothing owned, the shuffle below reorders allPowers itself, because
            // ShufflePowers works in place.
            candidatePowers = allPowers;
        }

        //Return first 3 from shuffled
        if (candidatePowers.Length >= 3)
        {
            //shuffle
            candidatePowers = ShufflePowers(candidatePowers);

            var toShow = new Power[3];
            toShow[0] = candidatePowers[0];
            toShow[1] = candidatePowers[1];
            toShow[2] = candidatePowers[2];
            return toShow;
        }

        // With fewer than three candidates the method returns null after logging, so callers must
        // handle null.
        Debug.LogError("No hay suficientes poderes disponibles, para mostrar un total de 3");
        return null;
    }


    /// <summary>
    /// Fisher–Yates shuffle in place. Random.Range with int bounds excludes the maximum, so r runs
    /// from i to count-1 and each slot swaps with itself or a later slot. The same array is
    /// returned.
    /// </summary>
    public Power[] ShufflePowers(Power[] powers)
    {
        int count = powers.Length;

        for (int i = 0; i < count; ++i)
        {
            Power tmp = powers[i];
            int r = UnityEngine.Random.Range(i, count);
            powers[i] = powers[r];
            powers[r] = tmp;
        }

        return powers;
    }

    public Power[] GetAllPowers()
    {
        // Returns the internal array itself, so changes made by the caller affect this manager.
        return _powers;
    }

    /// <summary>
    /// Clears all three lists, then replays the given powers in order. Each spell becomes equipped
    /// as it is added, so the last spell in powers ends up equipped, and each power also triggers a
    /// UI refresh. Talent flags already set in this manager are not cleared here.
    /// </summary>
    public void SetAllPowers(Power[] powers)
    {
        acquiredSpells = new Spell[0];
        acquiredTalents = new Talent[0];
        _powers = new Power[0];

        for (int i = 0; i < powers.Length; i++)
        {
            if (powers[i].isSpell)
            {
                AddSpell((Spell) powers[i], false);
            }
            else
            {
                AddTalent((Talent) powers[i]);
            }
        }
    }

    /// <summary>
    /// Matches by reference. A spell that is not held yields 0, the same value as the first slot,
    /// whereas the PowerType overload yields -1.
    /// </summary>
    public int GetSpellPosition(Spell spell)
    {
        for(int i=0; i<acquiredSpells.Length;i++)
        {
            if (acquiredSpells[i] == spell)
            {
                return i;
            }
        }

        return 0;
    }

    public int GetSpellPosition(PowerType power)
    {
        for (int i = 0; i < acquiredSpells.Length; i++)
        {
            if (acquiredSpells[i].type == power)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Searches _powers, so it finds spells and talents alike. Returns the first match, or null if
    /// none.
    /// </summary>
    public Power GetPower(PowerType power)
    {
        for (int i = 0; i < _powers.Length; i++)
        {
            if (_powers[i].type == power)
            {
                return _powers[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Each setter stores the flag and its talent together. Update reads the advanced medicine,
    /// arcane recovery and vampirism settings every frame, so the talent must be non-null while its
    /// flag is true.
    /// </summary>
    public void SetAdvancedMedicineActive(bool value, Talent_AdvancedMedicine talent)
    {
        _advancedMedicineActive = value;
        _advancedMedicine = talent;
    }

    public void SetArcaneRecoveryActive(bool value, Talent_ArcaneRecovery talent)
    {
        _arcaneRecoveryActive = value;
        _arcaneRecovery = talent;
    }

    /// <summary>
    /// Getters return the flag or talent as last set, with no fallback if it was never set.
    /// </summary>
    public bool GetArcaneSacrificeActive()
    {
        return _arcaneSacrificeActive;
    }

    public Talent_ArcaneSacrifice GetArcaneSacrifice()
    {
        return _arcaneSacrifice;
    }

    public void SetArcaneSacrificeActive(bool value, Talent_ArcaneSacrifice talent)
    {
        _arcaneSacrificeActive = value;
        _arcaneSacrifice = talent;
    }

    public void SetAsLightAsAFeatherActive(bool value)
    {
        _asLightAsAFeatherActive = value;
    }

    public bool GetAsLightAsAFeatherActive()
    {
        return _asLightAsAFeatherActive;
    }

    public void SetVampirismActive(bool value, Talent_Vampirism talent)
    {
        _vampirismActive = value;
        _vampirism = talent;
    }

    public bool GetVampirismActive()
    {
        return _vampirismActive;
    }

    public Talent_Vampirism GetVampirism()
    {
        return _vampirism;
    }

    public void SetSangrealActive(bool value, Talent_Sangreal talent)
    {
        _sangrealActive = value;
        _sangreal = talent;
    }

    public bool GetSangrealActive()
    {
        return _sangrealActive;
    }

    public Talent_Sangreal GetSangreal()
    {
        return _sangreal;
    }

    public void SetBloodsuckerActive(bool value, Talent_Bloodsucker talent)
    {
        _bloodsuckerActive = value;
        _bloodsucker = talent;
    }

    public bool GetBloodsuckerActive()
    {
        return _bloodsuckerActive;
    }

    public Talent_Bloodsucker GetBloodsucker()
    {
        return _bloodsucker;
    }

    public void SetSoulsuckerActive(bool value, Talent_Soulsucker talent)
    {
        _soulsuckerActive = value;
        _soulsucker = talent;
    }

    public bool GetSoulsuckerActive()
    {
        return _soulsuckerActive;
    }

    public Talent_Soulsucker GetSoulsucker()
    {
        return _soulsucker;
    }

    public void SetGhostfireActive(bool value)
    {
        _ghostfireActive = value;
    }

    /// <summary>
    /// Read by ObjectPoolManager.ActivatePlayerFireBall to choose the ghost fireball pool.
    /// </summary>
    public bool GetGhosfireActive()
    {
        return _ghostfireActive;
    }

    public float GetTotalCoolDown()
    {
        // Full cycle of the equipped spell: timeCooldown 2 plus timeToCast 0.5 gives 2.5.
        // equippedSpell must be set.
        return equippedSpell.timeCooldown + equippedSpell.timeToCast;
    }

    public GameObject secondSpellTutorial;
}
