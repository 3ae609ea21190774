/*
 * Checks pause and resume, the back key, focus loss and the menu route out of a run. It presses
 * MenuManager actions and keys, then reads game flags, the output and the screen dump. X is read
 * before and after a number of frames to tell whether the run is moving. StartRun goes from the
 * main menu through level select into a running game and asserts that the game is neither before
 * its start nor paused.
 */
using UnityEngine;
using Xunit;

public class PauseBackTests : Play
{
    /// <summary>
    /// The controller's own x, which stays put while the run is held.
    /// </summary>
    static float X => gc.transform.position.x;

    // level select, start, close the lava message, start the run
    void StartRun()
    {
        Do("press MenuManager.goToSelectLevelFromMainMenu", "run 60", "press MenuManager.SelectLevelGame", "run 60", "tap", "run 40", "tap", "run 20");
        Assert.False(gc.isPreStartGame || gc.isPauseGame);
    }

    [Fact]
    public void PauseHoldsTheRunAndResumeGoesOnAlsoWhenPausedAgainWhileThePanelFadesOut()
    {
        MainMenu();
        StartRun();
        // Pausing reports the music as paused.
        Assert.Contains("sound: pause music_0", Do("press MenuManager.Pause"));
        float x = X;
        Do("run 50");
        // 50 frames pass while paused and x does not change.
        Assert.Equal(x, X);
        Assert.Contains("panel Canvas/PausePanel", Host.Screen());
        Assert.Contains("sound: unpause music_0", Do("press MenuManager.UnPause", "run 10"));
        Assert.True(X > x);
        // This pause comes only 10 frames after resuming, while the panel is still fading out. The
        // resume after it must still move the run, and the panel must end hidden.
        Do("press MenuManager.Pause", "run 50");
        Assert.Contains("panel Canvas/PausePanel", Host.Screen());
        x = X;
        Do("press MenuManager.UnPause", "run 10");
        Assert.True(X > x);
        Do("run 50");
        Assert.DoesNotContain("PausePanel", Host.Screen());
    }

    [Fact]
    public void MenuFromPauseEndsTheRunAtLevelSelect()
    {
        // World 1 enabled and active, with level 13 saved, so the run starts in world 1.
        MainMenu(pm => { pm.setEnabledLocations("1"); pm.setActiveLocation("1"); pm.setSaveLevels(1, 13); });
        StartRun();
        Do("press MenuManager.Pause", "press MenuManager.goToMainMenuFromPausePanel", "run 60");
        // A level run left through the pause panel ends at level select, not the main menu.
        Assert.Equal(StateMenu.SelectLevel, mm.stateMenuManager);
        Assert.True(gc.isIdleGame);
        string screen = Host.Screen();
        Assert.Contains("panel MenuScenes/SceneSelectLevel", screen);
        Assert.DoesNotContain("PausePanel", screen);
        // a daily challenge run ends at the main menu
        Do("key Escape", "run 60");
        Online();
        // The click picks round 1's mission button, which is the only open round on a fresh day.
        Do("press MenuManager.goToDailyChallengeFromMainMenu", "run 60", "click MenuScenes/SceneDailyChallenge/ScrollView/Viewport/Content/MetaMission(Clone)/BtnMission", "run 100", "tap", "run 20");
        Assert.Equal(TypeGame.DailyChallenge, gc.modeGame);
        Do("press MenuManager.Pause", "press MenuManager.goToMainMenuFromPausePanel", "run 60");
        Assert.Equal(StateMenu.Main, mm.stateMenuManager);
        Assert.True(gc.isIdleGame);
        Assert.Contains("panel MenuScenes/SceneMainMenu", Host.Screen());
        // the challenge ran in world 0: made the active world, its level select opens on its own levels
        string o = Do("press MenuManager.goToSkinsFromMainMenu", "run 60", "press MenuManager.tabLocations", "run 60", "click MenuScenes/SceneSkins/LocationsSelect/ScrollViewLocations/Viewport/Content/Location_0", "run 30",
            "press MenuManager.btnSkinLocationChange", "run 60", "press MenuManager.goToSelectLevelFromMainMenu", "run 60");
        // The world change and the level select that follows write no error lines.
        Assert.DoesNotContain("error:", o);
        Assert.Contains("panel MenuScenes/SceneSelectLevel", Host.Screen());
    }

    [Fact]
    public void BackLeavesEachMenuScreen()
    {
        // An empty daily date makes the start open the daily bonus, the Everyday state.
        MainMenu(pm => PlayerPrefs.SetString("EverydayDate", ""));
        Assert.Equal(StateMenu.Everyday, mm.stateMenuManager);
        Do("key Escape", "run 55");
        Assert.Equal(StateMenu.Main, mm.stateMenuManager);
        Assert.DoesNotContain("EveryDayBonus", Host.Screen());
        Online();
        // Each pair is the MenuManager action that opens a screen and the panel name that screen
        // shows.
        foreach (var (open, panel) in new[] { ("goToSettingsFromMainMenu", "SceneSettings"), ("goToFacebookFromMainMenu", "SceneFacebook"), ("goToDailyChallengeFromMainMenu", "SceneDailyChallenge"), ("goToShop", "SceneShop"), ("goToSkinsFromMainMenu", "SceneSkins"), ("goToSelectLevelFromMainMenu", "SceneSelectLevel") })
        {
            Do("press MenuManager." + open, "run 55");
            Assert.Contains("panel MenuScenes/" + panel, Host.Screen());
            Do("key Escape", "run 55");
            Assert.Equal(StateMenu.Main, mm.stateMenuManager);
            string screen = Host.Screen();
            Assert.Contains("panel MenuScenes/SceneMainMenu", screen);
            Assert.DoesNotContain(panel, screen);
        }
        // a screen left before it has faded in brings the main menu back
        Do("press MenuManager.goToSettingsFromMainMenu", "run 10", "key Escape", "run 100");
        Assert.Contains("panel MenuScenes/SceneMainMenu", Host.Screen());
        // the shop closed over Facebook leaves the way back
        Do("press MenuManager.goToFacebookFromMainMenu", "run 55", "press MenuManager.goToShop", "run 55", "press MenuManager.closeShop", "run 55");
        // The general back button is still active after the shop closes.
        Assert.True(Host.Find("Canvas/Top/BackGeneral").activeSelf);
        Do("key Escape", "run 55");
        // skins opened from level select go back there
        Do("press MenuManager.goToSelectLevelFromMainMenu", "run 55", "press MenuManager.goToSkinsFromSelectLevel", "run 55", "key Escape", "run 55");
        Assert.Equal(StateMenu.SelectLevel, mm.stateMenuManager);
        Assert.Contains("panel MenuScenes/SceneSelectLevel", Host.Screen());
    }

    [Fact]
    public void SecondBackWithinTheDelayQuits()
    {
        MainMenu();
        // Back, then 110 frames: the second back counts as a new first press and does not quit. A
        // back within 10 frames of it quits.
        Do("key Escape", "run 110", "key Escape");
        Assert.False(Engine.quit);
        Do("run 10", "key Escape");
        Assert.True(Engine.quit);
        Restart();
        Do("run 50");
        StartRun();
        // In a run the first back pauses, the second starts the quit delay, and a third within 10
        // frames quits.
        Do("key Escape", "key Escape");
        Assert.True(gc.isPauseGame);
        Assert.False(Engine.quit);
        Do("run 10", "key Escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void FocusLossAndHomePauseOnlyARun()
    {
        MainMenu();
        // At the menu neither focus loss nor Home pauses.
        Do("background", "key Home", "run 10");
        Assert.False(gc.isPauseGame);
        Assert.DoesNotContain("PausePanel", Host.Screen());
        StartRun();
        Do("key Home", "run 30");
        Assert.True(gc.isPauseGame);
        Assert.Contains("panel Canvas/PausePanel", Host.Screen());
        Do("press MenuManager.UnPause", "run 30");
        // Focus loss after resuming pauses the music and the game, with no unpause.
        string o = Do("background");
        Assert.Contains("sound: pause music_0", o);
        Assert.DoesNotContain("unpause", o);
        Assert.True(gc.isPauseGame);
    }
}
