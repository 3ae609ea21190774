/*
 * Plays through the skins and worlds screens: listing, buying with coins, refusal when coins run
 * short, equipping, and what a chosen skin or world changes in a level. Each test starts from the
 * main menu with prefs adjusted by a lambda, drives the game through Do steps, and checks UI text,
 * prefs state and the event log that Do returns. The assertions imply a starting balance of 150
 * coins, since adding 450 and paying 500 leaves 100.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SkinsWorldsTests : Play
{
    /// <summary>
    /// Base paths of the skins list and the worlds list; an item's path is this prefix plus
    /// "Skin_N" or "Location_N".
    /// </summary>
    const string Skins = "MenuScenes/SceneSkins/SkinsSelect/ScrollViewSkins/Viewport/Content/";
    const string Worlds = "MenuScenes/SceneSkins/LocationsSelect/ScrollViewLocations/Viewport/Content/";

    [Fact]
    public void SkinsAreListedBoughtWithCoinsRefusedWithoutAndEquipped()
    {
        // 150 starting coins plus 450 gives 600, enough for the 500 first level of skin 3 but not
        // for a second level after it.
        MainMenu(pm => pm.addMoney(450));
        Do("press MenuManager.goToSkinsFromMainMenu", "run 60");
        Assert.Equal(gc.ObjectsM.ObjectsSkins["3"].langName, Find<Text>(Skins + "Skin_3/PanelMain/TextName").text);
        Assert.Equal("500", Find<Text>(Skins + "Skin_3/PanelMain/BtnBuy/TextValue").text);
        // Skin 1 is owned from the start, so its card has no buy button.
        Assert.DoesNotContain(Skins + "Skin_1/PanelMain/BtnBuy", Host.Screen());
        // While the skins tab is open the worlds list is not on screen.
        Assert.DoesNotContain("SceneSkins/LocationsSelect", Host.Screen());
        Do("click " + Skins + "Skin_3", "run 60");
        Assert.Contains("20", Find<Text>("MenuScenes/SceneSkins/SkinsSelect/PanelDesc/Text/TextSkill1").text);
        // The string returned by Do carries the log of those steps, so the analytics event can be
        // checked.
        string buy = Do("click " + Skins + "Skin_3/PanelMain/BtnBuy", "run 10");
        Assert.Contains("buy_skin skin=3 skill=1", buy);
        // 600 minus 500 leaves 100, and buying makes skin 3 the active one and redraws the hero's
        // front sprite.
        Assert.Equal(100, gc.PM.CurMoney);
        Assert.Equal("3", gc.PM.getActiveSkin());
        Assert.Same(gc.ObjectsM.ObjectsSkins["3"].sprite_front, Host.Find("Hero/HeroBody/Body/SkinFront").GetComponent<SpriteRenderer>().sprite);
        Assert.Equal("1000", Find<Text>(Skins + "Skin_3/PanelMain/BtnBuy/TextValue").text);
        // The second level costs 1000 against 100 coins, so the shop opens and neither money nor
        // the skill count changes.
        Do("click " + Skins + "Skin_3/PanelMain/BtnBuy", "run 60");
        Assert.Equal(StateMenu.Shop, mm.stateMenuManager);
        Assert.Equal(100, gc.PM.CurMoney);
        Assert.Equal(1, gc.ObjectsM.ObjectsSkins["3"].countSkill);
        // Selecting owned skin 1 and pressing change switches the active skin back.
        Do("press MenuManager.closeShop", "run 60", "click " + Skins + "Skin_1", "run 30", "press MenuManager.btnSkinLocationChange", "run 10");
        Assert.Equal("1", gc.PM.getActiveSkin());
        Restart();
        Do("run 50");
        // Owned skins are saved as "id-level" pairs and come back after a restart.
        Assert.Equal(new[] { "1-1", "3-1" }, gc.PM.getBuySkins());
    }

    [Fact]
    public void ALockedSkinOnlyTellsWhyUntilItsLevelAndTheChangeButtonNeedsAnOwnedSkin()
    {
        MainMenu(pm => pm.addMoney(5000));
        Button change = Find<Button>("MenuScenes/SceneSkins/BtnSkinChange");
        // Skin 4 is locked by level progress, so buying it only shows a toast that names the
        // needed level and takes no coins.
        Do("press MenuManager.goToSkinsFromMainMenu", "run 60", "click " + Skins + "Skin_4", "run 30", "click " + Skins + "Skin_4/PanelMain/BtnBuy", "run 10");
        Assert.Contains("20", Find<Text>("Canvas/ToastPanel/ToastText").text);
        Assert.Equal(5150, gc.PM.CurMoney);
        // The change button stays disabled on a locked skin and on an unowned one, and enables
        // once an owned skin is selected.
        Assert.False(change.interactable);
        Do("click " + Skins + "Skin_2", "run 30");
        Assert.False(change.interactable);
        Do("click " + Skins + "Skin_2/PanelMain/BtnBuy", "run 10", "click " + Skins + "Skin_1", "run 30");
        Assert.True(change.interactable);
        gc.PM.setLevelMax(2, 20);
        // Leaving and reopening the skins screen is needed for it to pick up the new level
        // maximum; skin 2 and skin 4 together cost 5150 minus 3850, that is 1300.
        Do("press MenuManager.goToMainMenuFromSkins", "run 60", "press MenuManager.goToSkinsFromMainMenu", "run 60", "click " + Skins + "Skin_4", "run 30", "click " + Skins + "Skin_4/PanelMain/BtnBuy", "run 10");
        Assert.Equal(3850, gc.PM.CurMoney);
        Assert.Equal("4", gc.PM.getActiveSkin());
        // a free level of a skin is claimed
        gc.ObjectsM.ObjectsSkins["3"].arSkills[0].price = 0;
        // The screen is reopened so the card reads the changed price.
        Do("press MenuManager.goToMainMenuFromSkins", "run 60", "press MenuManager.goToSkinsFromMainMenu", "run 60", "click " + Skins + "Skin_3", "run 30", "click " + Skins + "Skin_3/PanelMain/BtnBuy", "run 10");
        Assert.Equal(1, gc.ObjectsM.ObjectsSkins["3"].countSkill);
        Assert.Equal(3850, gc.PM.CurMoney);
    }

    [Fact]
    public void TheSkinsBoosterRunsForTheTimeOfItsBoughtLevelWithoutUsingBoosters()
    {
        // Skin 3 at level 2, active, gives a booster of its own in the game.
        MainMenu(pm => { pm.buySkin("3", 2); pm.setActiveSkin("3"); });
        Do("press MenuManager.goToSelectLevelFromMainMenu", "run 100", "press MenuManager.SelectLevelGame", "run 100", "tap", "run 40", "tap", "run 20", "press GameBoosters.boosterClick", "run 30");
        // Using the skin's booster raises no use_booster event and leaves the count of booster "2"
        // at zero.
        string used = Do("click Canvas/Game/GameBoosters/PanelBoosters/MetaBtnBooster(Clone)", "run 30", "press GameBoosters.boosterClick");
        Assert.True(gc.HeroBoosterMagnet.activeSelf);
        Assert.DoesNotContain("use_booster", used);
        Assert.Equal(0, gc.PM.getCountItemBooster("2"));
        // The magnet is still on after 300 steps and off after 400, so the bought level's time
        // lies between them, and the run survives it.
        Do("run 300");
        Assert.True(gc.HeroBoosterMagnet.activeSelf);
        Do("run 100");
        Assert.False(gc.HeroBoosterMagnet.activeSelf);
        Assert.False(gc.isGameOver);
    }

    [Fact]
    public void WorldsAreListedBoughtRefusedAndActivatedWithTheirMusicColoursAndHero()
    {
        MainMenu(pm => pm.addMoney(1000));
        Do("press MenuManager.goToSkinsFromMainMenu", "run 60", "press MenuManager.tabLocations", "run 60");
        // Location 4 costs 2000, more than the 1150 held, so the shop opens instead.
        Assert.Equal("2000", Find<Text>(Worlds + "Location_4/PanelMain/BtnBuy/TextValue").text);
        Assert.DoesNotContain(Worlds + "Location_0/PanelMain/BtnBuy", Host.Screen());
        Do("click " + Worlds + "Location_4/PanelMain/BtnBuy", "run 60");
        Assert.Equal(StateMenu.Shop, mm.stateMenuManager);
        Assert.Equal(1150, gc.PM.CurMoney);
        // Location 1 costs 500, so 1150 drops to 650; buying activates it and removes its buy
        // button.
        string buy = Do("press MenuManager.closeShop", "run 60", "click " + Worlds + "Location_1/PanelMain/BtnBuy", "run 10");
        Assert.Contains("buy_location location=1", buy);
        Assert.Equal(650, gc.PM.CurMoney);
        Assert.Equal("1", gc.PM.getActiveLocation());
        Assert.DoesNotContain(Worlds + "Location_1/PanelMain/BtnBuy", Host.Screen());
        // Changing the world returns to the main menu.
        Do("click " + Worlds + "Location_0", "run 30", "press MenuManager.btnSkinLocationChange", "run 60");
        Assert.Equal("0", gc.PM.getActiveLocation());
        Assert.Equal(StateMenu.Main, mm.stateMenuManager);
        Do("press MenuManager.goToSkinsFromMainMenu", "run 60", "click " + Worlds + "Location_1", "run 30", "press MenuManager.btnSkinLocationChange", "run 60");
        // With world 1 active the level select plays music_1 and lists level paths with the
        // world's number.
        string music = Do("press MenuManager.goToSelectLevelFromMainMenu", "run 100");
        Assert.Contains("play music_1", music);
        Assert.Contains("Level_1_0", Host.Screen());
        Do("press MenuManager.SelectLevelGame", "run 100");
        // The world swaps the hero body for its own, with sprites named after the world.
        Assert.True(Host.Find("Hero/HeroBody_1").activeSelf);
        Assert.False(Host.Find("Hero/HeroBody").activeSelf);
        Assert.StartsWith("hero_1_", Host.Find("Hero/HeroBody_1/Body/Head").GetComponent<SpriteRenderer>().sprite.name);
        // Block colours come from the current line, which differ from those of LineGame_0.
        Assert.Equal(gc.curLineGame.ColorsLineGame[0].Colors[0].Block, gc.colors[0]);
        Assert.NotEqual(Resources.Load<GameObject>("Lines/LineGame_0").GetComponent<LineGame>().ColorsLineGame[0].Colors[0].Block, gc.colors[0]);
    }
}
