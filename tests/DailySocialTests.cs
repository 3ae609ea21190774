/*
 * Drives the daily challenge and the social screens against a live game server and checks what the
 * game shows and reports. Every test first brings a returning player to the main menu and waits
 * for the server to answer before it touches challenge state. Round and Rows read the challenge
 * list. Round picks a round's cloned mission entry, and Rows turns that round's player entries
 * into "name rank" strings. PlayAndLose starts a round from its button and waits for the game-over
 * challenge button, which the later assertions read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DailySocialTests : Play
{
    /// <summary>
    /// Scroll content holding one cloned mission entry per round of the day's challenge.
    /// </summary>
    const string Rounds = "MenuScenes/SceneDailyChallenge/ScrollView/Viewport/Content";

    /// <summary>
    /// Counts from 1: Round(1) is the first child named MetaMission(Clone) in sibling order. Other
    /// children are skipped, and an n past the count throws from ElementAt.
    /// </summary>
    static Transform Round(int n)
    {
        return Host.Find(Rounds).transform.Cast<Transform>().Where(t => t.name == "MetaMission(Clone)").ElementAt(n - 1);
    }

    /// <summary>
    /// Each player entry anywhere under the round becomes its name and rank joined by one space,
    /// e.g. "FRIEND 1". A round with no entries gives an empty array.
    /// </summary>
    static string[] Rows(int n)
    {
        return Round(n).GetComponentsInChildren<Transform>().Where(t => t.name == "MetaPlayer(Clone)")
            .Select(t => t.Find("PanelName/TextName").GetComponent<Text>().text + " " + t.Find("PanelRank/TextRank").GetComponent<Text>().text).ToArray();
    }

    // the round's run, lost at once on the first obstacle
    void PlayAndLose(int n)
    {
        // Invoking onClick calls the listeners directly, without the interactable check that a
        // pointer click would meet.
        Round(n).Find("BtnMission").GetComponent<Button>().onClick.Invoke();
        Do("run 200", "tap");
        // The game-over challenge button turns active only after the run has ended.
        Until(() => Host.Find("Canvas/GameContinue/BtnDailyChallenge").activeInHierarchy);
    }

    [Fact]
    public void TheDaysRoundsComeFromTheServerAndARunsScoreIsSentAndListedWithAFriends()
    {
        MainMenu();
        Online();
        // The game's own server address, so the direct HTTP calls below reach the same server the
        // game uses.
        string url = gc.WebM.serverUrl;
        HttpClient http = new HttpClient();
        // The day's challenge as the server sends it, read straight from /daily so the screen can
        // be checked against it. Result blocks until the reply arrives.
        JsonElement day = JsonDocument.Parse(http.GetStringAsync(url + "/daily").Result).RootElement;
        Do("press MenuManager.goToDailyChallengeFromMainMenu", "run 60");
        Assert.Equal(StateMenu.DailyChallenge, mm.stateMenuManager);
        // Missions in server order: mission i-1 fills round i.
        JsonElement[] missions = day.GetProperty("missions").EnumerateArray().ToArray();
        for (int i = 1; i <= missions.Length; i++)
        {
            int target = missions[i - 1].GetProperty("target_value").GetInt32();
            // Progress reads "value  /  target" with two spaces on each side, and a fresh day
            // shows 0.
            Assert.Equal("0  /  " + target, Round(i).Find("BtnMission/Slider/TextProgress").GetComponent<Text>().text);
            Assert.Contains(target.ToString(), Round(i).Find("BtnMission/TextMission").GetComponent<Text>().text);
            // Before any target is reached, only round 1 is open.
            Assert.Equal(i == 1, Round(i).Find("BtnMission").GetComponent<Button>().interactable);
        }
        // Posts a value of 7 for round 1 under another player id, so this friend ranks above the
        // player's run of 0.
        http.PostAsync(url + "/daily/update", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            { "player_id", "friend" }, { "name", "Friend" }, { "challenge_id", day.GetProperty("id").GetString() }, { "mission_id", "1" }, { "value", "7" },
        })).Wait();
        // A missed target pays nothing, which the last assertion checks against this amount.
        int money = gc.PM.CurMoney;
        PlayAndLose(1);
        Assert.Equal(Lang("dc_complete_not"), Find<Text>("Canvas/GameContinue/BtnDailyChallenge/Text").text);
        Assert.Equal("0  /  " + missions[0].GetProperty("target_value").GetInt32(), Find<Text>("Canvas/GameContinue/BtnDailyChallenge/Slider/TextProgress").text);
        // The run's score goes to the server, and the mission's player data comes back only after
        // the reply.
        Until(() => gc.ObjectsM.ObjectDailyChallenge.list_mission["1"].player != null);
        Do("press MenuManager.retryGame", "run 60");
        // Ranked by value: the friend's 7 takes rank 1 and the player's 0 takes rank 2.
        Assert.Equal(new[] { "FRIEND 1", "PLAYER 2" }, Rows(1));
        Assert.Empty(Rows(2));
        Assert.Equal(money, gc.PM.CurMoney);
    }

    [Fact]
    public void TheRoundThatFirstReachesTheTargetPaysOnceAndAReachedTargetUnlocksTheNextRound()
    {
        MainMenu();
        Online();
        Do("press MenuManager.goToDailyChallengeFromMainMenu", "run 60");
        // round 1 pays 300 coins; this run's 0 meets a lowered target
        gc.ObjectsM.ObjectDailyChallenge.list_mission["1"].target_value = 0;
        int money = gc.PM.CurMoney;
        PlayAndLose(1);
        Assert.Equal(Lang("dc_complete"), Find<Text>("Canvas/GameContinue/BtnDailyChallenge/Text").text);
        Assert.Equal("+300", Find<Text>("Canvas/GameContinue/BtnDailyChallenge/TextWinValue").text);
        Assert.Equal(money + 300, gc.PM.CurMoney);
        Until(() => gc.ObjectsM.ObjectDailyChallenge.list_mission["1"].player != null);
        Do("press MenuManager.retryGame", "run 60");
        // Kept by reference so the reload that follows the update can be told apart from the
        // current object.
        NorvoraObjectDailyChallenge dc = gc.ObjectsM.ObjectDailyChallenge;
        int target = dc.list_mission["1"].target_value;
        // Sends the target itself as round 1's value. The reply replaces the challenge object,
        // which the next line waits for.
        gc.WebM.updateDailyChallenge(mm, dc.id, "1", target);
        Until(() => gc.ObjectsM.ObjectDailyChallenge != dc);
        // A reached target shows as full progress and opens round 2 only, and round 3 stays shut.
        Assert.Equal(target + "  /  " + target, Round(1).Find("BtnMission/Slider/TextProgress").GetComponent<Text>().text);
        Assert.True(Round(2).Find("BtnMission").GetComponent<Button>().interactable);
        Assert.False(Round(3).Find("BtnMission").GetComponent<Button>().interactable);
        // a replay that reaches the completed target again pays nothing
        gc.ObjectsM.ObjectDailyChallenge.list_mission["1"].target_value = 0;
        money = gc.PM.CurMoney;
        PlayAndLose(1);
        Assert.Equal(Lang("dc_complete"), Find<Text>("Canvas/GameContinue/BtnDailyChallenge/Text").text);
        // Round 1 was already completed, so reaching its target again adds no coins.
        Assert.Equal(money, gc.PM.CurMoney);
    }

    [Fact]
    public void WithoutTheServerTheChallengeStaysShutWithANotice()
    {
        MainMenu();
        Online();
        // checkInternet runs the check again after the server stops, so isInternetConnected can
        // turn false.
        GameServer.Stop();
        gc.WebM.checkInternet(null);
        Until(() => !gc.WebM.isInternetConnected);
        // Only 5 frames: the menu stays Main and the no-internet text of the current language
        // appears.
        Do("press MenuManager.goToDailyChallengeFromMainMenu", "run 5");
        Assert.Equal(StateMenu.Main, mm.stateMenuManager);
        Assert.Contains(Lang("no_internet"), Host.Screen());
    }

    [Fact]
    public void PlayGamesSignsOutAndInAndShowsAchievementsAndTheLeaderboard()
    {
        MainMenu();
        Online();
        Do("press MenuManager.goToSettingsFromMainMenu", "run 60");
        // The player starts signed in, so settings show no login button.
        Assert.DoesNotContain("SceneSettings/BtnLogin/", Host.Screen());
        Do("press MenuManager.SignOut", "run 5");
        Assert.False(gc.SM.bAuth);
        Assert.Contains("SceneSettings/BtnLogin/", Host.Screen());
        Assert.DoesNotContain("SceneSettings/BtnLogout/", Host.Screen());
        // signed out, the button only signs in again and shows nothing
        string shown = Do("press MenuManager.showAchievements", "run 5");
        Assert.DoesNotContain("achievements UI", shown);
        // The sign-in started by the showAchievements press completes later; Until waits for it
        // before the next sign-out.
        Until(() => gc.SM.bAuth);
        Do("press MenuManager.SignOut", "press MenuManager.SignIn", "run 5");
        Assert.True(gc.SM.bAuth);
        Assert.Contains("SceneSettings/BtnLogout/", Host.Screen());
        Do("press MenuManager.goToMainMenuFromSettings", "run 60");
        // Back at the main menu, the first-game achievement is listed at 100%.
        Assert.Contains("social: achievements UI: " + GPGSIds.achievement_first_game + "=100%", Do("press MenuManager.showAchievements"));
        gc.SM.postScore(1234);
        // The score posted just before is listed on the friends leaderboard.
        Assert.Contains(GPGSIds.leaderboard_norvora_friends_rating + "=1234", Do("press MenuManager.showRank"));
    }

    [Fact]
    public void FacebookLogsInAndOutPaysAnInviteSharesAndLogsInAgainOnTheNextStart()
    {
        // Starts signed out of Facebook whatever an earlier test left, so the screen offers the
        // login button.
        FB.LogOut();
        MainMenu();
        Online();
        Do("press MenuManager.goToFacebookFromMainMenu", "run 60");
        Assert.Contains("SceneFacebook/PanelInfoMe/BtnLogin/", Host.Screen());
        Assert.DoesNotContain("SceneFacebook/PanelInfoMe/BtnLogout/", Host.Screen());
        Do("press MenuManager.SignInFB", "run 5");
        Assert.Equal("PLAYER", Find<Text>("MenuScenes/SceneFacebook/PanelInfoMe/Name").text);
        Assert.DoesNotContain("SceneFacebook/PanelInfoMe/BtnLogin/", Host.Screen());
        int money = gc.PM.CurMoney;
        Do("press MenuManager.InviteFB", "run 5");
        // An invite pays 500 coins.
        Assert.Equal(money + 500, gc.PM.CurMoney);
        Do("press MenuManager.ShareFB");
        // The share posts a store link to the app.
        Assert.StartsWith("share: https://play.google.com/store/apps/details?id=", FB.posts.Last());
        // a screenshot is handed to the share dialog once it is written
        Assert.DoesNotContain("startActivity", Do("press MenuManager.ShareScreenshotWithText hello"));
        Assert.Contains("startActivity", Do("run 40"));
        // the SDK's session ends with the app; the saved login signs in again
        FB.LogOut();
        Restart();
        Do("run 100");
        Assert.True(FB.IsLoggedIn);
        Do("press MenuManager.goToFacebookFromMainMenu", "run 60", "press MenuManager.SignOutFB", "run 5");
        Assert.False(FB.IsLoggedIn);
        // The saved login flag is cleared too, so the next start does not sign in by itself.
        Assert.False(gc.PM.getFBLogin());
        Assert.Contains("SceneFacebook/PanelInfoMe/BtnLogin/", Host.Screen());
    }
}
