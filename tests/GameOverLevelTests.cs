/*
 * Plays runs to the game-over screen and checks the score tally, the paid level save, the roulette
 * and the level select lists per world. Die plays the training level with timed taps until
 * isContinueGameOver. WallAhead tells it when the first wall is near. Over and Content shorten
 * paths to the game-over panel and to the level entries named Level_world_level. Saves are made
 * either through the game-over button or directly with saveLevelBuy and setSaveLevels.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameOverLevelTests : Play
{
    const string Over = "Canvas/GameContinue/", Content = "MenuScenes/SceneSelectLevel/ScrollLine/Viewport/Content/";

    static string Text(string path) => Find<Text>(path).text;

    // the training run: jump the lava, then run into a half of the first wall that is not the hero's colour: the floor
    // half, or the top half with a double jump; without the jump the lava ends it
    void Die(bool jump)
    {
        // The first tap closes the lava message and the second starts the run.
        Do("run 180", "tap", "run 40", "tap");
        if (jump)
        {
            // The tap after 53 frames is the lava jump.
            Do("run 53", "tap");
            // At most 2000 frames, until the nearest wall is within 3.3 units. A message is tapped
            // away only once it has fully faded in.
            for (int i = 0; i < 2000 && WallAhead() > 3.3f; i++)
                Do(gc.MsgM.isShowingMessage && gc.MsgM.isFadeComplete ? "tap" : "run 1");
            // The wall block with the lowest x, then the lowest y, is the floor half of the first
            // wall.
            WallBlock floor = Host.All<WallBlock>().OrderBy(w => w.transform.position.x).ThenBy(w => w.transform.position.y).First();
            // Running into a floor half of the hero's colour would pass, so two taps 8 frames
            // apart lift the hero into the top half instead.
            if (floor.type_color == gc.Hero.GetComponent<HeroController>().currentTypeColor)
                Do("tap", "run 8", "tap");
        }
        // At most 100 steps of 9 frames for the game-over screen.
        for (int i = 0; i < 100 && !gc.isContinueGameOver; i++)
            Do("run 9");
    }

    static float WallAhead()
    {
        // Distance from the hero to the left edge of each wall collider, keeping only walls ahead.
        // For example, an edge at 10.5 with the hero at 7 gives 3.5, which is still above Die's
        // 3.3. With no wall ahead the result is 99.
        return Host.All<BoxCollider2D>().Where(c => c.GetComponents<WallBlock>().Any())
            .Select(c => c.bounds.min.x - gc.Hero.transform.position.x).Where(d => d > 0).DefaultIfEmpty(99).Min();
    }

    [Fact]
    public void GameOverTalliesTheRunSavesItsLevelSpinsTheRouletteAndGoesHome()
    {
        // Set before the run so the run's score pushes the roulette total past 1000.
        gc.ScoreM.sum_score = 980;
        Die(true);
        int score = gc.ScoreM.current_score, level = gc.curLevel, money = gc.PM.CurMoney;
        Assert.True(score > 20 && level > 0);
        // The tally counts up. Just after death the shown score is still below the final one, and
        // it matches after 110 frames.
        Assert.True(int.Parse(Text(Over + "PanelCalculate/PanelScore/PanelValue/TextValue")) < score);
        Do("run 110");
        Assert.Equal("" + score, Text(Over + "PanelCalculate/PanelScore/PanelValue/TextValue"));
        Assert.Equal("" + gc.ScoreM.curScoreByLevel, Text(Over + "PanelCalculate/PanelitemScore1/PanelValue/TextValue"));
        Assert.Equal(980 + score + "  /  2000", Text(Over + "BtnRoulette/TextSumScore"));
        Assert.Equal("x 1", Text(Over + "BtnRoulette/TextCount"));
        // The bar shows the part past 1000 toward 2000. For example, a score of 50 gives 2030 -
        // ... no: 980 + 50 = 1030, so the anchor is (1030 - 1000) / 1000 = 0.03.
        Assert.Equal((980 + score - 1000) / 1000f, Host.Find(Over + "BtnRoulette/ProgressFront").GetComponent<RectTransform>().anchorMax.x, 3);

        // The price of saving a level below 100, against 200 at level 150 in the next test.
        Assert.Equal("100", Text(Over + "BtnSave/Score"));
        Do("press MenuManager.buyCustomSaveLevel");
        Assert.Contains("ВЫ ОТКРЫЛИ УРОВЕНЬ " + level, Host.Screen());
        Assert.Equal(money - 100, gc.PM.CurMoney);
        Assert.Contains(level, gc.PM.getSaveLevels(0));
        Assert.Equal("" + level, Text(Over + "BtnRetry/TextLevel"));
        Assert.False(Find<Button>(Over + "BtnSave").interactable);

        // The spin uses up the single gift count and turns the button off.
        Assert.Contains("gift type=", Do("press MenuManager.rouletteGameOver"));
        Assert.Equal(0, gc.ScoreM.count_gift);
        Assert.False(Find<Button>(Over + "BtnRoulette").interactable);
        // The gift is either coins, which push money above the post-save amount, or a reported
        // booster or skin.
        Assert.True(gc.PM.CurMoney > money - 100 || Engine.reports.Any(r => r.Contains("type=booster") || r.Contains("type=skin")));

        Do("press MenuManager.stopContinue", "run 100");
        Assert.True(gc.isIdleGame);
        Assert.Contains("panel MenuScenes/SceneMainMenu\n", Host.Screen());
        Assert.DoesNotContain("panel Canvas/GameContinue\n", Host.Screen());
    }

    [Fact]
    public void SaveIsLockedOnASavedLevelDearerPastLevel100AndRefusedWithoutCoins()
    {
        // Without the jump the run ends in the lava at level 0, which is already saved, so saving
        // is locked.
        Die(false);
        Assert.Equal(0, gc.curLevel);
        Assert.False(Find<Button>(Over + "BtnSave").interactable);
        gc.curLevel = 150;
        // The screen is shown again for level 150 and now asks 200.
        gc.getMM().ContinueGameOver(true);
        Assert.Equal("200", Text(Over + "BtnSave/Score"));
        // Sets money to exactly 199, one short of the price.
        gc.PM.addMoney(-gc.PM.CurMoney + 199);
        Do("press MenuManager.buyCustomSaveLevel");
        Assert.Equal(199, gc.PM.CurMoney);
        // The refused buy leaves only level 0 saved, and the shop opens after 60 frames.
        Assert.Equal(new[] { 0 }, gc.PM.getSaveLevels(0));
        Do("run 60");
        Assert.Contains("panel MenuScenes/SceneShop\n", Host.Screen());
        // the app paused over the shop, the menu from the pause panel: the shop opens again
        Do("background", "run 30", "press MenuManager.goToMainMenuFromPausePanel", "run 100", "key Escape", "run 60", "press MenuManager.goToShop", "run 60");
        Assert.Contains("panel MenuScenes/SceneShop\n", Host.Screen());
    }

    [Fact]
    public void RetryListsTheSavedLevelsAndStartsARunFromOne()
    {
        Die(false);
        int level = 3;
        // Marks level 3 of world 0 as saved.
        gc.saveLevelBuy(0, level, 0);
        Do("press MenuManager.retryGame", "run 150");
        Assert.Equal("ТРЕНИРОВКА", Text(Content + "Level_0_0/Text"));
        Assert.True(Find<Button>(Content + "Level_0_" + level).interactable);
        // Level 10 is not saved, so its entry is locked.
        Assert.False(Find<Button>(Content + "Level_0_10").interactable);
        Do("click " + Content + "Level_0_0", "run 50");
        Assert.Equal("ТРЕНИРОВКА", Text("MenuScenes/SceneSelectLevel/ScrollLine/BlockLevel/Top/Text"));
        // Clicking the locked level 10 after level 3 leaves level 3 selected.
        Do("click " + Content + "Level_0_" + level, "run 50", "click " + Content + "Level_0_10", "run 50");
        Assert.Equal("" + level, Text("MenuScenes/SceneSelectLevel/ScrollLine/BlockLevel/Top/Text"));
        Do("press MenuManager.SelectLevelGame", "run 100", "tap", "run 20");
        Assert.Equal(level, gc.curLevel);
        // The stage labels show the next level, level + 1.
        Assert.Matches(@"text Stages/Stage\(Clone\)#\d/Text: " + (level + 1) + "\n", Host.Screen());
        Assert.False(gc.isIdleGame);
        // the checkpoint shown locked above, unlocked: its button takes the player there
        gc.saveLevelBuy(0, 10, 0);
        // With level 10 now saved, the same click selects it.
        Do("press MenuManager.Pause", "press MenuManager.goToMainMenuFromPausePanel", "run 60", "click " + Content + "Level_0_" + level, "run 50", "click " + Content + "Level_0_10", "run 50");
        Assert.Equal("10", Text("MenuScenes/SceneSelectLevel/ScrollLine/BlockLevel/Top/Text"));
    }

    [Fact]
    public void SelectLevelShowsOnlyTheActiveWorldsLevels()
    {
        // world 0's saves: its last checkpoint (100) and a bought level above it
        MainMenu(pm => { pm.setSaveLevels(0, 100); pm.setSaveLevels(0, 150); pm.setSaveLevels(1, 20); pm.setActiveLocation("1"); });
        Do("press MenuManager.goToSelectLevelFromMainMenu", "run 150");
        Assert.Equal("СТАРТ", Text(Content + "Level_1_0/Text"));
        Assert.True(Find<Button>(Content + "Level_1_20").interactable);
        // World 0's entries are absent while world 1 is active.
        Assert.Null(Host.Find(Content + "Level_0_150"));
        // The header shows the highest saved level of the active world.
        Assert.Equal("20", Text("MenuScenes/SceneSelectLevel/ScrollLine/BlockLevel/Top/Text"));
        Do("click " + Content + "Level_1_0", "run 50", "press MenuManager.goToMainMenuFromSelectLevel", "run 50");
        gc.PM.setActiveLocation("0");
        Do("press MenuManager.goToSelectLevelFromMainMenu", "run 150");
        Assert.Null(Host.Find(Content + "Level_1_20"));
        Assert.True(Find<Button>(Content + "Level_0_100").interactable);
        Assert.True(Find<Button>(Content + "Level_0_150").interactable);
        // Level 250 is not saved, so it stays locked.
        Assert.False(Find<Button>(Content + "Level_0_250").interactable);
        Assert.Equal("150", Text("MenuScenes/SceneSelectLevel/ScrollLine/BlockLevel/Top/Text"));
    }
}
