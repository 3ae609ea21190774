/*
 * Builds the localized text of the menu canvases and the daily challenge mission strip, and
 * handles the button actions that switch menu panels. A language table for gc.LM.currentLanguage
 * is fetched from gc.LM.langs by each text setter, which looks its keys up there and writes them
 * uppercased into Text components found by child name. refreshDailyChallenge first refreshes the
 * booster and skin display names, then rebuilds one mission card per daily mission. It records
 * which player icons belong to each id_fb, so LoadFBIconDailyChallenge can later swap in
 * downloaded pictures. Panel switches queue panels in MenuPanelFadeIn and MenuPanelFadeOut rather
 * than toggling them instantly.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using System;
using UnityEngine.Purchasing;

public partial class MenuManager : MonoBehaviour {

    /// <summary>
    /// Tears down and rebuilds the whole horizontal mission strip from
    /// gc.ObjectsM.ObjectDailyChallenge, so calling it again after a language change or progress
    /// update gives a fresh layout. Any lang key, booster id or skin id it reads must exist,
    /// because dictionary indexers throw on a missing key.
    /// </summary>
    public void refreshDailyChallenge()
    {
        // Refresh booster and skin names first, because the reward panels show their langName in
        // the current language.
        refreshLangListObjects();
        // With no daily challenge loaded, the method does nothing and the old cards stay on
        // screen.
        if (gc.ObjectsM.ObjectDailyChallenge != null)
        {
            Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];

            // Destroys the cards from the previous build and empties the tracking list so the new
            // cards do not stack on top of them.
            foreach (Transform tr in listDCMMission)
            {
                Destroy(tr.gameObject);
            }
            listDCMMission.Clear();

            // The icon map is rebuilt below from the new cards, so the old Image references, which
            // point at destroyed objects, are dropped first.
            foreach (List<Image> list in gc.ObjectsM.ObjectDailyChallenge.list_fb_row_image.Values)
            {
                list.Clear();
            }
            gc.ObjectsM.ObjectDailyChallenge.list_fb_row_image.Clear();

            // Cards sit 940 units apart starting at x = 240; with three missions they land at 240,
            // 1180 and 2120, and x ends at 3060.
            float x = 240;
            float step_x = 940;
            int count = 1;
            // The first mission is always playable; each later one unlocks only when the previous
            // mission's player reached its target, as set at the bottom of the loop.
            bool canPlay = true;
            foreach (NorvoraObjectDailyMission mission in gc.ObjectsM.ObjectDailyChallenge.list_mission.Values)
            {
                // Each card is a copy of the hidden template trDCMMetaMission, keeping the
                // template's y and stepping only x.
                Transform tr = Instantiate(trDCMMetaMission, trDCMContent);
                tr.localPosition = new Vector3(x, trDCMMetaMission.localPosition.y);
                tr.gameObject.SetActive(true);

                Transform trMission = tr.Find("BtnMission");

                // The round label is the 1-based position plus the localized suffix, so the second
                // mission shows "2" followed by the uppercased dc_round text.
                trMission.Find("TextRound").GetComponent<Text>().text = count + lang["dc_round"].ToUpper();
                // The mission text wraps target_value between two strings keyed by the numeric
                // enum value; a type_mission of 2 reads dc_type_mission_before_2 and
                // dc_type_mission_after_2.
                trMission.Find("TextMission").GetComponent<Text>().text = lang["dc_type_mission_before_" + (int)mission.type_mission].ToUpper() + mission.target_value + lang["dc_type_mission_after_" + (int)mission.type_mission].ToUpper();
                trMission.Find("TextStartLevel").GetComponent<Text>().text = lang["dc_start_level_before"].ToUpper() + mission.start_level + lang["dc_start_level_after"].ToUpper();
                
                Transform trRow = trMission.Find("Slider");
                trRow.GetComponent<Slider>().maxValue = mission.target_value;

                // A mission with no player entry shows zero progress; otherwise the slider and the
                // "cur / target" text use the player's cur_value.
                if (mission.player == null)
                {
                    trRow.GetComponent<Slider>().value = 0;
                    trRow.Find("TextProgress").GetComponent<Text>().text = "0  /  " + mission.target_value;
                }
                else
                {
                    trRow.GetComponent<Slider>().value = mission.player.cur_value;
                    trRow.Find("TextProgress").GetComponent<Text>().text = mission.player.cur_value + "  /  " + mission.target_value;
                }

                Transform trPanelWin = trMission.Find("PanelWin");   
                trPanelWin.Find("TextWin").GetComponent<Text>().text = lang["dc_type_win_" + (int)mission.type_win].ToUpper();
                // The reward icon and value depend on type_win: money shows "+amount", while a
                // booster or skin uses win_value as the id string and shows the item's sprite and
                // its langName. LineGame leaves the template's reward panel untouched.
                if (mission.type_win == TypeWinDailyMission.Money)
                {
                    trPanelWin.Find("ImageWin").GetComponent<Image>().sprite = this.spriteMoney;
                    trPanelWin.Find("TextValueWin").GetComponent<Text>().text = "+" + mission.win_value;
                }
                else if (mission.type_win == TypeWinDailyMission.Booster)
                {
                    // win_value is turned into a string key, so a win_value of 3 looks up booster
                    // "3".
                    NorvoraObjectBooster booster = gc.ObjectsM.ObjectsItemBooster[mission.win_value  + ""];
                    trPanelWin.Find("ImageWin").GetComponent<Image>().sprite = booster.spritesImage[0];
                    trPanelWin.Find("TextValueWin").GetComponent<Text>().text = booster.langName;
                }
                else if (mission.type_win == TypeWinDailyMission.Skin)
                {
                    NorvoraObjectSkin skin = gc.ObjectsM.ObjectsSkins[mission.win_value + ""];
                    trPanelWin.Find("ImageWin").GetComponent<Image>().sprite = skin.sprite_shop;
                    trPanelWin.Find("TextValueWin").GetComponent<Text>().text = skin.langName;
                }
                else if (mission.type_win == TypeWinDailyMission.LineGame)
                {
                    // Not Need
                } 

                // Level and OneColor missions label player values as levels; all other mission
                // types use the score label.
                string text_score = lang["dc_text_score"];
                if (
                    (mission.type_mission == TypeDailyMission.Level) ||
                    (mission.type_mission == TypeDailyMission.OneColor)
                )
                {
                    text_score = lang["dc_text_levels"];
                } 

                // Player rows are cloned from the first MetaPlayer in the card's scroll view and
                // stacked downward.
                Transform ScrollViewPlayersContent = tr.Find("ScrollViewPlayers").Find("Viewport").Find("Content");
                Transform firstMetaPlayer = ScrollViewPlayersContent.Find("MetaPlayer");
                // Rows start at y = -70 and step by -110; three players sit at -70, -180 and -290,
                // and yPlayer ends at -400.
                float yPlayer = 0 -70;
                float stepYPlayer = 0 -110;
                foreach (NorvoraObjectDailyPlayer player in mission.list_players.Values)
                {
                    Transform trPlayer = Instantiate(firstMetaPlayer, ScrollViewPlayersContent);
                    trPlayer.localPosition = new Vector3(firstMetaPlayer.localPosition.x, yPlayer);
                    trPlayer.gameObject.SetActive(true);

                    Transform trPanelName = trPlayer.Find("PanelName");
                    trPanelName.Find("TextName").GetComponent<Text>().text = player.name.ToUpper();
                    trPanelName.Find("TextScore").GetComponent<Text>().text = text_score.ToUpper() + player.cur_value;

                    Transform trPanelRank = trPlayer.Find("PanelRank");
                    trPanelRank.Find("TextRank").GetComponent<Text>().text = player.cur_rank + "";

                    // The current player's name panel is always yellow, and its rank panel turns
                    // green only on reaching the target; other players get a green name panel if
                    // they reached it and brown if not.
                    if (player.cur_player)
                    {
                        trPanelName.GetComponent<Image>().sprite = spritePanelYellow;
                        if (player.cur_value >= mission.target_value)
                        {
                            trPanelRank.GetComponent<Image>().sprite = spritePanelGreen;
                        }
                    }
                    else
                    {
                        if (player.cur_value >= mission.target_value)
                        {
                            trPanelName.GetComponent<Image>().sprite = spritePanelGreen;
                        }
                        else
                        {
                            trPanelName.GetComponent<Image>().sprite = spritePanelBrown;
                        }
                    } 

                    // The icon defaults to the player's skin shop sprite; players with an id_fb
                    // also register the Image so a downloaded picture can replace it later.
                    Image FBIcon = trPlayer.Find("PanelIcon").Find("PanelIconInner").Find("Icon").GetComponent<Image>();
                    FBIcon.sprite = gc.ObjectsM.ObjectsSkins[player.skin_id].sprite_shop;
                    if (player.id_fb.Length > 0)
                    {
                        // Several rows, even on different missions, can share one id_fb, so each
                        // id maps to a list of Images rather than to one.
                        if (!gc.ObjectsM.ObjectDailyChallenge.list_fb_row_image.ContainsKey(player.id_fb))
                        {
                            gc.ObjectsM.ObjectDailyChallenge.list_fb_row_image.Add(player.id_fb, new List<Image>() { FBIcon });
                        }
                        else
                        {
                            gc.ObjectsM.ObjectDailyChallenge.list_fb_row_image[player.id_fb].Add(FBIcon);
                        }
                    }

                    yPlayer = yPlayer + stepYPlayer;
                } //foreach (NorvoraObjectDailyPlayer player in mission.list_players.Values)

                // The content height is the distance past the last row plus 50; with three players
                // that is -(-400 - 50) = 450, and with none it is 120.
                RectTransform rtScrollViewPlayersContent = ScrollViewPlayersContent.GetComponent<RectTransform>();
                rtScrollViewPlayersContent.sizeDelta = new Vector2(rtScrollViewPlayersContent.sizeDelta.x, (-(yPlayer - 50)));

                Button btnMission = trMission.GetComponent<Button>();
                // A playable card gets the colored rain and full-alpha Tesla images, an
                // interactable button and a click listener. A locked card gets the gray variants,
                // the grayscale material and no listener.
                if (canPlay)
                {
                    Transform tr_rain_block = tr.Find("RainBlock");
                    // The front image uses the color at alpha 0.25, and the Tesla images reuse the
                    // same RGB at full alpha.
                    Color color = new Color(0.992f, 0.706f, 0.337f, 0.25f);
                    Color color2 = new Color(color.r, color.g, color.b, 1.0f);

                    tr_rain_block.Find("Image_Front").GetComponent<Image>().color = color;
                    tr_rain_block.Find("Rains").Find("Rain1").gameObject.SetActive(true);
                    tr_rain_block.Find("Rains").Find("Rain2").gameObject.SetActive(true);

                    tr.Find("TeslaRight").Find("Tesla1").Find("Image_2").GetComponent<Image>().color = color2;
                    tr.Find("TeslaRight").Find("Tesla2").Find("Image_2").GetComponent<Image>().color = color2;

                    tr.Find("TeslaLeft").Find("Tesla1").Find("Image_2").GetComponent<Image>().color = color2;
                    tr.Find("TeslaLeft").Find("Tesla2").Find("Image_2").GetComponent<Image>().color = color2;

                    btnMission.interactable = true;

                    // Copies the id into a local so the listener passes the value read while
                    // building the card, not whatever mission.id holds at click time.
                    string tmp_id_mission = mission.id;
                    btnMission.onClick.AddListener(() => DailyChallengeGame(tmp_id_mission));
                }
                else
                {
                    Transform tr_rain_block = tr.Find("RainBlock");
                    Color color = new Color(0.5f, 0.5f, 0.5f, 0.25f);
                    Color color2 = new Color(color.r, color.g, color.b, 1.0f);

                    tr_rain_block.Find("Image_Front").GetComponent<Image>().color = color;
                    tr_rain_block.Find("Rains").Find("Rain1_Gray").gameObject.SetActive(true);
                    tr_rain_block.Find("Rains").Find("Rain2_Gray").gameObject.SetActive(true);

                    tr.Find("TeslaRight").Find("Tesla1").Find("Image_2").GetComponent<Image>().color = color2;
                    tr.Find("TeslaRight").Find("Tesla2").Find("Image_2").GetComponent<Image>().color = color2;

                    tr.Find("TeslaLeft").Find("Tesla1").Find("Image_2").GetComponent<Image>().color = color2;
                    tr.Find("TeslaLeft").Find("Tesla2").Find("Image_2").GetComponent<Image>().color = color2;

                    btnMission.GetComponent<Image>().material = materialGrayscale;
                    btnMission.interactable = false;
                }

                // The unlock check runs after this card is drawn, so it decides whether the next
                // card is playable, not this one.
                canPlay = false;
                if ((mission.player != null) && (mission.player.cur_value >= mission.target_value))
                {
                    canPlay = true;
                }

                listDCMMission.Add(tr);
                count = count + 1;

                x = x + step_x;
            } //foreach (NorvoraObjectDailyMission mission in ObjectDailyChallenge.list_mission.Values)
              
            // The strip width is the final x plus 240; for three missions that is 3060 + 240 =
            // 3300.
            RectTransform rt = trDCMContent.GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(x + 240, rt.sizeDelta.y);
        }
    }

    /// <summary>
    /// Writes the uppercased localized name, and for boosters also the description, onto every
    /// booster and skin object. The keys are built from the id, e.g. booster_name_5 and
    /// booster_desc_5.
    /// </summary>
    public void refreshLangListObjects()
    {
        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];

        foreach (NorvoraObjectBooster booster in gc.ObjectsM.ObjectsItemBooster.Values)
        {
            booster.langName = lang["booster_name_" + booster.id].ToUpper();
            booster.langDescription = lang["booster_desc_" + booster.id].ToUpper();
        }
        foreach (NorvoraObjectSkin skin in gc.ObjectsM.ObjectsSkins.Values)
        {
            skin.langName = lang["skin_name_" + skin.id].ToUpper();
        }
    }


    /// <summary>
    /// Applies cached id_fb pictures to the registered icon Images and requests any that are still
    /// missing.
    /// </summary>
    public void LoadFBIconDailyChallenge()
    { 
        // Before gc.FBM reports init, nothing is applied; a flag is set on gc.FBM instead.
        if (gc.FBM.getInit())
        {
            foreach (KeyValuePair<string, Sprite> pair in gc.ObjectsM.ObjectDailyChallenge.list_fb_icon)
            {
                // A non-null cached sprite is copied onto every Image registered under that id;
                // ids without registered Images are skipped.
                if (pair.Value != null)
                {
                    if (gc.ObjectsM.ObjectDailyChallenge.list_fb_row_image.ContainsKey(pair.Key))
                    {
                        foreach (Image image in gc.ObjectsM.ObjectDailyChallenge.list_fb_row_image[pair.Key])
                        {
                            image.sprite = pair.Value;
                        }
                    }
                }
                else
                {
                    // A null entry means no picture is cached yet, so it is requested by id.
                    gc.FBM.getPictureById(pair.Key);
                }
            }
        }
        else
        {
            gc.FBM.must_LoadFBIconDailyChallenge = true;
        }
    }

    /// <summary>
    /// Writes the main menu button labels; the daily challenge and single player buttons each take
    /// two text rows from separate keys.
    /// </summary>
    void setCanvasMainMenu()
    {

        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
        Transform CanvasMainMenu = sceneMainMenu.transform;

        CanvasMainMenu.Find("BtnDailyChallenge").Find("TextRow1").GetComponent<Text>().text = lang["dailychallenge_r1"].ToUpper();
        CanvasMainMenu.Find("BtnDailyChallenge").Find("TextRow2").GetComponent<Text>().text = lang["dailychallenge_r2"].ToUpper();

        CanvasMainMenu.Find("BtnSinglePlayer").Find("TextRow1").GetComponent<Text>().text = lang["singleplayer_r1"].ToUpper();
        CanvasMainMenu.Find("BtnSinglePlayer").Find("TextRow2").GetComponent<Text>().text = lang["singleplayer_r2"].ToUpper();

        CanvasMainMenu.Find("BtnAchievements").Find("Text").GetComponent<Text>().text = lang["achievements"].ToUpper();
        CanvasMainMenu.Find("BtnShop").Find("Text").GetComponent<Text>().text = lang["shop"].ToUpper();
        CanvasMainMenu.Find("BtnSkins").Find("Text").GetComponent<Text>().text = lang["skins"].ToUpper();
        CanvasMainMenu.Find("BtnFriends").Find("Text").GetComponent<Text>().text = lang["friends"].ToUpper();
        CanvasMainMenu.Find("BtnEvents").Find("Text").GetComponent<Text>().text = lang["events"].ToUpper();
    }

    void setCanvasStartGame()
    {
        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
        Transform CanvasStartGame = sceneStartGame.transform;

        CanvasStartGame.Find("TapPanel").Find("TextTap").GetComponent<Text>().text = lang["tap"].ToUpper();
    }

    /// <summary>
    /// Marks the shop canvas as filled, then writes the five purchase buttons and the ad and invite
    /// reward labels.
    /// </summary>
    void setCanvasShop()
    {
        isSetCanvasShop = true;
        
        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
        Transform CanvasShop = sceneShop.transform;
         
        // The currency code is appended after a space to every price.
        string currency = " " + gc.PM.ShopCurrency.ToUpper();
        // Buttons BtnItem1 to BtnItem5 map to indices 0 to 4 of ShopCoins and ShopPrices, so both
        // arrays need at least five entries.
        for (int i = 1; i <= 5; i++)
        {
            // The "##,#" format adds group separators, so 1500 coins become "+1,500" under a
            // culture that groups with commas.
            CanvasShop.Find("BtnItem" + i).Find("Text").GetComponent<Text>().text = "+" + gc.PM.ShopCoins[i - 1].ToString("##,#");
            CanvasShop.Find("BtnItem" + i).Find("Price").GetComponent<Text>().text = gc.PM.ShopPrices[i - 1].ToString("##,#") + currency;
            CanvasShop.Find("BtnItem" + i).Find("PriceBuy").GetComponent<Text>().text = lang["buy"].ToUpper();
        }

        // The ad and invite buttons show only the coin amount they grant, in the same grouped
        // format.
        CanvasShop.Find("BtnItemADS").Find("Price").GetComponent<Text>().text = "+" + gc.moneyAD.ToString("##,#");
        CanvasShop.Find("BtnItemSocial").Find("Price").GetComponent<Text>().text = "+" + gc.moneyInviteFB.ToString("##,#");
    }

    /// <summary>
    /// Writes the settings labels, including the current on or off state of music and sound read
    /// from gc.PM.
    /// </summary>
    void setCanvasSettings(bool with_dropdown_lang = true)
    {
        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
        Transform traSettings = sceneSettings.transform;

        traSettings.Find("BtnTglMusic").Find("Text").GetComponent<Text>().text = lang["music"].ToUpper();
        traSettings.Find("BtnTglMusic").Find("Value").GetComponent<Text>().text = gc.PM.getMusicEnable() ? lang["on"].ToUpper() : lang["off"].ToUpper();

        traSettings.Find("BtnTglSound").Find("Text").GetComponent<Text>().text = lang["sound"].ToUpper();
        traSettings.Find("BtnTglSound").Find("Value").GetComponent<Text>().text = gc.PM.getSoundEnable() ? lang["on"].ToUpper() : lang["off"].ToUpper();

        traSettings.Find("BtnLogin").Find("Text").GetComponent<Text>().text = lang["sign_in"].ToUpper();
        traSettings.Find("BtnLogout").Find("Text").GetComponent<Text>().text = lang["sign_out"].ToUpper();

        Transform traSettingsRateUs = traSettings.Find("BtnRateUs");
        traSettingsRateUs.Find("Text").GetComponent<Text>().text = lang["rate_us"].ToUpper();

        Transform traSettingsRestore = traSettings.Find("BtnRestore");
        traSettingsRestore.Find("Text").GetComponent<Text>().text = lang["restore_buy"].ToUpper();
        // The restore button is hidden on every platform other than the iPhone player and the
        // macOS editor, and Rate Us is moved to x = 0 so it stays centered alone.
        if (
            (Application.platform != RuntimePlatform.IPhonePlayer) &&
            (Application.platform != RuntimePlatform.OSXEditor)
        )
        {
            traSettingsRestore.gameObject.SetActive(false);
            Vector3 vectorSettingRate = traSettingsRateUs.localPosition;
            traSettingsRateUs.localPosition = new Vector3(0, vectorSettingRate.y, vectorSettingRate.z);
        }

        // The language button shows the display name at the current language's index in
        // gc.LM.arLang.
        traSettings.Find("BtnTglLang").Find("Text").GetComponent<Text>().text = gc.LM.arLang[(int)gc.LM.currentLanguage].ToUpper();
    }

    void setCanvasFacebook()
    {
        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
        Transform CanvasFBShare = sceneFacebook.transform;

        CanvasFBShare.Find("PanelFriends").Find("Head").Find("Text").GetComponent<Text>().text = lang["friends"].ToUpper();
        CanvasFBShare.Find("PanelFriends").Find("BtnInvite").Find("Text").GetComponent<Text>().text = lang["friends_invite"].ToUpper();
        CanvasFBShare.Find("PanelFriends").Find("BtnShare").Find("Text").GetComponent<Text>().text = lang["friends_share"].ToUpper();
        CanvasFBShare.Find("PanelInfoMe").Find("BtnLogin").Find("Text").GetComponent<Text>().text = lang["sign_in"].ToUpper();
        CanvasFBShare.Find("PanelInfoMe").Find("BtnLogout").Find("Text").GetComponent<Text>().text = lang["sign_out"].ToUpper();
    }

    /// <summary>
    /// Sets the boosters button label, then rebuilds the whole mission strip so its texts follow
    /// the same language.
    /// </summary>
    void setCanvasDailyChallenge()
    {
        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];

        Transform TopDailyChallenge = sceneDailyChallenge.transform;
        TopDailyChallenge.Find("BtnBoosters").Find("Text").GetComponent<Text>().text = lang["boosters"].ToUpper();
         
        refreshDailyChallenge();
    }

    void setCanvasSelectLevel()
    {
        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];

        Transform TopSelectLevel = sceneSelectLevel.transform;
        TopSelectLevel.Find("BtnBoosters").Find("Text").GetComponent<Text>().text = lang["boosters"].ToUpper();
        TopSelectLevel.Find("BtnSkins").Find("Text").GetComponent<Text>().text = lang["skins"].ToUpper();
        TopSelectLevel.Find("BtnWorlds").Find("Text").GetComponent<Text>().text = lang["locations"].ToUpper();

        TopSelectLevel.Find("BtnPlay").Find("Text").GetComponent<Text>().text = lang["start"].ToUpper();
    }

    void setCanvasMsgBox()
    {
        gc.MsgM.setCanvasMsgBox();
    }

    /// <summary>
    /// Shows exactly one of the login and logout buttons, chosen by gc.SM.bAuth.
    /// </summary>
    public void refreshSettingsSigns()
    {
        sceneSettings.transform.Find("BtnLogin").gameObject.SetActive(!gc.SM.bAuth);
        sceneSettings.transform.Find("BtnLogout").gameObject.SetActive(gc.SM.bAuth);
    }

    void setCanvasMultiplayer()
    {
    }

    void setCanvasContinue()
    {
        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];

        Transform tr = goGameContinue.transform;
        tr.Find("BtnRoulette").Find("Text").GetComponent<Text>().text = lang["gift"].ToUpper();
        tr.Find("BtnSave").Find("Text").GetComponent<Text>().text = lang["save_level"].ToUpper();
        tr.Find("BtnRetry").Find("Text").GetComponent<Text>().text = lang["retry_level"].ToUpper();

        tr.Find("PanelHighscore").Find("PanelText").Find("Text").GetComponent<Text>().text = lang["hiscore"].ToUpper();

        tr.Find("PanelCalculate").Find("PanelCoins").Find("PanelText").Find("Text").GetComponent<Text>().text = lang["score_coins"].ToUpper();
        tr.Find("PanelCalculate").Find("PanelScore").Find("PanelText").Find("Text").GetComponent<Text>().text = lang["score"].ToUpper();
        tr.Find("PanelCalculate").Find("PanelitemScore1").Find("PanelText").Find("Text").GetComponent<Text>().text = lang["score_levels"].ToUpper();
        tr.Find("PanelCalculate").Find("PanelitemScore2").Find("PanelText").Find("Text").GetComponent<Text>().text = lang["score_blocks"].ToUpper();
        tr.Find("PanelCalculate").Find("PanelitemScore3").Find("PanelText").Find("Text").GetComponent<Text>().text = lang["score_color_balls"].ToUpper();
        tr.Find("PanelCalculate").Find("PanelitemScore4").Find("PanelText").Find("Text").GetComponent<Text>().text = lang["score_coins"].ToUpper();
        tr.Find("PanelCalculate").Find("PanelitemScore5").Find("PanelText").Find("Text").GetComponent<Text>().text = lang["score_one_color"].ToUpper();
        tr.Find("PanelCalculate").Find("PanelitemScore6").Find("PanelText").Find("Text").GetComponent<Text>().text = lang["score_10_level"].ToUpper();
    }

    void setCanvasGameOverMulti()
    {
    }

    void setCanvasGameOverMultiEnemy()
    {
    }

    void setCanvasTop()
    {
    }

    /// <summary>
    /// Sets the skins screen labels; the change button starts with the skin wording, which
    /// setCanvasBtnsSkinsChange swaps when the location tab is active.
    /// </summary>
    void setCanvasBtnsSkins()
    {
        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
        trBtnSkinsBuy.Find("Text").GetComponent<Text>().text = lang["buy"].ToUpper();
        trBtnSkinsChange.Find("Text").GetComponent<Text>().text = lang["change_skin"].ToUpper();
        trTabSkins.Find("Text").GetComponent<Text>().text = lang["skins"].ToUpper();
        trTabLocations.Find("Text").GetComponent<Text>().text = lang["locations"].ToUpper();
    }

    /// <summary>
    /// Switches the change button label between changing a skin and changing a location.
    /// </summary>
    void setCanvasBtnsSkinsChange(bool is_skin)
    {
        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
        if (is_skin)
        {
            trBtnSkinsChange.Find("Text").GetComponent<Text>().text = lang["change_skin"].ToUpper();
            
        }
        else
        {
            trBtnSkinsChange.Find("Text").GetComponent<Text>().text = lang["change_location"].ToUpper();
        }
    }

    void setCanvasBtnsItemBooster()
    {
        Dictionary<string, string> lang = gc.LM.langs[(int)gc.LM.currentLanguage];
        txtBtnItemBoosterBuy.text = lang["buy"].ToUpper();
    }


    //--------------------------------

    public void ShopBuyItem(int idx)
    {
        // The buy sound plays on every tap, even when the purchase is not started.
        playFX(FXBuy);

        // The purchase runs only when checkShopBtn passes, with gc.callbackShopBuyItem as the
        // result callback; otherwise a no-internet toast is shown.
        if (checkShopBtn()) 
        {
            gc.IAPM.PurchaseItem(idx, gc.callbackShopBuyItem);
        } 
        else 
        {
            showToastNoInternet();
        }
    }

    /// <summary>
    /// Each toggle redraws the settings canvas afterwards so its value text shows the new on or off
    /// state.
    /// </summary>
    public void TglMusic()
    {
        playFXButton();
        gc.PM.tglMusic();
        setCanvasSettings(true);
    }

    public void TglSound()
    {
        gc.PM.tglSound();
        playFXButton();
        setCanvasSettings(true);
    }

    public void SignOut()
    {
        playFXButton();
        gc.SM.SignOut();
    }

    public void SignIn()
    {
        playFXButton();
        gc.SM.AuthSimple();
    }

    public void SignOutFB()
    {
        playFXButton();
        gc.FBM.SignOut();
    }

    public void SignInFB()
    {
        playFXButton();
        gc.FBM.SignIn();
    }

    public void InviteFB()
    {
        playFXButton();
        gc.FBM.InviteFB();
    }

    public void ShareFB()
    {
        playFXButton();
        gc.FBM.Share();
    }

    /// <summary>
    /// Hides the top bar, pauses the game, and queues the pause panel to fade in from alpha 0 with
    /// input enabled.
    /// </summary>
    public void Pause()
    {
        playFXButton();

        goTop.SetActive(false);

        gc.PauseGame(true);

        goPausePanel.GetComponent<CanvasGroup>().alpha = 0;
        goPausePanel.GetComponent<CanvasGroup>().interactable = true;
        goPausePanel.SetActive(true);

        MenuPanelFadeIn.Add(goPausePanel);
    }

    /// <summary>
    /// Moves the pause panel from the fade-in list to the fade-out list, so it is never in both,
    /// and disables its input before the game resumes.
    /// </summary>
    public void UnPause() 
    {
        playFXButton();

        goTop.SetActive(true);

        MenuPanelFadeIn.Remove(goPausePanel);
        MenuPanelFadeOut.Add(goPausePanel);
        goPausePanel.GetComponent<CanvasGroup>().interactable = false;

        gc.UnPauseGame(true);
    }

    /// <summary>
    /// Leaves a paused game: clears messages, restores the top bar and fades out the pause panel
    /// before ending the game.
    /// </summary>
    public void goToMainMenuFromPausePanel()
    {
        playFXButton();

        gc.PM.isFirstestStartGame = false;
        gc.MsgM.clearAllMessage();

        goTop.SetActive(true);

        // The canvas is redrawn only when the game is not already over.
        if (!gc.isGameOver)
        {
            redrawCanvas();
        }

        MenuPanelFadeIn.Remove(goPausePanel);
        MenuPanelFadeOut.Add(goPausePanel);
        goPausePanel.GetComponent<CanvasGroup>().interactable = false;

        // Unpauses before ending the game. A daily challenge ends with GameOverAbsolute(true);
        // other modes end with false and then open the level select menu.
        gc.UnPauseGameOver(true);
        if (gc.modeGame == TypeGame.DailyChallenge)
        {
            gc.GameOverAbsolute(true);
        }
        else
        {
            gc.GameOverAbsolute(false);

            //#переходим к меню выбора уровней
            goToSelectLevelFromMainMenu();
        }
    }

    /// <summary>
    /// The skins panel is opened first and the tab is chosen after it, so the tab call acts on the
    /// panel just set up.
    /// </summary>
    public void goToSkinsFromSelectLevelTabSkin()
    {
        goToSkinsFromSelectLevel();
        tabSkins();
    }

    public void goToSkinsFromSelectLevelTabLocation()
    {
        goToSkinsFromSelectLevel();
        tabLocations();
    }

    public void goToSkinsFromSelectLevel()
    {
        playFXButton();
        goToSkinsFromSelectLevelInner();
    }

    /// <summary>
    /// Switches from level select to the skins panel without the button sound.
    /// isInSelectLevelForSkins records that level select was the source.
    /// </summary>
    public void goToSkinsFromSelectLevelInner()
    {
        isInSelectLevelForSkins = true;

        stateMenuManager = StateMenu.Skins;

        MenuPanelFadeIn.Remove(sceneSelectLevel);
        MenuPanelFadeOut.Add(sceneSelectLevel);
        sceneSelectLevel.GetComponent<CanvasGroup>().interactable = false;

        // During an idle game the camera and hero fly to the skins positions: start points are
        // saved and timerFly restarts at 0. Otherwise the skins panel is placed at gc's current
        // position.
        isWithFly = gc.isIdleGame;
        
        if (isWithFly)
        {
            flyLastPosition = gc.transform.position;

            flyPosition = posSkins;
            sceneSkins.transform.position = posSkins;
            
            gc.Hero.GetComponent<HeroController>().setSide(false);

            flyLastPositionHero = gc.Hero.transform.position;
            flyPositionHero = posSkinsHero;

            timerFly = 0;
        }
        else
        {
            sceneSkins.transform.position = gc.transform.position;
        }

        // The top bar is set and the skin list refreshed before the panel fades in.
        setTopOnSkins();

        sceneSkins.GetComponent<CanvasGroup>().alpha = 0;
        sceneSkins.GetComponent<CanvasGroup>().interactable = true;
        sceneSkins.gameObject.SetActive(true);

        refreshAvailableSkins();

        MenuPanelFadeIn.Add(sceneSkins);

        // Reselects the last chosen skin and location so the panel opens on the previous choice.
        setSelectSkin(lastIdSelectSkin, false, true);
        setSelectLocation(lastIdSelectLocation, false, true);
    }

    /// <summary>
    /// Mirrors goToSkinsFromSelectLevelInner, but fades out the main menu, plays the button sound
    /// itself and clears isInSelectLevelForSkins.
    /// </summary>
    public void goToSkinsFromMainMenu()
    {
        playFXButton();

        isInSelectLevelForSkins = false;

        stateMenuManager = StateMenu.Skins;

        MenuPanelFadeIn.Remove(sceneMainMenu);
        MenuPanelFadeOut.Add(sceneMainMenu);
        sceneMainMenu.GetComponent<CanvasGroup>().interactable = false;

        isWithFly = gc.isIdleGame;

        if (isWithFly)
        {
            //из главного меню

            flyLastPosition = gc.transform.position;

            flyPosition = posSkins;
            sceneSkins.transform.position = posSkins;

            gc.Hero.GetComponent<HeroController>().setSide(false);

            flyLastPositionHero = gc.Hero.transform.position;
            flyPositionHero = posSkinsHero;

            timerFly = 0;
        }
        else
        {
            sceneSkins.transform.position = gc.transform.position;
        }

        setTopOnSkins();

        sceneSkins.GetComponent<CanvasGroup>().alpha = 0;
        sceneSkins.GetComponent<CanvasGroup>().interactable = true;
        sceneSkins.gameObject.SetActive(true);

        refreshAvailableSkins();

        MenuPanelFadeIn.Add(sceneSkins);

        setSelectSkin(lastIdSelectSkin, false, true);
        setSelectLocation(lastIdSelectLocation, false, true);
    }
}
