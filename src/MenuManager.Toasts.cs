/*
 * Moves the menu out of the skins screen, queues localized toast messages, restyles the top bar
 * and toast panel, gates buttons that need the network, and shares a screenshot through an Android
 * send intent. Screen changes move panels between the MenuPanelFadeIn and MenuPanelFadeOut lists.
 * In idle games they also set start and target positions for camera and hero and reset timerFly.
 * The toast methods read the current language's string table from gc.LM, build an upper-cased
 * message, and append a ToastMsg to list_toast, which stopAllToast empties. Network checks read
 * gc.WebM, gc.SM and gc.IAPM flags; when offline or signed out, they start an internet check that
 * begins authentication on success.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using FyberPlugin;
using System.Xml.Serialization;

public partial class MenuManager : MonoBehaviour
{
    private enum typeFlyLang { None, Left, Right }

    /// <summary>
    /// Returns to level select when the skins screen was opened from there
    /// (isInSelectLevelForSkins), and to the main menu otherwise. The flag is cleared right away on
    /// both paths, even when the level-select path finishes later through a loading coroutine.
    /// </summary>
    public void goToMainMenuFromSkins()
    {         
        if (isInSelectLevelForSkins)
        {
            goToSelectLevelFromSkins();
        }
        else
        {
            goToMainMenuFromSkinsInner();
        }

        isInSelectLevelForSkins = false;
    }

    /// <summary>
    /// Fades the skins panel out and the main menu in. In idle games it also records where the fly
    /// movement starts and ends for both gc and the hero.
    /// </summary>
    public void goToMainMenuFromSkinsInner()
    {
        playFXButton();

        this.stateMenuManager = StateMenu.Main;

        // Removing the skins panel from the fade-in list before adding it to the fade-out list
        // keeps it out of both lists at once, and disabling interaction stops taps while it fades.
        MenuPanelFadeIn.Remove(sceneSkins);
        MenuPanelFadeOut.Add(sceneSkins);
        sceneSkins.GetComponent<CanvasGroup>().interactable = false;

        // Fly targets are only set in idle games; otherwise the fly fields keep their previous
        // values and only the panels change.
        this.isWithFly = gc.isIdleGame;
        if (isWithFly)
        {
            // The start point is gc's current position and the target is posMainMenu; the hero
            // gets its own pair, from its current position to posMainMenuHero.
            this.flyPosition = posMainMenu;
            this.flyLastPosition = gc.transform.position;
            gc.Hero.GetComponent<HeroController>().setSide(true);

            this.flyPositionHero = posMainMenuHero;
            this.flyLastPositionHero = gc.Hero.transform.position;


            // Resetting timerFly to zero starts the new fly from its beginning.
            this.timerFly = 0f;
        }
        setTopOnMainMenu();

        // Alpha starts at zero so the fade-in begins fully transparent; the panel is interactable
        // at once, not after the fade.
        sceneMainMenu.GetComponent<CanvasGroup>().alpha = 0;
        sceneMainMenu.GetComponent<CanvasGroup>().interactable = true;
        sceneMainMenu.SetActive(true);
        MenuPanelFadeIn.Add(sceneMainMenu);

    }

    /// <summary>
    /// Level select content is reloaded only when the active location differs from the last one
    /// loaded. For example, last loaded 2 with active location "3" goes through the loading
    /// coroutine, which gets goToSelectLevelFromSkinsInner as its callback. int.Parse throws a
    /// FormatException if the location string is not numeric.
    /// </summary>
    public void goToSelectLevelFromSkins()
    {
        playFXButton();

        if (gc.lastLoadingcurLine != int.Parse(gc.PM.getActiveLocation()))
        {
            StartCoroutine(gc.LoadC.startLoadingInGame2Param(null, goToSelectLevelFromSkinsInner, 6, gc.loadingSelectLevelAsync()));
        }
        else
        {
            goToSelectLevelFromSkinsInner();
        }
    }

    public void goToSelectLevelFromSkinsInner()
    {
        // Level buttons are repainted before the panel becomes visible so it never fades in
        // showing stale buttons.
        gc.repaintLevelsButtons(this.selectLevel, true);

        stateMenuManager = StateMenu.SelectLevel;


        MenuPanelFadeIn.Remove(sceneSkins);
        MenuPanelFadeOut.Add(sceneSkins);
        sceneSkins.GetComponent<CanvasGroup>().interactable = false;

        this.isWithFly = gc.isIdleGame;
        if (isWithFly)
        {
            this.flyLastPosition = gc.transform.position;
            // Unlike the main-menu path, the level-select panel itself is also placed at
            // posSelectLevel, the same point the fly targets.
            this.flyPosition = posSelectLevel;
            sceneSelectLevel.transform.position = posSelectLevel;

            gc.Hero.GetComponent<HeroController>().setSide(true);

            this.flyLastPositionHero = gc.Hero.transform.position;
            this.flyPositionHero = posSelectLevelHero;
            this.timerFly = 0;
        }
        setTopOnSelectLevel();

        // Same fade-in setup as the main menu: transparent, interactable, active, then queued for
        // fading in.
        sceneSelectLevel.GetComponent<CanvasGroup>().alpha = 0;
        sceneSelectLevel.GetComponent<CanvasGroup>().interactable = true;
        sceneSelectLevel.gameObject.SetActive(true);
        MenuPanelFadeIn.Add(sceneSelectLevel);
    }


    public void getGamesCallbackError()
    {
    }
    public void getGamesCallback(string sfiles)
    {
    }
    public void loadMultiGameSceneCallback(GameScenario scene)
    {
    }

    public void goToMultiplayerFromGameOverMultiplayer()
    {
    }
    
    public void rematchMultiplayer()
    {
    }
   
    public void rematchMultiplayerEnemy()
    {
    }

    /// <summary>
    /// Text-only toasts end with a single newline and pass a null sprite; toasts with an image end
    /// with three newlines.
    /// </summary>
    public void showToastRestorePurchases()
    {
        // The language table is indexed by currentLanguage cast to int; a key missing from that
        // dictionary throws KeyNotFoundException.
        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
        string strToast = lang["restore_purchases"].ToUpper() + "\n";
        this.list_toast.Add(new ToastMsg(strToast, null));
    }

    public void showToastNoInternet()
    {
        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
        string strToast = lang["no_internet"].ToUpper() + "\n";
        this.list_toast.Add(new ToastMsg(strToast, null));
    }


    public void showToastNoAuth()
    {
        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
        string strToast = lang["no_auth"].ToUpper() + "\n";
        this.list_toast.Add(new ToastMsg(strToast, null));
    }


    /// <summary>
    /// The level number follows the localized text after a space; for level 5 the message is the
    /// upper-cased text, " 5", and a newline.
    /// </summary>
    public void showToastAutoSave(int level)
    {
        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
        
        string strToast = lang["autosave"].ToUpper() + " " + level + "\n";
        this.list_toast.Add(new ToastMsg(strToast, null));
    }


    public void showToastGameOverNextAutoSave(int next_level)
    {
        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];

        string strToast = lang["gameover_autosave"].ToUpper() + " " + next_level + "\n";
        this.list_toast.Add(new ToastMsg(strToast, null));
    }

    public void showToastRouletteWinMoney(int money)
    {
        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
        // The amount is wrapped in <b> rich-text tags so only the number is bold, and the money
        // sprite is shown with it.
        string strToast = lang["roulette_money_win"].ToUpper() + " <b>" + money + "</b>\n\n\n";
        this.list_toast.Add(new ToastMsg(strToast, spriteMoney));
    }

    public void showToastRouletteWinBooster(NorvoraObjectBooster lob)
    {
        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
        string strToast = lang["roulette_booster_win"].ToUpper() + "<b>" + lob.langName.ToUpper() + "</b>\n\n\n";
        // Uses the first entry of the booster's spritesImage, so that array must have at least one
        // element.
        this.list_toast.Add(new ToastMsg(strToast, lob.spritesImage[0]));
    }

    public void showToastRouletteWinSkin(NorvoraObjectSkin los)
    {
        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
        string strToast = lang["roulette_skin_win"].ToUpper() + "<b>" + los.langName.ToUpper() + "</b>\n\n\n";
        this.list_toast.Add(new ToastMsg(strToast, los.sprite_shop));
    }

    public void showToastCheatMoney(int money)
    {
        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
        string strToast = lang["cheat_money"].ToUpper() + " <b>" + money + "</b>\n\n\n";
        this.list_toast.Add(new ToastMsg(strToast, spriteMoney));
    }

    /// <summary>
    /// Builds a "not available" toast listing only the unlock requirements still unmet. A negative
    /// requirement value means that requirement is not checked, and a requirement already reached
    /// adds no line. For example, available_level 10 with a best level of 7 adds the level line,
    /// while available_HiScore -1 is skipped.
    /// </summary>
    public void showToastNotAvailableSkin(string id_skin)
    {
        int max_level = gc.getMaxAllLevels();

        NorvoraObjectSkin los = gc.ObjectsM.ObjectsSkins[id_skin];
        

        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
        string strToast = lang["not_available_skin"].ToUpper() + "\n";

        if (los.available_level >= 0)
        {
            if(los.available_level > max_level)
            {
                // Each requirement line is the localized before text, the required value, and the
                // after text, placed on its own line after a blank line.
                strToast = strToast + "\n" + lang["msg_available_level_before"].ToUpper() + los.available_level + lang["msg_available_level_after"].ToUpper();
            }
        }

        if (los.available_HiScore >= 0)
        {
            if(los.available_HiScore > gc.ScoreM.highscore)
            {
                strToast = strToast + "\n" + lang["msg_available_hiscore_before"].ToUpper() + los.available_HiScore + lang["msg_available_hiscore_after"].ToUpper();
            }
        }

        if (los.available_SumScore >= 0)
        {
            if(los.available_SumScore > gc.ScoreM.sum_score)
            {
                strToast = strToast + "\n" + lang["msg_available_sumscore_before"].ToUpper() + los.available_SumScore + lang["msg_available_sumscore_after"].ToUpper();
            }
        }

        // One more newline is appended after all requirement lines.
        this.list_toast.Add(new ToastMsg(strToast + "\n", null));
    }

    /// <summary>
    /// Same requirement logic as showToastNotAvailableSkin, but it reads the booster table and uses
    /// the booster header text.
    /// </summary>
    public void showToastNotAvailableItemBooster(string id_booster)
    {
        int max_level = gc.getMaxAllLevels();

        NorvoraObjectBooster lob = gc.ObjectsM.ObjectsItemBooster[id_booster];

        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
        string strToast = lang["not_available_booster"].ToUpper() + "\n";

        if (lob.available_level >= 0)
        {
            if (lob.available_level > max_level)
            {
                strToast = strToast + "\n" + lang["msg_available_level_before"].ToUpper() + lob.available_level + lang["msg_available_level_after"].ToUpper();
            }
        }

        if (lob.available_HiScore >= 0)
        {
            if (lob.available_HiScore > gc.ScoreM.highscore)
            {
                strToast = strToast + "\n" + lang["msg_available_hiscore_before"].ToUpper() + lob.available_HiScore + lang["msg_available_hiscore_after"].ToUpper();
            }
        }

        if (lob.available_SumScore >= 0)
        {
            if (lob.available_SumScore > gc.ScoreM.sum_score)
            {
                strToast = strToast + "\n" + lang["msg_available_sumscore_before"].ToUpper() + lob.available_SumScore + lang["msg_available_sumscore_after"].ToUpper();
            }
        }

                this.list_toast.Add(new ToastMsg(strToast + "\n", null));
    }

    public void showToastApplyBooster(NorvoraObjectBooster lob)
    {
        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
        string strToast = lang["apply_booster"].ToUpper() + "<b>" + lob.langName.ToUpper() + "</b>\n\n\n";
        this.list_toast.Add(new ToastMsg(strToast, lob.spritesImage[0]));
    }

    public void showToastAvailableItemBooster(NorvoraObjectBooster lob)
    {
        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
        string strToast = lang["available_booster"].ToUpper() + "<b>" + lob.langName.ToUpper() + "</b>\n\n\n";
        this.list_toast.Add(new ToastMsg(strToast, lob.spritesImage[0]));
    }

    public void showToastAvailableSkin(NorvoraObjectSkin los)
    {
        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
        string strToast = lang["available_skin"].ToUpper() + "<b>" + los.langName.ToUpper() + "</b>\n\n\n";
        this.list_toast.Add(new ToastMsg(strToast, los.sprite_shop));
    }

    public void showToastEveryDayBonus(int money)
    {
        // No bonus toast is queued on the very first start of the game, though the caller may
        // still award the money.
        if (!gc.PM.isFirstestStartGame)
        {
            Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
            string strToast = lang["everyday_win_bonus"].ToUpper() + "<b>" + money + "</b>\n\n\n";
            this.list_toast.Add(new ToastMsg(strToast, spriteMoney));
        }
    }

    public void showToastEveryHourBonus(int money)
    {
        if (!gc.PM.isFirstestStartGame)
        {
            Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
            string strToast = lang["everyhour_win_bonus"].ToUpper() + "<b>" + money + "</b>\n\n\n";
            this.list_toast.Add(new ToastMsg(strToast, spriteMoney));
        }
    }

    public void showToastBuyLineGame(string nameLineGame)
    {
        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
        string strToast = lang["msg_buy_line_game"].ToUpper() + "<b>" + nameLineGame.ToUpper() + "</b>\n";
        this.list_toast.Add(new ToastMsg(strToast, null));
    }

    /// <summary>
    /// Hides the toast panel, drops every queued message and restarts the toast timer from zero.
    /// </summary>
    public void stopAllToast()
    {
        this.goToastPanel.SetActive(false);
        this.list_toast.Clear();
        this.toastTimer = 0;
    }

    /// <summary>
    /// With is_home true, the money text, panel sprites, pause icon tint and toast background use
    /// the menu's home assets. Otherwise they use the current LineGame's assets.
    /// </summary>
    public void redesignCanvas(bool is_home = false)
    {
        if (is_home)
        {
            this.txtMoney.font = this.homeFont;
            this.txtMoney.fontSize = this.homeFontMoneySize;
            this.txtMoney.fontStyle = this.homeFontMoneyStyle;

            // The money button's children are found by the names "Bg" and "Cube"; renaming them in
            // the scene makes Find return null and this line throw.
            Image imgBgMoney = goTopBtnMoney.transform.Find("Bg").GetComponent<Image>();
            imgBgMoney.sprite = this.homeSpritesPanels;
            imgBgMoney.color = this.homeColorPanels;

            goTopBtnMoney.transform.Find("Cube").GetComponent<Image>().sprite = this.homeSpriteMoney;

            Image imgPauseBtn = this.goTopBtnPause.GetComponent<Image>();
            imgPauseBtn.sprite = this.homeSpritesPanels;
            imgPauseBtn.color = this.homeColorPanels;

            // Every child of the pause button must carry an Image, since GetComponent returns null
            // otherwise and setting color throws.
            for (int i = 0; i < this.goTopBtnPause.transform.childCount; i++)
            {
                this.goTopBtnPause.transform.GetChild(i).GetComponent<Image>().color = gc.colorHeroMenu;
            }

            this.imgToastBGPanel.sprite = this.homeSpritesPanelsToast;
            this.imgToastBGPanel.color = this.homeColorToast;
        }
        else
        {
            LineGame lg = gc.curLineGame;

            this.txtMoney.font = lg.font;
            this.txtMoney.fontSize = lg.fontMoneySize;
            this.txtMoney.fontStyle = lg.fontMoneyStyle;

            Image imgBgMoney = goTopBtnMoney.transform.Find("Bg").GetComponent<Image>();
            // SpritesPanels[0] styles the money and pause panels and SpritesPanels[1] the toast,
            // so a LineGame needs at least two panel sprites.
            imgBgMoney.sprite = lg.SpritesPanels[0];
            imgBgMoney.color = lg.ColorPanels;

            goTopBtnMoney.transform.Find("Cube").GetComponent<Image>().sprite = lg.SpriteMoney;

            Image imgPauseBtn = this.goTopBtnPause.GetComponent<Image>();
            imgPauseBtn.sprite = lg.SpritesPanels[0];
            imgPauseBtn.color = lg.ColorPanels;

            for (int i = 0; i < this.goTopBtnPause.transform.childCount; i++)
            {
                this.goTopBtnPause.transform.GetChild(i).GetComponent<Image>().color = lg.colorPause;
            }

            this.imgToastBGPanel.sprite = lg.SpritesPanels[1];
            this.imgToastBGPanel.color = lg.ColorToast;
        }
    }

    /// <summary>
    /// Refreshes the shop canvas only when internet, authentication and in-app purchasing are all
    /// ready; unlike checkShopBtn, it starts no connection check.
    /// </summary>
    public void refreshShopBtn()
    {        
        bool isNetworkStatus = false;
        if (gc.WebM.isInternetConnected && gc.SM.bAuth && gc.IAPM.isReadyIAP)
        {
            isNetworkStatus = true;
        }

        if (isNetworkStatus)
        {            
            setCanvasShop();
        }
    }

    public Boolean checkShopBtn()
    {
        bool isNetworkStatus = false;
        if (gc.WebM.isInternetConnected && gc.SM.bAuth && gc.IAPM.isReadyIAP)
        {
            isNetworkStatus = true;
        }
        else
        {
            // The internet check finishes later through its callback, so the value returned by
            // this call reflects state at call time; a successful check begins authentication for
            // a later tap.
            gc.WebM.checkInternet((is_connected) =>
            {
                if (is_connected)
                {
                    gc.SM.StartAuth(false);
                }
            });
        }

        if (isNetworkStatus)
        {            
            setCanvasShop();
        }

        return isNetworkStatus;
    }



    public void refreshNetworkBtns()
    {
        refreshShopBtn();
    }
    /// <summary>
    /// Requires only internet and authentication, not in-app purchasing; the shop canvas is
    /// refreshed either way, and it updates only if purchasing is ready too.
    /// </summary>
    public Boolean checkNetworkBtns()
    {
        bool isNetworkStatus = gc.WebM.isInternetConnected && gc.SM.bAuth;

        if (!isNetworkStatus)
        {
            gc.WebM.checkInternet((is_connected) =>
            {
                if (is_connected)
                {
                    gc.SM.StartAuth(false);
                }
            });
        }

        refreshShopBtn();


        return isNetworkStatus;
    }


    public void refreshAdBtn()
    {
    }

    public void activeSkinsBtn()
    {
    }

    public void refreshMyGames()
    {
    }

    public void clearMultiGames()
    {
    }

    public void refreshMultiGames()
    {
    }

    public void btnPlayMultiGameOnClickEvent(int id_game)
    {        
    }




    /// <summary>
    /// The button sound plays before the check, so a tap while offline still clicks but opens
    /// nothing; the check it starts may let the next tap through.
    /// </summary>
    public void showRank()
    {
        playFXButton();

        if (!checkNetworkBtns()) return;

        gc.SM.ShowRank();
    }

    public void showAchievements()
    {
        playFXButton();

        if (!checkNetworkBtns()) return;

        gc.SM.ShowAchievements();
    }

    public void showBonusLevel()
    {
        this.animGameBonusLevel.SetTrigger("trBonusLevel");
    }
        

    public void playFXButton()
    {
        playFX(FXButton);
    }

    public void playFX(AudioSource ASFX)
    {
        // Plays the clip only when sound is enabled in gc.PM.
        if (gc.PM.isOnSound) ASFX.Play();
    }

    public void shareDefault()
    {
        StartCoroutine(shareDefaultCo());
    }

    /// <summary>
    /// Waits for the end of the frame so the capture includes the fully rendered frame. The path
    /// joins persistentDataPath with the screenshot name, which is where Unity writes a relative
    /// capture name on mobile.
    /// </summary>
    public IEnumerator shareDefaultCo()
    {
        yield return new WaitForEndOfFrame();        
        string screenShotPath = Application.persistentDataPath + "/" + this.ScreenshotName;
        Application.CaptureScreenshot(ScreenshotName);
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.5f);

        string strSubject = "Norvora";
        string strUrl = string.Empty;

        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
        // The share text comes from the current language table; the subject string becomes the
        // chooser title.
        string strText = lang["shareDefault"];

        Share(strText, screenShotPath, strUrl, strSubject);
    }

    public void ShareScreenshotWithText(string text)
    {
        // The capture is requested right away rather than after an end-of-frame wait; the
        // coroutine then delays before sharing.
        string screenShotPath = Application.persistentDataPath + "/" + this.ScreenshotName;
        Application.CaptureScreenshot(ScreenshotName);
        StartCoroutine(shareScreenshotWithTextCo(text, screenShotPath));
    }

    public IEnumerator shareScreenshotWithTextCo(string text, string screenShotPath)
    {
        // The same waits as shareDefaultCo for the asynchronous screenshot write.
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.5f);

        Share(text, screenShotPath, string.Empty, string.Empty);
    }

    /// <summary>
    /// Android only: builds an ACTION_SEND intent carrying the PNG as a stream and shareText as
    /// text. It wraps the intent in a system chooser titled with subject and starts it from Unity's
    /// current activity.
    /// </summary>
    public void Share(string shareText, string imagePath, string url, string subject = "")
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

        intentObject.Call<AndroidJavaObject>("setType", "image/png");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        // The chooser title is subject, so shares from ShareScreenshotWithText get an empty title.
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, subject);
        currentActivity.Call("startActivity", jChooser);
    }
}
