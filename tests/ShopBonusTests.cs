/*
 * Covers the shop's store and ad buttons, the interstitial after deaths, and the daily and
 * three-hourly bonuses. The tests set dates in PlayerPrefs, restart, and read money, panels, the
 * toast and the output lines. Yesterday gives the day before in the yyyyMMdd form the daily date
 * key holds, and Toast reads the toast panel's text. MarkPaid lets one product succeed and is
 * undone in a finally, so later tests see it declined again even if an assertion throws.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopBonusTests : Play
{
    static string Yesterday => DateTime.Now.AddDays(-1).ToString("yyyyMMdd");

    static string Toast => Find<Text>("Canvas/ToastPanel/ToastText").text;

    [Fact]
    public void ShopRefusesUnpaidPacksRestoresNothingAndAVideoPaysItsCoins()
    {
        MainMenu();
        Online();
        int money = gc.PM.CurMoney;
        Do("press MenuManager.goToShop", "run 60");
        Assert.Equal("+1,000", Find<Text>("MenuScenes/SceneShop/BtnItem1/Text").text);
        Assert.Equal("+100", Find<Text>("MenuScenes/SceneShop/BtnItemADS/Price").text);
        // An unpaid pack is declined and the money is unchanged.
        Assert.Contains("store: purchase " + Application.identifier + ".coins_1000 failed: PaymentDeclined", Do("press MenuManager.ShopBuyItem 0", "run 5"));
        Assert.Equal(money, gc.PM.CurMoney);
        // Restoring with nothing bought restores 0 and shows the restore text.
        Assert.Contains("store: restore: 0 restored", Do("press MenuManager.restorePurchases", "run 5"));
        Assert.StartsWith(Lang("restore_purchases"), Toast);
        Assert.Equal(money, gc.PM.CurMoney);
        Assert.Contains("ads: rewarded", Do("press MenuManager.GetAds", "run 5"));
        Assert.Equal(money + 100, gc.PM.CurMoney);
        // "##,#" groups thousands: 1100 shows as "1,100".
        Assert.Equal((money + 100).ToString("##,#"), Find<Text>("Canvas/Top/Money").text);
    }

    [Fact]
    public void APaidPackPaysItsCoins()
    {
        MainMenu();
        Online();
        int money = gc.PM.CurMoney;
        string id = Application.identifier + ".coins_3000";
        StandardPurchasingModule.MarkPaid(id);
        try
        {
            Assert.Contains("store: purchased " + id, Do("press MenuManager.goToShop", "run 60", "press MenuManager.ShopBuyItem 1", "run 5"));
        }
        finally
        {
            StandardPurchasingModule.MarkPaid(id, false);
        }
        Assert.Equal(money + 3000, gc.PM.CurMoney);
    }

    [Fact]
    public void TheInterstitialShowsOnTheFifthDeathOfASession()
    {
        MainMenu();
        Online();
        Do("press MenuManager.goToSelectLevelFromMainMenu", "run 60");
        // Five deaths on the training level. Only the fifth one's output carries the interstitial.
        for (int death = 1; death <= 5; death++)
        {
            // the lava message of the training level, then the run into the first lava
            string o = Do("press MenuManager.SelectLevelGame", "run 100", "tap", "run 40", "tap");
            for (int i = 0; i < 40 && !gc.isGameOver; i++)
                o += Do("run 10");
            Assert.True(gc.isGameOver);
            Assert.Equal(death == 5, o.Contains("ads: interstitial"));
            Do("press MenuManager.retryGame", "run 60");
        }
    }

    [Fact]
    public void ANewDayOpensTheBonusPanelAndThreeHoursLaterPayCoinsInTheGiftPanel()
    {
        Do("run 5");
        int money = gc.PM.CurMoney;
        gc.PM.isFirstestStartGame = false;
        // A daily date of yesterday and a 3-hour stamp exactly 3 hours old make both bonuses due
        // at the restart.
        PlayerPrefs.SetString("EverydayDate", Yesterday);
        PlayerPrefs.SetString("Every3Hour", DateTime.Now.AddHours(-3).Ticks.ToString());
        Restart();
        string o = Do("run 30") + Host.Screen();
        Assert.Contains("panel Canvas/EveryDayBonus", o);
        Assert.True(Host.Find("Canvas/EveryDayBonus/BtnDay2/CheckOn").activeSelf);
        Assert.False(Host.Find("Canvas/EveryDayBonus/BtnDay3/CheckOn").activeSelf);
        Assert.Equal("+100", Find<Text>("Canvas/EveryDayBonus/BtnDay2/Win").text);
        Assert.Equal("100", Find<Text>("Canvas/GiftPanel/Text").text);
        Assert.StartsWith(Lang("everyhour_win_bonus"), Toast);
        // Both bonuses of 100 are paid during the start.
        Assert.Equal(money + 100 + 100, gc.PM.CurMoney);
        // The tap closes the gift panel.
        Do("tap", "run 30");
        Assert.False(Host.Find("Canvas/GiftPanel").activeSelf);
        Do("run 80");
        Assert.StartsWith(Lang("everyday_win_bonus"), Toast);
        o = Do("press MenuManager.CloseEveryDayBonus", "run 60") + Host.Screen();
        Assert.Contains("panel MenuScenes/SceneMainMenu", o);
        Assert.DoesNotContain("panel Canvas/EveryDayBonus", o);
        Assert.DoesNotContain("panel MenuScenes/SceneSelectLevel", o);
    }

    [Fact]
    public void BonusesWaitForTheDayAndTheHoursAMissedDayStartsOverAndTheSeventhGivesASkin()
    {
        // the very first start pays day 1 and the 3-hour coins without a panel
        Assert.DoesNotContain("panel Canvas/EveryDayBonus", Do("run 5") + Host.Screen());
        int money = gc.PM.CurMoney;
        // The first start's money is the start amount plus the day-1 and 3-hour bonuses.
        Assert.Equal(gc.startMoney + gc.PM.scoreByDay[0] + gc.PM.moneyEvery3Hour, money);
        gc.PM.isFirstestStartGame = false;
        // A stamp only 2.9 hours old pays nothing at the restart.
        PlayerPrefs.SetString("Every3Hour", DateTime.Now.AddHours(-2.9).Ticks.ToString());
        Restart();
        Assert.DoesNotContain("panel Canvas/EveryDayBonus", Do("run 30") + Host.Screen());
        Assert.Equal(money, gc.PM.CurMoney);

        // A date two days back is a missed day, so the count of 3 starts over at 1 and pays 50.
        PlayerPrefs.SetString("EverydayDate", DateTime.Now.AddDays(-2).ToString("yyyyMMdd"));
        PlayerPrefs.SetInt("EverydayCount", 3);
        gc.PM.checkEverydayBonus();
        Assert.Equal(1, PlayerPrefs.GetInt("EverydayCount"));
        Assert.Equal(money + 50, gc.PM.CurMoney);

        PlayerPrefs.SetString("EverydayDate", Yesterday);
        // A count of 6 from yesterday makes this the seventh day, which gives a skin and no coins.
        PlayerPrefs.SetInt("EverydayCount", 6);
        int skins = gc.PM.getBuySkins().Length;
        gc.PM.checkEverydayBonus();
        Assert.Contains("gift type=skin", Do("run 1"));
        Assert.Equal(skins + 1, gc.PM.getBuySkins().Length);
        Assert.Equal(money + 50, gc.PM.CurMoney);

        // The day after the seventh starts the count over at 1.
        PlayerPrefs.SetString("EverydayDate", Yesterday);
        gc.PM.checkEverydayBonus();
        Assert.Equal(1, PlayerPrefs.GetInt("EverydayCount"));
    }
}
