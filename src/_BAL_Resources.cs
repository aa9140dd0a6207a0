/*
 * Declares shared callback delegate types and a static table of string constants that identify
 * achievements and one leaderboard. The delegates carry no behavior and only their signatures
 * matter, so changing a parameter list breaks every method assigned to them.
 */
using UnityEngine;

public delegate void TapFunction();
public delegate void SaveLoadListener();
/// <summary>
/// Handlers of this type must return a SaveData instance rather than receive one.
/// </summary>
public delegate SaveData FunctionSaveData();
public delegate void ListenerFunction();
/// <summary>
/// Handlers receive two corner points, min first and then max.
/// </summary>
public delegate void MiniMapBorder(Vector2 min, Vector2 max);
public delegate void OnMissionCompleted();
/// <summary>
/// Unlike OnMissionCompleted, handlers of this type receive an int value.
/// </summary>
public delegate void OnHalfMissionCompleted(int value);

/// <summary>
/// Each value repeats its field name in upper case with an ACHIEVEMENT_ID_ or LEADERBOARD_ID_
/// prefix. Because these are const, the strings are copied into calling code at compile time, and
/// callers built separately must be recompiled after a change.
/// </summary>
public static class BAL_Resources
{
    public const string achievement_almighty = "ACHIEVEMENT_ID_ALMIGHTY";
    public const string achievement_armed_knight = "ACHIEVEMENT_ID_ARMED_KNIGHT";
    public const string achievement_ouch = "ACHIEVEMENT_ID_OUCH";
    public const string achievement_more_famous_than_anyone_else = "ACHIEVEMENT_ID_MORE_FAMOUS_THAN_ANYONE_ELSE";
    public const string achievement_billionaire = "ACHIEVEMENT_ID_BILLIONAIRE";
    public const string achievement_a_good_start = "ACHIEVEMENT_ID_A_GOOD_START";
    public const string achievement_unlimited_power = "ACHIEVEMENT_ID_UNLIMITED_POWER";
    public const string achievement_a_squire_with_potential = "ACHIEVEMENT_ID_A_SQUIRE_WITH_POTENTIAL";
    public const string achievement_a_true_hero = "ACHIEVEMENT_ID_A_TRUE_HERO";
    public const string achievement_destroyer = "ACHIEVEMENT_ID_DESTROYER";
    public const string achievement_and_the_ones_left = "ACHIEVEMENT_ID_AND_THE_ONES_LEFT";
    public const string achievement_inmortal = "ACHIEVEMENT_ID_INMORTAL";
    public const string achievement_now_is_my_turn = "ACHIEVEMENT_ID_NOW_IS_MY_TURN";
    public const string achievement_goodbye_igniar = "ACHIEVEMENT_ID_GOODBYE_IGNIAR";
    public const string achievement_first_step = "ACHIEVEMENT_ID_FIRST_STEP";
    public const string achievement_a_great_help_for_a_great_hero = "ACHIEVEMENT_ID_A_GREAT_HELP_FOR_A_GREAT_HERO";
    public const string achievement_legendary = "ACHIEVEMENT_ID_LEGENDARY";
    public const string achievement_the_worst_part_of_the_job = "ACHIEVEMENT_ID_THE_WORST_PART_OF_THE_JOB";
    public const string achievement_treasurer = "ACHIEVEMENT_ID_TREASURER";
    public const string achievement_epic = "ACHIEVEMENT_ID_EPIC";
    public const string achievement_the_birth_of_a_legend = "ACHIEVEMENT_ID_THE_BIRTH_OF_A_LEGEND";
    public const string achievement_how_legends_are_forged = "ACHIEVEMENT_ID_HOW_LEGENDS_ARE_FORGED";
    public const string achievement_youre_a_wizard_horry = "ACHIEVEMENT_ID_YOURE_A_WIZARD_HORRY";
    public const string achievement_i_havent_even_noticed = "ACHIEVEMENT_ID_I_HAVENT_EVEN_NOTICED";
    public const string achievement_gondalf_would_be_proud = "ACHIEVEMENT_ID_GONDALF_WOULD_BE_PROUD";
    /// <summary>
    /// This is the only leaderboard identifier; every other constant names an achievement.
    /// </summary>
    public const string leaderboard_ranking = "LEADERBOARD_ID_RANKING";

    /// <summary>
    /// Four further achievement identifiers, kept apart from the main list.
    /// </summary>
    public const string achievement_a_promising_future = "ACHIEVEMENT_ID_A_PROMISING_FUTURE";
    public const string achievement_too_easy = "ACHIEVEMENT_ID_TOO_EASY";
    public const string achievement_brilliant = "ACHIEVEMENT_ID_BRILLIANT";
    public const string achievement_unstoppable = "ACHIEVEMENT_ID_UNSTOPPABLE";
}
