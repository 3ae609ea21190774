/*
 * Part of the main menu controller that remembers which menu panels are open so they can be faded
 * out and later restored, and switches the interface language. It also builds the scrolling lists
 * of item boosters and locations from gc.ObjectsM, and keeps their availability, price and
 * selection visuals in step with the player's money and progress. Panel visibility is held in
 * MemoryStateCanvas and the MenuPanelFadeIn and MenuPanelFadeOut lists. Selection is held in
 * lastIdSelectItemBooster and lastIdSelectLocation. initItemBoosters and initLocations must run
 * first, because the refresh, repaint and selection methods use the UI references they store on
 * each object. setMemoryStateCanvas must run before getMemoryStateCanvas.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Event = Facebook.Unity.Event;
using Random = UnityEngine.Random;
using Image = UnityEngine.UI.Image;
using FyberPlugin;
using UnityEngine.Networking;
using Firebase.Analytics;
using Firebase.Messaging;

public partial class MenuManager : MonoBehaviour {
#region SetMemoryStateCanvas
	/// <summary>
	/// Snapshots the visibility of the nine menu panels, leaving out the one passed in, and moves
	/// each visible panel from the fade-in list to the fade-out list so it starts hiding.
	/// Dictionary.Add throws on a duplicate key, so the clear on the next line is needed if a
	/// previous snapshot was never consumed.
	/// </summary>
	public void setMemoryStateCanvas(GameObject except) {
		MemoryStateCanvas.Clear();
		
		// Example: with except set to sceneShop while the main menu is showing, sceneMainMenu is
		// stored as true and queued for fade-out. The shop itself gets no entry.
		if (except!=goGameContinue) { MemoryStateCanvas.Add(goGameContinue, goGameContinue.activeSelf); if (goGameContinue.activeSelf) { MenuPanelFadeIn.Remove(goGameContinue); MenuPanelFadeOut.Add(goGameContinue); }	}
		if (except!=sceneMainMenu) { MemoryStateCanvas.Add(sceneMainMenu, sceneMainMenu.activeSelf); if (sceneMainMenu.activeSelf) { MenuPanelFadeIn.Remove(sceneMainMenu); MenuPanelFadeOut.Add(sceneMainMenu); } }
		if (except!=sceneSettings) { MemoryStateCanvas.Add(sceneSettings, sceneSettings.activeSelf); if (sceneSettings.activeSelf) { MenuPanelFadeIn.Remove(sceneSettings); MenuPanelFadeOut.Add(sceneSettings); } }
		if (except!=sceneFacebook) { MemoryStateCanvas.Add(sceneFacebook, sceneFacebook.activeSelf); if (sceneFacebook.activeSelf) { MenuPanelFadeIn.Remove(sceneFacebook); MenuPanelFadeOut.Add(sceneFacebook); } }
		if (except!=sceneSkins) { MemoryStateCanvas.Add(sceneSkins, sceneSkins.activeSelf); if (sceneSkins.activeSelf) { MenuPanelFadeIn.Remove(sceneSkins); MenuPanelFadeOut.Add(sceneSkins); } }		
		if (except!=sceneSelectLevel) { MemoryStateCanvas.Add(sceneSelectLevel, sceneSelectLevel.activeSelf); if (sceneSelectLevel.activeSelf) { MenuPanelFadeIn.Remove(sceneSelectLevel); MenuPanelFadeOut.Add(sceneSelectLevel); } }		
		if (except!=sceneDailyChallenge) { MemoryStateCanvas.Add(sceneDailyChallenge, sceneDailyChallenge.activeSelf); if (sceneDailyChallenge.activeSelf) { MenuPanelFadeIn.Remove(sceneDailyChallenge); MenuPanelFadeOut.Add(sceneDailyChallenge); } }	
		if (except!=goEveryDayBonus) { MemoryStateCanvas.Add(goEveryDayBonus, goEveryDayBonus.activeSelf); if (goEveryDayBonus.activeSelf) { MenuPanelFadeIn.Remove(goEveryDayBonus); MenuPanelFadeOut.Add(goEveryDayBonus); } }		
		if (except!=sceneShop) { MemoryStateCanvas.Add(sceneShop, sceneShop.activeSelf); if (sceneShop.activeSelf) { MenuPanelFadeIn.Remove(sceneShop); MenuPanelFadeOut.Add(sceneShop); } }
	}
  	/// <summary>
  	/// Restores the panels that setMemoryStateCanvas recorded as visible. Pass the same except
  	/// object used for the snapshot: the dictionary indexer throws KeyNotFoundException for any
  	/// panel that has no stored entry.
  	/// </summary>
  	public void getMemoryStateCanvas(GameObject except) {
		bool is_other_visible = false;
		// A restored panel is activated at alpha 0 and placed in the fade-in list, so it fades up
		// from fully transparent instead of popping in.
		if (except!=goGameContinue && (MemoryStateCanvas[goGameContinue])) { goGameContinue.GetComponent<CanvasGroup>().alpha = 0; goGameContinue.GetComponent<CanvasGroup>().interactable = true; goGameContinue.gameObject.SetActive(true); MenuPanelFadeIn.Add(goGameContinue); is_other_visible = true; }		
		if (except!=sceneMainMenu && (MemoryStateCanvas[sceneMainMenu])) { sceneMainMenu.GetComponent<CanvasGroup>().alpha = 0; sceneMainMenu.GetComponent<CanvasGroup>().interactable = true; sceneMainMenu.gameObject.SetActive(true); MenuPanelFadeIn.Add(sceneMainMenu); is_other_visible = true; }
		if (except!=sceneSettings && (MemoryStateCanvas[sceneSettings])) { sceneSettings.GetComponent<CanvasGroup>().alpha = 0; sceneSettings.GetComponent<CanvasGroup>().interactable = true; sceneSettings.gameObject.SetActive(true); MenuPanelFadeIn.Add(sceneSettings); is_other_visible = true; }
		if (except!=sceneFacebook && (MemoryStateCanvas[sceneFacebook])) { sceneFacebook.GetComponent<CanvasGroup>().alpha = 0; sceneFacebook.GetComponent<CanvasGroup>().interactable = true; sceneFacebook.gameObject.SetActive(true); MenuPanelFadeIn.Add(sceneFacebook); is_other_visible = true; }
		if (except!=sceneSkins && (MemoryStateCanvas[sceneSkins])) { sceneSkins.GetComponent<CanvasGroup>().alpha = 0; sceneSkins.GetComponent<CanvasGroup>().interactable = true; sceneSkins.gameObject.SetActive(true); MenuPanelFadeIn.Add(sceneSkins); is_other_visible = true; }		
		if (except!=sceneSelectLevel && (MemoryStateCanvas[sceneSelectLevel])) { sceneSelectLevel.GetComponent<CanvasGroup>().alpha = 0; sceneSelectLevel.GetComponent<CanvasGroup>().interactable = true; sceneSelectLevel.gameObject.SetActive(true); MenuPanelFadeIn.Add(sceneSelectLevel); is_other_visible = true; }		
		if (except!=sceneDailyChallenge && (MemoryStateCanvas[sceneDailyChallenge])) { sceneDailyChallenge.GetComponent<CanvasGroup>().alpha = 0; sceneDailyChallenge.GetComponent<CanvasGroup>().interactable = true; sceneDailyChallenge.gameObject.SetActive(true); MenuPanelFadeIn.Add(sceneDailyChallenge); is_other_visible = true; }	
		if (except!=goEveryDayBonus && (MemoryStateCanvas[goEveryDayBonus])) { goEveryDayBonus.GetComponent<CanvasGroup>().alpha = 0; goEveryDayBonus.GetComponent<CanvasGroup>().interactable = true; goEveryDayBonus.gameObject.SetActive(true); MenuPanelFadeIn.Add(goEveryDayBonus); is_other_visible = true; }		
		if (except!=sceneShop && (MemoryStateCanvas[sceneShop])) { sceneShop.GetComponent<CanvasGroup>().alpha = 0; sceneShop.GetComponent<CanvasGroup>().interactable = true; sceneShop.gameObject.SetActive(true); MenuPanelFadeIn.Add(sceneShop); is_other_visible = true; }
		// если не вернулись никакие доп меню, значит возвращаем главное меню
		if (!is_other_visible) { setTopOnMainMenu(); sceneMainMenu.GetComponent<CanvasGroup>().alpha = 0; sceneMainMenu.GetComponent<CanvasGroup>().interactable = true; sceneMainMenu.gameObject.SetActive(true); MenuPanelFadeIn.Add(sceneMainMenu); }
		// Emptying the snapshot here lets the next setMemoryStateCanvas call Add the same keys
		// again without throwing.
		MemoryStateCanvas.Clear();
	}
#endregion SetMemoryStateCanvas
        
	#region Language
  	/// <summary>
  	/// The dropdown index is cast straight to LangType and saved as an int, so the order of the
  	/// dropdown options must match the enum order.
  	/// </summary>
  	public void OnValueChangeLang(Dropdown target) {
		setCurrentLang((LangType) target.value,false);
		
		gc.PM.setLanguage(target.value);
	}

    /// <summary>
    /// Only resets the language fly state to time zero and direction Left; nothing is moved in this
    /// method.
    /// </summary>
    public void flyLang()
	{
		playFXButton();

		timerFlyLang = 0;
		curFlyLang = typeFlyLang.Left;
	}
		
	/// <summary>
	/// Cycles to the next language and wraps at the end of gc.LM.arLang. Example: with 3 languages
	/// and the current index at 2, 2+1 &gt;= 3, so the next index is 0.
	/// </summary>
	public void tglLanguage()
	{
		int id_next = (int) gc.LM.currentLanguage;
		
		if (id_next+1 >= gc.LM.arLang.Length) { id_next = 0; }
		else { id_next += 1; }
		
		setCurrentLang((LangType) id_next,false);

		gc.PM.setLanguage(id_next);
    }

  	/// <summary>
  	/// Stores the new language, then re-runs every canvas text setter so all open and hidden panels
  	/// show the new strings.
  	/// </summary>
  	public void setCurrentLang(LangType curLang, bool with_dropdown_lang=true) {
		gc.LM.currentLanguage = curLang;
		
		// setTop
		setCanvasTop();
		
		// setMainMenu
		setCanvasMainMenu();
		
		// setShop
		setCanvasShop();
			
		// setSettings
		setCanvasSettings(true);
		
		// setFacebook
		setCanvasFacebook();
		
		// setMultiplayer
		setCanvasMultiplayer();
		
		// setDailyChallenge
		setCanvasDailyChallenge();
		
		// setSelectLevel
		setCanvasSelectLevel();
		
		// setContinue
		setCanvasContinue();
		
		// setGameOverMulti
		setCanvasGameOverMulti();
		
		// setGameOverMultiEnemy
		setCanvasGameOverMultiEnemy();
		
		// setStartGame
		setCanvasStartGame();
		
		// setMsgBox
		setCanvasMsgBox();
		
		// buttons skins
		setCanvasBtnsSkins();
		
		// buttons item boosters
		setCanvasBtnsItemBooster();
						
		// The object-based texts need the booster, skin and location objects to be ready.
		// setLangItemBoosters, for example, dereferences itemBoosterGO, which is assigned only in
		// initItemBoosters.
		if (isReadyObjects) {
			// setItemBoosterName
			setLangItemBoosters();
			
			// setSkinsName & setSkinsDesc
			setLangSkins();
			
			// setLocationsName & setLocationsDesc
			setLangLocations();
		}
	}
     
	#endregion Language
	
	#region ItemBooster
	/// <summary>
	/// Looks up "booster_name_" plus id and "booster_desc_" plus id in the current language table.
	/// A missing key throws KeyNotFoundException. Only the name is written to the list entry; the
	/// uppercased description is kept for setSelectBooster to show.
	/// </summary>
	public void setLangItemBoosters() {
        Dictionary<string, string> curLang = gc.LM.langs[(int)gc.LM.currentLanguage];

        foreach(KeyValuePair<string, NorvoraObjectBooster> pair in gc.ObjectsM.ObjectsItemBooster) {
          Transform trPanel = pair.Value.itemBoosterGO.transform.Find("PanelMain");
          pair.Value.langName = curLang["booster_name_" + pair.Value.id].ToUpper();
          pair.Value.langDescription = curLang["booster_desc_" + pair.Value.id].ToUpper();
          trPanel.Find("TextName").GetComponent<Text>().text = pair.Value.langName;
        } // end foreach
	}

	/// <summary>
	/// Clones templateItemBooster once for each booster and stacks the clones downward. It wires
	/// each clone's UI references, sprites, saved count and click handlers onto its booster object,
	/// then sizes the scroll content to fit.
	/// </summary>
	public void initItemBoosters() {
		float ph=500,y=1075,o=y;
		int num=1;
		
		Transform trSelectLevel = sceneSelectLevel.transform.Find("BtnBooster");
		Transform trDailyChallenge = sceneDailyChallenge.transform.Find("BtnBooster");

		// delete saved ids
		listBoosterBtns.Clear();

		// build
		foreach(NorvoraObjectBooster l in gc.ObjectsM.ObjectsItemBooster.Values) {
		  // Positions start at -1075 and step by 500, so the first clone sits at -1075 and the
		  // second at -1575.
		  var tmp = Instantiate<Transform>(templateItemBooster, templateItemBooster.parent);
		  tmp.localPosition = new Vector3(0, -o);
		  tmp.name = "Booster_" + l.id;
		  l.itemBoosterGO = tmp.gameObject;

		  Transform trPanel = l.itemBoosterGO.transform.Find("PanelMain");
		  l.itemBoosterImgSelectBooster = trPanel.Find("Icon").Find("Image").GetComponent<Image>();
		  l.txtItemBoosterCount = trPanel.Find("TextValue").GetComponent<Text>();

		  // The select-level and daily-challenge BtnBooster panels must each have a child named
		  // "ItemBooster" plus the booster id. If one is missing, Find returns null and the
		  // following .transform access throws.
		  var trSelectLevelItemBooster = trSelectLevel.Find("ItemBooster" + l.id).transform;
		  l.txtItemBoosterCountOnSelectLevel = trSelectLevelItemBooster.Find("Text").GetComponent<Text>();
		  l.itemBoosterImgSelectLevel = trSelectLevelItemBooster.Find("Image").GetComponent<Image>();

		  var trDailyChallengeItemBooster = trDailyChallenge.Find("ItemBooster" + l.id).transform;
		  l.txtItemBoosterCountOnDailyChallenge = trDailyChallengeItemBooster.Find("Text").GetComponent<Text>();
		  l.itemBoosterImgDailyChallenge = trDailyChallengeItemBooster.Find("Image").GetComponent<Image>();

		  l.anim = l.itemBoosterGO.GetComponent<Animator>();

		  l.trBtnBuy = trPanel.Find("BtnBuy");
		  l.btnBtnBuy = l.trBtnBuy.GetComponent<Button>();
		  l.imgBtnBuy = l.trBtnBuy.GetComponent<Image>();
		  l.trBtnBuy.Find("TextValue").GetComponent<Text>().text = l.price + "";

		  // set image
		  l.itemBoosterImgSelectBooster.sprite=l.spritesImage[0];
		  l.itemBoosterImgSelectLevel.sprite=l.spritesImage[0];
		  l.itemBoosterImgDailyChallenge.sprite=l.spritesImage[0];
		  // set count
		  l.count = gc.PM.getCountItemBooster(l.id);

		  // The lambda captures this per-iteration local, so each buy button passes its own
		  // booster id.
		  string tmp_id = l.id;
		  l.trBtnBuy.GetComponent<Button>().onClick.AddListener(() => buyBooster(tmp_id));

		  // select_booster
		  string tmp_sel_id = l.id;
		  tmp.GetComponent<Button>().onClick.AddListener(() => selectBooster(tmp_sel_id));

		  tmp.gameObject.SetActive(true);
		  listBoosterBtns.Add(l.id, tmp);

		  o += ph;
		  num++;
		}

		Vector2 sd = templateItemBooster.parent.GetComponent<RectTransform>().sizeDelta;
		// Content height is 2*y plus one step for each booster after the first. Example: with 4
		// boosters, 2*1075 + 3*500 = 3650.
		templateItemBooster.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(sd.x, y * 2 + (gc.ObjectsM.ObjectsItemBooster.Values.Count - 1) * ph);			

		// Runs after every clone exists and the content height is final.
		snapScriptScrollBooster.refreshBtns();
	}
	
	/// <summary>
	/// Writes counts as "x 3"-style text on all three places a booster appears. It reads
	/// cur_available_buy, so refreshAvailableItemBoosters should run first for the tint to be
	/// current.
	/// </summary>
	public void repaintBoostersCount() {
    foreach(KeyValuePair<string, NorvoraObjectBooster> pair in gc.ObjectsM.ObjectsItemBooster) {
      pair.Value.txtItemBoosterCount.text = "x " + pair.Value.count;
      pair.Value.txtItemBoosterCountOnSelectLevel.text = "x " + pair.Value.count;
      pair.Value.txtItemBoosterCountOnDailyChallenge.text = "x " + pair.Value.count;

      // in daily challenge and select level - backgroud Grayscale
      if (pair.Value.cur_available_buy) {
        // The parent image of the count text is full white when the booster is available and half
        // transparent (alpha 0.5) when it is not.
        pair.Value.txtItemBoosterCountOnSelectLevel.transform.parent.GetComponent<Image>().color = new Color(1,1,1,1);
        pair.Value.txtItemBoosterCountOnDailyChallenge.transform.parent.GetComponent<Image>().color = new Color(1,1,1,1);
      } else {
        pair.Value.txtItemBoosterCountOnSelectLevel.transform.parent.GetComponent<Image>().color = new Color(1,1,1,0.5f);
        pair.Value.txtItemBoosterCountOnDailyChallenge.transform.parent.GetComponent<Image>().color = new Color(1,1,1,0.5f);
      }

    } // end foreach
	}
	
	// refresh available each item_booster
	public void refreshAvailableItemBoosters() {
    // Recomputes cur_available_buy for each booster from progress gates, then greys its buy button
    // when the booster is unavailable or unaffordable.
    int cur_max = gc.getMaxAllLevels();

    foreach(NorvoraObjectBooster booster in gc.ObjectsM.ObjectsItemBooster.Values) {
      // if available first
      bool is_OK = false;
      // Each threshold of zero or less means no requirement, and all three gates must pass.
      // Example: available_level 5 with cur_max 3 fails, whatever the scores are.
      if (booster.available_level <= 0 || booster.available_level<=cur_max) {
        if (booster.available_HiScore <= 0 || booster.available_HiScore<=gc.ScoreM.highscore) {
          if (booster.available_SumScore <= 0 || booster.available_SumScore<=gc.ScoreM.sum_score) {
            is_OK = true;
          }
        }
      }

      booster.cur_available_buy = is_OK;
      if (is_OK) {
        // An available booster priced above CurMoney gets the grayscale material. A null material
        // restores the default look.
        if (booster.price > gc.PM.CurMoney) { booster.imgBtnBuy.material = materialGrayscale; }
        else { booster.imgBtnBuy.material = null; }
      } else {
        booster.imgBtnBuy.material = materialGrayscale;
      }
    } // end foreach
  }
	
	// refreshBoostersOnly, for example buy only one
	public void refreshBoosters() {
		// Applies the same availability and price rule to the shared buy button of the currently
		// selected booster. The ContainsKey guard skips this when the stored id is not a booster
		// key.
		refreshAvailableItemBoosters();
		
		if (gc.ObjectsM.ObjectsItemBooster.ContainsKey(lastIdSelectItemBooster)) {
			NorvoraObjectBooster lo = gc.ObjectsM.ObjectsItemBooster[lastIdSelectItemBooster];
			if (lo.cur_available_buy) {
				if (lo.price > gc.PM.CurMoney) { imgBtnItemBoosterBuy.material = materialGrayscale; }
				else { imgBtnItemBoosterBuy.material = null; }
			} else {
				imgBtnItemBoosterBuy.material = materialGrayscale;
			}
		}
	}

	// animStateOnly
	public void setAnimStateAllItemBooster(string id_select) {
        // Fires trSelect on the matching booster's animator and trDeselect on every other one.
        foreach(KeyValuePair<string, NorvoraObjectBooster> pair in gc.ObjectsM.ObjectsItemBooster) {
          if (pair.Value.id == id_select) { pair.Value.anim.SetTrigger("trSelect"); }
          else { pair.Value.anim.SetTrigger("trDeselect"); }
        } // end foreach
	}

	// idem set ActiveItemBooster
  public void setSelectBooster(string id, bool with_fade=true, bool only_anim_select=false) {

     // setAnimStateOnly for all
    if (with_fade && !only_anim_select) {
      // This branch needs lastIdSelectItemBooster to be an existing key, or the indexer throws.
      // The previous selection is deselected before the id is overwritten.
      gc.ObjectsM.ObjectsItemBooster[lastIdSelectItemBooster].anim.SetTrigger("trDeselect");
    }

    lastIdSelectItemBooster = id;
    NorvoraObjectBooster lob_sel = gc.ObjectsM.ObjectsItemBooster[id];

        // The shared buy button follows the rule used in refreshAvailableItemBoosters: grey when
        // the booster is unavailable or unaffordable.
        if (lob_sel.cur_available_buy) {
          if (lob_sel.price > gc.PM.CurMoney) { imgBtnItemBoosterBuy.material = materialGrayscale; }
          else { imgBtnItemBoosterBuy.material = null; }
        } else {
          imgBtnItemBoosterBuy.material = materialGrayscale;
        }

    if (with_fade) { lob_sel.anim.SetTrigger("trSelect"); }

    // The pending sprite and description are held in fields. Only the no-fade branch below applies
    // them directly; the fade branch just arms stateSelectItemBooster, its timer and its flag.
    spriteSelectItemBooster = lob_sel.spritesImage[0];
    strDescSelectItemBooster = lob_sel.langDescription;

    if (with_fade && !only_anim_select) {
      // select with fade
      stateSelectItemBooster = StateFade.FadeOut;
      timeSelectItemBooster = 0;
      isSelectItemBooster = true;
    } else {
      // select without fade
      imgBooster.color = Color.white;
      imgBooster.sprite = spriteSelectItemBooster;
      txtDescBooster.color = Color.white;
      txtDescBooster.text = strDescSelectItemBooster;
    }

    // The no-fade, animation-only path resets every booster animator, including the one that was
    // previously selected. With with_fade true and only_anim_select true, the new booster gets
    // trSelect, but the old one is never deselected.
    if (!with_fade && only_anim_select) {
      setAnimStateAllItemBooster(lastIdSelectItemBooster);
    }
  }

  public void selectBooster(string id_booster, bool with_fx = true) {
    // Reselecting the booster that is already selected does nothing, so no sound or scroll
    // repeats.
    if (lastIdSelectItemBooster != id_booster) {
      if (with_fx) { playFXButton(); }

      setSelectBooster(id_booster);
      snapScriptScrollBooster.setScroll(id_booster);
    }
  }

	public void buyBooster(string id_booster) {
		// Selects without the button sound, because btnBuyBoosterProcess plays its own sound for
		// every outcome.
		selectBooster(id_booster, false);
		btnBuyBoosterProcess(id_booster);
	}
		
	public void btnBuyBooster() { btnBuyBoosterProcess(lastIdSelectItemBooster); }
	
	/// <summary>
	/// Three outcomes. If the booster is available and affordable, it plays FXBuy and calls
	/// gc.buyBooster. If it is available but too expensive, it plays the button sound and opens the
	/// shop. If it is unavailable, it shows the not-available toast.
	/// </summary>
	public void btnBuyBoosterProcess(string id) {
      NorvoraObjectBooster cur_io = gc.ObjectsM.ObjectsItemBooster[id];

      if (cur_io.cur_available_buy) {
      // paid
      if (gc.PM.CurMoney >= cur_io.price) { // successFX
        playFX(FXBuy);
        gc.buyBooster(id, false);
      } else { // errorFX
        playFXButton();
          goToShopFromBooster();
      }
      } else { // error and FX
        playFXButton();
        showToastNotAvailableItemBooster(id);
      }
	}
	#endregion ItemBooster
	
	#region Location
	
	// initEnabledLocations (by data)
	public void initEnabledLocations() {
        // Every id returned by PM must exist in ObjectsLocations, or the indexer throws. Flags are
        // only switched on here and never cleared.
        string[] loc = gc.PM.getEnabledLocations();
        for (int i = 0; i < loc.Length; i++) {
          gc.ObjectsM.ObjectsLocations[loc[i]].is_enabled = true;
        }
	}
	
	// call only once on run or if added some locations
	public void initLocations() {
        // Builds one list entry per location, ordered by its sort value. It sets the buy or play
        // state of each entry and wires its select and buy clicks.
        initEnabledLocations();

        float ph = 530, y = 770, o = y;
        int num = 1;

        // delete saved ids
        listLocationBtns.Clear();

        // sort
        int startS = 10000, endS = -10000;
        Dictionary<int, string> sortToID = new Dictionary<int, string>();

        foreach (NorvoraObjectLocation l in gc.ObjectsM.ObjectsLocations.Values)
        {
          // Only the first location with a given sort value is kept, so a location that repeats an
          // earlier sort value gets no button. The loop also tracks the lowest and highest sort
          // value.
          if (!sortToID.ContainsKey(l.sort))
          {
            if (l.sort < startS) { startS = l.sort; }
            if (l.sort > endS) { endS = l.sort; }

            sortToID.Add(l.sort, l.id);
          }
        }

        // Walks every integer between the lowest and highest sort values and skips the gaps.
        // Example: sorts 1, 3 and 7 make i run from 1 to 7 and build three entries in that order.
        // With no locations, 10000 > -10000, so the loop body never runs.
        for (int i = startS; i <= endS; i++)
        {
          if (!sortToID.ContainsKey(i)) { continue; }

          NorvoraObjectLocation l = gc.ObjectsM.ObjectsLocations[sortToID[i]];
          // model
          var tmp = Instantiate<Transform>(templateLocation, templateLocation.parent);
          // Positions start at -770 and step by 530, so the second entry sits at -1300.
          tmp.localPosition = new Vector3(0, -o);
          tmp.name = "Location_" + l.id;
          l.trLocation = tmp;

          Transform trPanel = tmp.Find("PanelMain");
          l.imgPanel = trPanel.GetComponent<Image>();
          l.imgPanel.sprite = l.sprite_panel;

          l.trBtnBuy = trPanel.Find("ImageBuy");
          l.imgBuy = l.trBtnBuy.GetComponent<Image>();
          l.imgBuy.sprite = l.sprite_buy;

          l.trBtnPlay = trPanel.Find("ImagePlay");
          l.imgPlay = l.trBtnPlay.GetComponent<Image>();
          l.imgPlay.sprite = l.sprite_play;

          l.trButtonBuyGreen = trPanel.Find("BtnBuy");

          l.txtPrice = l.trButtonBuyGreen.Find("TextValue").GetComponent<Text>();
          l.txtPrice.text = l.price + "";

          l.anim = tmp.GetComponent<Animator>();

          // select
          l.goPanelSelectItem = tmp.Find("PanelSelectItem").gameObject;
          // The selection frame is shown only on the entry whose id matches lastIdSelectLocation
          // when the list is built.
          if (l.id == lastIdSelectLocation) {
            l.goPanelSelectItem.SetActive(true);
          } else {
            l.goPanelSelectItem.SetActive(false);
          }

          // buttons
          if (l.is_enabled) {
            // if paid

            // hide "price"
            l.trBtnBuy.gameObject.SetActive(false);
            // show "play"
            l.trBtnPlay.gameObject.SetActive(true);
            // hide "button buy"
            l.trButtonBuyGreen.gameObject.SetActive(false);
          } else {
            // if don't paid

            // show "button buy"
            l.trButtonBuyGreen.gameObject.SetActive(true);
            //enabled button, or no
            if (l.price > gc.PM.CurMoney) {
              l.trButtonBuyGreen.GetComponent<Image>().material = materialGrayscale;
            } else {
              l.trButtonBuyGreen.GetComponent<Image>().material = null;
            }

            // show "price"
            l.trBtnBuy.gameObject.SetActive(true);
            // hide "play"
            l.trBtnPlay.gameObject.SetActive(false);
          }

          // select_location
          string tmp_sel_id = l.id;
          tmp.GetComponent<Button>().onClick.AddListener(() => btnLocationSelectOnClickEvent(tmp_sel_id));
          // buy_location
          l.trButtonBuyGreen.GetComponent<Button>().onClick.AddListener(() => btnLocationBuyOnClickEvent(tmp_sel_id));

          tmp.gameObject.SetActive(true);
          listLocationBtns.Add(l.id, tmp);

          o += ph;
          num++;
        }

        sortToID.Clear();
        sortToID = null;

        Vector2 sd = templateLocation.parent.GetComponent<RectTransform>().sizeDelta;
        // Height uses the total location count: 2*770 + (n-1)*530, so 3 locations give 2600. A
        // location skipped for a duplicate sort value still adds a step.
        templateLocation.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(sd.x, y * 2 + (gc.ObjectsM.ObjectsLocations.Values.Count - 1) * ph);

        snapScriptScrollLocation.refreshBtns();
	}

	/// <summary>
	/// Only stores the uppercased name and description from the "location_name_" and
	/// "location_desc_" keys; nothing on screen changes here. A missing key throws.
	/// </summary>
	public void setLangLocations() {
        Dictionary<string, string> curLang = gc.LM.langs[(int)gc.LM.currentLanguage];

        foreach(KeyValuePair<string, NorvoraObjectLocation> pair in gc.ObjectsM.ObjectsLocations) {
          pair.Value.langName = curLang["location_name_" + pair.Value.id].ToUpper();
          pair.Value.langDescription = curLang["location_desc_" + pair.Value.id].ToUpper();
        } // end foreach
	}

  public void refreshLocationAfterBuy(string id)
  {
    // Marks the location as owned and switches its entry to the play state. Then it re-applies the
    // current selection without a fade, so the details panel and the buy and change buttons
    // reflect the purchase.
    NorvoraObjectLocation l = gc.ObjectsM.ObjectsLocations[id];
    l.is_enabled = true;

    // enabled button,or no
    l.trBtnBuy.gameObject.SetActive(false);
    l.trBtnPlay.gameObject.SetActive(true);
    l.trButtonBuyGreen.gameObject.SetActive(false);

    setSelectLocation(lastIdSelectLocation, false);
  }
	
	// refresh available each location
	public void refreshLocations() {

        // Only unowned locations are re-greyed against current money. Owned entries have their buy
        // button hidden.
        foreach (NorvoraObjectLocation l in gc.ObjectsM.ObjectsLocations.Values)
        {
          if (!l.is_enabled)
          {
            // if don't paid
            //enabled button, or no
            if (l.price > gc.PM.CurMoney)
            {
              l.trButtonBuyGreen.GetComponent<Image>().material = materialGrayscale;
            }
            else
            {
              l.trButtonBuyGreen.GetComponent<Image>().material = null;
            }
          }
        } // end foreach
	}

	// animStateOnly
	public void setAnimStateAllLocation(string id_select) {

        // setAnimStateOnly for all
        foreach (KeyValuePair<string, NorvoraObjectLocation> pair in gc.ObjectsM.ObjectsLocations)
        {
          // Fires trSelect on the matching location and trDeselect on all the others.
          if (pair.Value.id == id_select) { pair.Value.anim.SetTrigger("trSelect"); }
          else { pair.Value.anim.SetTrigger("trDeselect"); }
        }
	}

	// idem set ActiveLocation
  public void setSelectLocation(string id, bool with_fade = true, bool only_anim_select = false) {
      // Loaded for the "have_location" text that replaces the description of an owned location.
      Dictionary<string, string> curLang = gc.LM.langs[(int)gc.LM.currentLanguage];

     // setAnimStateOnly for all
    if (with_fade && !only_anim_select) {
      // Needs lastIdSelectLocation to be an existing key, or the indexer throws.
      gc.ObjectsM.ObjectsLocations[lastIdSelectLocation].anim.SetTrigger("trDeselect");
    }

    lastIdSelectLocation = id;
    NorvoraObjectLocation lob_sel = gc.ObjectsM.ObjectsLocations[id];

        // For an owned location, buy is disabled and change is enabled unless it is already the
        // active location. For an unowned one, buy is enabled (greyed if unaffordable) and change
        // is disabled.
        if (lob_sel.is_enabled) {
          imgBtnSkinsBuy.material = null;
          btnSkinsBuy.interactable = false;
          if (lob_sel.id == gc.PM.getActiveLocation()) {
            btnSkinsChange.interactable = false;
          } else {
            btnSkinsChange.interactable = true;
          }
        } else {
          if (lob_sel.price > gc.PM.CurMoney) {
            imgBtnSkinsBuy.material = materialGrayscale;
          } else {
            imgBtnSkinsBuy.material = null;
          }
          btnSkinsBuy.interactable = true;
          btnSkinsChange.interactable = false;
        }

    if (with_fade) { lob_sel.anim.SetTrigger("trSelect"); }

    spriteSelectLocationTop = lob_sel.sprite_podium_top;
    spriteSelectLocationBottom = lob_sel.sprite_podium_bottom;
    spriteSelectLocationLamp = lob_sel.sprite_podium_lamp;
    spriteSelectLocationCube = lob_sel.sprite_podium_cube;
    spriteSelectLocationCB = lob_sel.sprite_podium_cb;
    colorSelectLocationRain = lob_sel.clr_rain_back;

    if (lob_sel.is_enabled) {
      strDescSelectLocation = curLang["have_location"].ToUpper();
    } else {
      strDescSelectLocation = lob_sel.langDescription;
    }

    // With a fade, the podium sprites, rain colour and description wait in the fields set above
    // until the fade state runs. Without a fade, they are applied to the podium images
    // immediately.
    if (with_fade && !only_anim_select) {
      // select with fade
      stateSelectLocation = StateFade.FadeOut;
      timeSelectLocation = 0;
      isSelectLocation = true;
    } else {
      // select without fade
      imgLocationsPanelPodiumLamp.color = Color.white;
      imgLocationsPanelPodiumLamp.sprite = spriteSelectLocationLamp;

          imgLocationsPanelPodiumTop.sprite = spriteSelectLocationTop;
      imgLocationsPanelPodiumBottom.sprite = spriteSelectLocationBottom;

      imgLocationsPanelPodiumCube1.sprite = spriteSelectLocationCube;
      imgLocationsPanelPodiumCube2.sprite = spriteSelectLocationCube;

          imgLocationsPanelPodiumCB1.sprite = spriteSelectLocationCB;
          imgLocationsPanelPodiumCB2.sprite = spriteSelectLocationCB;
          imgLocationsPanelPodiumCB3.sprite = spriteSelectLocationCB;

          imgLocationsPanelPodiumRain.color = colorSelectLocationRain;
          imgLocationsPanelPodiumRainBack.color = colorSelectLocationRain;

          txtLocationsPanelDesc.color = Color.white;
          txtLocationsPanelDesc.text = strDescSelectLocation;
          // The description's parent panel is hidden when the text is empty.
          txtLocationsPanelDesc.transform.parent.gameObject.SetActive(strDescSelectLocation.Length > 0);

        }

    // The no-fade, animation-only path resets every location animator and scrolls the list to the
    // selected entry.
    if (!with_fade && only_anim_select) {
      setAnimStateAllLocation(id);
      scrollLocationToSelect();
    }
  }

  // setActiveLocation
  public void setActiveLocation(string new_id) {
        // Shows the selection frame only on the location whose id equals new_id and hides it on
        // all the others.
        foreach (NorvoraObjectLocation l in gc.ObjectsM.ObjectsLocations.Values)
        {
          if (l.id == new_id)
          {
            l.goPanelSelectItem.SetActive(true);
          }
          else
          {
            l.goPanelSelectItem.SetActive(false);
          }
        }
	}
	#endregion Location
}
