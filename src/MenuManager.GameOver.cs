/*
 * Drives the end-of-round and reward screens: starting a daily-challenge round, filling the
 * game-over panel for normal and daily-challenge rounds, buying a level save, retrying, and the
 * gift roulette. Panels are shown by setting CanvasGroup alpha and interactable and adding them to
 * MenuPanelFadeIn, and hidden by moving them to MenuPanelFadeOut. DailyChallengeGameInner records
 * the mission id on gc, and GameOverDailyChallenge later reads that id to score the round, send
 * progress through gc.WebM and grant the reward. The gift paths end in getGiftSkin, getGiftBooster
 * or getGiftMoney, which hand the item over through gc and report the same event to Firebase,
 * AppMetrica and DevToDev. The everyday-bonus panel saves stateMenuManager when it opens and
 * restores it when it closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using Firebase;
using Firebase.Analytics;

public partial class MenuManager : MonoBehaviour
{
    public void DailyChallengeGameInner()
    {
        // The mission id must parse as an integer for the analytics below, because Int32.Parse
        // throws FormatException on any other string.
        string temp_idmission = temp_start_mission_daily_challenge;
        NorvoraObjectDailyMission mission = gc.ObjectsM.ObjectDailyChallenge.list_mission[temp_idmission];
        stateMenuManager = StateMenu.Game;

        setTopOnGame();

        sceneStartGame.SetActive(true);

        // isWithFly and the two start/target pairs describe a move from the current gc and hero
        // positions to the game start positions, and timerFly is set to 0 below so the move starts
        // from its beginning.
        isWithFly = true;

        flyLastPosition = gc.transform.position;
        flyPosition = gc.posStartGame;

        gc.Hero.GetComponent<HeroController>().setSide(true);
        flyLastPositionHero = gc.Hero.transform.position;
        flyPositionHero = gc.posStartHeroGame;

        // The Animator sits on the hero's first child, not on the hero object itself.
        gc.Hero.transform.GetChild(0).GetComponent<Animator>().SetTrigger("trFly");

        timerFly = 0;

        // The challenge list is switched off by moving it from the fade-in list to the fade-out
        // list. Making it non-interactable right away blocks a second tap while it fades.
        MenuPanelFadeIn.Remove(sceneDailyChallenge);
        MenuPanelFadeOut.Add(sceneDailyChallenge);
        sceneDailyChallenge.GetComponent<CanvasGroup>().interactable = false;

        // The game panel starts at alpha 0 so that its fade-in begins from invisible.
        goGame.GetComponent<CanvasGroup>().alpha = 0;
        goGame.GetComponent<CanvasGroup>().interactable = true;
        goGame.gameObject.SetActive(true);
        MenuPanelFadeIn.Add(goGame);

        // Level and mode are set on gc before PreStartGame at the end, so the round opens at the
        // mission's start level in DailyChallenge mode.
        gc.setCurrentLevel(mission.start_level);
        gc.setModeGame(TypeGame.DailyChallenge);

        // GameOverDailyChallenge looks the mission up again through this id.
        gc.lastIdMissionDailyChallenge = temp_idmission;
        gc.lastMissionDailyChallengeStartLevel = mission.start_level;

        // A null player means there is no saved progress for this mission, so the first-start
        // event is sent to all three analytics services with the id as the round number.
        if (mission.player == null)
        {
            var parameter_round = new Parameter(NorvoraAnalyticEvents.ParamRound, Int32.Parse(temp_idmission));
            FirebaseAnalytics.LogEvent(NorvoraAnalyticEvents.EventFirstStartChallenge, parameter_round);

            Dictionary<string, object> _defParameters = new Dictionary<string, object>();
            _defParameters.Add(NorvoraAnalyticEvents.ParamRound, Int32.Parse(temp_idmission));
            AppMetrica.Instance.ReportEvent(NorvoraAnalyticEvents.EventFirstStartChallenge, _defParameters);

            DevToDev.CustomEventParams _params = new DevToDev.CustomEventParams();
            _params.AddParam(NorvoraAnalyticEvents.ParamRound, Int32.Parse(temp_idmission));
            DevToDev.Analytics.CustomEvent(NorvoraAnalyticEvents.EventFirstStartChallenge, _params);
        }

        gc.PreStartGame(true);
    }

    //Fyber
    public void GetAds()
    {
        playFXButton();

        // If checkShopBtn returns false, the no-internet toast is shown, and ShowRewardedVideo is
        // still called afterwards.
        if (!checkShopBtn())
        {
            showToastNoInternet();
        }
        gc.FyberM.ShowRewardedVideo();
    }

    public void GetAdsInterstitial()
    {
        gc.FyberM.ShowInterstitial();
    }

    public void GetAdsBanner()
    {
        gc.FyberM.ShowBanner();
    }

    public void GetFriendsCoins()
    {
        // The loop makes at most four passes, and each pass calls closeGeneral only while the
        // state is not Main. The Facebook screen is then opened from whatever state remains.
        for (int i = 0; i < 4; i++)
        {
            if (stateMenuManager != StateMenu.Main)
            {
                closeGeneral();
            }
        }
        goToFacebookFromMainMenu();
    }


    public void GameOverDailyChallenge()
    {
        // Localized strings for the active language, indexed by the enum value of currentLanguage.
        Dictionary<string, string> curLangs = gc.LM.langs[(int)gc.LM.currentLanguage];
        NorvoraObjectDailyMission mission = gc.ObjectsM.ObjectDailyChallenge.list_mission[gc.lastIdMissionDailyChallenge];

        goGameContinue.GetComponent<CanvasGroup>().alpha = 0;
        goGameContinue.GetComponent<CanvasGroup>().interactable = true;

        btnGameOverRoulette.GetComponent<Button>().interactable = true;

        // The challenge button replaces the save-level button here, and ContinueGameOver reverses
        // this swap.
        btnGameOverDailyChallenge.SetActive(true);
        btnGameOverSaveLevel.SetActive(false);

        // The reward caption key is built from the enum's integer value. A type_win of 2, for
        // example, reads "dc_type_win_2".
        txtGameOverDailyChallengeTextWin.text = curLangs["dc_type_win_" + (int)mission.type_win].ToUpper();
        if (mission.type_win == TypeWinDailyMission.Money)
        {
            imgGameOverDailyChallengeImageWin.sprite = spriteMoney;
            txtGameOverDailyChallengeTextWinValue.text = "+" + mission.win_value;
        }
        else if (mission.type_win == TypeWinDailyMission.Booster)
        {
            NorvoraObjectBooster lob = gc.ObjectsM.ObjectsItemBooster[mission.win_value + ""];
            imgGameOverDailyChallengeImageWin.sprite = lob.spritesImage[0];
            txtGameOverDailyChallengeTextWinValue.text = lob.langName;
        }
        else if (mission.type_win == TypeWinDailyMission.Skin)
        {
            NorvoraObjectSkin los = gc.ObjectsM.ObjectsSkins[mission.win_value + ""];
            imgGameOverDailyChallengeImageWin.sprite = los.sprite_shop;
            txtGameOverDailyChallengeTextWinValue.text = los.langName;
        }
        else if (mission.type_win == TypeWinDailyMission.LineGame)
        {

        }

        sliderGameOverDailyChallengeSlider.maxValue = mission.target_value;

        int cur_score = 0;

        // Progress is taken from the ScoreM counter that matches the mission type. Score and
        // TopScore both read current_score, and any other type leaves cur_score at 0.
        if (mission.type_mission == TypeDailyMission.Score)
        {
            cur_score = ScoreM.current_score;
        }
        else if (mission.type_mission == TypeDailyMission.SumScoreDaily)
        {
            cur_score = ScoreM.sum_score_daily;
        }
        else if (mission.type_mission == TypeDailyMission.Level)
        {
            cur_score = ScoreM.curCountLevel;
        }
        else if (mission.type_mission == TypeDailyMission.OneColor)
        {
            cur_score = ScoreM.curCountMaxOneColor;
        }
        else if (mission.type_mission == TypeDailyMission.TopScore)
        {
            cur_score = ScoreM.current_score;
        }

        bool need_win = false;

        // need_win is decided from the stored progress before this round's score is sent: the
        // reward is for the round that completes the mission, once, so it is granted only while the
        // saved value (none yet for a first-time player) is below the target.
        if (mission.player == null || mission.player.cur_value < mission.target_value)
        {
            need_win = true;
        }

        // The server is updated only when this round beats the saved value or when no record
        // exists. For example, with 800 saved and 650 scored, no call is made.
        if (mission.player == null || cur_score > mission.player.cur_value)
        {
            gc.WebM.updateDailyChallenge(this, gc.ObjectsM.ObjectDailyChallenge.id, mission.id, cur_score);
        }

        // The result is judged on this round's cur_score, while the reward below also depends on
        // need_win.
        if (cur_score >= mission.target_value)
        {
            txtGameOverDailyChallengeSliderProgress.text = "" + cur_score;
            txtGameOverDailyChallengeText.text = curLangs["dc_complete"].ToUpper();
            txtGameOverDailyChallengeText.color = new Color(133f / 255f, 206f / 255f, 74f / 255f, 1f);
            // The slider is capped at the target while the text shows the real score. With a
            // target of 1000 and a score of 1300, the slider is full and the text reads 1300.
            sliderGameOverDailyChallengeSlider.value = mission.target_value;

            if (need_win)
            {
                // The fallback sum grows with daily_order. A daily_order of 2 gives 600.
                int money_win = 300 * mission.daily_order;

                if (mission.type_win == TypeWinDailyMission.Money)
                {
                    // Money rewards pay exactly win_value, the amount shown on the card, and show
                    // both the animation and the toast.
                    getGiftMoney(true, mission.win_value, -1, true);
                }
                else if (mission.type_win == TypeWinDailyMission.Booster)
                {
                    // win_value doubles as the booster id in string form, and money_win is paid
                    // when no booster is returned.
                    NorvoraObjectBooster lob = gc.ObjectsM.ObjectsItemBooster[mission.win_value + ""];

                    if (lob != null)
                    {
                        getGiftBooster(lob);
                    }
                    else
                    {
                        getGiftMoney(true, money_win, -1, true);
                    }
                }
                else if (mission.type_win == TypeWinDailyMission.Skin)
                {
                    // The skin shown on the round's card; money_win is paid as a fixed sum if it
                    // cannot be given.
                    NorvoraObjectSkin los = gc.ObjectsM.ObjectsSkins[mission.win_value + ""];

                    if (los != null)
                    {
                        getGiftSkin(los);
                    }
                    else
                    {
                        getGiftMoney(true, money_win, -1, true);
                    }
                }
                else if (mission.type_win == TypeWinDailyMission.LineGame)
                {

                }
            }
        }
        else
        {
            // An unfinished mission shows score over target, for example "650  /  1000", with the
            // slider at the raw score.
            txtGameOverDailyChallengeSliderProgress.text = cur_score + "  /  " + mission.target_value;
            txtGameOverDailyChallengeText.text = curLangs["dc_complete_not"].ToUpper();
            txtGameOverDailyChallengeText.color = new Color(240f / 255f, 0.234f, 0.234f, 1f);
            sliderGameOverDailyChallengeSlider.value = cur_score;
        }

        txtGameOverHighScore.text = "" + ScoreM.highscore;
        txtGameOverCoins.text = ScoreM.curCountCoins + "";
        // The total score text is reset to 0 here, and trCalculate is triggered with
        // timerGameOverAnimation set back to 0.
        txtGameOverScore.text = "0";
        txtGameOverItemScore1.text = ScoreM.curScoreByLevel + "";
        txtGameOverItemScore2.text = ScoreM.curScoreByWall + "";
        txtGameOverItemScore3.text = ScoreM.curScoreByColorBall + "";
        txtGameOverItemScore4.text = ScoreM.curScoreByCoins + "";
        txtGameOverItemScore5.text = ScoreM.curScoreByOneColor + "";
        txtGameOverItemScore6.text = ScoreM.curScoreByTenLevel + "";

        goGameContinue.SetActive(true);
        MenuPanelFadeIn.Add(goGameContinue);

        isGameOverSkipAnim = false;
        isGameOverRouletteSkipAnim = false;

        goGameContinue.GetComponent<Animator>().SetTrigger("trCalculate");
        timerGameOverAnimation = 0;

        // The gift count is copied from gc into this manager's cur_tmp_count_gift, which the
        // roulette button reflects.
        cur_tmp_count_gift = gc.cur_tmp_count_gift;
        int gift_sum_score = gc.startSumScore;

        // The next roulette threshold is computed from the sum score recorded at the start of the
        // round.
        int gift_need_sum_score = ScoreM.getNextSumScoreLevel(gift_sum_score);

        txtRouletteSumscore.text = gift_sum_score + "  /  " + gift_need_sum_score;

        Vector2 oldMax = goRouletteProgressFront.transform.GetComponent<RectTransform>().anchorMax;
        // The progress bar's right anchor is the filled fraction of the current step. If
        // koef_gift_by_score were 100, a sum of 250 with a threshold of 300 would give 1 - 50/100
        // = 0.5.
        float newMax = 1f - (float)(gift_need_sum_score - gift_sum_score) / (float)ScoreM.koef_gift_by_score;

        txtRouletteCount.text = "x " + cur_tmp_count_gift;
        goRouletteProgressFront.transform.GetComponent<RectTransform>().anchorMax = new Vector2(newMax, oldMax.y);
        // The roulette button is usable only while at least one gift is left, and the Animator
        // receives the same count.
        btnGameOverRoulette.GetComponent<Button>().interactable = cur_tmp_count_gift > 0;
        btnGameOverRoulette.GetComponent<Animator>().SetInteger("CountGift", cur_tmp_count_gift);


        //hidden some
        Transform tr_retry = txtGameOverRetryCurLevel.transform.parent;
        // In a daily challenge the retry area shows only ImageDC and hides the level text and the
        // normal image.
        tr_retry.Find("Text").gameObject.SetActive(false);
        tr_retry.Find("TextLevel").gameObject.SetActive(false);
        tr_retry.Find("Image").gameObject.SetActive(false);
        tr_retry.Find("ImageDC").gameObject.SetActive(true);
    }

    /// <summary>
    /// Fills the game-over panel for a normal round. can_save decides whether the save-level
    /// purchase can be pressed.
    /// </summary>
    public void ContinueGameOver(bool can_save)
    {
        goGameContinue.GetComponent<CanvasGroup>().alpha = 0;
        goGameContinue.GetComponent<CanvasGroup>().interactable = true;

        btnGameOverDailyChallenge.SetActive(false);
        btnGameOverSaveLevel.SetActive(true);

        btnGameOverRoulette.GetComponent<Button>().interactable = true;

        btnGameOverSaveLevel.GetComponent<Button>().interactable = can_save;

        // The save price rises in steps of 50 levels from level 100 on. Level 99 adds nothing,
        // level 100 adds one moneySaveLevelStep, and level 175 gives (3 - 1) = two steps.
        int extra_save_price = 0;
        if (gc.curLevel >= 100)
        {
            extra_save_price = ((gc.curLevel / 50) - 1) * gc.moneySaveLevelStep;
        }

        txtGameOverSaveLevelMoney.text = "" + (gc.moneySaveLevel + extra_save_price);
        txtGameOverSaveLevelCurLevel.text = "" + gc.curLevel;
        // Retry shows selectLevel, while the save button shows the current level.
        txtGameOverRetryCurLevel.text = "" + selectLevel;

        txtGameOverHighScore.text = "" + ScoreM.highscore;
        txtGameOverCoins.text = ScoreM.curCountCoins + "";
        txtGameOverScore.text = "0";
        txtGameOverItemScore1.text = ScoreM.curScoreByLevel + "";
        txtGameOverItemScore2.text = ScoreM.curScoreByWall + "";
        txtGameOverItemScore3.text = ScoreM.curScoreByColorBall + "";
        txtGameOverItemScore4.text = ScoreM.curScoreByCoins + "";
        txtGameOverItemScore5.text = ScoreM.curScoreByOneColor + "";
        txtGameOverItemScore6.text = ScoreM.curScoreByTenLevel + "";

        goGameContinue.SetActive(true);
        MenuPanelFadeIn.Add(goGameContinue);

        isGameOverSkipAnim = false;
        isGameOverRouletteSkipAnim = false;

        goGameContinue.GetComponent<Animator>().SetTrigger("trCalculate");
        timerGameOverAnimation = 0;

        // The roulette progress and gift count are set the same way as in GameOverDailyChallenge.
        cur_tmp_count_gift = gc.cur_tmp_count_gift;
        int gift_sum_score = gc.startSumScore;

        int gift_need_sum_score = ScoreM.getNextSumScoreLevel(gift_sum_score);

        txtRouletteSumscore.text = gift_sum_score + "  /  " + gift_need_sum_score;

        Vector2 oldMax = goRouletteProgressFront.transform.GetComponent<RectTransform>().anchorMax;
        float newMax = 1f - (float)(gift_need_sum_score - gift_sum_score) / (float)ScoreM.koef_gift_by_score;

        txtRouletteCount.text = "x " + cur_tmp_count_gift;
        goRouletteProgressFront.transform.GetComponent<RectTransform>().anchorMax = new Vector2(newMax, oldMax.y);
        btnGameOverRoulette.GetComponent<Button>().interactable = cur_tmp_count_gift > 0;
        btnGameOverRoulette.GetComponent<Animator>().SetInteger("CountGift", cur_tmp_count_gift);


        gc.showToastGameOverNextAutoSave();

        //hidden some
        Transform tr_retry = txtGameOverRetryCurLevel.transform.parent;
        // Normal rounds show the level text and image in the retry area and hide ImageDC, which is
        // the reverse of the daily-challenge layout.
        tr_retry.Find("Text").gameObject.SetActive(true);
        tr_retry.Find("TextLevel").gameObject.SetActive(true);
        tr_retry.Find("Image").gameObject.SetActive(true);
        tr_retry.Find("ImageDC").gameObject.SetActive(false);
    }

    public void setRedesignADSPanel(Color clr, Material mat)
    {
        // Both the tint and the material of the ad panel's Image are replaced.
        goADSPanel.GetComponent<Image>().color = clr;
        goADSPanel.GetComponent<Image>().material = mat;
    }

    //Buttons Click In Panels:

    public void buyCustomSaveLevel()
    {
        playFXButton();

        // This formula must stay identical to the one in ContinueGameOver, or the price charged
        // would differ from the price shown.
        int extra_save_price = 0;
        if (gc.curLevel >= 100)
        {
            extra_save_price = ((gc.curLevel / 50) - 1) * gc.moneySaveLevelStep;
        }

        // If there is not enough money, the shop opens instead of charging.
        if (gc.PM.CurMoney >= gc.moneySaveLevel + extra_save_price)
        {
            playFX(FXBuy);
            gc.buyCustomSaveLevel(gc.moneySaveLevel + extra_save_price);
            // After a purchase, retry points at the saved level, and the button is disabled so the
            // save cannot be bought twice.
            txtGameOverRetryCurLevel.text = txtGameOverSaveLevelCurLevel.text;
            btnGameOverSaveLevel.GetComponent<Button>().interactable = false;
        }
        else
        {
            playFXButton();
            goToShop();
        }
    }

    public void retryGame()
    {
        playFXButton();
        goGameContinue.GetComponent<Animator>().SetTrigger("trIdle");

        // A daily-challenge round ends with GameOverAbsolute(true) and returns to the challenge
        // list. Any other mode passes false and goes to level select.
        if (gc.modeGame == TypeGame.DailyChallenge)
        {
            gc.GameOverAbsolute(true);
            goToDailyChallengeFromMainMenu();
        }
        else
        {
            gc.GameOverAbsolute(false);
            goToSelectLevelFromMainMenu();
        }
    }

    public void rouletteGameOver()
    {
        playFXButton();
        // Each spin uses one of ScoreM.count_gift, stores the new count through PM and updates the
        // counter text, button state and Animator before the gift is drawn.
        ScoreM.count_gift--;
        gc.PM.setRouletteCountGift(ScoreM.count_gift);
        txtRouletteCount.text = "x " + ScoreM.count_gift;
        btnGameOverRoulette.GetComponent<Button>().interactable = ScoreM.count_gift > 0;
        btnGameOverRoulette.GetComponent<Animator>().SetInteger("CountGift", ScoreM.count_gift);

        stopAllToast();
        getGift();
    }

    public int getGift(bool with_show_money_anim = true)
    {
        int res = 0;

        // Random.Range with ints excludes the maximum, so random_count is 0 to 99. That gives 3%
        // skin (0–2), 7% booster (3–9) and 90% money (10–99).
        int random_count = UnityEngine.Random.Range(0, 100);

        if (random_count < 3)
        {
            getGiftRandomSkin(with_show_money_anim, 10, 50);
        }
        else if (random_count < 10)
        {
            getGiftRandomBooster(with_show_money_anim, 10, 50);
        }
        else
        {
            // Money gifts are drawn from 10 to 49, because the upper bound 50 is excluded.
            res += getGiftMoney(with_show_money_anim, 10, 50);
        }
        // Only the money branch adds to res, so a skin or booster gift returns 0.
        return res;
    }

    public void getGiftRandomSkin(bool with_show_money_anim, int money_min, int money_max = -1)
    {
        // If no skin is available, the gift falls back to money with the same range.
        NorvoraObjectSkin los = gc.ObjectsM.getRandomSkin();

        if (los != null)
        {
            getGiftSkin(los);
        }
        else
        {
            getGiftMoney(with_show_money_anim, money_min, money_max);
        }
    }

    public void getGiftSkin(NorvoraObjectSkin los)
    {
        if (los != null)
        {
            // The skin is granted through gc.skinBuy, then the toast and the gift panel show its
            // shop sprite.
            gc.skinBuy(los.id, 0);
            showToastRouletteWinSkin(los);
            imgGiftPanel.sprite = los.sprite_shop;
            // The amount text is hidden because item gifts have no number to show.
            txtGiftPanel.gameObject.SetActive(false);
            goGiftPanel.SetActive(true);
            giftCtrl.showGiftPanel();

            // The skin id is sent to all three analytics services under the gift event.
            var parameter_type_gift = new Parameter(NorvoraAnalyticEvents.ParamTypeGift, NorvoraAnalyticEvents.ParamTypeGiftSkin);
            var parameter_val_gift = new Parameter(NorvoraAnalyticEvents.ParamValue, los.id);
            FirebaseAnalytics.LogEvent(NorvoraAnalyticEvents.EventGift, parameter_type_gift, parameter_val_gift);

            Dictionary<string, object> _defParameters = new Dictionary<string, object>();
            _defParameters.Add(NorvoraAnalyticEvents.ParamTypeGift, NorvoraAnalyticEvents.ParamTypeGiftSkin);
            _defParameters.Add(NorvoraAnalyticEvents.ParamValue, los.id);
            AppMetrica.Instance.ReportEvent(NorvoraAnalyticEvents.EventGift, _defParameters);

            DevToDev.CustomEventParams _params = new DevToDev.CustomEventParams();
            _params.AddParam(NorvoraAnalyticEvents.ParamTypeGift, NorvoraAnalyticEvents.ParamTypeGiftSkin);
            _params.AddParam(NorvoraAnalyticEvents.ParamValue, los.id);
            DevToDev.Analytics.CustomEvent(NorvoraAnalyticEvents.EventGift, _params);
        }
    }

    public void getGiftRandomBooster(bool with_show_money_anim, int money_min, int money_max = -1)
    {
        // If no booster is available, the gift falls back to money with the same range.
        NorvoraObjectBooster lob = gc.ObjectsM.getRandomItemBooster();

        if (lob != null)
        {
            getGiftBooster(lob);
        }
        else
        {
            getGiftMoney(with_show_money_anim, money_min, money_max);
        }
    }

    public void getGiftBooster(NorvoraObjectBooster lob)
    {
        if (lob != null)
        {
            // The booster is granted through gc.buyBooster, and its first image is used on the
            // gift panel.
            gc.buyBooster(lob.id, true);
            showToastRouletteWinBooster(lob);
            imgGiftPanel.sprite = lob.spritesImage[0];
            txtGiftPanel.gameObject.SetActive(false);
            goGiftPanel.SetActive(true);
            giftCtrl.showGiftPanel();

            var parameter_type_gift = new Parameter(NorvoraAnalyticEvents.ParamTypeGift, NorvoraAnalyticEvents.ParamTypeGiftBooster);
            var parameter_val_gift = new Parameter(NorvoraAnalyticEvents.ParamValue, lob.id);
            FirebaseAnalytics.LogEvent(NorvoraAnalyticEvents.EventGift, parameter_type_gift, parameter_val_gift);

            Dictionary<string, object> _defParameters = new Dictionary<string, object>();
            _defParameters.Add(NorvoraAnalyticEvents.ParamTypeGift, NorvoraAnalyticEvents.ParamTypeGiftBooster);
            _defParameters.Add(NorvoraAnalyticEvents.ParamValue, lob.id);
            AppMetrica.Instance.ReportEvent(NorvoraAnalyticEvents.EventGift, _defParameters);

            DevToDev.CustomEventParams _params = new DevToDev.CustomEventParams();
            _params.AddParam(NorvoraAnalyticEvents.ParamTypeGift, NorvoraAnalyticEvents.ParamTypeGiftBooster);
            _params.AddParam(NorvoraAnalyticEvents.ParamValue, lob.id);
            DevToDev.Analytics.CustomEvent(NorvoraAnalyticEvents.EventGift, _params);
        }
    }

    public int getGiftMoney(bool with_show_money_anim, int money_min, int money_max = -1, bool with_show_toast = true)
    {
        int m = 0;

        // A negative money_max, which is the default, means a fixed amount. getGiftMoney(true,
        // 600) pays 600, while (true, 10, 50) pays a random 10 to 49.
        if (money_max < 0)
        {
            m = money_min;
        }
        else
        {
            m = UnityEngine.Random.Range(money_min, money_max);
        }

        // The money is credited before anything is shown, so it is granted even when the panel and
        // toast are skipped.
        gc.addMoney(m);

        // The panel and toast are skipped on the very first start of the game or when
        // with_show_money_anim is false. with_show_toast suppresses only the toast.
        if (with_show_money_anim && !gc.PM.isFirstestStartGame)
        {
            if (with_show_toast)
            {
                showToastRouletteWinMoney(m);
            }
            imgGiftPanel.sprite = spriteMoney;
            txtGiftPanel.text = m + "";
            txtGiftPanel.gameObject.SetActive(true);
            goGiftPanel.SetActive(true);
            giftCtrl.showGiftPanel();
        }

        // Coin gifts are always reported, whether or not they were shown.
        var parameter_type_gift = new Parameter(NorvoraAnalyticEvents.ParamTypeGift, NorvoraAnalyticEvents.ParamTypeGiftCoin);
        var parameter_val_gift = new Parameter(NorvoraAnalyticEvents.ParamValue, m);
        FirebaseAnalytics.LogEvent(NorvoraAnalyticEvents.EventGift, parameter_type_gift, parameter_val_gift);

        Dictionary<string, object> _defParameters = new Dictionary<string, object>();
        _defParameters.Add(NorvoraAnalyticEvents.ParamTypeGift, NorvoraAnalyticEvents.ParamTypeGiftCoin);
        _defParameters.Add(NorvoraAnalyticEvents.ParamValue, m);
        AppMetrica.Instance.ReportEvent(NorvoraAnalyticEvents.EventGift, _defParameters);

        DevToDev.CustomEventParams _params = new DevToDev.CustomEventParams();
        _params.AddParam(NorvoraAnalyticEvents.ParamTypeGift, NorvoraAnalyticEvents.ParamTypeGiftCoin);
        _params.AddParam(NorvoraAnalyticEvents.ParamValue, m);
        DevToDev.Analytics.CustomEvent(NorvoraAnalyticEvents.EventGift, _params);

        // Returns the amount actually credited, so a caller like getGift can add it up.
        return m;
    }

    public void hideGiftPanel()
    {
        goGiftPanel.SetActive(false);
    }

    public void restorePurchases()
    {
        gc.IAPM.restorePurchases();
    }

    public void rateUs()
    {
        // Needs an AppRating component on the same GameObject as this manager.
        transform.GetComponent<AppRating>().Open();
    }

    public void cheatMoney()
    {
        int mc = 10000;
        gc.addMoney(mc);
        showToastCheatMoney(mc);
    }

    public void deleteAllData()
    {
        gc.PM.clearAllData();

        // Application.Quit has no effect in the Unity editor, so there the app keeps running with
        // the cleared data.
        Application.Quit();
    }

    public void animationMoney()
    {
        animMoney.SetTrigger("trChange");
    }

    public void repaintMoney(int money)
    {
        // The custom format groups digits with the current culture's separator, for example 12345
        // becomes "12,345".
        string temp_money = money.ToString("##,#");
        txtMoney.text = temp_money;
        txtMoneyBooster.text = temp_money;
    }

    public void ShowEveryDayBonus(PrefsManager pm, int count)
    {
        // Nothing is shown on the very first start of the game.
        if (!gc.PM.isFirstestStartGame)
        {
            // The current state is saved so that CloseEveryDayBonus can restore it. The two calls
            // must come in pairs, or the backup would be overwritten.
            BackupStateMenu = stateMenuManager;
            stateMenuManager = StateMenu.Everyday;

            // Buttons are found by name from "BtnDay1" up to the length of scoreByDay, and day i
            // reads scoreByDay[i - 1].
            for (int i = 1; i <= pm.scoreByDay.Length; i++)
            {
                Transform gobtn = goEveryDayBonus.transform.Find("BtnDay" + i.ToString());
                gobtn.Find("Day").GetComponent<Text>().text = i.ToString() + " " + gc.LM.getByKey("day");

                // Days before 7 are coin days, and day 7 and later show the free-skin gift.
                if (i < 7)
                {
                    // count is the number of days already collected. With count 3, days 1–3 show a
                    // check and their won amount, and days 4–6 show the pending amount.
                    if (i <= count)
                    {
                        gobtn.Find("CheckOn").gameObject.SetActive(true);
                        gobtn.Find("Win").gameObject.SetActive(true);
                        gobtn.Find("Win").GetComponent<Text>().text = "+" + pm.scoreByDay[i - 1].ToString();
                        gobtn.Find("Score").gameObject.SetActive(false);
                        gobtn.Find("Coins").gameObject.SetActive(false);

                        gobtn.GetComponent<Image>().color = clrEverydayOn;
                    }
                    else
                    {
                        gobtn.Find("CheckOn").gameObject.SetActive(false);
                        gobtn.Find("Win").gameObject.SetActive(false);
                        gobtn.Find("Score").gameObject.SetActive(true);
                        gobtn.Find("Coins").gameObject.SetActive(true);
                        gobtn.Find("Score").GetComponent<Text>().text = "+" + pm.scoreByDay[i - 1].ToString();
                        gobtn.Find("Coins").GetComponent<Text>().text = gc.LM.getByKey("coins");

                        gobtn.GetComponent<Image>().color = clrEverydayOff;
                    }
                }
                else
                {
                    gobtn.Find("Win").GetComponent<Text>().text = gc.LM.getByKey("free_skin");
                    if (i <= count)
                    {
                        // A claimed gift is shown in colour by removing the grayscale material,
                        // and an unclaimed one is greyed out.
                        gobtn.Find("Gift").GetComponent<Image>().material = null;
                        gobtn.GetComponent<Image>().color = clrEverydayOn;
                    }
                    else
                    {
                        gobtn.Find("Gift").GetComponent<Image>().material = materialGrayscale;
                        gobtn.GetComponent<Image>().color = clrEverydayOff;
                    }
                }
            }

            goEveryDayBonus.GetComponent<CanvasGroup>().alpha = 0;
            goEveryDayBonus.GetComponent<CanvasGroup>().interactable = true;
            goEveryDayBonus.gameObject.SetActive(true);
            MenuPanelFadeIn.Add(goEveryDayBonus);

            // During play the game is paused. In idle mode the panel's canvas state is stored
            // instead, and CloseEveryDayBonus reads it back.
            if (!gc.isIdleGame)
            {
                gc.PauseGame(false);
            }
            else
            {
                setMemoryStateCanvas(goEveryDayBonus);
            }

            setTopOnEveryday();
        }
    }

    public void CloseEveryDayBonus()
    {
        playFXButton();

        MenuPanelFadeIn.Remove(goEveryDayBonus);
        MenuPanelFadeOut.Add(goEveryDayBonus);
        goEveryDayBonus.GetComponent<CanvasGroup>().interactable = false;

        goTopBtnBackGeneral.SetActive(false);
        // Restores the state saved in ShowEveryDayBonus before the top bar is chosen.
        stateMenuManager = BackupStateMenu;

        // This mirrors ShowEveryDayBonus: play resumes with the game top bar, and idle mode picks
        // the top bar for the restored state.
        if (!gc.isIdleGame)
        {
            setTopOnGame();
            gc.UnPauseGame(false);
        }
        else
        {
            // States not listed here get no top-bar call.
            if (stateMenuManager == StateMenu.Main)
            {
                setTopOnMainMenu();
            }
            else if (stateMenuManager == StateMenu.Multiplayer)
            {
                setTopOnMultiplayer();
            }
            else if (stateMenuManager == StateMenu.SelectLevel)
            {
                setTopOnSelectLevel();
            }
            else if (stateMenuManager == StateMenu.Settings)
            {
                setTopOnSettings();
            }
            else if (stateMenuManager == StateMenu.Shop)
            {
                setTopOnShop();
            }
            else if (stateMenuManager == StateMenu.Skins)
            {
                setTopOnSkins();
            }

            getMemoryStateCanvas(goEveryDayBonus);
        }
    }

    public void showSelectBooster()
    {
        goSelectBooster.GetComponent<CanvasGroup>().alpha = 0;
        goSelectBooster.GetComponent<CanvasGroup>().interactable = true;

        goSelectBooster.SetActive(true);
        // Available boosters are refreshed before the fade-in so the panel never shows stale
        // entries, then the last chosen booster is selected again.
        refreshAvailableItemBoosters();

        MenuPanelFadeIn.Add(goSelectBooster);

        setSelectBooster(lastIdSelectItemBooster, false, true);
    }

    public void CloseSelectBooster()
    {
        playFXButton();

        // The selection panel closes with the same fade-out pattern as the other panels.
        MenuPanelFadeIn.Remove(goSelectBooster);
        MenuPanelFadeOut.Add(goSelectBooster);
        goSelectBooster.GetComponent<CanvasGroup>().interactable = false;
    }
}
