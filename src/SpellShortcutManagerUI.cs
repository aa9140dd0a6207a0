/*
 * Builds and runs the quick spell-swap menu, a grid of buttons with one per acquired spell and at
 * most maxNumColums buttons per row. CreatePanel sizes the RectTransform and adds only the rows
 * and buttons for spells acquired since its last call, using previousNumRows and
 * previousNumPowers. Each button passes its index to PressButton, which equips that spell through
 * InventoryManager and then runs ClosePanel. The parent object starts hidden. Each later enable
 * pops the panel in with a scale tween and, while ghost fire is active, UpdatePanel swaps the
 * fireball icons to their ghost versions.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/**
 * This class controls the parent of the menu to change the spell used by the player.
 */
public class SpellShortcutManagerUI : MonoBehaviour
{
    [Header("Design variables")]
    public float tamCellX;
    public float tamCellY;
    public int maxNumRows;
    public int maxNumColums;

    [Header("Programmer variables")]
    public GameObject prefabButton;
    public GameObject prefabEmptyRow;

    /// <summary>
    /// Spell count at the last CreatePanel call; PressButton ignores any index at or past it.
    /// </summary>
    private int numPowers;
    /// <summary>
    /// These two record how many buttons and rows already exist, so CreatePanel only appends. The
    /// row count starts at 1 because child 0 is a row that already exists.
    /// </summary>
    private int previousNumPowers;
    private int previousNumRows;

    /// <summary>
    /// Set at the end of Start. OnEnable runs before Start on the first enable, so this flag skips
    /// the refresh and the pop-in tween that first time.
    /// </summary>
    private bool _init;

    private void Start()
    {
        previousNumPowers = 0;
        previousNumRows = 1;

        // With a saved run no buttons are built here; they come only from a later CreatePanel
        // call, such as the Alpha8 key in Update.
        if (!Singleton<SaveManager>.Instance.saveData.isRunSaved)
        {
            CreatePanel();
        }

        // Hides the whole menu after setup. Re-enabling it later runs the animated branch of
        // OnEnable.
        transform.parent.gameObject.SetActive(false);
        _init = true;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            CreatePanel();
        }
    }

    private void OnEnable()
    {
        if (_init)
        {
            if (SemiSingleton<InventoryManager>.Instance.GetGhosfireActive())
            {
                UpdatePanel();
            }

            // Starts from zero scale so the ease-out-back tween grows the panel to full size with
            // a slight overshoot.
            gameObject.transform.localScale = new Vector3(0, 0, 0);
            LeanTween.scale(gameObject, new Vector3(1, 1, 1), 0.3f).setEaseOutBack();
        }
    }

    public void ClosePanel()
    {

        // The parent is deactivated only when the shrink tween completes, so the animation stays
        // visible.
        LeanTween.scale(gameObject, new Vector3(0, 0, 0), 0.3f).setEaseInBack().setOnComplete(() =>
        {
            transform.parent.gameObject.SetActive(false);
        });
    }

    public void UpdatePanel()
    {
        // Get fireball position
        int fireballPos = SemiSingleton<InventoryManager>.Instance.GetSpellPosition(PowerType.Fireball);
        // A position of -1 means the spell has no slot, so there is no button to update.
        if (fireballPos != -1)
        {
            // Slots are numbered row by row. With maxNumColums 4, position 5 gives row 1 and
            // column 1. Child 1 of each button holds the icon Image, as in CreatePanel.
            int row = Mathf.FloorToInt(fireballPos / maxNumColums);
            int column = fireballPos % maxNumColums;

            Spell_FireBall fireball = (Spell_FireBall)SemiSingleton<InventoryManager>.Instance.GetPower(PowerType.Fireball);
            Debug.Log("Fireball position = " + fireballPos);
            Debug.Log("Row = " + row);
            Debug.Log("Column = " + column);
            Debug.Log("transform.GetChild(row) = " + transform.GetChild(row));
            Debug.Log("transform.GetChild(row).GetChild(column) = " + transform.GetChild(row).GetChild(column));
            Debug.Log("transform.GetChild(row).GetChild(column).GetChild(1) = " + transform.GetChild(row).GetChild(column).GetChild(1));
            Debug.Log("transform.GetChild(row).GetChild(column).GetChild(1).GetComponent<Image>() = " + transform.GetChild(row).GetChild(column).GetChild(1).GetComponent<Image>());
            Debug.Log("fireball = " + fireball);

            transform.GetChild(row).GetChild(column).GetChild(1).GetComponent<Image>().sprite = fireball.ghostIconShortcut;
        }

        int firearcPos = SemiSingleton<InventoryManager>.Instance.GetSpellPosition(PowerType.FireballArc);
        if (firearcPos != -1)
        {
            int row = Mathf.FloorToInt(firearcPos / maxNumColums);
            int column = firearcPos % maxNumColums;

            Spell_FireBallArc firearc = (Spell_FireBallArc)SemiSingleton<InventoryManager>.Instance.GetPower(PowerType.FireballArc);
            transform.GetChild(row).GetChild(column).GetChild(1).GetComponent<Image>().sprite = firearc.ghostIconShortcut;
        }

    }

    public void CreatePanel()
    {
        numPowers = SemiSingleton<InventoryManager>.Instance.acquiredSpells.Length;
        float scaleX = numPowers;
        // Integer division gives the row count. Six spells in four columns give (5 / 4) + 1 = 2
        // rows and scaleX 4, so the panel is 4 cells wide and 2 tall. With zero spells, -1 / 4
        // truncates to 0, which still gives one row.
        float scaleY = (numPowers - 1) / maxNumColums + 1;
        if (numPowers > maxNumColums)
        {
            scaleX = maxNumColums;
        }

        float sizeX = tamCellX * scaleX;
        float sizeY = tamCellY * scaleY;

        RectTransform rect = GetComponent<RectTransform>();
        if (rect)
        {
            rect.sizeDelta = new Vector2(sizeX, sizeY);
        }

        GameObject firstRow = transform.GetChild(0).gameObject;

        // Rows below previousNumRows already exist, so only the missing rows are instantiated,
        // after the first row.
        for (int i = previousNumRows; i < scaleY; i++)
        {
            GameObject row = Instantiate(prefabEmptyRow, transform);
            row.name = "Row" + i;
        }

        previousNumRows = (int)scaleY; 


        Spell[] powers = SemiSingleton<InventoryManager>.Instance.acquiredSpells;

        System.Text.StringBuilder text = new System.Text.StringBuilder(30);
        // Starts at previousNumPowers so a rebuild only adds buttons for newly acquired spells.
        // Each button is placed in row i / maxNumColums.
        for (int i = previousNumPowers; i < numPowers; i++)
        {
            text = new System.Text.StringBuilder(30);

            GameObject button = (GameObject)Instantiate(prefabButton, transform.GetChild(i / maxNumColums).transform);
            button.name = "btPower_" + powers[i].name;
            button.transform.GetChild(1).GetComponent<Image>().sprite = powers[i].iconShorcut;
            if (SemiSingleton<InventoryManager>.Instance.GetGhosfireActive())
            {
                if (powers[i].type == PowerType.Fireball)
                {
                    Spell_FireBall p = (Spell_FireBall)powers[i];
                    button.transform.GetChild(1).GetComponent<Image>().sprite = p.ghostIconShortcut;
                }
                else if (powers[i].type == PowerType.FireballArc)
                {
                    Spell_FireBallArc p = (Spell_FireBallArc)powers[i];
                    button.transform.GetChild(1).GetComponent<Image>().sprite = p.ghostIconShortcut;
                }
            }

            int manaCost = 0;
            // Costs are written with TMP inline sprite tags. A spell with no mana cost and no life
            // cost gets an empty label.
            if (powers[i].GetRealManaCost() > 0)
            {
                manaCost = powers[i].GetRealManaCost();
                text.Append(manaCost + " <sprite=5>  ");
            }
            if (powers[i].GetRealLifeCost() > 0)
            {
                text.Append(powers[i].GetRealLifeCost() + " <sprite=6>");
            }
            button.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = text.ToString();

            // Copies i because the lambda would otherwise capture the one shared loop variable,
            // and every button would pass its final value.
            int pos = i;
            button.GetComponent<Button>().onClick.AddListener(() => PressButton(pos));
        }

        previousNumPowers = numPowers;
    }

    public void PressButton(int pos)
    {
        // Out-of-range indices are ignored. Choosing the spell that is already equipped skips
        // ChangeSpell but still closes the panel.
        if (pos >= 0 && pos < numPowers)
        {
            Spell newSpell = SemiSingleton<InventoryManager>.Instance.acquiredSpells[pos];
            if(newSpell != SemiSingleton<InventoryManager>.Instance.equippedSpell)
            {
                SemiSingleton<InventoryManager>.Instance.ChangeSpell(newSpell);
            }
            
            ClosePanel();

        }

    }

}
