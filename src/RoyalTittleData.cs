/*
 * Maps a player level to a title and its text and background colours, kept in three parallel
 * arrays that share one index.
 */
using UnityEngine;

public class RoyalTittleData : ScriptableObject
{
    public string[] tittle;
    public Color[] colorText;
    public Color[] colorBackGround;

    /// <summary>
    /// Returns a value from 0 to 36, so each array needs 37 entries before it can be indexed with
    /// every possible result. The bands are 1–4 and 5–9, then 10 levels wide up to 169, then 20
    /// wide from 170 to 509, then 510–524, then 525 and above.
    /// </summary>
    public int GetIndexFromLvl(int lvl)
    {
        // Starting at 0 means any level below 1, such as 0 or a negative number, falls through
        // every branch and gets the first title. The same happens for levels 1 to 4.
        int index = 0;
        if (lvl >= 1 && lvl <= 4)
        {
            index = 0;
        }
        else if (lvl >= 5 && lvl <= 9)
        {
            index = 1;
        }
        else if (lvl >= 10 && lvl <= 19)
        {
            index = 2;
        }
        else if (lvl >= 20 && lvl <= 29)
        {
            index = 3;
        }
        else if (lvl >= 30 && lvl <= 39)
        {
            index = 4;
        }
        else if (lvl >= 40 && lvl <= 49)
        {
            index = 5;
        }
        else if (lvl >= 50 && lvl <= 59)
        {
            index = 6;
        }
        else if (lvl >= 60 && lvl <= 69)
        {
            index = 7;
        }
        else if (lvl >= 70 && lvl <= 79)
        {
            index = 8;
        }
        else if (lvl >= 80 && lvl <= 89)
        {
            index = 9;
        }
        else if (lvl >= 90 && lvl <= 99)
        {
            index = 10;
        }
        else if (lvl >= 100 && lvl <= 109)
        {
            index = 11;
        }
        else if (lvl >= 110 && lvl <= 119)
        {
            index = 12;
        }
        else if (lvl >= 120 && lvl <= 129)
        {
            index = 13;
        }
        else if (lvl >= 130 && lvl <= 139)
        {
            index = 14;
        }
        else if (lvl >= 140 && lvl <= 149)
        {
            index = 15;
        }
        else if (lvl >= 150 && lvl <= 159)
        {
            index = 16;
        }
        else if (lvl >= 160 && lvl <= 169)
        {
            index = 17;
        }
        else if (lvl >= 170 && lvl <= 189)
        {
            // The bands widen from 10 to 20 levels here. For example, level 175 meets 170 <= lvl
            // <= 189 and gets 18.
            index = 18;
        }
        else if (lvl >= 190 && lvl <= 209)
        {
            index = 19;
        }
        else if (lvl >= 210 && lvl <= 229)
        {
            index = 20;
        }
        else if (lvl >= 230 && lvl <= 249)
        {
            index = 21;
        }
        else if (lvl >= 250 && lvl <= 269)
        {
            index = 22;
        }
        else if (lvl >= 270 && lvl <= 289)
        {
            index = 23;
        }
        else if (lvl >= 290 && lvl <= 309)
        {
            index = 24;
        }
        else if (lvl >= 310 && lvl <= 329)
        {
            index = 25;
        }
        else if (lvl >= 330 && lvl <= 349)
        {
            index = 26;
        }
        else if (lvl >= 350 && lvl <= 369)
        {
            index = 27;
        }
        else if (lvl >= 370 && lvl <= 389)
        {
            index = 28;
        }
        else if (lvl >= 390 && lvl <= 409)
        {
            index = 29;
        }
        else if (lvl >= 410 && lvl <= 429)
        {
            index = 30;
        }
        else if (lvl >= 430 && lvl <= 449)
        {
            index = 31;
        }
        else if (lvl >= 450 && lvl <= 469)
        {
            index = 32;
        }
        else if (lvl >= 470 && lvl <= 489)
        {
            index = 33;
        }
        else if (lvl >= 490 && lvl <= 509)
        {
            index = 34;
        }
        else if (lvl >= 510 && lvl <= 524)
        {
            // This band is only 15 levels wide. Level 520 gets 35, and level 525 moves to the next
            // band.
            index = 35;
        }
        else if (lvl >= 525)
        {
            // This band has no upper bound, so 525 and every higher level share index 36.
            index = 36;
        }

        return index;
    }
}
