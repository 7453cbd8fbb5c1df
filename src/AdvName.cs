/*
 * Holds every string key used to look up ADV data: two adv_test window keys, a run of tu_ keys,
 * allow_test, and story keys grouped by a leading number from 1 to 23. Each value is its
 * constant's name in lower case, except the two adv_test keys, which keep a capital W in
 * fullWindow and faceWindow. Because the members are const, C# copies each string into calling
 * code at compile time, so an edited value only takes effect in assemblies rebuilt against it.
 */
using UnityEngine;

//****************************************************
/// <summary>
/// ADVデータキー定義.
/// </summary>
//****************************************************
public static class AdvName
{
    /// <summary>
    /// These two values are the only ones here that are not all lower case, so code that builds a
    /// key by lower-casing a constant name would produce adv_test1_fullwindow, which differs from
    /// the value stored here.
    /// </summary>
    public const string ADV_TEST1_FULLWINDOW = "adv_test1_fullWindow";
    public const string ADV_TEST1_FACEWINDOW = "adv_test1_faceWindow";

    /// <summary>
    /// The tu_ keys start here. Within the battle part, explain keys run 01 to 11 in the order
    /// listed, with first, second, third and end talk keys placed between runs rather than grouped
    /// together.
    /// </summary>
    public const string TU_INPUT_NAME = "tu_input_name";
    public const string TU_SELECT_FORCES = "tu_select_forces";
    public const string TU_TO_BATTLE = "tu_to_battle";
    public const string TU_BATTLE_FIRST_TALK = "tu_battle_first_talk";
    public const string TU_BATTLE_EXPLAIN01 = "tu_battle_explain01";
    public const string TU_BATTLE_EXPLAIN02 = "tu_battle_explain02";
    public const string TU_BATTLE_EXPLAIN03 = "tu_battle_explain03";
    public const string TU_BATTLE_EXPLAIN04 = "tu_battle_explain04";
    public const string TU_BATTLE_EXPLAIN05 = "tu_battle_explain05";
    public const string TU_BATTLE_EXPLAIN06 = "tu_battle_explain06";
    public const string TU_BATTLE_SECOND_TALK = "tu_battle_second_talk";
    /// <summary>
    /// EXPLAIN06A is listed after SECOND_TALK instead of beside EXPLAIN06, and its value ends in a
    /// lower-case a, following the name-to-value pattern of the others.
    /// </summary>
    public const string TU_BATTLE_EXPLAIN06A = "tu_battle_explain06a";
    public const string TU_BATTLE_EXPLAIN07 = "tu_battle_explain07";
    public const string TU_BATTLE_EXPLAIN08 = "tu_battle_explain08";
    public const string TU_BATTLE_EXPLAIN09 = "tu_battle_explain09";
    public const string TU_BATTLE_THIRD_TALK = "tu_battle_third_talk";

    /// <summary>
    /// This block carries on the battle keys: explain10 and explain11, the end talk, then result
    /// keys numbered 01 to 03 with the same zero padding as the explain keys.
    /// </summary>
    public const string TU_BATTLE_EXPLAIN10 = "tu_battle_explain10";
    public const string TU_BATTLE_EXPLAIN11 = "tu_battle_explain11";
    public const string TU_BATTLE_END_TALK = "tu_battle_end_talk";
    public const string TU_BATTLE_RESULT_01 = "tu_battle_result_01";
    public const string TU_BATTLE_RESULT_02 = "tu_battle_result_02";
    public const string TU_BATTLE_RESULT_03 = "tu_battle_result_03";

    /// <summary>
    /// The last three tu_ keys use home and gacha in their values instead of battle.
    /// </summary>
    public const string TU_HOME_TO_GACHA = "tu_home_to_gacha";
    public const string TU_GACHA = "tu_gacha";
    public const string TU_HOME_EXPLAIN_MENU = "tu_home_explain_menu";

    /// <summary>
    /// ALLOW_TEST belongs to no prefix group; like the adv_test keys it stands outside the tu_ and
    /// story_ sets.
    /// </summary>
    public const string ALLOW_TEST = "allow_test";

    /// <summary>
    /// Story values follow story_A_B_C, where A is the group number. Groups 1 to 5 each hold B = 1,
    /// 2 and 3 with C = 11, plus one more key with B = 3 and C = 32, four keys per group.
    /// </summary>
    public const string STORY_1_1_11 = "story_1_1_11";
    public const string STORY_1_2_11 = "story_1_2_11";
    public const string STORY_1_3_11 = "story_1_3_11";
    public const string STORY_1_3_32 = "story_1_3_32";

    /// <summary>
    /// Groups 2 to 13 sit in one block with no blank lines between them, so the group boundary
    /// shows only in the first number of each value.
    /// </summary>
    public const string STORY_2_1_11 = "story_2_1_11";
    public const string STORY_2_2_11 = "story_2_2_11";
    public const string STORY_2_3_11 = "story_2_3_11";
    public const string STORY_2_3_32 = "story_2_3_32";
    public const string STORY_3_1_11 = "story_3_1_11";
    public const string STORY_3_2_11 = "story_3_2_11";
    public const string STORY_3_3_11 = "story_3_3_11";
    public const string STORY_3_3_32 = "story_3_3_32";
    public const string STORY_4_1_11 = "story_4_1_11";
    public const string STORY_4_2_11 = "story_4_2_11";
    public const string STORY_4_3_11 = "story_4_3_11";
    public const string STORY_4_3_32 = "story_4_3_32";
    public const string STORY_5_1_11 = "story_5_1_11";
    public const string STORY_5_2_11 = "story_5_2_11";
    public const string STORY_5_3_11 = "story_5_3_11";
    public const string STORY_5_3_32 = "story_5_3_32";
    /// <summary>
    /// From group 6 to group 10 the shape widens to four C = 11 keys, B = 1 to 4, closed by a B =
    /// 4, C = 32 key, five keys per group.
    /// </summary>
    public const string STORY_6_1_11 = "story_6_1_11";
    public const string STORY_6_2_11 = "story_6_2_11";
    public const string STORY_6_3_11 = "story_6_3_11";
    public const string STORY_6_4_11 = "story_6_4_11";
    public const string STORY_6_4_32 = "story_6_4_32";
    public const string STORY_7_1_11 = "story_7_1_11";
    public const string STORY_7_2_11 = "story_7_2_11";
    public const string STORY_7_3_11 = "story_7_3_11";
    public const string STORY_7_4_11 = "story_7_4_11";
    public const string STORY_7_4_32 = "story_7_4_32";
    public const string STORY_8_1_11 = "story_8_1_11";
    public const string STORY_8_2_11 = "story_8_2_11";
    public const string STORY_8_3_11 = "story_8_3_11";
    public const string STORY_8_4_11 = "story_8_4_11";
    public const string STORY_8_4_32 = "story_8_4_32";
    public const string STORY_9_1_11 = "story_9_1_11";
    public const string STORY_9_2_11 = "story_9_2_11";
    public const string STORY_9_3_11 = "story_9_3_11";
    public const string STORY_9_4_11 = "story_9_4_11";
    public const string STORY_9_4_32 = "story_9_4_32";
    public const string STORY_10_1_11 = "story_10_1_11";
    public const string STORY_10_2_11 = "story_10_2_11";
    public const string STORY_10_3_11 = "story_10_3_11";
    public const string STORY_10_4_11 = "story_10_4_11";
    public const string STORY_10_4_32 = "story_10_4_32";
    /// <summary>
    /// From group 11 onward the shape widens again to five C = 11 keys, B = 1 to 5, closed by a B =
    /// 5, C = 32 key, six keys per group; groups 11 to 23 all keep it.
    /// </summary>
    public const string STORY_11_1_11 = "story_11_1_11";
    public const string STORY_11_2_11 = "story_11_2_11";
    public const string STORY_11_3_11 = "story_11_3_11";
    public const string STORY_11_4_11 = "story_11_4_11";
    public const string STORY_11_5_11 = "story_11_5_11";
    public const string STORY_11_5_32 = "story_11_5_32";
    public const string STORY_12_1_11 = "story_12_1_11";
    public const string STORY_12_2_11 = "story_12_2_11";
    public const string STORY_12_3_11 = "story_12_3_11";
    public const string STORY_12_4_11 = "story_12_4_11";
    public const string STORY_12_5_11 = "story_12_5_11";
    public const string STORY_12_5_32 = "story_12_5_32";
    public const string STORY_13_1_11 = "story_13_1_11";
    public const string STORY_13_2_11 = "story_13_2_11";
    public const string STORY_13_3_11 = "story_13_3_11";
    public const string STORY_13_4_11 = "story_13_4_11";
    public const string STORY_13_5_11 = "story_13_5_11";
    public const string STORY_13_5_32 = "story_13_5_32";

    /// <summary>
    /// Groups 14 to 23 each get their own blank-line-separated block, but the six-key shape inside
    /// each is unchanged.
    /// </summary>
    public const string STORY_14_1_11 = "story_14_1_11";
    public const string STORY_14_2_11 = "story_14_2_11";
    public const string STORY_14_3_11 = "story_14_3_11";
    public const string STORY_14_4_11 = "story_14_4_11";
    public const string STORY_14_5_11 = "story_14_5_11";
    public const string STORY_14_5_32 = "story_14_5_32";

    public const string STORY_15_1_11 = "story_15_1_11";
    public const string STORY_15_2_11 = "story_15_2_11";
    public const string STORY_15_3_11 = "story_15_3_11";
    public const string STORY_15_4_11 = "story_15_4_11";
    public const string STORY_15_5_11 = "story_15_5_11";
    public const string STORY_15_5_32 = "story_15_5_32";

    public const string STORY_16_1_11 = "story_16_1_11";
    public const string STORY_16_2_11 = "story_16_2_11";
    public const string STORY_16_3_11 = "story_16_3_11";
    public const string STORY_16_4_11 = "story_16_4_11";
    public const string STORY_16_5_11 = "story_16_5_11";
    public const string STORY_16_5_32 = "story_16_5_32";

    public const string STORY_17_1_11 = "story_17_1_11";
    public const string STORY_17_2_11 = "story_17_2_11";
    public const string STORY_17_3_11 = "story_17_3_11";
    public const string STORY_17_4_11 = "story_17_4_11";
    public const string STORY_17_5_11 = "story_17_5_11";
    public const string STORY_17_5_32 = "story_17_5_32";

    public const string STORY_18_1_11 = "story_18_1_11";
    public const string STORY_18_2_11 = "story_18_2_11";
    public const string STORY_18_3_11 = "story_18_3_11";
    public const string STORY_18_4_11 = "story_18_4_11";
    public const string STORY_18_5_11 = "story_18_5_11";
    public const string STORY_18_5_32 = "story_18_5_32";

    public const string STORY_19_1_11 = "story_19_1_11";
    public const string STORY_19_2_11 = "story_19_2_11";
    public const string STORY_19_3_11 = "story_19_3_11";
    public const string STORY_19_4_11 = "story_19_4_11";
    public const string STORY_19_5_11 = "story_19_5_11";
    public const string STORY_19_5_32 = "story_19_5_32";

    public const string STORY_20_1_11 = "story_20_1_11";
    public const string STORY_20_2_11 = "story_20_2_11";
    public const string STORY_20_3_11 = "story_20_3_11";
    public const string STORY_20_4_11 = "story_20_4_11";
    public const string STORY_20_5_11 = "story_20_5_11";
    public const string STORY_20_5_32 = "story_20_5_32";

    public const string STORY_21_1_11 = "story_21_1_11";
    public const string STORY_21_2_11 = "story_21_2_11";
    public const string STORY_21_3_11 = "story_21_3_11";
    public const string STORY_21_4_11 = "story_21_4_11";
    public const string STORY_21_5_11 = "story_21_5_11";
    public const string STORY_21_5_32 = "story_21_5_32";

    public const string STORY_22_1_11 = "story_22_1_11";
    public const string STORY_22_2_11 = "story_22_2_11";
    public const string STORY_22_3_11 = "story_22_3_11";
    public const string STORY_22_4_11 = "story_22_4_11";
    public const string STORY_22_5_11 = "story_22_5_11";
    public const string STORY_22_5_32 = "story_22_5_32";

    public const string STORY_23_1_11 = "story_23_1_11";
    public const string STORY_23_2_11 = "story_23_2_11";
    public const string STORY_23_3_11 = "story_23_3_11";
    public const string STORY_23_4_11 = "story_23_4_11";
    public const string STORY_23_5_11 = "story_23_5_11";
    /// <summary>
    /// Group 23 is the highest defined; its _5_32 key is the final constant in the class.
    /// </summary>
    public const string STORY_23_5_32 = "story_23_5_32";

}
