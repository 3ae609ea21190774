using System;
using UnityEngine;
using UnityEngine.UI;
using DevToDev;
using UnityEngine.Purchasing;
using GameAppEvents;

using Firebase;
using Firebase.Messaging;

#if UNITY_ANDROID
using UnityEngine.Networking;
#endif

#if !(UNITY_IPHONE || UNITY_ANDROID)
using bn.Models.Factory;
using bn.Models.Config;
using bn.Models.Response;
#elif UNITY_ANDROID
using UnityEngine.Networking;
#endif

using PubnativeLite;

public partial class MenuManager : MonoBehaviour
{
    void Update()
    {
        // fade MenuPanelFadeOut
        if (MenuPanelFadeOut.Count > 0)
        {
            int iCountFadeOut = 0;
            while (iCountFadeOut < MenuPanelFadeOut.Count)
            {
                GameObject goCur = MenuPanelFadeOut[iCountFadeOut] as GameObject;
                // A panel brought back before it has faded out fades in again instead.
                if (MenuPanelFadeIn.Contains(goCur))
                {
                    MenuPanelFadeOut.RemoveAt(iCountFadeOut);
                    continue;
                }
                float fCurAlpha = goCur.GetComponent<CanvasGroup>().alpha;
                fCurAlpha = fCurAlpha - Time.deltaTime * speedFadeMenu;
                if (fCurAlpha > 0.01f)
                {
                    goCur.GetComponent<CanvasGroup>().alpha = fCurAlpha;
                    iCountFadeOut++;
                }
                else
                {
                    goCur.GetComponent<CanvasGroup>().alpha = 0.0f;
                    goCur.SetActive(false);
                    MenuPanelFadeOut.RemoveAt(iCountFadeOut);
                }
            }
        }

        // fade MenuPanelFadeIn
        if (MenuPanelFadeIn.Count > 0)
        {
            int iCountFadeIn = 0;
            while (iCountFadeIn < MenuPanelFadeIn.Count)
            {
                GameObject goCur = MenuPanelFadeIn[iCountFadeIn] as GameObject;
                float fCurAlpha = goCur.GetComponent<CanvasGroup>().alpha;
                fCurAlpha = fCurAlpha + Time.deltaTime * speedFadeMenu;
                if (fCurAlpha < 1.0f)
                {
                    goCur.GetComponent<CanvasGroup>().alpha = fCurAlpha;
                    iCountFadeIn++;
                }
                else
                {
                    goCur.GetComponent<CanvasGroup>().alpha = 1.0f;
                    MenuPanelFadeIn.RemoveAt(iCountFadeIn);
                }
            }
        }

        // Continue Game Over Animation
        if ((gc.isContinueGameOver) && (!isShoping) && (!gc.isPauseGame))
        {
            if (!isGameOverSkipAnim)
            {
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    goGameContinue.GetComponent<Animator>().SetTrigger("trSkip");
                    isGameOverSkipAnim = true;
                    txtGameOverScore.text = ScoreM.current_score + string.Empty;

                    isGameOverRouletteSkipAnim = false;
                    timerGameOverAnimation = 0;
                }
                else
                {
                    timerGameOverAnimation += Time.deltaTime;

                    if (timerGameOverAnimation > timeGameOverAnimationDelayForCalc)
                    {
                        if (timerGameOverAnimation < timeGameOverAnimation)
                        {
                            float lerp = (timerGameOverAnimation - timeGameOverAnimationDelayForCalc) / (timeGameOverAnimation - timeGameOverAnimationDelayForCalc);
                            txtGameOverScore.text = string.Empty + (Mathf.RoundToInt(Mathf.Lerp(0, ScoreM.current_score, lerp)));
                        }
                        else
                        {
                            isGameOverSkipAnim = true;
                            txtGameOverScore.text = ScoreM.current_score + string.Empty;

                            isGameOverRouletteSkipAnim = false;
                            timerGameOverAnimation = 0;
                        }


                        if (Input.touchCount > 0)
                        {
                            var touch = Input.GetTouch(0);
                            if (touch.phase == TouchPhase.Began)
                            {
                                goGameContinue.GetComponent<Animator>().SetTrigger("trSkip");
                                isGameOverSkipAnim = true;
                                txtGameOverScore.text = ScoreM.current_score + string.Empty;

                                isGameOverRouletteSkipAnim = false;
                                timerGameOverAnimation = 0;
                            }
                        }
                    }
                }
            }
            else
            {
                if (!isGameOverRouletteSkipAnim)
                {
                    if (Input.GetKeyDown(KeyCode.Space))
                    {
                        isGameOverRouletteSkipAnim = true;
                        int currentScore = ScoreM.sum_score;
                        int nextLevelScore = ScoreM.getNextSumScoreLevel(currentScore);

                        txtRouletteSumscore.text = currentScore + "  /  " + nextLevelScore;
                        RectTransform rt = (RectTransform)goRouletteProgressFront.transform;
                        Vector2 cur_anchorMax = rt.anchorMax;
                        float target_xAnchorMax = 1.0f - (float)(nextLevelScore - currentScore) / (float)ScoreM.koef_gift_by_score;
                        
                        txtRouletteCount.text = "x " + ScoreM.count_gift;
                        rt.anchorMax = new Vector2(target_xAnchorMax, cur_anchorMax.y);

                        btnGameOverRoulette.GetComponent<Button>().interactable = (ScoreM.count_gift > 0);
                        btnGameOverRoulette.GetComponent<Animator>().SetInteger("CountGift", ScoreM.count_gift);
                    }
                    else
                    {
                        timerGameOverAnimation += Time.deltaTime;

                        if (timerGameOverAnimation > timeGameOverAnimationDelayForCalcRoulette)
                        {
                            if (timerGameOverAnimation < timeGameOverAnimationRoulette)
                            {
                                float lerp = (timerGameOverAnimation - timeGameOverAnimationDelayForCalcRoulette) / (timeGameOverAnimationRoulette - timeGameOverAnimationDelayForCalcRoulette);
                                int currentScore = (Mathf.RoundToInt(Mathf.Lerp(gc.startSumScore, ScoreM.sum_score, lerp)));
                                int nextLevelScore = ScoreM.getNextSumScoreLevel(currentScore);

                                txtRouletteSumscore.text = currentScore + "  /  " + nextLevelScore;
                                RectTransform rt = (RectTransform)goRouletteProgressFront.transform;
                                Vector2 cur_anchorMax = rt.anchorMax;
                                float target_xAnchorMax = 1.0f - (float)(nextLevelScore - currentScore) / (float)ScoreM.koef_gift_by_score;
                                if (cur_anchorMax.x > target_xAnchorMax)
                                {
                                    txtRouletteCount.text = "x " + (++cur_tmp_count_gift);

                                    btnGameOverRoulette.GetComponent<Button>().interactable = (cur_tmp_count_gift > 0);
                                    btnGameOverRoulette.GetComponent<Animator>().SetInteger("CountGift", cur_tmp_count_gift);
                                }
                                rt.anchorMax = new Vector2(target_xAnchorMax, cur_anchorMax.y);
                            }
                            else
                            {
                                isGameOverRouletteSkipAnim = true;
                                int currentScore = ScoreM.sum_score;
                                int nextLevelScore = ScoreM.getNextSumScoreLevel(currentScore);

                                txtRouletteSumscore.text = currentScore + "  /  " + nextLevelScore;
                                RectTransform rt = (RectTransform)goRouletteProgressFront.transform;
                                Vector2 cur_anchorMax = rt.anchorMax;
                                float target_xAnchorMax = 1.0f - (float)(nextLevelScore - currentScore) / (float)ScoreM.koef_gift_by_score;

                                txtRouletteCount.text = "x " + ScoreM.count_gift;
                                rt.anchorMax = new Vector2(target_xAnchorMax, cur_anchorMax.y);

                                btnGameOverRoulette.GetComponent<Button>().interactable = (ScoreM.count_gift > 0);
                                btnGameOverRoulette.GetComponent<Animator>().SetInteger("CountGift", ScoreM.count_gift);
                            }

                            if (Input.touchCount > 0)
                            {
                                var touch = Input.GetTouch(0);
                                if (touch.phase == TouchPhase.Began)
                                {
                                    isGameOverRouletteSkipAnim = true;
                                    int currentScore = ScoreM.sum_score;
                                    int nextLevelScore = ScoreM.getNextSumScoreLevel(currentScore);

                                    txtRouletteSumscore.text = currentScore + "  /  " + nextLevelScore;
                                    RectTransform rt = (RectTransform)goRouletteProgressFront.transform;
                                    Vector2 cur_anchorMax = rt.anchorMax;
                                    float target_xAnchorMax = 1.0f - (float)(nextLevelScore - currentScore) / (float)ScoreM.koef_gift_by_score;

                                    txtRouletteCount.text = "x " + ScoreM.count_gift;
                                    rt.anchorMax = new Vector2(target_xAnchorMax, cur_anchorMax.y);

                                    btnGameOverRoulette.GetComponent<Button>().interactable = (ScoreM.count_gift > 0);
                                    btnGameOverRoulette.GetComponent<Animator>().SetInteger("CountGift", ScoreM.count_gift);
                                }
                            }
                        }
                    }
                }


            }
        }

        // flytime
        if (isWithFly)
        {
            if (timerFly < timerFlyLimit)
            {
                gc.transform.position = Vector3.Lerp(flyLastPosition, flyPosition, timerFly / timerFlyLimit);
                gc.Hero.transform.position = Vector3.Lerp(flyLastPositionHero, flyPositionHero, timerFly / timerFlyLimit);

                timerFly += Time.deltaTime;
            }
            else
            {
                isWithFly = false;
                gc.transform.position = flyPosition;
                gc.Hero.transform.position = flyPositionHero;

                if (MenuPanelFadeOut.Count > 0)
                {
                    int iCountFadeOut = 0;
                    while (iCountFadeOut < MenuPanelFadeOut.Count)
                    {
                        GameObject goCur = MenuPanelFadeOut[iCountFadeOut] as GameObject;
                        goCur.GetComponent<CanvasGroup>().alpha = 0.0f;
                        goCur.SetActive(false);
                        MenuPanelFadeOut.RemoveAt(iCountFadeOut);
                    }
                }
            }
        }

        // up down fly
        if (!isWithFly && gc.isIdleGame)
        {
            if (timerUpDown < timerUpDownLimit)
            {
                if (isFlyUp)
                {
                    gc.Hero.transform.position = Vector3.Lerp(flyPositionHero - deltaUpDown, flyPositionHero, timerUpDown / timerUpDownLimit);
                }
                else
                {
                    gc.Hero.transform.position = Vector3.Lerp(flyPositionHero, flyPositionHero - deltaUpDown, timerUpDown / timerUpDownLimit);
                }

                timerUpDown += Time.deltaTime;
            }
            else
            {
                isFlyUp = !isFlyUp;
                timerUpDown = 0;
            }

            // face turn hero
            if (timerTurnFace < timerTurnFaceLimit)
            {
                timerTurnFace += Time.deltaTime;
            }
            else
            {
                const int HERO = 0;
                gc.HerosTransforms[HERO].trHeroBody.GetComponent<Animator>().SetTrigger("trFaceTurn");
                timerTurnFace = 0;
                timerTurnFaceLimit = UnityEngine.Random.Range(minTimeTurnFace, maxTimeTurnFace);
            }
        }
        else
        {
            isFlyUp = false;
            timerUpDown = 0;
        }

        // lang fly
        if (curFlyLang != typeFlyLang.None)
        {
            timerFlyLang += Time.deltaTime;

            if (curFlyLang == typeFlyLang.Right)
            {
                if (timerFlyLang < timeFlyLang)
                {
                    MenuLangPanel.sizeDelta = new Vector2(Mathf.Lerp(flyLangLimitMax, flyLangLimitMin, timerFlyLang / timeFlyLang), MenuLangPanel.sizeDelta.y);
                }
                else
                {
                    MenuLangPanel.sizeDelta = new Vector2(flyLangLimitMin, MenuLangPanel.sizeDelta.y);
                    curFlyLang = typeFlyLang.None;
                }
            }
            else if (curFlyLang == typeFlyLang.Left)
            {
                if (timerFlyLang < timeFlyLang)
                {
                    MenuLangPanel.sizeDelta = new Vector2(Mathf.Lerp(flyLangLimitMin, flyLangLimitMax, timerFlyLang / timeFlyLang), MenuLangPanel.sizeDelta.y);
                }
                else
                {
                    MenuLangPanel.sizeDelta = new Vector2(flyLangLimitMax, MenuLangPanel.sizeDelta.y);
                    tglLanguage();
                    timerFlyLang = 0;
                    curFlyLang = typeFlyLang.Right;
                }
            }
        }

        // select item booster
        if (isSelectItemBooster)
        {
            timeSelectItemBooster += Time.deltaTime;

            if (timeSelectItemBooster < timerSelectItemBooster)
            {
                if (stateSelectItemBooster == StateFade.FadeOut)
                {
                    imgBooster.color = Color.Lerp(imgBooster.color, clrTransparent, timeSelectItemBooster / timerSelectItemBooster);
                    txtDescBooster.color = imgBooster.color;
                }
                else
                {
                    imgBooster.color = Color.Lerp(imgBooster.color, Color.white, timeSelectItemBooster / timerSelectItemBooster);
                    txtDescBooster.color = imgBooster.color;
                }
            }
            else
            {
                if (stateSelectItemBooster == StateFade.FadeOut)
                {
                    imgBooster.color = clrTransparent;
                    imgBooster.sprite = spriteSelectItemBooster;
                    txtDescBooster.color = imgBooster.color;
                    txtDescBooster.text = strDescSelectItemBooster;

                    stateSelectItemBooster = StateFade.FadeIn;
                    timeSelectItemBooster = 0.0f;
                }
                else
                {
                    imgBooster.color = Color.white;
                    txtDescBooster.color = imgBooster.color;
                    isSelectItemBooster = false;
                }
            }
        }

        // select skin
        if (isSelectSkin)
        {
            timeSelectSkin += Time.deltaTime;

            if (timeSelectSkin < timerSelectSkin)
            {
                if (stateSelectSkin == StateFade.FadeOut)
                {
                    imgSkinsPanelImage.color = Color.Lerp(imgSkinsPanelImage.color, clrTransparent, timeSelectSkin / timerSelectSkin);
                    txtSkinsPanelDesc.color = imgSkinsPanelImage.color;
                    txtSkinsPanelDescSkill1.color = imgSkinsPanelImage.color;
                    txtSkinsPanelDescSkill2.color = imgSkinsPanelImage.color;
                    txtSkinsPanelDescSkill3.color = imgSkinsPanelImage.color;
                }
                else
                {
                    imgSkinsPanelImage.color = Color.Lerp(imgSkinsPanelImage.color, Color.white, timeSelectSkin / timerSelectSkin);
                    txtSkinsPanelDesc.color = imgSkinsPanelImage.color;
                    txtSkinsPanelDescSkill1.color = imgSkinsPanelImage.color;
                    txtSkinsPanelDescSkill2.color = imgSkinsPanelImage.color;
                    txtSkinsPanelDescSkill3.color = imgSkinsPanelImage.color;
                }
            }
            else
            {
                if (stateSelectSkin == StateFade.FadeOut)
                {
                    imgSkinsPanelImage.color = clrTransparent;
                    imgSkinsPanelImage.sprite = spriteSelectSkin;
                    txtSkinsPanelDesc.color = imgSkinsPanelImage.color;
                    txtSkinsPanelDesc.text = strDescSelectSkin;
                    txtSkinsPanelDesc.transform.parent.gameObject.SetActive(strDescSelectSkin.Length > 0);
                    txtSkinsPanelDescSkill1.color = imgSkinsPanelImage.color;
                    txtSkinsPanelDescSkill1.text = strDescSelectSkinSkill1;
                    txtSkinsPanelDescSkill2.color = imgSkinsPanelImage.color;
                    txtSkinsPanelDescSkill2.text = strDescSelectSkinSkill2;
                    txtSkinsPanelDescSkill3.color = imgSkinsPanelImage.color;
                    txtSkinsPanelDescSkill3.text = strDescSelectSkinSkill3;

                    stateSelectSkin = StateFade.FadeIn;
                    timeSelectSkin = 0.0f;
                }
                else
                {
                    imgSkinsPanelImage.color = Color.white;
                    txtSkinsPanelDesc.color = imgSkinsPanelImage.color;
                    txtSkinsPanelDescSkill1.color = imgSkinsPanelImage.color;
                    txtSkinsPanelDescSkill2.color = imgSkinsPanelImage.color;
                    txtSkinsPanelDescSkill3.color = imgSkinsPanelImage.color;
                    isSelectSkin = false;
                }
            }
        }

        // select location
        if (isSelectLocation)
        {
            timeSelectLocation += Time.deltaTime;

            if (timeSelectLocation < timerSelectLocation)
            {
                if (stateSelectLocation == StateFade.FadeOut)
                {
                    imgLocationsPanelPodiumLamp.color = Color.Lerp(imgLocationsPanelPodiumLamp.color, clrTransparent, timeSelectLocation / timerSelectLocation);
                    imgLocationsPanelPodiumTop.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumBottom.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumCube1.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumCube2.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumCB1.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumCB2.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumCB3.color = imgLocationsPanelPodiumLamp.color;
                    txtLocationsPanelDesc.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumRain.color = Color.Lerp(imgLocationsPanelPodiumRain.color, gc.colorHeroMenu, timeSelectLocation / timerSelectLocation);
                    imgLocationsPanelPodiumRainBack.color = Color.Lerp(imgLocationsPanelPodiumRainBack.color, clrTransparent, timeSelectLocation / timerSelectLocation);
                }
                else
                {
                    imgLocationsPanelPodiumLamp.color = Color.Lerp(imgLocationsPanelPodiumLamp.color, Color.white, timeSelectLocation / timerSelectLocation);
                    imgLocationsPanelPodiumTop.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumBottom.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumCube1.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumCube2.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumCB1.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumCB2.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumCB3.color = imgLocationsPanelPodiumLamp.color;
                    txtLocationsPanelDesc.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumRain.color = Color.Lerp(imgLocationsPanelPodiumRain.color, colorSelectLocationRain, timeSelectLocation / timerSelectLocation);
                    imgLocationsPanelPodiumRainBack.color = Color.Lerp(imgLocationsPanelPodiumRainBack.color, colorSelectLocationRain, timeSelectLocation / timerSelectLocation);
                }
            }
            else
            {
                if (stateSelectLocation == StateFade.FadeOut)
                {
                    imgLocationsPanelPodiumLamp.color = clrTransparent;
                    imgLocationsPanelPodiumLamp.sprite = spriteSelectLocationLamp;
                    imgLocationsPanelPodiumTop.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumTop.sprite = spriteSelectLocationTop;
                    imgLocationsPanelPodiumBottom.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumBottom.sprite = spriteSelectLocationBottom;
                    imgLocationsPanelPodiumCube1.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumCube1.sprite = spriteSelectLocationCube;
                    imgLocationsPanelPodiumCube2.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumCube2.sprite = spriteSelectLocationCube;
                    imgLocationsPanelPodiumCB1.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumCB1.sprite = spriteSelectLocationCB;
                    imgLocationsPanelPodiumCB2.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumCB2.sprite = spriteSelectLocationCB;
                    imgLocationsPanelPodiumCB3.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumCB3.sprite = spriteSelectLocationCB;
                    imgLocationsPanelPodiumRain.color = gc.colorHeroMenu;
                    imgLocationsPanelPodiumRainBack.color = clrTransparent;
                    txtLocationsPanelDesc.color = imgLocationsPanelPodiumLamp.color;
                    txtLocationsPanelDesc.text = strDescSelectLocation;
                    txtLocationsPanelDesc.transform.parent.gameObject.SetActive(strDescSelectLocation.Length > 0);

                    stateSelectLocation = StateFade.FadeIn;
                    timeSelectLocation = 0.0f;
                }
                else
                {
                    imgLocationsPanelPodiumLamp.color = Color.white;
                    imgLocationsPanelPodiumTop.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumBottom.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumCube1.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumCube2.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumCB1.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumCB2.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumCB3.color = imgLocationsPanelPodiumLamp.color;
                    imgLocationsPanelPodiumRain.color = colorSelectLocationRain;
                    imgLocationsPanelPodiumRainBack.color = colorSelectLocationRain;
                    txtLocationsPanelDesc.color = imgLocationsPanelPodiumLamp.color;
                    isSelectLocation = false;
                }
            }
        }

        // toast timer
        if (toastTimer > 0f)
        {
            toastTimer -= Time.deltaTime;
            if (toastTimer < toastDelayFade)
            {
                cgToastPanel.alpha = toastTimer / toastDelayFade;
            }
            if (toastTimer <= 0f)
            {
                goToastPanel.SetActive(false);
            }
        }
        else
        {
            if (list_toast.Count > 0)
            {
                ToastMsg cur_el_list = list_toast[0];
                textToastPanel.text = cur_el_list.msg;
                textViewToastPanel.text = cur_el_list.msg;
                if (cur_el_list.sprite_toast != null)
                {
                    imgToastPanel.sprite = cur_el_list.sprite_toast;
                    goImgToastPanel.SetActive(true);
                } else
                {
                    goImgToastPanel.SetActive(false);
                }
                if ((!gc.isIdleGame) && (!gc.isGameOver))
                {
                    cgToastPanel.alpha = 0.75f;
                }
                else
                {
                    cgToastPanel.alpha = 1f;
                }
                goToastPanel.SetActive(true);
                toastTimer = toastDelayShow;
                list_toast.RemoveAt(0);
            }
        }

        // fade tabs skins locations
        if (isFadeTabSkinLocation)
        {
            timerFadeTabSkinLocation += Time.deltaTime;

            if (curTabSkinsLocation == 0) // start to skins
            {
                if (timerFadeTabSkinLocation < timeFadeTabSkinLocation)
                {
                    float flerp = Mathf.Lerp(0f, 1f, timerFadeTabSkinLocation / timeFadeTabSkinLocation);

                    cgLocationsSelect.alpha = (1f - flerp);
                    cgSkinsSelect.alpha = flerp;
                }
                else
                {
                    cgLocationsSelect.alpha = 0.0f;
                    cgSkinsSelect.alpha = 1.0f;
                    trLocationsSelect.gameObject.SetActive(false);

                    isFadeTabSkinLocation = false;
                }
            }
            else if (curTabSkinsLocation == 1) // start to locations
            {
                if (timerFadeTabSkinLocation < timeFadeTabSkinLocation)
                {
                    float flerp = Mathf.Lerp(0f, 1f, timerFadeTabSkinLocation / timeFadeTabSkinLocation);

                    cgSkinsSelect.alpha = (1f - flerp);
                    cgLocationsSelect.alpha = flerp;
                }
                else
                {
                    cgSkinsSelect.alpha = 0.0f;
                    cgLocationsSelect.alpha = 1.0f;
                    trSkinsSelect.gameObject.SetActive(false);

                    isFadeTabSkinLocation = false;
                }
            }
        }
    }



    public void redrawCanvas()
    {
        goMainCanvas.SetActive(false);
        goMainCanvas.SetActive(true);
    }

    public void clearLevelBtns()
    {
        LineGame curGameLine = gc.curLineGame;

        foreach (Transform tr in curGameLine.listLevelsBtns.Values)
        {
            Destroy(tr.gameObject);
        }
        curGameLine.listLevelsBtns.Clear();
    }
}
