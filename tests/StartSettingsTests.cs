/*
 * Checks the loader, first-run training, language, music and sound toggles, data deletion, prefs
 * persistence and level scoring. Most tests start from the main menu, change something through
 * menu buttons or the PrefsManager, restart, and check that the state came back. The last test
 * calls the ScoreManager directly and checks each score part it sums.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartSettingsTests : Play
{
    /// <summary>
    /// Reads the label of a settings button by its path under the settings scene.
    /// </summary>
    static string Setting(string button)
    {
        return Find<Text>("MenuScenes/SceneSettings/" + button).text;
    }

    [Fact]
    public void LoaderOpensTheTrainingFirstThenTheMainMenuInTheSavedLanguage()
    {
        Do("run 1");
        // The default language is Russian, so the loader text is in Russian until the saved
        // setting says otherwise.
        Assert.Equal("ЗАГРУЗКА 50%", Find<Text>("LoaderController/Loader/Text").text);
        // On a first start the loader hides and the game opens with the lava training message, not
        // the menu.
        string first = Do("run 5") + Host.Screen();
        Assert.False(Host.Find("LoaderController/Loader").activeSelf);
        Assert.Contains("panel Canvas/Game", first);
        Assert.Contains("MessageLava/TextMsg: НЕ  ТРОГАЙ  ЛАВУ !", first);
        // Clearing the first-start flag and saving English makes the next start open the main menu
        // in English.
        gc.PM.isFirstestStartGame = false;
        gc.PM.setLanguage((int)LangType.en);
        Restart();
        Do("run 1");
        Assert.Equal("LOADING 50%", Find<Text>("LoaderController/Loader/Text").text);
        string menu = Do("run 50") + Host.Screen();
        Assert.Contains("panel MenuScenes/SceneMainMenu", menu);
        Assert.DoesNotContain("panel Canvas/Game", menu);
        Assert.Contains("BtnSinglePlayer/TextRow1: SINGLE", menu);
        Assert.Contains("text Canvas/Top/Money: " + gc.PM.CurMoney, menu);
    }

    [Fact]
    public void LanguageSwitchRelabelsEveryScreenAndIsKept()
    {
        MainMenu();
        Online();
        // getByKey reads only the current language's table
        Assert.Equal(gc.LM.langs[(int)LangType.ru].Keys.OrderBy(k => k), gc.LM.langs[(int)LangType.en].Keys.OrderBy(k => k));
        Do("press MenuManager.goToSettingsFromMainMenu", "run 60", "press MenuManager.tglLanguage", "run 5");
        Assert.Equal("ENGLISH", Setting("BtnTglLang/Text"));
        Assert.Equal("MUSIC", Setting("BtnTglMusic/Text"));
        // every text, shown or not, but the hidden loader's and the descriptions that their screens rewrite on opening
        var russian = Host.All<Text>(true)
            .Where(t => t.transform.parent.name != "Loader" && t.transform.parent.name != "PanelDesc")
            .Where(t => t.text != null && Regex.IsMatch(t.text, "[А-Яа-я]")).Select(t => t.text);
        Assert.Empty(russian);
        // Going back shows the main menu already relabelled.
        Assert.Contains("DAILY", Do("press MenuManager.goToMainMenuFromSettings", "run 60") + Host.Screen());
        Restart();
        Assert.Contains("BtnSinglePlayer/TextRow1: SINGLE", Do("run 50") + Host.Screen());
        // After the restart English is still active, so a toggle goes back to Russian and saves
        // it.
        Do("press MenuManager.goToSettingsFromMainMenu", "run 60", "press MenuManager.tglLanguage", "run 5");
        Assert.Equal("РУССКИЙ", Setting("BtnTglLang/Text"));
        Assert.Equal((int)LangType.ru, gc.PM.getLanguage());
    }

    [Fact]
    public void MusicAndSoundTogglesAreKeptAndRateUsOpensTheStore()
    {
        MainMenu();
        Do("press MenuManager.goToSettingsFromMainMenu", "run 60");
        Assert.Contains("sound: stop music_0", Do("press MenuManager.TglMusic"));
        Assert.Equal("ВЫКЛ", Setting("BtnTglMusic/Value"));
        // With sound off, pressing a button plays no button effect.
        Assert.DoesNotContain("FXButton", Do("press MenuManager.TglSound", "press MenuManager.flyLang"));
        Assert.Equal("ВЫКЛ", Setting("BtnTglSound/Value"));
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=" + Application.identifier, Do("press MenuManager.rateUs"));
        Restart();
        string start = Do("run 50");
        // The music-off setting is kept, so the menu starts silent and sound stays off.
        Assert.DoesNotContain("play music_0", start);
        Assert.False(gc.PM.isOnSound);
        Do("press MenuManager.goToSettingsFromMainMenu", "run 60");
        Assert.Equal("ВЫКЛ", Setting("BtnTglMusic/Value"));
        Assert.Contains("sound: play music_0", Do("press MenuManager.TglMusic"));
        Assert.Equal("ВКЛ", Setting("BtnTglMusic/Value"));
    }

    [Fact]
    public void DeleteAllDataQuitsAndTheNextStartIsANewPlayers()
    {
        int fresh = 0;
        // Money is read before anything changes it, to compare with a start after deletion;
        // English is set to show that deletion resets the language too.
        MainMenu(pm => { fresh = pm.CurMoney; pm.setLanguage((int)LangType.en); });
        gc.PM.addMoney(1000);
        Do("press MenuManager.goToSettingsFromMainMenu", "run 60", "press MenuManager.deleteAllData");
        // Deleting all data quits the app.
        Assert.True(Engine.quit);
        Restart();
        // The next start is a first start again, in Russian, with the starting money.
        string s = Do("run 5") + Host.Screen();
        Assert.Contains("panel Canvas/Game", s);
        Assert.Contains("MessageLava/TextMsg: НЕ  ТРОГАЙ  ЛАВУ !", s);
        Assert.Equal(fresh, gc.PM.CurMoney);
    }

    [Fact]
    public void MoneyAndPurchasesPersistAcrossARestart()
    {
        MainMenu();
        PrefsManager pm = gc.PM;
        int money = pm.CurMoney;
        pm.addMoney(500);
        // A later level of a skin replaces the earlier one, giving "3-2".
        pm.buySkin("3", 1);
        pm.buySkin("3", 2);
        // Enabling a location twice stores it once, next to default location 0.
        pm.setEnabledLocations("2");
        pm.setEnabledLocations("2");
        pm.setCountItemBooster("2", 3);
        // Saved levels come back sorted with 0 always present; a line with nothing saved holds
        // only 0.
        pm.setSaveLevels(0, 20);
        pm.setSaveLevels(0, 10);
        // The maximum keeps the higher value, so 5 after 25 leaves 25.
        pm.setLevelMax(0, 25);
        pm.setLevelMax(0, 5);
        Restart();
        string menu = Do("run 50") + Host.Screen();
        pm = gc.PM;
        Assert.Equal(money + 500, pm.CurMoney);
        Assert.Contains("text Canvas/Top/Money: " + (money + 500), menu);
        Assert.Equal(new[] { "1-1", "3-2" }, pm.getBuySkins());
        Assert.Equal(new[] { "0", "2" }, pm.getEnabledLocations());
        Assert.Equal(3, pm.getCountItemBooster("2"));
        Assert.Equal(new[] { 0, 10, 20 }, pm.getSaveLevels(0));
        Assert.Equal(new[] { 0 }, pm.getSaveLevels(1));
        Assert.Equal(25, pm.getLevelMax(0));
    }

    [Fact]
    public void PassedLevelScoresLevelWallsColourAndTenthLevel()
    {
        Do("run 5");
        ScoreManager sm = gc.ScoreM;
        sm.clearCurScore();
        // The first level gives 10 for the level, 10 for walls and 5 for ball colours.
        sm.addScoreLevel(0, 1, new[] { 1, 2 });
        Assert.Equal((10, 10, 5, 0), (sm.curScoreByLevel, sm.curScoreByWall, sm.curScoreByColorBall, sm.curScoreByOneColor));
        // Null and empty colour arrays add no colour score, while the one-colour run grows to 3
        // levels worth 20.
        sm.addScoreLevel(1, 1, null);
        sm.addScoreLevel(2, 1, new int[0]);
        Assert.Equal((30, 10, 5, 20, 3), (sm.curScoreByLevel, sm.curScoreByWall, sm.curScoreByColorBall, sm.curScoreByOneColor, sm.curCountMaxOneColor));
        sm.curCountCoins = 2;
        // Index 9 is the tenth level and earns the 100 bonus; two coins give 20.
        sm.addScoreLevel(9, 2, new[] { 2 });
        Assert.Equal((10, 100, 20, 3), (sm.curScoreByColorBall, sm.curScoreByTenLevel, sm.curScoreByCoins, sm.curCountMaxOneColor));
        // The total is the sum of the parts: level 40, walls 15, colours 10, one colour 20, tenth
        // level 100, coins 20, making 205.
        Assert.Equal(40 + 15 + 10 + 20 + 100 + 20, sm.current_score);
        sm.clearCurScore();
        // Index 10 gets no tenth-level bonus, so a fresh score holds only 15.
        sm.addScoreLevel(10, 2, null);
        Assert.Equal((5, 0, 0, 15), (sm.curScoreByColorBall, sm.curScoreByOneColor, sm.curScoreByTenLevel, sm.current_score));
    }
}
