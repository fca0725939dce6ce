/// <summary>
/// Holds string identifiers, with achievement_ names for achievements and leaderboard_ names for
/// leaderboards. Each value is a public const string, so C# copies it into every assembly that
/// references it at compile time, and a changed value reaches those callers only when they are
/// rebuilt. The class is static and holds only constants, so it has no state and no call order. It
/// has no mapping to AchievementId, so the link between an enum value and one of these strings must
/// be kept elsewhere.
/// </summary>
public static class GPGSIds {
    public const string achievement_red_666 = "CgkIo8yklcoKEAIQMQ";
    public const string achievement_buried_in_the_sand = "CgkIo8yklcoKEAIQDw";
    public const string achievement_rare_fish = "CgkIo8yklcoKEAIQGA";
    public const string achievement_epic_fish = "CgkIo8yklcoKEAIQGQ";
    public const string achievement_continuous_fishing_i = "CgkIo8yklcoKEAIQEA";
    public const string achievement_perfect_run_ii = "CgkIo8yklcoKEAIQJA";
    public const string achievement_continuous_fishing_ii = "CgkIo8yklcoKEAIQEg";
    public const string achievement_arctic_catch_them_all = "CgkIo8yklcoKEAIQIg";
    public const string achievement_dip_the_fin = "CgkIo8yklcoKEAIQDQ";
    public const string achievement_various_fishing_ii = "CgkIo8yklcoKEAIQFg";
    public const string achievement_hammer_time = "CgkIo8yklcoKEAIQBw";
    public const string achievement_continuous_fishing_iv = "CgkIo8yklcoKEAIQFA";
    public const string achievement_size_c = "CgkIo8yklcoKEAIQGg";
    public const string achievement_dun_dun_dun_dun = "CgkIo8yklcoKEAIQCw";
    public const string achievement_trees_and_grass = "CgkIo8yklcoKEAIQHg";
    public const string achievement_eye_of_the_tiger = "CgkIo8yklcoKEAIQCA";
    public const string achievement_continuous_fishing_iii = "CgkIo8yklcoKEAIQEw";
    public const string achievement_ice_and_snow = "CgkIo8yklcoKEAIQHw";
    public const string achievement_various_fishing_iii = "CgkIo8yklcoKEAIQFw";
    public const string achievement_eye_of_the_red_tiger = "CgkIo8yklcoKEAIQLw";
    public const string achievement_not_just_sheep = "CgkIo8yklcoKEAIQLg";
    public const string achievement_perfect_run_iii = "CgkIo8yklcoKEAIQJQ";
    public const string achievement_blue_beat = "CgkIo8yklcoKEAIQDA";
    public const string achievement_giant_blue_tentacles = "CgkIo8yklcoKEAIQMg";
    public const string achievement_forest_catch_them_all = "CgkIo8yklcoKEAIQIQ";
    public const string achievement_tropical_catch_them_all = "CgkIo8yklcoKEAIQIA";
    public const string achievement_bull_riding = "CgkIo8yklcoKEAIQCg";
    public const string achievement_giant_tentacles = "CgkIo8yklcoKEAIQEQ";
    public const string achievement_size_a = "CgkIo8yklcoKEAIQHA";
    public const string achievement_size_b = "CgkIo8yklcoKEAIQGw";
    public const string achievement_copper_forging = "CgkIo8yklcoKEAIQCQ";
    public const string achievement_green_copper_forging = "CgkIo8yklcoKEAIQMA";
    public const string achievement_666 = "CgkIo8yklcoKEAIQDg";
    public const string achievement_perfect_run_i = "CgkIo8yklcoKEAIQIw";
    public const string achievement_size_s = "CgkIo8yklcoKEAIQHQ";
    public const string achievement_various_fishing_i = "CgkIo8yklcoKEAIQFQ";
    public const string achievement_lion_for_starters = "CgkIo8yklcoKEAIQBg";
    public const string leaderboard_spitsbergen_ranking = "CgkIo8yklcoKEAIQNg";
    public const string leaderboard_jamaica_ranking = "CgkIo8yklcoKEAIQJg";
    public const string leaderboard_hawaii_ranking = "CgkIo8yklcoKEAIQAg";
    public const string leaderboard_sicily_ranking = "CgkIo8yklcoKEAIQBA";
    public const string leaderboard_fiji_ranking = "CgkIo8yklcoKEAIQNA";
    public const string leaderboard_nord_island_ranking = "CgkIo8yklcoKEAIQJw";
    public const string leaderboard_barbados_ranking = "CgkIo8yklcoKEAIQKg";
    public const string leaderboard_global_ranking = "CgkIo8yklcoKEAIQLQ";
    public const string leaderboard_start_island_ranking = "CgkIo8yklcoKEAIQLA";
    public const string leaderboard_kodiak_island_ranking = "CgkIo8yklcoKEAIQNQ";
    public const string leaderboard_shetland_ranking = "CgkIo8yklcoKEAIQKA";
    public const string leaderboard_wrangel_island_ranking = "CgkIo8yklcoKEAIQNw";
    public const string leaderboard_bahamas_ranking = "CgkIo8yklcoKEAIQAw";
    public const string leaderboard_bear_island_ranking = "CgkIo8yklcoKEAIQKQ";
    public const string leaderboard_isle_of_man_ranking = "CgkIo8yklcoKEAIQBQ";
    public const string leaderboard_bering_island_ranking = "CgkIo8yklcoKEAIQKw";
    public const string leaderboard_faroe_island_ranking = "CgkIo8yklcoKEAIQMw";
}
