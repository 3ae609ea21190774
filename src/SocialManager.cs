/*
 * Connects the game to Google Play Games. Awake activates the platform, Start then tries a silent
 * sign-in, and both sign-in calls end in onAuth, which keeps the result in bAuth and has
 * GameController refresh its settings signs and shop button. Achievements go through the ids table
 * and are reported as complete, scores go to one leaderboard, and coin and play-time counts are
 * added to events.
 */
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

// Google Play Games: sign-in, achievements, the leaderboard and events.
public class SocialManager : MonoBehaviour
{
    /// <summary>
    /// Set only by onAuth and SignOut, so it stays false until the platform answers the first
    /// sign-in.
    /// </summary>
    public bool bAuth;
    // Event ids of the game's Play Games console.
    public string eventCoinsFromDonate = "event_coins_from_donate";
    public string eventCoinsPayOnSkins = "event_coins_pay_on_skins";
    /// <summary>
    /// Both timer events count seconds, and postEventTimerGame picks one by its multi flag.
    /// </summary>
    public string eventTimerGame = "event_timer_game";
    public string eventTimerMultiGame = "event_timer_multi_game";

    GameController gc;

    // The game's achievements matched to the Play Games ids by meaning; the rest have no id.
    static readonly Dictionary<Achievements, string> ids = new Dictionary<Achievements, string>()
    {
        { Achievements.First_Game, GPGSIds.achievement_first_game },
        { Achievements.Death_Lava, GPGSIds.achievement_first_death_in_lava },
        { Achievements.Death_Block, GPGSIds.achievement_first_death_by_the_wall },
        { Achievements.Level_20, GPGSIds.achievement_reach_level_20 },
        { Achievements.Level_50, GPGSIds.achievement_reach_level_50 },
        { Achievements.Level_100, GPGSIds.achievement_reach_level_100 },
        { Achievements.Level_20_NonStop, GPGSIds.achievement_20_levels_without_death },
        { Achievements.Level_50_NonStop, GPGSIds.achievement_50_levels_without_death },
        { Achievements.Level_100_NonStop, GPGSIds.achievement_100_levels_without_death },
        { Achievements.Open_10_Skins, GPGSIds.achievement_open_10_new_heroes },
        { Achievements.Open_20_Skins, GPGSIds.achievement_open_20_new_heroes },
        { Achievements.Collect_1000, GPGSIds.achievement_collect_1_000_coins },
        { Achievements.Collect_10000, GPGSIds.achievement_collect_10_000_coins },
        { Achievements.Collect_100000, GPGSIds.achievement_collect_100_000_coins },
        { Achievements.Collect_20_Game, GPGSIds.achievement_collect_20_coins_in_1_game },
        { Achievements.Collect_100_Game, GPGSIds.achievement_collect_100_coins_in_1_game },
        { Achievements.Collect_500_Game, GPGSIds.achievement_collect_500_coins_in_1_game },
        { Achievements.Week_Game, GPGSIds.achievement_play_7_days },
        { Achievements.Color_3_Level, GPGSIds.achievement_do_not_change_color_for_3_levels },
        { Achievements.Color_5_Level, GPGSIds.achievement_do_not_change_color_for_5_levels },
        { Achievements.Color_10_Level, GPGSIds.achievement_do_not_change_color_for_10_levels },
    };

    /// <summary>
    /// Activate makes Play Games the active Social platform, so Start's sign-in and the Social
    /// calls below go through it.
    /// </summary>
    void Awake()
    {
        gc = GameObject.Find("GameController").GetComponent<GameController>();
        PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
        PlayGamesPlatform.Activate();
    }

    void Start()
    {
        // This runs silently at launch, with no sign-in UI, and a failure shows no toast because
        // asked is false.
        StartAuth(true);
    }

    public void StartAuth(bool silent)
    {
        // asked is the opposite of silent, so only a sign-in the player started can show the
        // toast.
        PlayGamesPlatform.Instance.Authenticate(success => onAuth(success, !silent), silent);
    }

    public void AuthSimple()
    {
        // This goes through Social.localUser, which is the Play Games user after Activate, and a
        // failure here always counts as asked.
        Social.localUser.Authenticate(success => onAuth(success, true));
    }

    public void SignOut()
    {
        PlayGamesPlatform.Instance.SignOut();
        // SignOut takes no callback, so bAuth and the settings signs are reset here directly.
        bAuth = false;
        gc.refreshSettingsSigns();
    }

    // A failed sign-in that the player asked for shows the no-sign-in toast.
    void onAuth(bool success, bool asked)
    {
        bAuth = success;
        if (!success && asked)
        {
            gc.showToastNoAuth();
        }
        // Both refreshes run on success and on failure alike.
        gc.refreshSettingsSigns();
        gc.refreshShopBtn();
    }

    public void postAchievement(Achievements achievement)
    {
        string id;
        // An achievement with no entry in ids is skipped without any report.
        if (ids.TryGetValue(achievement, out id))
        {
            // A progress of 100 unlocks the achievement in one report, and the null callback drops
            // the result.
            Social.ReportProgress(id, 100.0, null);
        }
    }

    public void postScore(int score)
    {
        // Every score goes to the same leaderboard, and the null callback ignores whether it was
        // accepted.
        Social.ReportScore(score, GPGSIds.leaderboard_norvora_friends_rating, null);
    }

    public void ShowAchievements()
    {
        Social.ShowAchievementsUI();
    }

    public void ShowRank()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGSIds.leaderboard_norvora_friends_rating);
    }

    public void postEventCoinsFromDonate(uint coins)
    {
        // The coins are added to the event's running count, so these events only ever grow.
        PlayGamesPlatform.Instance.Events.IncrementEvent(eventCoinsFromDonate, coins);
    }

    public void postEventCoinsPayOnSkins(uint coins)
    {
        PlayGamesPlatform.Instance.Events.IncrementEvent(eventCoinsPayOnSkins, coins);
    }

    public void postEventTimerGame(uint seconds, bool multi)
    {
        // For example, a 90-second game with multi true adds 90 to the multi timer event and
        // leaves the single-game one unchanged.
        PlayGamesPlatform.Instance.Events.IncrementEvent(multi ? eventTimerMultiGame : eventTimerGame, seconds);
    }
}
