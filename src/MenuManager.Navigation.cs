using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.WSA;
using UnityEngine.Events;
using Random = UnityEngine.Random;
using Facebook.Unity;
using UnityEngine.Rendering;
#if UNITY_EDITOR
using UnityEditor;
#endif
#if UNITY_EDITOR
using UnityEditor.U2D;
#endif

using UnityEngine.SceneManagement;
using UnityEngine.Networking;


public partial class MenuManager : MonoBehaviour
{
	public void setLevelBtns()
	{
		LineGame lg = gc.curLineGame;

		//set ID level banner designe
		trMetaLevel.Find("ImageLvl").GetComponent<Image>().sprite = lg.sprLevel;
		trMetaLevel.Find("Text").GetComponent<Text>().color = lg.clrTextLevel;

		//set lock and start level
		for (int i = 0; i < lg.saveLevels.Length; i++)
		{
			Transform trNewLevel = null;
			try
			{
				trNewLevel = lg.listLevelsBtns["Level_" + lg.id + "_" + lg.saveLevels[i]];
			}catch{}

			if (trNewLevel == null)
			{
				trNewLevel = Instantiate(trMetaLevel, trLevelContent, false);
				trNewLevel.gameObject.SetActive(true);
				trNewLevel.name = "Level_" + lg.id + "_" + lg.saveLevels [i];
				if (i==0)
				{
					if (lg.id == 0)
					{
						trNewLevel.Find("Text").GetComponent<Text>().text = gc.LM.getByKey("training");
					}
					else
					{
						trNewLevel.Find("Text").GetComponent<Text>().text = gc.LM.getByKey("start");
					}
				}
				else
				{
					trNewLevel.Find("Text").GetComponent<Text>().text = "" + lg.saveLevels [i];
				}
				addSelectLevelListener(trNewLevel, lg.saveLevels [i]);
                lg.listLevelsBtns.Add(trNewLevel.name, trNewLevel);
            }

			trNewLevel.localPosition = new Vector3(widthSelectLevelLineContentHalf + (widthSelectLevelBtn + SeparatorSelectLevelBtn) * i * 10.0f, 0, 0);
			trNewLevel.GetComponent<Button>().interactable = true;
		}

		//set lock new level
		int[] arr = lg.getAutoLevelsFrom(lg.saveLevels[lg.saveLevels.Length - 1], 7);
		for (int i = 0; i < arr.Length; i++)
		{
			Transform trNewLevel = null;
			try
			{
				trNewLevel = lg.listLevelsBtns["Level_" + lg.id + "_" + arr[i]];
			}
			catch{}

			if (trNewLevel == null)
			{
				trNewLevel = Instantiate(trMetaLevel, trLevelContent, false);
				trNewLevel.gameObject.SetActive(true);
				trNewLevel.name = "Level_" + lg.id + "_" + arr[i];
				if (arr[i] >= 0)
				{
					trNewLevel.Find("Text").GetComponent<Text>().text = "" + arr[i];
				}
				else
				{
					trNewLevel.Find("Text").GetComponent<Text>().text = "COMING SOON";
				}
				// The button is reused once its level is unlocked, so it takes its listener now.
				addSelectLevelListener(trNewLevel, arr[i]);
				lg.listLevelsBtns.Add(trNewLevel.name, trNewLevel);
			}

			trNewLevel.localPosition = new Vector3(widthSelectLevelLineContentHalf + (widthSelectLevelBtn + SeparatorSelectLevelBtn) * (i + lg.saveLevels.Length) * 10.0f, 0, 0);
			trNewLevel.GetComponent<Button>().interactable = false;
		}

		Vector2 oldSize = ((RectTransform)trLevelContent).sizeDelta;
		((RectTransform)trLevelContent).sizeDelta = new Vector2(widthSelectLevelLineContentHalf * 2.0f + (widthSelectLevelBtn + SeparatorSelectLevelBtn) * (lg.saveLevels.Length - 1) * 10.0f, oldSize.y);

		snapScriptScrollLevel.refreshBtns();
	}

	void addSelectLevelListener(Transform trLevelBtn, int lvl)
	{
		trLevelBtn.GetComponent<Button>().onClick.AddListener(
			delegate {
				setSelectLevel(lvl);
				snapScriptScrollLevel.setScroll(lvl.ToString());
			}
		);
	}

	public void setSelectLevel(int lvl, bool with_scroll = false)
	{
		selectLevel = lvl;

		LineGame lg = gc.curLineGame;

		if (with_scroll)
		{
			int num_btn = 0;
			foreach (int i in lg.saveLevels)
			{
				if (i == selectLevel)
				{
					break;
				}
				++num_btn;
			}

			float posBanner = widthSelectLevelLineContentHalf + (widthSelectLevelBtn + SeparatorSelectLevelBtn) * num_btn * 10.0f;
		
			Vector3 v = trLevelContent.localPosition;
			trLevelContent.localPosition = new Vector3(-posBanner, v.y, v.z);
			snapScriptScrollLevel.refreshSelect();
			snapScriptScrollLevel.setScroll(lvl.ToString());
		}

		if (selectLevel == 0)
		{
			if (lg.is_have_training)
			{
				txtSelectLevelBlockPointer.text = gc.LM.getByKey("training");
			}
			else
			{
				txtSelectLevelBlockPointer.text = gc.LM.getByKey("start");
			}
		}
		else
		{
			txtSelectLevelBlockPointer.text = "" + selectLevel;
		}
	}

	public void stopContinue()
	{
		playFXButton();
		goGameContinue.GetComponent<Animator>().SetTrigger("trIdle");
		gc.GameOverAbsolute(true);
	}

	public void ClearMenu()
	{
		goGame.SetActive(false);
		goGameContinue.SetActive(false);
		goPausePanel.SetActive(false);
		goToastPanel.SetActive(false);
		goEveryDayBonus.SetActive(false);
		goSelectBooster.SetActive(false);
		goTopBtnMoney.SetActive(false);
		goTopBtnMoney.SetActive(true);

		sceneMainMenu.SetActive(false);
		sceneShop.SetActive(false);
		isShoping = false;
		sceneSettings.SetActive(false);
		sceneFacebook.SetActive(false);
		sceneSkins.SetActive(false);
		sceneDailyChallenge.SetActive(false);

		redrawCanvas();
	}

	public void setTopOnMainMenu()
	{
		if (goTopBtnBackGeneral.activeSelf)
		{
			goTopBtnBackGeneral.SetActive(false);
		}
		goTopBtnSettings.SetActive(true);
		goTopBtnFB.SetActive(true);
		goTopBtnRank.SetActive(true);
		goTopBtnPause.SetActive(false);

		redrawCanvas();
	}

	public void setTopOnSettings()
	{
		if (!goTopBtnBackGeneral.activeSelf)
		{
			goTopBtnBackGeneral.SetActive(true);
		}
		goTopBtnSettings.SetActive(false);
		goTopBtnFB.SetActive(false);
		goTopBtnRank.SetActive(false);
		goTopBtnPause.SetActive(false);

		redrawCanvas();
	}

	public void setTopOnFacebook()
	{
		if (!goTopBtnBackGeneral.activeSelf)
		{
			goTopBtnBackGeneral.SetActive(true);
		}
		goTopBtnSettings.SetActive(false);
		goTopBtnFB.SetActive(false);
		goTopBtnRank.SetActive(false);
		goTopBtnPause.SetActive(false);

		redrawCanvas();
	}

	public void setTopOnDailyChallenge()
	{
		if (!goTopBtnBackGeneral.activeSelf)
		{
			goTopBtnBackGeneral.SetActive(true);
		}
		goTopBtnSettings.SetActive(false);
		goTopBtnFB.SetActive(false);
		goTopBtnRank.SetActive(false);
		goTopBtnPause.SetActive(false);

		redrawCanvas();
	}

	public void setTopOnSkins()
	{
		if (!goTopBtnBackGeneral.activeSelf)
		{
			goTopBtnBackGeneral.SetActive(true);
		}
		goTopBtnSettings.SetActive(false);
		goTopBtnFB.SetActive(false);
		goTopBtnRank.SetActive(false);
		goTopBtnPause.SetActive(false);

		redrawCanvas();
	}

	public void setTopOnMultiplayer()
	{
		if (!goTopBtnBackGeneral.activeSelf)
		{
			goTopBtnBackGeneral.SetActive(true);
		}
		goTopBtnSettings.SetActive(false);
		goTopBtnFB.SetActive(false);
		goTopBtnRank.SetActive(false);
		goTopBtnPause.SetActive(false);

		redrawCanvas();
	}

	public void setTopOnSelectLevel()
	{
		if (!goTopBtnBackGeneral.activeSelf)
		{
			goTopBtnBackGeneral.SetActive(true);
		}
		goTopBtnSettings.SetActive(false);
		goTopBtnFB.SetActive(false);
		goTopBtnRank.SetActive(false);
		goTopBtnPause.SetActive(false);

		redrawCanvas();
	}

	public void setTopOnShop()
	{
		if (!goTopBtnBackGeneral.activeSelf)
		{
			goTopBtnBackGeneral.SetActive(true);
		}
		goTopBtnSettings.SetActive(false);
		goTopBtnFB.SetActive(false);
		goTopBtnRank.SetActive(false);
		goTopBtnPause.SetActive(false);

		redrawCanvas();
	}

	public void setTopOnEveryday()
	{
		if (!goTopBtnBackGeneral.activeSelf)
		{
			goTopBtnBackGeneral.SetActive(true);
		}
		goTopBtnSettings.SetActive(false);
		goTopBtnFB.SetActive(false);
		goTopBtnRank.SetActive(false);
		goTopBtnPause.SetActive(false);

		redrawCanvas();
	}

	public void setTopOnGame()
	{
		if (goTopBtnBackGeneral.activeSelf)
		{
			goTopBtnBackGeneral.SetActive(false);
		}
		goTopBtnSettings.SetActive(false);
		goTopBtnFB.SetActive(false);
		goTopBtnRank.SetActive(false);
		goTopBtnPause.SetActive(true);

		goGameBonusLevel.SetActive(true);

		redrawCanvas();
	}



	public void closeGeneral()
	{
		if (stateMenuManager == StateMenu.SelectLevel)
		{
			goToMainMenuFromSelectLevel();
		}
		else if (stateMenuManager == StateMenu.Skins)
		{
			goToMainMenuFromSkins();
		}
		else if (stateMenuManager == StateMenu.Shop)
		{
			closeShop();
		}
		else if (stateMenuManager == StateMenu.Everyday)
		{
			CloseEveryDayBonus();
		}
		else if (stateMenuManager == StateMenu.DailyChallenge)
		{
			goToMainMenuFromDailyChallenge();
		}
		else if (stateMenuManager == StateMenu.Settings)
		{
			goToMainMenuFromSettings();
		}
		else if (stateMenuManager == StateMenu.Facebook)
		{
			goToMainMenuFromFacebook();
		}
	}

	public void goToMainMenuFromSettings()
	{
		playFXButton();

		stateMenuManager = StateMenu.Main;

		MenuPanelFadeIn.Remove(sceneSettings);
		MenuPanelFadeOut.Add(sceneSettings);
		sceneSettings.GetComponent<CanvasGroup>().interactable = false;

		isWithFly = gc.isIdleGame;
		if (isWithFly)
		{
			flyPosition = posMainMenu;
			flyLastPosition = gc.transform.position;
			gc.Hero.GetComponent<HeroController>().setSide(true);
			flyPositionHero = posMainMenuHero;
			flyLastPositionHero = gc.Hero.transform.position;
			timerFly = 0;
		}

		setTopOnMainMenu();

		sceneMainMenu.GetComponent<CanvasGroup>().alpha = 0;
		sceneMainMenu.GetComponent<CanvasGroup>().interactable = true;
		sceneMainMenu.SetActive(true);
		MenuPanelFadeIn.Add(sceneMainMenu);
	}

	public void goToSettingsFromMainMenu()
	{
		playFXButton();

		stateMenuManager = StateMenu.Settings;

		MenuPanelFadeIn.Remove(sceneMainMenu);
		MenuPanelFadeOut.Add(sceneMainMenu);
		sceneMainMenu.GetComponent<CanvasGroup>().interactable = false;

		isWithFly = gc.isIdleGame;
		if (isWithFly)
		{
			flyLastPosition = gc.transform.position;
			flyPosition = posSettings;
			sceneSettings.transform.position = posSettings;
			gc.Hero.GetComponent<HeroController>().setSide(false);
			flyLastPositionHero = gc.Hero.transform.position;
			flyPositionHero = posSettingsHero;
			timerFly = 0;
		}
		else
		{
			sceneSettings.transform.position = gc.transform.position;
		}

		setTopOnSettings();

		sceneSettings.GetComponent<CanvasGroup>().alpha = 0;
		sceneSettings.GetComponent<CanvasGroup>().interactable = true;
		sceneSettings.gameObject.SetActive(true);
		MenuPanelFadeIn.Add(sceneSettings);
	}

	public void goToMainMenuFromFacebook()
	{
		playFXButton();

		stateMenuManager = StateMenu.Main;

		MenuPanelFadeIn.Remove(sceneFacebook);
		MenuPanelFadeOut.Add(sceneFacebook);
		sceneFacebook.GetComponent<CanvasGroup>().interactable = false;

		isWithFly = gc.isIdleGame;
		if (isWithFly)
		{
			flyPosition = posMainMenu;
			flyLastPosition = gc.transform.position;
			gc.Hero.GetComponent<HeroController>().setSide(true);
			flyPositionHero = posMainMenuHero;
			flyLastPositionHero = gc.Hero.transform.position;
			timerFly = 0;
		}

		setTopOnMainMenu();

		sceneMainMenu.GetComponent<CanvasGroup>().alpha = 0;
		sceneMainMenu.GetComponent<CanvasGroup>().interactable = true;
		sceneMainMenu.SetActive(true);
		MenuPanelFadeIn.Add(sceneMainMenu);
	}


	public void goToFacebookFromMainMenu()
	{
		playFXButton();

		stateMenuManager = StateMenu.Facebook;

		MenuPanelFadeIn.Remove(sceneMainMenu);
		MenuPanelFadeOut.Add(sceneMainMenu);
		sceneMainMenu.GetComponent<CanvasGroup>().interactable = false;

		isWithFly = gc.isIdleGame;
		if (isWithFly)
		{
			flyLastPosition = gc.transform.position;
			flyPosition = posFacebook;
			sceneFacebook.transform.position = posFacebook;
			gc.Hero.GetComponent<HeroController>().setSide(false);
			flyLastPositionHero = gc.Hero.transform.position;
			flyPositionHero = posFacebookHero;
			timerFly = 0;
		}
		else
		{
			sceneFacebook.transform.position = gc.transform.position;
		}

		setTopOnFacebook();
	
		sceneFacebook.GetComponent<CanvasGroup>().alpha = 0;
		sceneFacebook.GetComponent<CanvasGroup>().interactable = true;
		sceneFacebook.gameObject.SetActive(true);
		MenuPanelFadeIn.Add(sceneFacebook);
	}




	public void goToMainMenuFromDailyChallenge()
	{
		playFXButton();

		stateMenuManager = StateMenu.Main;

		MenuPanelFadeIn.Remove(sceneDailyChallenge);
		MenuPanelFadeOut.Add(sceneDailyChallenge);
		sceneDailyChallenge.GetComponent<CanvasGroup>().interactable = false;

		isWithFly = gc.isIdleGame;
		if (isWithFly)
		{
			flyPosition = posMainMenu;
			flyLastPosition = gc.transform.position;
			gc.Hero.GetComponent<HeroController>().setSide(true);
			flyPositionHero = posMainMenuHero;
			flyLastPositionHero = gc.Hero.transform.position;
			timerFly = 0;
		}

		setTopOnMainMenu();

		sceneMainMenu.GetComponent<CanvasGroup>().alpha = 0;
		sceneMainMenu.GetComponent<CanvasGroup>().interactable = true;
		sceneMainMenu.SetActive(true);
		MenuPanelFadeIn.Add(sceneMainMenu);
	}

	public void goToDailyChallengeFromMainMenu()
	{
		playFXButton();

		bool is_have_inet = false;
		if (gc.WebM.isInternetConnected)
		{
			is_have_inet = true;
		}

		if (!is_have_inet)
		{
			showToastNoInternet();
		}
		else
		{
			stateMenuManager = StateMenu.DailyChallenge;

			MenuPanelFadeIn.Remove(sceneMainMenu);
			MenuPanelFadeOut.Add(sceneMainMenu);
			sceneMainMenu.GetComponent<CanvasGroup>().interactable = false;

			isWithFly = gc.isIdleGame;
			if (isWithFly)
			{
				flyLastPosition = gc.transform.position;
				flyPosition = posDailyChallenge;
				sceneDailyChallenge.transform.position = posDailyChallenge;
				gc.Hero.GetComponent<HeroController>().setSide(false);
				flyLastPositionHero = gc.Hero.transform.position;
				flyPositionHero = posDailyChallengeHero;
				timerFly = 0;
			}
			else
			{
				sceneDailyChallenge.transform.position = gc.transform.position;
			}
			setTopOnDailyChallenge();

			sceneDailyChallenge.GetComponent<CanvasGroup>().alpha = 0;
			sceneDailyChallenge.GetComponent<CanvasGroup>().interactable = true;
			sceneDailyChallenge.gameObject.SetActive(true);
			MenuPanelFadeIn.Add(sceneDailyChallenge);
		}
	}

	public void refreshShopItems(bool is_have_inet)
	{
		for (int i = 1; i <= 5; ++i)
		{
			Transform trBtnItem = sceneShop.transform.Find("BtnItem" + i);
			trBtnItem.Find("Price").gameObject.SetActive(is_have_inet);
			trBtnItem.Find("PriceBuy").gameObject.SetActive(!is_have_inet);
		}
		sceneShop.transform.Find("BtnItemSocial").GetComponent<Button>().interactable = (stateMenuManager != StateMenu.Game) ? true : false;
	}

	public void goToShop()
	{
		if (isShoping) { return; }
		playFXButton();

		if (!checkShopBtn())
		{
			showToastNoInternet();
			refreshShopItems(false);
		}
		else
		{
			refreshShopItems(true);
		}

		BackupStateMenu = stateMenuManager;
		stateMenuManager = StateMenu.Shop;

		isShoping = true;

		isWithFly = gc.isIdleGame;
		sceneShop.GetComponent<CanvasGroup>().alpha = 0;
		sceneShop.GetComponent<CanvasGroup>().interactable = true;
		if (isWithFly)
		{
			flyLastPosition = gc.transform.position;
			flyPosition = posShop;
			sceneShop.transform.position = posShop;
			gc.Hero.GetComponent<HeroController>().setSide(false);
			flyLastPositionHero = gc.Hero.transform.position;
			flyPositionHero = posShopHero;
			timerFly = 0;
		}
		else
		{
			sceneShop.transform.position = gc.transform.position;
		}

		setTopOnShop();
		sceneShop.SetActive(true);
		MenuPanelFadeIn.Add(sceneShop);

		if (!gc.isIdleGame && !gc.isContinueGameOver)
		{
			gc.PauseGame(false);
		}
		else
		{
			if (gc.isContinueGameOver)
			{
				gc.setSpeedForce(0);
				goGameContinue.GetComponent<Animator>().SetTrigger("trSkip");
				isGameOverSkipAnim = true;
				txtGameOverScore.text = "" + ScoreM.current_score;

				//kill btn roulette
				isGameOverRouletteSkipAnim = true;

				int ss = ScoreM.sum_score;
				int next_sum = ScoreM.getNextSumScoreLevel(ss);
				txtRouletteSumscore.text = ss + "  /  " + next_sum;
				Vector2 vpos = goRouletteProgressFront.transform.GetComponent<RectTransform>().anchorMax;
				float target_xAnchorMax = 1f - (next_sum - ss) / (float)ScoreM.koef_gift_by_score;

				txtRouletteCount.text = "x " + ScoreM.count_gift;
				goRouletteProgressFront.transform.GetComponent<RectTransform>().anchorMax = new Vector2(target_xAnchorMax, vpos.y);
				btnGameOverRoulette.GetComponent<Button>().interactable = ScoreM.count_gift > 0;
				btnGameOverRoulette.GetComponent<Animator>().SetInteger("CountGift", ScoreM.count_gift);
			}

			setMemoryStateCanvas(sceneShop);
		}
	}

	public void goToShopFromBooster()
	{
		CloseSelectBooster();
		goToShop();
	}

	public void closeShop()
	{
		if (!isShoping) { return; }
		playFXButton();
		isShoping = false;

		isWithFly = gc.isIdleGame;
		if (isWithFly)
		{
			flyPosition = flyLastPosition;
			flyLastPosition = gc.transform.position;
			if (BackupStateMenu == StateMenu.Main)
			{
				gc.Hero.GetComponent<HeroController>().setSide(true);
				flyPositionHero = posMainMenuHero;
			}
			else if (BackupStateMenu == StateMenu.SelectLevel)
			{
				gc.Hero.GetComponent<HeroController>().setSide(true);
				flyPositionHero = posSelectLevelHero;
			}
			else if (BackupStateMenu == StateMenu.Multiplayer)
			{
				gc.Hero.GetComponent<HeroController>().setSide(false);
				flyPositionHero = posMultiplayerHero;
			}
			else if (BackupStateMenu == StateMenu.Settings)
			{
				gc.Hero.GetComponent<HeroController>().setSide(false);
				flyPositionHero = posSettingsHero;
			}
			else if (BackupStateMenu == StateMenu.Skins)
			{
				gc.Hero.GetComponent<HeroController>().setSide(false);
				flyPositionHero = posSkinsHero;
			}
			else if (BackupStateMenu == StateMenu.DailyChallenge)
			{
				gc.Hero.GetComponent<HeroController>().setSide(false);
				flyPositionHero = posDailyChallengeHero;
			}
			else if (BackupStateMenu == StateMenu.Facebook)
			{
				gc.Hero.GetComponent<HeroController>().setSide(false);
				flyPositionHero = posFacebookHero;
			}
			flyLastPositionHero = gc.Hero.transform.position;
			timerFly = 0;
		}

		MenuPanelFadeIn.Remove(sceneShop);
		MenuPanelFadeOut.Add(sceneShop);
		sceneShop.GetComponent<CanvasGroup>().interactable = false;

		if (!gc.isIdleGame && !gc.isContinueGameOver)
		{
			stateMenuManager = StateMenu.Game;

			gc.UnPauseGame(false);

			goTopBtnPause.SetActive(true);
			goTopBtnBackGeneral.SetActive(false);
		}
		else
		{
			bool is_need_back_btn = false;
			if (gc.isContinueGameOver)
			{
				stateMenuManager = StateMenu.Game;
				gc.setSpeedForce(gc.speedForceContinue);
			}
			else
			{
				stateMenuManager = BackupStateMenu;
				if (BackupStateMenu == StateMenu.Main)
				{
					goTopBtnSettings.SetActive(true);
					goTopBtnFB.SetActive(true);
					goTopBtnRank.SetActive(true);
				}
				else if (BackupStateMenu == StateMenu.Multiplayer)
				{
					is_need_back_btn = true;
				}
				else if (BackupStateMenu == StateMenu.Settings)
				{
					is_need_back_btn = true;
				}
				else if (BackupStateMenu == StateMenu.Skins)
				{
					is_need_back_btn = true;
				}
				else if (BackupStateMenu == StateMenu.SelectLevel)
				{
					is_need_back_btn = true;
				}
				else if (BackupStateMenu == StateMenu.DailyChallenge)
				{
					is_need_back_btn = true;
				}
				else if (BackupStateMenu == StateMenu.Facebook)
				{
					is_need_back_btn = true;
				}
			}
			goTopBtnBackGeneral.SetActive(is_need_back_btn);

			getMemoryStateCanvas(sceneShop);
		}

		redrawCanvas();

		if (!gc.isIdleGame && gc.isContinueGameOver)
		{
			goGameContinue.GetComponent<Animator>().SetTrigger("trOver");
		}
	}

	public void goToSelectLevelFromMainMenu()
	{
		playFXButton();

		if (gc.lastLoadingcurLine != int.Parse(gc.PM.getActiveLocation()))
		{
			StartCoroutine(gc.LoadC.startLoadingInGame2Param(null, goToSelectLevelFromMainMenuInner, 6, gc.loadingSelectLevelAsync()));
		}
		else
		{
			goToSelectLevelFromMainMenuInner();
		}
	}

	public void goToSelectLevelFromMainMenuInner()
	{
		if (gc.PM.isFirstestStartGame)
		{
			stateMenuManager = StateMenu.SelectLevel;

			sceneMainMenu.GetComponent<CanvasGroup>().interactable = false;

			sceneSelectLevel.transform.position = posSelectLevel;
			gc.Hero.GetComponent<HeroController>().setSide(true);

			gc.transform.position = flyPosition = posSelectLevel;
			gc.Hero.transform.position = flyPositionHero = posSelectLevelHero;

			setTopOnSelectLevel();
			sceneSelectLevel.GetComponent<CanvasGroup>().alpha = 0;
			sceneSelectLevel.GetComponent<CanvasGroup>().interactable = true;
			sceneSelectLevel.gameObject.SetActive(true);

			SelectLevelGame();
		}
		else
		{
			gc.repaintLevelsButtons(selectLevel, true);

			stateMenuManager = StateMenu.SelectLevel;

			MenuPanelFadeIn.Remove(sceneMainMenu);
			MenuPanelFadeOut.Add(sceneMainMenu);
			sceneMainMenu.GetComponent<CanvasGroup>().interactable = false;

			isWithFly = gc.isIdleGame;
			if (isWithFly)
			{
				flyLastPosition = gc.transform.position;
				flyPosition = posSelectLevel;
				sceneSelectLevel.transform.position = posSelectLevel;
				gc.Hero.GetComponent<HeroController>().setSide(true);
				flyLastPositionHero = gc.Hero.transform.position;
				flyPositionHero = posSelectLevelHero;
				timerFly = 0;
			}

			setTopOnSelectLevel();

			sceneSelectLevel.GetComponent<CanvasGroup>().alpha = 0;
			sceneSelectLevel.GetComponent<CanvasGroup>().interactable = true;
			sceneSelectLevel.gameObject.SetActive(true);
			MenuPanelFadeIn.Add(sceneSelectLevel);
		}
	}

	public void goToMainMenuFromSelectLevel()
	{
		playFXButton();
		goToMainMenuFromSelectLevelInner();
	}

	public void goToMainMenuFromSelectLevelInner()
	{
		stateMenuManager = StateMenu.Main;

		MenuPanelFadeIn.Remove(sceneSelectLevel);
		MenuPanelFadeOut.Add(sceneSelectLevel);
		sceneSelectLevel.GetComponent<CanvasGroup>().interactable = false;

		isWithFly = gc.isIdleGame;
		if (isWithFly)
		{
			flyPosition = posMainMenu;
			flyLastPosition = gc.transform.position;
			gc.Hero.GetComponent<HeroController>().setSide(true);
			flyPositionHero = posMainMenuHero;
			flyLastPositionHero = gc.Hero.transform.position;
			timerFly = 0;
		}

		setTopOnMainMenu();

		sceneMainMenu.GetComponent<CanvasGroup>().alpha = 0;
		sceneMainMenu.GetComponent<CanvasGroup>().interactable = true;
		sceneMainMenu.SetActive(true);
		MenuPanelFadeIn.Add(sceneMainMenu);
	}

	public void ActivateMoney()
	{
		goTopBtnMoney.GetComponent<Button>().enabled = true;
	}


	public void ActiveMainMenu()
	{
		ActivateMoney();
		stateMenuManager = StateMenu.Main;

		ClearMenu();

		setTopOnMainMenu();
		sceneStartGame.SetActive(false);

		sceneMainMenu.GetComponent<CanvasGroup>().alpha = 0;
		sceneMainMenu.GetComponent<CanvasGroup>().interactable = true;
		sceneMainMenu.SetActive(true);
		MenuPanelFadeIn.Add(sceneMainMenu);

		flyPositionHero = posMainMenuHero;

		timerTurnFace = 0;
		timerTurnFaceLimit = Random.Range(minTimeTurnFace, maxTimeTurnFace);
	}

	public void SelectLevelGame()
	{
		playFXButton();
		goTopBtnMoney.GetComponent<Button>().enabled = false;

		gc.redesignLineGame(-1, false);

		//set fly hero
		stateMenuManager = StateMenu.Game;

		setTopOnGame();

		sceneStartGame.SetActive(true);


		if (gc.PM.isFirstestStartGame)
		{
			flyPosition = gc.posStartGame;
			gc.Hero.GetComponent<HeroController>().setSide(true);
			flyPositionHero = gc.posStartHeroGame;
			gc.Hero.transform.GetChild(0).GetComponent<Animator>().SetTrigger("trFly");

			gc.transform.position = flyPosition;
			gc.Hero.transform.position = flyPositionHero;

			sceneSelectLevel.GetComponent<CanvasGroup>().interactable = false;

			goGame.GetComponent<CanvasGroup>().alpha = 1;
			goGame.GetComponent<CanvasGroup>().interactable = true;
			goGame.gameObject.SetActive(true);

			//set start level
			gc.setCurrentLevel(selectLevel);
			gc.setModeGame(TypeGame.Singleplayer);
			gc.PreStartGame(true);
		}
		else
		{
			isWithFly = true;
			flyLastPosition = gc.transform.position;
			flyPosition = gc.posStartGame;
			gc.Hero.GetComponent<HeroController>().setSide(true);
			flyLastPositionHero = gc.Hero.transform.position;
			flyPositionHero = gc.posStartHeroGame;
			gc.Hero.transform.GetChild(0).GetComponent<Animator>().SetTrigger("trFly");
			timerFly = 0;

			MenuPanelFadeIn.Remove(sceneSelectLevel);
			MenuPanelFadeOut.Add(sceneSelectLevel);
			sceneSelectLevel.GetComponent<CanvasGroup>().interactable = false;

			goGame.GetComponent<CanvasGroup>().alpha = 0;
			goGame.GetComponent<CanvasGroup>().interactable = true;
			goGame.gameObject.SetActive(true);
			MenuPanelFadeIn.Add(goGame);

			//set start level
			gc.setCurrentLevel(selectLevel);
			gc.setModeGame(TypeGame.Singleplayer);
			gc.PreStartGame(true);
		}
	}

	public void DailyChallengeGame(string id_mission)
	{
		playFXButton();

		temp_start_mission_daily_challenge = id_mission;

		if (gc.lastLoadingcurLine != 0)
		{
			StartCoroutine(gc.LoadC.startLoadingInGame2Param(null, DailyChallengeGameInner, 6, gc.loadingDailyChallengeAsync()));
		}
		else
		{
			DailyChallengeGameInner();
		}
	}
}
