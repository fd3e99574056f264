/*
 * Holds the string identifiers the game passes to the games services for achievements and the
 * high-score leaderboard. Since they are const, each value is compiled into the code that uses it,
 * so any caller must be rebuilt after a value changes. Achievements come in tier families (bronze,
 * silver, gold, platinum) for traveler, accuracy, gatherer and best score, plus single-step ones
 * such as beginner, skilled, master and legend.
 */
using GooglePlayGames.BasicApi;
using Google.Developers;

/// <summary>
/// We define all of the constants related to the games services here, so that
/// if the names change, it's a minimal change to the sample
/// </summary>
public static class GPGSIds
{
    /// <summary>
    /// The identifiers are not sorted by family; search by name rather than by position when adding
    /// a tier.
    /// </summary>
    public const string achievement_traveler_bronze = "ACHIEVEMENT_TRAVELER_BRONZE_ID";
    public const string achievement_accuracy_bronze = "ACHIEVEMENT_ACCURACY_BRONZE_ID";
    public const string achievement_traveler_gold = "ACHIEVEMENT_TRAVELER_GOLD_ID";
    public const string achievement_gatherer_gold = "ACHIEVEMENT_GATHERER_GOLD_ID";
    public const string achievement_gatherer_bronze = "ACHIEVEMENT_GATHERER_BRONZE_ID";
    public const string achievement_best_score_bronze = "ACHIEVEMENT_BEST_SCORE_BRONZE_ID";
    public const string achievement_gatherer_silver = "ACHIEVEMENT_GATHERER_SILVER_ID";
    public const string achievement_accuracy_platinum = "ACHIEVEMENT_ACCURACY_PLATINUM_ID";
    public const string achievement_beginner = "ACHIEVEMENT_BEGINNER_ID";
    public const string achievement_best_score_platinum = "ACHIEVEMENT_BEST_SCORE_PLATINUM_ID";
    public const string achievement_traveler_silver = "ACHIEVEMENT_TRAVELER_SILVER_ID";
    public const string achievement_skilled = "ACHIEVEMENT_SKILLED_ID";
    public const string achievement_legend = "ACHIEVEMENT_LEGEND_ID";
    public const string achievement_accuracy_gold = "ACHIEVEMENT_ACCURACY_GOLD_ID";
    public const string achievement_accuracy_silver = "ACHIEVEMENT_ACCURACY_SILVER_ID";
    public const string achievement_best_score_gold = "ACHIEVEMENT_BEST_SCORE_GOLD_ID";
    public const string achievement_master = "ACHIEVEMENT_MASTER_ID";
    public const string achievement_traveler_platinum = "ACHIEVEMENT_TRAVELER_PLATINUM_ID";
    /// <summary>
    /// Only leaderboard identifier here; every other constant names an achievement.
    /// </summary>
    public const string leaderboard_highscore = "LEADERBOARD_HIGHSCORE_ID";
    public const string achievement_ollector = "ACHIEVEMENT_COLLECTOR_ID";
    public const string achievement_customer = "ACHIEVEMENT_CUSTOMER_ID";
    public const string achievement_best_score_siver = "ACHIEVEMENT_BEST_SCORE_SILVER_ID";
    public const string achievement_gatherer_platinum = "ACHIEVEMENT_GATHERER_PLATINUM_ID";
}
