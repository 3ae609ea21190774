/*
 * Gathers analytics event names and parameter keys as static strings, plus two ascending integer
 * lists for level and coin values.
 */
using UnityEngine;
using System.Collections;

public static class NorvoraAnalyticEvents {
	public static string EventEveryweek			= "everyweek";
	public static string EventTutorial			= "tutorial";
	public static string EventGift				= "gift";
	public static string EventSaveLevel			= "save_level";
	public static string EventFirstStartChallenge = "first_start_challenge";
	public static string EventOpenLocation		= "open_location";

	public static string EventBuyLocation		= "buy_location";
	public static string EventBuySkin			= "buy_skin";
	public static string EventBuyBooster		= "buy_booster";

	public static string EventUseBooster		= "use_booster";

	public static string EventShop				= "shop";

	public static string EventLoginFacebook		= "login_fb";
	public static string EventInviteInFacebook	= "invite_in_fb";
	public static string EventInviteFromFacebook= "invite_from_fb";

	public static string EventCollectCoins		= "collect_coins";

	public static string EventLocationLevel		= "location_level";
	public static string EventLocationGameOverLevel		= "location_gameover_level";

	public static string EventCollectCoinsLevel = "collect_coins_level";

	public static string ParamCoin				= "coin";
	public static string ParamLocation			= "location";
	public static string ParamLevel				= "level";
	public static string ParamBooster			= "booster";
	public static string ParamSkin				= "skin";
	public static string ParamSkill				= "skill";
	public static string ParamTypeGift			= "type";
	/// <summary>
	/// Same text as ParamSkin; the three gift-type values reuse the strings of ParamSkin,
	/// ParamBooster and ParamCoin.
	/// </summary>
	public static string ParamTypeGiftSkin		= "skin";
	public static string ParamTypeGiftBooster	= "booster";
	public static string ParamTypeGiftCoin		= "coin";
	public static string ParamValue				= "value";
	public static string ParamRound				= "round";
	public static string ParamId				= "id";
	public static string ParamCount				= "count";

	public static string ParamStepCoins			= "step_coins";


	/// <summary>
	/// 28 ascending values: 10 and 20, then steps of 20 to 400, then 450, 500 and steps of 100 to
	/// 1000; entries are boxed ints, so readers must cast to int.
	/// </summary>
	public static ArrayList ArGradeLevel = new ArrayList() {10, 20, 40, 60, 80, 100, 120, 140, 160, 180, 200, 220, 240, 260, 280, 300, 320, 340, 360, 380, 400, 450, 500, 600, 700, 800, 900, 1000};
	/// <summary>
	/// Seven ascending values from 1000 to 100000, also stored as boxed ints.
	/// </summary>
	public static ArrayList ArGradeCoins = new ArrayList() {1000, 2000, 5000, 10000, 20000, 50000, 100000};
}
