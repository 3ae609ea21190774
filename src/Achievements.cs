/// <summary>
/// Names each achievement the game tracks; member order fixes the integer values, with First_Game
/// as 0.
/// </summary>
public enum Achievements
{
	First_Game,
	Death_Lava,
	Death_Block,
	Level_20,
	Level_50,
	Level_100,
	Level_20_NonStop,
	Level_50_NonStop,
	Level_100_NonStop,
	Win_Multi,
	Win_Multi_10,
	Win_Multi_10_NonStop,
	Win_Multi_50,
	Win_Multi_100,
	First_Baby,
	Open_10_Skins,
	Open_20_Skins,
	Unlock_All,
	Collect_1000,
	Collect_10000,
	Collect_100000,
	Collect_20_Game,
	Collect_100_Game,
	Collect_500_Game,
	Week_Game,
	Color_3_Level,
	Color_5_Level,
	Color_10_Level,
}
