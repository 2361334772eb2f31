/*
 * Keeps the string identifiers of achievements and one leaderboard as compile-time constants, so
 * callers share one spelling of each ID. UpgradePanel passes achievement_sprinter,
 * achievement_all_horsepower, achievement_armored and achievement_full_power to
 * SocialDecorator.instance.reportProgress when upgrade tracks are maxed out.
 */
using UnityEngine;

public static class GPGSConstants
{
	public const string achievement_armored = "<ACHIEVEMENT_ARMORED_ID>";
	public const string achievement_all_horsepower = "<ACHIEVEMENT_ALL_HORSEPOWER_ID>";
	public const string achievement_middle_class = "<ACHIEVEMENT_MIDDLE_CLASS_ID>";
	public const string achievement_professional_racer = "<ACHIEVEMENT_PROFESSIONAL_RACER_ID>";
	public const string achievement_sprinter = "<ACHIEVEMENT_SPRINTER_ID>";
	public const string achievement_jockey = "<ACHIEVEMENT_JOCKEY_ID>";
	/// <summary>
	/// The only leaderboard ID here; every other constant names an achievement.
	/// </summary>
	public const string leaderboard_medal_table = "<LEADERBOARD_MEDAL_TABLE_ID>";

    public const string achievement_collector = "<ACHIEVEMENT_COLLECTOR_ID>";
    public const string achievement_fast_skis = "<ACHIEVEMENT_FAST_SKIS_ID>";
    public const string achievement_full_power = "<ACHIEVEMENT_FULL_POWER_ID>";
    public const string achievement_good_cop = "<ACHIEVEMENT_GOOD_COP_ID>";
    public const string achievement_gold_trophy_cabinet = "<ACHIEVEMENT_GOLD_TROPHY_CABINET_ID>";
    public const string achievement_farmer = "<ACHIEVEMENT_FARMER_ID>";
}
