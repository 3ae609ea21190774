/// <summary>
/// Compile-time string identifiers for the game's Google Play Games achievements, plus one
/// leaderboard. Because the values are const, each is copied into every assembly that reads it, so
/// changing one means rebuilding those assemblies. The names cover levels reached, levels without
/// death, coins collected overall and in one game, heroes opened, days played, first deaths by wall
/// or lava, and levels without a color change. They are not in the order of the Achievements enum,
/// and nothing here links the two.
/// </summary>
public static class GPGSIds
{
	public const string achievement_reach_level_50 = "ACHIEVEMENT_REACH_LEVEL_50_ID";
	public const string achievement_collect_500_coins_in_1_game = "ACHIEVEMENT_COLLECT_500_COINS_IN_1_GAME_ID";
	public const string achievement_reach_level_100 = "ACHIEVEMENT_REACH_LEVEL_100_ID";
	public const string achievement_first_death_by_the_wall = "ACHIEVEMENT_FIRST_DEATH_BY_THE_WALL_ID";
	public const string achievement_first_game = "ACHIEVEMENT_FIRST_GAME_ID";
	public const string achievement_open_20_new_heroes = "ACHIEVEMENT_OPEN_20_NEW_HEROES_ID";
	public const string achievement_20_levels_without_death = "ACHIEVEMENT_20_LEVELS_WITHOUT_DEATH_ID";
	public const string achievement_collect_1_000_coins = "ACHIEVEMENT_COLLECT_1_000_COINS_ID";
	public const string achievement_open_10_new_heroes = "ACHIEVEMENT_OPEN_10_NEW_HEROES_ID";
	public const string achievement_collect_100_000_coins = "ACHIEVEMENT_COLLECT_100_000_COINS_ID";
	public const string achievement_play_7_days = "ACHIEVEMENT_PLAY_7_DAYS_ID";
	public const string achievement_reach_level_20 = "ACHIEVEMENT_REACH_LEVEL_20_ID";
	public const string achievement_first_death_in_lava = "ACHIEVEMENT_FIRST_DEATH_IN_LAVA_ID";
	/// <summary>
	/// The only leaderboard identifier here; every other constant names an achievement.
	/// </summary>
	public const string leaderboard_norvora_friends_rating = "LEADERBOARD_NORVORA_FRIENDS_RATING_ID";
	public const string achievement_do_not_change_color_for_3_levels = "ACHIEVEMENT_DO_NOT_CHANGE_COLOR_FOR_3_LEVELS_ID";
	public const string achievement_open_30_new_heroes = "ACHIEVEMENT_OPEN_30_NEW_HEROES_ID";
	public const string achievement_collect_20_coins_in_1_game = "ACHIEVEMENT_COLLECT_20_COINS_IN_1_GAME_ID";
	public const string achievement_do_not_change_color_for_5_levels = "ACHIEVEMENT_DO_NOT_CHANGE_COLOR_FOR_5_LEVELS_ID";
	public const string achievement_collect_100_coins_in_1_game = "ACHIEVEMENT_COLLECT_100_COINS_IN_1_GAME_ID";
	public const string achievement_do_not_change_color_for_10_levels = "ACHIEVEMENT_DO_NOT_CHANGE_COLOR_FOR_10_LEVELS_ID";
	public const string achievement_50_levels_without_death = "ACHIEVEMENT_50_LEVELS_WITHOUT_DEATH_ID";
	public const string achievement_100_levels_without_death = "ACHIEVEMENT_100_LEVELS_WITHOUT_DEATH_ID";
	public const string achievement_collect_10_000_coins = "ACHIEVEMENT_COLLECT_10_000_COINS_ID";
}
