/*
 * Drives the game through scripted commands from the Play base to check buying boosters, applying
 * them in a run, their timers, and the training and world-change messages. Menu sets the highest
 * level and the money, then opens the booster picker. Run goes from the picker into a run.
 * NextMessage steps frames until a message has faded in and reads its panel's text. The first four
 * tests begin with Menu, and three of them call Run next; the last two start from plain frame
 * steps.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BoosterTrainingTests : Play
{
    /// <summary>
    /// The booster id is appended to this prefix, so Picker + "2/PanelMain/BtnBuy" is the buy
    /// button of booster 2.
    /// </summary>
    const string Picker = "Canvas/BoosterSelect/ScrollViewBooster/Viewport/Content/Booster_";
    const string Item = "Canvas/Game/GameBoosters/PanelBoosters/MetaBtnBooster(Clone)";

    // from the main menu to the picker; levelMax unlocks the boosters asking for a level
    void Menu(int money, int levelMax = 0)
    {
        MainMenu(pm => pm.setLevelMax(0, levelMax));
        // Adding the difference leaves the balance at exactly money: with 30 held and money 200,
        // 170 is added.
        gc.PM.addMoney(money - gc.PM.CurMoney);
        Do("press MenuManager.goToSelectLevelFromMainMenu", "run 60", "press MenuManager.showSelectBooster", "run 30");
    }

    // from the picker into the training run, the lava message closed and the run started
    void Run()
    {
        Do("press MenuManager.CloseSelectBooster", "run 60", "press MenuManager.SelectLevelGame", "run 60", "tap", "run 40", "tap", "run 20");
    }

    // runs until a message has faded in (or the bound), returns its text; "" when none came
    string NextMessage(int bound = 600)
    {
        // The loop ends once a message is both showing and fully faded in, otherwise after bound
        // single frames.
        for (int i = 0; i < bound && !(gc.MsgM.isShowingMessage && gc.MsgM.isFadeComplete); i++)
            Do("run 1");
        // Only these panel names are checked, in this order, so a message in any other panel reads
        // as an empty string.
        foreach (string m in new[] { "Lava", "ColorBalls", "Walls", "Teleport", "Booster", "Bonus", "World", "Help" })
            if (gc.MsgM.isShowingMessage && Host.Find("Canvas/MessageBox/Message" + m).activeSelf)
                return Find<Text>("Canvas/MessageBox/Message" + m + "/TextMsg").text;
        return "";
    }

    [Fact]
    public void BoosterBoughtInThePickerIsAppliedInARun()
    {
        Menu(200);
        string o = Do("click " + Picker + "2/PanelMain/BtnBuy", "run 5");
        Assert.Contains("sound: play FXBuy", o);
        // 200 at the start and 50 after one purchase means booster 2 costs 150.
        Assert.Equal(50, gc.PM.CurMoney);
        Assert.Equal("x 1", Find<Text>(Picker + "2/PanelMain/TextValue").text);
        Assert.Equal("x 1", Find<Text>("MenuScenes/SceneSelectLevel/BtnBooster/ItemBooster2/Text").text);
        Run();
        Do("press GameBoosters.boosterClick", "run 20");
        Assert.True(gc.isShowBoosterPanel);
        Do("click " + Item, "run 20");
        // Applying the only bought booster closes the panel, disables its button and leaves a
        // count of 0.
        Assert.True(gc.HeroBoosterMagnet.activeSelf);
        Assert.False(gc.isShowBoosterPanel);
        Assert.False(Find<Button>(Item).interactable);
        Assert.Equal(0, gc.PM.getCountItemBooster("2"));
        Assert.Contains(Lang("apply_booster") + "<b>" + Lang("booster_name_2"), Host.Screen());
    }

    [Fact]
    public void BuyingIsRefusedWhenLockedOrTooDear()
    {
        Menu(150);
        // With levelMax 0 booster 4 is still locked; the toast must hold 10, the level that lets
        // the shield test below buy it.
        Do("click " + Picker + "4/PanelMain/BtnBuy", "run 5");
        Assert.Contains("10", Find<Text>("Canvas/ToastPanel/ToastText").text);
        // Booster 3 costs more than the 150 held, so the click opens the shop scene instead and
        // the balance stays put.
        Do("click " + Picker + "3/PanelMain/BtnBuy", "run 60");
        Assert.True(Host.Find("MenuScenes/SceneShop").activeSelf);
        Assert.Equal(150, gc.PM.CurMoney);
        Assert.Equal(0, gc.PM.getCountItemBooster("4"));
        Assert.Equal(0, gc.PM.getCountItemBooster("3"));
    }

    [Fact]
    public void TheLastLavaShieldEndsAfterItsTimeAndReloads()
    {
        Menu(1000, 10);
        Do("click " + Picker + "4/PanelMain/BtnBuy");
        Run();
        Do("press GameBoosters.boosterClick", "run 20", "click " + Item, "run 150");
        Assert.True(gc.isLavaIgnore);
        Assert.False(gc.isGameOver);
        Assert.Equal(1, gc.curLevel);
        // Another 255 frames end the shield with the timer drained close to 0; a further 255
        // refill it to 1 and enable the button again.
        Do("run 255");
        Assert.False(gc.isLavaIgnore);
        Assert.InRange(Find<ItemGameBooster>(Item).imgTimerBooster.fillAmount, 0f, 0.05f);
        Do("run 255");
        Assert.True(Find<Button>(Item).interactable);
        Assert.Equal(1, Find<ItemGameBooster>(Item).imgTimerBooster.fillAmount);
    }

    [Fact]
    public void EasyLevelsTimerCountsPassedLevels()
    {
        Menu(1000);
        Do("click " + Picker + "3/PanelMain/BtnBuy");
        Run();
        Do("press GameBoosters.boosterClick", "run 20", "click " + Item);
        ItemGameBooster ib = Find<ItemGameBooster>(Item);
        while (gc.Hero.transform.position.x < -1)
            Do("run 1");
        Do("tap");
        List<float> fills = new List<float>();
        for (int level = 1; level <= 3; level++)
        {
            Assert.Equal(Lang(level == 1 ? "msg_training_color" : level == 2 ? "msg_training_block" : "msg_training_teleport"), NextMessage());
            Assert.Equal(level, gc.curLevel);
            fills.Add(ib.imgTimerBooster.fillAmount);
            // The fill must not move over 50 frames while the message is up, so the timer counts
            // passed levels rather than time.
            Do("run 50");
            Assert.Equal(fills[level - 1], ib.imgTimerBooster.fillAmount);
            Do("tap");
        }
        // A third of the timer is left at level 1 and none at levels 2 and 3; at 0 the button
        // stays disabled.
        Assert.Equal(new[] { 1 - 2 / 3f, 0, 0 }, fills);
        Assert.False(Find<Button>(Item).interactable);
        // easy levels with a single wall set to draw from
        gc.diffKoefWalls = new int[gc.diffKoefWalls.Length];
        gc.diffKoefWalls[0] = 2;
        Assert.Same(gc.ObjectsM.ObjectsBlocks.Values.First(), gc.getDiffRandomWallBlock(1));
    }

    [Fact]
    public void TrainingMessagesOnTheFirstRunCloseByATap()
    {
        Do("run 100");
        Assert.Equal(Lang("msg_training_lava"), NextMessage());
        Do("tap", "run 30");
        Assert.False(gc.MsgM.isShowingMessage);
        Do("tap", "run 45", "tap");
        foreach (string key in new[] { "msg_training_color", "msg_training_block", "msg_training_teleport" })
        {
            Assert.Equal(Lang(key), NextMessage());
            // the teleport message comes with a pair of teleports for each colour slot of the level
            Assert.Equal(key == "msg_training_teleport" ? 4 : 0, Host.All<TeleportController>().Count());
            Do("tap", "run 30");
            Assert.False(gc.MsgM.isShowingMessage);
        }
        // the booster message waits for the booster button, then for a booster
        Assert.Equal(Lang("msg_training_booster"), NextMessage());
        Assert.Equal(1, gc.PM.getCountItemBooster("1"));
        // A tap does not close this message; it stays up and points at the booster panel button.
        Do("tap", "run 30");
        Assert.True(gc.MsgM.isShowingMessage);
        Assert.True(gc.MsgM.goTapPanelBooster.activeSelf);
        Do("press GameBoosters.boosterClick", "run 30");
        Assert.False(gc.MsgM.isShowingMessage);
        Assert.True(gc.MsgM.goTapPanelItemBooster.activeSelf);
        Do("click " + Item, "run 20");
        // Using the booster resets the training step to 0 and uses up the booster the count
        // showed.
        Assert.Equal(0, gc.MsgM.stepTrainingBooster);
        Assert.False(gc.MsgM.goTapPanelItemBooster.activeSelf);
        Assert.Equal(0, gc.PM.getCountItemBooster("1"));
        Assert.Equal(Lang("msg_training_bonus"), NextMessage());
        Do("tap", "run 30");
        Assert.False(gc.MsgM.isShowingMessage);
        Assert.Equal(5, gc.curLevel);
    }

    [Fact]
    public void ChangeWorldMessageBringsTheHelpOnlyTheFirstTime()
    {
        Do("run 100", "tap", "run 40", "tap", "run 20");
        LineGamePortal portal = gc.curLineGame.portals[0];
        gc.changeWorldInGame(portal, false);
        Assert.Equal(Lang("msg_change_world"), NextMessage());
        // The world name shown is location "2"'s langName in capitals, so the first portal is
        // expected to lead there.
        Assert.Equal(gc.ObjectsM.ObjectsLocations["2"].langName.ToUpper(), Find<Text>("Canvas/MessageBox/MessageWorld/TextMsgWorld").text);
        Do("tap");
        Assert.Equal(Lang("msg_help_line"), NextMessage());
        Do("tap", "run 30");
        Assert.False(gc.MsgM.isShowingMessage);
        gc.changeWorldInGame(portal, false);
        Assert.Equal(Lang("msg_change_world"), NextMessage());
        Do("tap", "run 60");
        Assert.False(gc.MsgM.isShowingMessage);
        // No further message within 100 frames shows that the help is not repeated on the second
        // change.
        Assert.Equal("", NextMessage(100));
    }
}
