/*
 * Product identifier strings, grouped as single items, packages and potion sets, so code can refer
 * to them by field rather than by literal. They are static fields, not const, so they can be
 * reassigned at runtime.
 */
using UnityEngine;

public class IAPProducts : MonoBehaviour
{
    public static string TREASURER_ITEM = "treasurer_item";
    public static string VISIONARY_ITEM = "visionary_item";
    public static string BOOK_OF_LEGENDS_ITEM = "book_of_legends_item";

    public static string APPRENTICE_PACKAGE = "apprentice_package";
    public static string SQUIRE_PACKAGE= "squire_package";
    /// <summary>
    /// The field name and its string differ in wording; the string is what identifies the product.
    /// </summary>
    public static string EXPLORER_PACKAGE = "explorer_barrel_package";
    public static string KNIGHT_PACKAGE = "knight_package";
    public static string GUARDIAN_PACKAGE = "guardian_package";
    public static string LEGEND_PACKAGE = "legend_package";

    public static string POTIONS_SMALL_SET = "potions_small_set";
    public static string POTIONS_MEDIUM_SET = "potions_medium_set";
    public static string POTIONS_BIG_SET = "potions_big_set";
}
