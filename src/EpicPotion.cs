/*
 * Run-limited potion shown in the UI. At start it takes up to numUses charges from the saved
 * EpicPotions count for this run and counts the rest as potions in camp. UsePotion restores a
 * share of max life and mana, spends one charge and one saved potion, and saves at once.
 * ReloadSlider shows the remaining charges and hides the object when none are left. SetActualUses
 * restores a run's charge count, and _runSaved makes the next Start keep those values instead of
 * recomputing them.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EpicPotion : MonoBehaviour
{    
    [Header("Programmer variables")]
    public EnumAudios audioPickUp;
    public TextMeshProUGUI txtPotions;
    public Slider slider;

    private int _actualUses;
    private int _potionsOnCamp;
    private bool _runSaved = false;

    [Header("Game designer variables")]
    [Range(0, 1)]
    public float restoreLifePerc = 1;  //cuanta vida se rellena un 0,1,0.5...

    [Range(0, 1)]
    public float restoreManaPerc = 1;  //cuanta mana se rellena un 0,1,0.5...

    public int numUses = 3;

    private void Start() 
    {
        if(Singleton<SaveManager>.Instance.saveData.EpicPotions == 0 || SemiSingleton<PlayerManager>.Instance.inTutorial == true)
        {
            this.gameObject.SetActive(false);
        }
        else if(_runSaved == false)
        {
            this.gameObject.SetActive(true);

            //usos de la pocion: Tope maximo en 3 usos por run
            if(Singleton<SaveManager>.Instance.saveData.EpicPotions >= numUses)
            {
                // Charges are capped at numUses. With 5 saved and numUses 3 the run gets 3 and 2
                // stay in camp; with 2 saved it gets 2 and none stay.
                _actualUses = numUses;
            }
            else
            {
                _actualUses = Singleton<SaveManager>.Instance.saveData.EpicPotions;
            }
            //potas en el campamento
            _potionsOnCamp = Singleton<SaveManager>.Instance.saveData.EpicPotions - _actualUses;

            ReloadSlider();
        }
        else
        {
            _runSaved = false;
        }
    }

    public void UsePotion()
    {
        // With both life and mana full, the call returns early and no charge is spent.
        if(SemiSingleton<PlayerManager>.Instance.statsTemp.maxLife == SemiSingleton<PlayerManager>.Instance.GetLife() &&
        SemiSingleton<PlayerManager>.Instance.statsTemp.maxMana == SemiSingleton<PlayerManager>.Instance.GetMana())
        {
            return;
        }

        // The cast truncates: max life 90 at restoreLifePerc 0.3 restores 27.
        int life = (int)(SemiSingleton<PlayerManager>.Instance.statsTemp.maxLife * restoreLifePerc);
        int mana = (int)(SemiSingleton<PlayerManager>.Instance.statsTemp.maxMana * restoreManaPerc);

        SemiSingleton<PlayerManager>.Instance.AddLife(life);
        SemiSingleton<PlayerManager>.Instance.AddMana(mana);

        Singleton<AudioPoolManager>.Instance.PlayAudio(audioPickUp);
        SemiSingleton<PopUpEffectManager>.Instance.PopUpParticleSystem(PopUpEffectManager.PS_POTIONPURPLE, SemiSingleton<PlayerManager>.Instance.transform.position, false);  

        _actualUses--;

        SemiSingleton<StatsManager>.Instance.AddEpicPotionsUsed();
        Singleton<SaveManager>.Instance.saveData.EpicPotions--;
        Singleton<SaveManager>.Instance.SaveLocal();
        ReloadSlider();
    }

    public void ReloadSlider()
    {
        float _actualUsesFloat = (float)_actualUses;
        float _numUsesFloat = (float)numUses;

        // The fill is charges over numUses, so 2 of 3 gives about 0.67.
        float amount = (_actualUsesFloat / _numUsesFloat);

        if(_actualUses <= 0)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            slider.value = amount;
            txtPotions.text = string.Empty + _actualUses + "/" + numUses;
        }
    }

    public int GetPotionsOnCamp()
    {
        return _potionsOnCamp;
    }

    public int GetActualUses()
    {
        return _actualUses;
    }

    public void SetActualUses(int value)
    {
        _actualUses = value;

        // This reduces to saved potions minus charges, floored at 0. For example, 4 saved with 2
        // charges leaves 2 in camp.
        _potionsOnCamp = Singleton<SaveManager>.Instance.saveData.EpicPotions - numUses + (numUses - _actualUses);

        if(_potionsOnCamp < 0)
            _potionsOnCamp = 0;

        _runSaved = true;

        ReloadSlider();
    }
}
