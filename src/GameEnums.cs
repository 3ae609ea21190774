/// <summary>
/// Game-wide enums for language, fade direction, menu screen, booster timer kind, daily mission
/// goal and reward, game mode and ad request kind. Values follow declaration order from zero.
/// </summary>
public enum LangType
{
	en,
	ru,
}

public enum StateFade
{
	None,
	FadeOut,
	FadeIn,
}

public enum StateMenu
{
	Main,
	Settings,
	Skins,
	Shop,
	Multiplayer,
	Everyday,
	Game,
	SelectLevel,
	Facebook,
	DailyChallenge,
}

public enum StateTimerGameBooster
{
	None,
	Level,
	Time,
}

public enum TypeDailyMission
{
	Score,
	SumScoreDaily,
	Level,
	OneColor,
	TopScore,
}

public enum TypeGame
{
	Singleplayer,
	DailyChallenge,
	Multiplayer,
	MultiplayerEnemy,
}

public enum TypeRequestAd
{
	All,
	Rewarded,
	Interstitial,
	Banner,
}

public enum TypeWinDailyMission
{
	Money,
	Booster,
	Skin,
	LineGame,
}
