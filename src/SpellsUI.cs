/*
 * Drives a spells page with three parts: a grid listing the acquired spells, a right panel showing
 * the equipped spell, and a highlight frame, pnlSelected, placed over that spell's cell. Grid
 * child i stands for acquiredSpells[i]. OnDisable keeps child 0 and destroys the rest, and each
 * enable rebuilds them in UpdatePanelSpells, which then starts AnimateEntry. Clicking a cell
 * normally goes through OpenSpellInfo, whose info panel calls back into EquipSpell. ChangeSpell
 * rewires the cells to equip directly. EndChangeSpell, which EquipSpell itself calls, restores the
 * info behaviour.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public class SpellsUI : MonoBehaviour
{
    [Header("Variables")]
    public GameObject txtInfo;                      //text for when you only have fireball   
    public GameObject pnlScroll;                    //Panel to show the spells   

    public GameObject prefabButtonSpell;            //Prefab of the spell
    public Transform pnlGrid;                       //Panel where all the spells will be
    public TextMeshProUGUI txtNamePnlRight;         //The spell name
    public Image imgIconPnlRight;                   //The spell icon
    public Button btInfo;                           //Button to show the spell info in the pnlInfo

    public Transform pnlSelected;

    public Button btFireball;                       //Button to show fireball info
    public InfoPowerUI infoUI;                      //The script to manipulate the info panel

    public GameObject pnlChangeSpell;
    public GameObject btCancel;
    public GameObject pnlRight;
    public GameObject backgroundLeft;

    public GameObject btChange;

    public DynamicScrollFitter dynamicScroll;

    public PauseUI pauseUI;

    public Image fireballSpellImg;

    [Header("Entry Animation")]
    public float entryScaleTime = 0.1f;
    public float entryRotationTime = 0.15f;
    /// <summary>
    /// Timings and easing for the one-by-one pop-in of grid cells in AnimateEntry.
    /// </summary>
    public LeanTweenType entryEaseType = LeanTweenType.easeSpring;

    private InventoryManager _inventory;
    /// <summary>
    /// Guards OnEnable so the first enable, which runs before Start has cached _inventory, does not
    /// build the grid; Start builds it instead.
    /// </summary>
    private bool _init;

    // Start is called before the first frame update
    void Start()
    {
        _inventory = SemiSingleton<InventoryManager>.Instance;
        UpdatePanelSpells();

        // The fireball button always opens the spell in slot 0 of acquiredSpells.
        btFireball.onClick.AddListener(() => OpenSpellInfo(_inventory.acquiredSpells[0], 0));
        //Equip current spell
        EquipSpell(_inventory.equippedSpell, _inventory.GetSpellPosition(_inventory.equippedSpell));

        _init = true;
    }

    private void OnEnable()
    {
        if (_init)
        {
            UpdatePanelSpells();
        }
    }

    public void OnDisable()
    {
        StopCoroutine(AnimateEntry());
        
        // Walks backwards and stops at index 1. Child 0 survives, while every spell button built
        // by UpdatePanelSpells has its tweens cancelled and is destroyed.
        for (int i = pnlGrid.childCount - 1; i > 0; i--)
        {
            LeanTween.cancel(pnlGrid.GetChild(i).gameObject);
            Destroy(pnlGrid.GetChild(i).gameObject);
        }
    }

    public void UpdatePanelSpells()
    {
        // Child 0 stays hidden until AnimateEntry scales it back in. With only one spell, the
        // scroll panel is hidden instead and child 0 stays at zero scale.
        pnlGrid.GetChild(0).localScale = Vector3.zero;

        if(_inventory.acquiredSpells.Length > 1)
        {
            txtInfo.SetActive(false);
            pnlScroll.SetActive(true);

            // Under ghost fire, fireball-type icons are swapped to ghost sprites through
            // overrideSprite, here for slot 0 and for the right-panel icon.
            if (SemiSingleton<InventoryManager>.Instance.GetGhosfireActive())
            {
                if (_inventory.acquiredSpells[0].type == PowerType.Fireball)
                {
                    Spell_FireBall p = (Spell_FireBall)_inventory.acquiredSpells[0];
                    fireballSpellImg.overrideSprite = p.ghostIcon;
                }
                if (_inventory.equippedSpell.type == PowerType.Fireball)
                {
                    Spell_FireBall p = (Spell_FireBall)_inventory.equippedSpell;
                    imgIconPnlRight.overrideSprite = p.ghostIcon;
                }
                else if (_inventory.equippedSpell.type == PowerType.FireballArc)
                {
                    Spell_FireBallArc p = (Spell_FireBallArc)_inventory.equippedSpell;
                    imgIconPnlRight.overrideSprite = p.ghostIcon;
                }
            }

            // Starts at index 1 because child 0 already stands for slot 0, which keeps child index
            // equal to spell index. Each button starts at zero scale for the entry animation.
            for (int i = 1; i < _inventory.acquiredSpells.Length; i++)
            {
                GameObject button = (GameObject)Instantiate(prefabButtonSpell);
                button.transform.SetParent(pnlGrid, false);
                button.transform.localScale = Vector3.zero;

                // Copied so each listener keeps its own index instead of sharing the loop
                // variable.
                int pos = i;
                button.GetComponent<Button>().onClick.RemoveAllListeners();
                button.GetComponent<Button>().onClick.AddListener(() => OpenSpellInfo(_inventory.acquiredSpells[pos], pos));
                button.transform.GetChild(0).GetComponent<Image>().overrideSprite = _inventory.acquiredSpells[i].iconSprite;
                if (SemiSingleton<InventoryManager>.Instance.GetGhosfireActive())
                {
                    if (_inventory.acquiredSpells[i].type == PowerType.Fireball)
                    {
                        Spell_FireBall p = (Spell_FireBall)_inventory.acquiredSpells[i];
                        button.transform.GetChild(0).GetComponent<Image>().overrideSprite = p.ghostIcon;
                    }
                    else if (_inventory.acquiredSpells[i].type == PowerType.FireballArc)
                    {
                        Spell_FireBallArc p = (Spell_FireBallArc)_inventory.acquiredSpells[i];
                        button.transform.GetChild(0).GetComponent<Image>().overrideSprite = p.ghostIcon;
                    }
                }
                button.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = Singleton<LocalizationManager>.Instance.GetLocalizedValue(_inventory.acquiredSpells[i].nameKey);
                // Equipping here moves pnlSelected and, through EndChangeSpell, rebinds the
                // listeners of every cell created so far.
                if (_inventory.acquiredSpells[i] == _inventory.equippedSpell) //If it is the equipped spell
                {
                    EquipSpell(_inventory.acquiredSpells[pos], pos);
                }
            }
            
            // Runs only after every button has been added to pnlGrid.
            dynamicScroll.ChangeSize();
            dynamicScroll.SetPosition();

            StartCoroutine(AnimateEntry());
        }
        else
        {
            txtInfo.SetActive(true);
            pnlScroll.SetActive(false);
        }    
    }

    /// <summary>
    /// Coroutine that sets every cell to zero scale, rotated 90 degrees on X, and hides the
    /// highlight. It waits for PauseUI's own entry animation to end, then reveals the cells one at
    /// a time.
    /// </summary>
    public IEnumerator AnimateEntry()
    {
        //Make all invisible while entry animation is in progress
        for (int i = 0; i < pnlGrid.childCount; i++)
        {
            pnlGrid.GetChild(i).localScale = Vector3.zero;
            pnlGrid.GetChild(i).localEulerAngles = new Vector3(90f, 0f, 0f);

            pnlSelected.localScale = Vector3.zero;
        }

        //To avoid conflict with other UI items's animations
        while (pauseUI.GetIsAnimatingEntry())
        {
            yield return null;
        }

        //Animate rotation and scale of each item, then reset it back to it's default values
        for (int i = 0; i < pnlGrid.childCount; i++)
        {
            // setIgnoreTimeScale makes these tweens advance regardless of Time.timeScale.
            LeanTween.scale(pnlGrid.GetChild(i).gameObject, Vector3.one, entryScaleTime).setEase(entryEaseType).setIgnoreTimeScale(true);
            LeanTween.rotateX(pnlGrid.GetChild(i).gameObject, 0f, entryRotationTime).setEase(entryEaseType).setIgnoreTimeScale(true);

            // The highlight pops in together with the equipped spell's cell. This relies on child
            // i matching acquiredSpells[i].
            if (_inventory.acquiredSpells[i] == _inventory.equippedSpell)
            {
                LeanTween.scale(pnlSelected.gameObject, Vector3.one, entryScaleTime).setEase(entryEaseType).setIgnoreTimeScale(true);
            }

            // Waiting until this cell's tweens end makes the reveal sequential instead of all at
            // once.
            while (LeanTween.isTweening(pnlGrid.GetChild(i).gameObject))
            {
                yield return null;
            }

            // Snaps the cell to its exact final scale and rotation once its tweens are done.
            LeanTween.cancel(pnlGrid.GetChild(i).gameObject);
            pnlGrid.GetChild(i).localScale = Vector3.one;
            pnlGrid.GetChild(i).localEulerAngles = Vector3.zero;
        }
    }

    public void OpenSpellInfo(Spell spell, int pos)
    {
        // The info panel receives EquipSpell as a callback, so equipping from there uses the same
        // spell and index.
        infoUI.FillSpellData(spell, () => EquipSpell(spell, pos));
        SemiSingleton<InGameUI>.Instance.OpenInfoPower();
    }

    public void EquipSpell(Spell spell, int pos)
    {
        // Start also calls this with the spell already equipped, which fills the right panel and
        // places the highlight.
        _inventory.ChangeSpell(spell);

        EndChangeSpell();

        txtNamePnlRight.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue(spell.nameKey);

        imgIconPnlRight.overrideSprite = spell.iconSprite;
        if (SemiSingleton<InventoryManager>.Instance.GetGhosfireActive())
        {
            if (spell.type == PowerType.Fireball)
            {
                Spell_FireBall p = (Spell_FireBall)spell;
                imgIconPnlRight.overrideSprite = p.ghostIcon;
            }
            else if(spell.type == PowerType.FireballArc)
            {
                Spell_FireBallArc p = (Spell_FireBallArc)spell;
                imgIconPnlRight.overrideSprite = p.ghostIcon;
            }
        }

        // The highlight assumes four columns, with cells 294 units apart horizontally and 355
        // units apart vertically. For pos 6, row is 6 / 4 = 1 and col is (1.5 - 1) * 4 = 2, so
        // pnlSelected moves to (36 + 588, -24 - 355) = (624, -379).
        int row = Mathf.FloorToInt(pos / 4);
        float colFloat = pos / 4f - row;
        float tmp = colFloat * 4;
        int col = (int)tmp;

        Vector3 pos1 = new Vector3(36 + 294 * col, -24 - 355 * row, 0);
        pnlSelected.localPosition = pos1;

        btInfo.onClick.RemoveAllListeners();
        btInfo.onClick.AddListener(() => OpenSpellInfo(spell, pos));
        if(_inventory.acquiredSpells.Length == 1)
        {
            btChange.SetActive(false); //If you only have one spell you can't change it
        }
        else
        {
            btChange.SetActive(true);
        }
    }

    public void ChangeSpell()
    {
        // Change mode hides the right panel and the left background, shows the change panel and
        // cancel button, and makes each cell equip its spell on click.
        pnlChangeSpell.SetActive(true);
        btCancel.SetActive(true);
        pnlRight.SetActive(false);
        backgroundLeft.SetActive(false);

        for (int i = 0; i < pnlGrid.childCount; i++)
        {
            int pos = i;
            // Listeners are cleared first so a cell never carries both the info action and the
            // equip action. Every grid child, including child 0, needs a Button component here.
            pnlGrid.GetChild(i).GetComponent<Button>().onClick.RemoveAllListeners();
            pnlGrid.GetChild(i).GetComponent<Button>().onClick.AddListener(() => { EquipSpell(_inventory.acquiredSpells[pos], pos); });
        }
    }

    public void EndChangeSpell()
    {
        // Restores the normal layout and rebinds each cell to open its spell's info.
        pnlChangeSpell.SetActive(false);
        btCancel.SetActive(false);
        pnlRight.SetActive(true);
        backgroundLeft.SetActive(true);

        for (int i = 0; i < pnlGrid.childCount; i++)
        {
            int pos = i;
            pnlGrid.GetChild(i).GetComponent<Button>().onClick.RemoveAllListeners();
            pnlGrid.GetChild(i).GetComponent<Button>().onClick.AddListener(() => OpenSpellInfo(_inventory.acquiredSpells[pos], pos));
        }
    }

}
