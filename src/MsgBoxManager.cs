/*
 * Shows one tutorial or notice panel at a time inside the MessageBox canvas group, fades it in and
 * out, and decides what runs once it is gone. Each public show method stops the hero, activates
 * one message child plus an optional camera UI, and calls showMsg to arm a half-second fade-in.
 * Update drives the fade from shared flags and, once the panel is fully visible, waits for Space
 * or a touch to call hideMsg. When the fade-out ends, the panels are cleared and control passes to
 * the stored callback, else the next booster training step, else GameController.unstopHero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



public class MsgBoxManager : MonoBehaviour
{

    private GameController gc;

    /// <summary>
    /// Booster training hints: step 1 shows the tap hint and block panel for the booster button,
    /// and step 2 shows the pair for a booster item. Each block panel is enabled and hidden
    /// together with its tap hint.
    /// </summary>
    public GameObject goTapPanelBooster;
    public GameObject goTapPanelItemBooster;
    public GameObject goBlockPanelBooster;
    public GameObject goBlockPanelItemBooster;

    /// <summary>
    /// Its alpha is what the fades animate, so every message child fades together.
    /// </summary>
    private CanvasGroup MsgBoxCanvasGroup;
    private GameObject MsgLava;
    private GameObject MsgColorBalls;
    private GameObject MsgWalls;
    private GameObject MsgTeleport;
    private GameObject MsgBooster;
    private GameObject MsgBonus;
    private GameObject MsgWorld;
    private GameObject MsgHelp;
    private GameObject CameraTeslaUI;
    private GameObject CameraColorBallsUI;
    private GameObject CameraWallsUI;
    private GameObject CameraTeleportUI;
    private GameObject CameraBonusUI;
    private Text txtWorldName;
    private Image imgWorld;

    /// <summary>
    /// 0 means no booster training, and 1 and 2 are the training steps. While it is nonzero, Update
    /// ignores Space and touch, so only setStepTrainingBooster moves training on.
    /// </summary>
    public int stepTrainingBooster;
    /// <summary>
    /// Seconds into the current fade; showMsg and hideMsg reset it to 0.
    /// </summary>
    private float timerFadeInOut;
    /// <summary>
    /// isShowingMessage gates all of Update. isFadeComplete is false only while a fade runs, and
    /// isFadeIn picks whether alpha rises or falls.
    /// </summary>
    public bool isShowingMessage;
    public bool isFadeComplete;
    public bool isFadeIn;
    /// <summary>
    /// Follow-up invoked once with a null argument when the fade-out ends, in place of the booster
    /// step or the hero release.
    /// </summary>
    public delegateFuncMsg funcNext;
    /// <summary>
    /// Duration in seconds of each fade, in and out.
    /// </summary>
    private float timeFadeInOut = 0.5f;

	void Awake () 
    {
        // Create Reference
        gc = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();

        // Assign Prefabs
        Transform trCanvas = GameObject.Find("Canvas").transform;
        // Every child named here must exist, because Find returns null for a missing name and the
        // following .gameObject or GetComponent access then throws.
        Transform trMsgBox = trCanvas.Find("MessageBox");
        MsgBoxCanvasGroup = trMsgBox.GetComponent<CanvasGroup>();
        MsgLava = trMsgBox.Find("MessageLava").gameObject;
        MsgColorBalls = trMsgBox.Find("MessageColorBalls").gameObject;
        MsgWalls = trMsgBox.Find("MessageWalls").gameObject;
        MsgTeleport = trMsgBox.Find("MessageTeleport").gameObject;
        MsgBonus = trMsgBox.Find("MessageBonus").gameObject;
        MsgBooster = trMsgBox.Find("MessageBooster").gameObject;
        MsgWorld = trMsgBox.Find("MessageWorld").gameObject;
        MsgHelp = trMsgBox.Find("MessageHelp").gameObject;
        Transform trCameraUI = GameObject.Find("CameraUI").transform;
        CameraTeslaUI = trCameraUI.Find("CameraTeslaUI").gameObject;
        CameraColorBallsUI = trCameraUI.Find("CameraColorBallsUI").gameObject;
        CameraWallsUI = trCameraUI.Find("CameraWallsUI").gameObject;
        CameraTeleportUI = trCameraUI.Find("CameraTeleportUI").gameObject;
        CameraBonusUI = trCameraUI.Find("CameraBonusUI").gameObject;
        txtWorldName = MsgWorld.transform.Find("TextMsgWorld").GetComponent<Text>();
        imgWorld = MsgWorld.transform.Find("Image").GetComponent<Image>();
        // step control
        stepTrainingBooster = 0;
	}
    void Start()
    {
        // Begins with all panels hidden and isShowingMessage false, so Update does nothing until a
        // show method runs.
        clearAllMessage();
    }

	void Update () 
    {
        if (isShowingMessage)
        {
            // Fade phase: ramps alpha for timeFadeInOut seconds, then either settles fully visible
            // or tears the message down.
            if (isFadeComplete == false)            // Fade Screen In/Out
            {
                timerFadeInOut += Time.deltaTime;
                if (timerFadeInOut <= timeFadeInOut)
                {
                    if (isFadeIn)
                    {
                        // Linear ramp: 0.25 s into the 0.5 s fade gives alpha 0.5.
                        MsgBoxCanvasGroup.alpha = timerFadeInOut / timeFadeInOut ;
                    }
                    else
                    {
                        MsgBoxCanvasGroup.alpha = 1 - (timerFadeInOut / timeFadeInOut);
                    }
                }
                else
                {
                    // The first frame past the duration snaps alpha to its end value, since the
                    // last ramp frame can stop short; for example, at 0.48 s alpha is only 0.96.
                    if (isFadeIn == true)
                    {
                        MsgBoxCanvasGroup.alpha = 1;
                        isFadeComplete = true;
                    }
                    else
                    {
                        // end logic function
                        MsgBoxCanvasGroup.alpha = 0;
                        // clearAllMessage sets isShowingMessage false before the follow-up runs,
                        // so a follow-up that shows a new message starts a fresh fade cycle
                        // instead of being torn down.
                        clearAllMessage();
                        if (funcNext != null)           // is func param
                        {
                            funcNext(null);
                        }
                        else if (stepTrainingBooster != 0)   // booster --> select booster
                        {
                            // setStepTrainingBooster handles only 0, 1 and 2, so a fade-out ending
                            // at step 2 asks for 3 and the step stays unchanged.
                            setStepTrainingBooster(stepTrainingBooster + 1);
                        }
                        else
                        {
                            // The hero is released here only when there is neither a callback nor
                            // an active booster step.
                            gc.unstopHero();                // not func param
                        }
                    }
                }
            }
            else if (stepTrainingBooster == 0) // no booster train step   
            {
                // Input Key Check
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    // Reached only once the fade-in has finished and no booster step is active;
                    // hideMsg starts the fade-out from full alpha.
                    hideMsg();
                }
                // Input Touch Check
                if (Input.touchCount > 0)  // Touch Control
                {
                    // Only the first touch counts, and only on the frame it begins, so a held
                    // finger does not restart the fade-out.
                    Touch t = Input.GetTouch(0);
                    if (t.phase == TouchPhase.Began)
                    {
                        hideMsg();
                    }
                }
            }

        }
	}

    /// <summary>
    /// Every show method hides all other messages and camera UIs, so exactly one message is active;
    /// lava pairs with the Tesla camera UI.
    /// </summary>
    public void showMessageTrainingLava()
    {
        gc.stopHero();
        MsgLava.SetActive(true);
        MsgColorBalls.SetActive(false);
        MsgWalls.SetActive(false);
        MsgTeleport.SetActive(false);
        MsgBooster.SetActive(false);
        MsgBonus.SetActive(false);
        MsgWorld.SetActive(false);
        MsgHelp.SetActive(false);

        CameraTeslaUI.SetActive(true);
        CameraColorBallsUI.SetActive(false);
        CameraWallsUI.SetActive(false);
        CameraTeleportUI.SetActive(false);
        CameraBonusUI.SetActive(false);
        showMsg();
    }
    public void showMessageTrainingColorBall()
    {
        gc.stopHero();
        MsgLava.SetActive(false);
        MsgColorBalls.SetActive(true);
        MsgWalls.SetActive(false);
        MsgTeleport.SetActive(false);
        MsgBooster.SetActive(false);
        MsgBonus.SetActive(false);
        MsgWorld.SetActive(false);
        MsgHelp.SetActive(false);

        CameraTeslaUI.SetActive(false);
        CameraColorBallsUI.SetActive(true);
        CameraWallsUI.SetActive(false);
        CameraTeleportUI.SetActive(false);
        CameraBonusUI.SetActive(false);
        showMsg();
    }
    public void showMessageTrainingWalls()
    {
        gc.stopHero();
        MsgLava.SetActive(false);
        MsgColorBalls.SetActive(false);
        MsgWalls.SetActive(true);
        MsgTeleport.SetActive(false);
        MsgBooster.SetActive(false);
        MsgBonus.SetActive(false);
        MsgWorld.SetActive(false);
        MsgHelp.SetActive(false);

        CameraTeslaUI.SetActive(false);
        CameraColorBallsUI.SetActive(false);
        CameraWallsUI.SetActive(true);
        CameraTeleportUI.SetActive(false);
        CameraBonusUI.SetActive(false);
        showMsg();
    }

    public void showMessageTrainingTeleport()
    {
        gc.stopHero();
        MsgLava.SetActive(false);
        MsgColorBalls.SetActive(false);
        MsgWalls.SetActive(false);
        MsgTeleport.SetActive(true);
        MsgBooster.SetActive(false);
        MsgBonus.SetActive(false);
        MsgWorld.SetActive(false);
        MsgHelp.SetActive(false);

        CameraTeslaUI.SetActive(false);
        CameraColorBallsUI.SetActive(false);
        CameraWallsUI.SetActive(false);
        CameraTeleportUI.SetActive(true);
        CameraBonusUI.SetActive(false);
        showMsg();
    }
    // 2 parts: message Booster + message BtnBooster
    public void showMessageTrainingBooster()
    {
        gc.stopHero();
        MsgLava.SetActive(false);
        MsgColorBalls.SetActive(false);
        MsgWalls.SetActive(false);
        MsgTeleport.SetActive(false);
        MsgBooster.SetActive(true);
        MsgBonus.SetActive(false);
        MsgWorld.SetActive(false);
        MsgHelp.SetActive(false);

        CameraTeslaUI.SetActive(false);
        CameraColorBallsUI.SetActive(false);
        CameraWallsUI.SetActive(false);
        CameraTeleportUI.SetActive(false);
        CameraBonusUI.SetActive(false);
        
        // Step 1 is set before showMsg, and its nonzero value keeps Space and touch from
        // dismissing this message, so it stays up until setStepTrainingBooster(2) fades it out. No
        // camera UI goes with it.
        setStepTrainingBooster(1);
        showMsg();
    }

    public void showMessageTrainingBonus()
    {
        gc.stopHero();
        MsgLava.SetActive(false);
        MsgColorBalls.SetActive(false);
        MsgWalls.SetActive(false);
        MsgTeleport.SetActive(false);
        MsgBooster.SetActive(false);
        MsgBonus.SetActive(true);
        MsgWorld.SetActive(false);
        MsgHelp.SetActive(false);

        CameraTeslaUI.SetActive(false);
        CameraColorBallsUI.SetActive(false);
        CameraWallsUI.SetActive(false);
        CameraTeleportUI.SetActive(false);
        CameraBonusUI.SetActive(true);
        showMsg();
    }
    public void showMessageChangeWorld(LineGame lg,delegateFuncMsg delegateFuncNext= null)
    {
        gc.stopHero();
        MsgLava.SetActive(false);
        MsgColorBalls.SetActive(false);
        MsgWalls.SetActive(false);
        MsgTeleport.SetActive(false);
        MsgBooster.SetActive(false);
        MsgBonus.SetActive(false);
        MsgWorld.SetActive(true);
        MsgHelp.SetActive(false);

        CameraTeslaUI.SetActive(false);
        CameraColorBallsUI.SetActive(false);
        CameraWallsUI.SetActive(false); 
        CameraTeleportUI.SetActive(false);
        CameraBonusUI.SetActive(false);
        // The title and panel sprite come from ObjectsLocations keyed by the line id as a string,
        // so id 3 looks up "3". A missing key throws KeyNotFoundException before showMsg runs.
        txtWorldName.text = gc.ObjectsM.ObjectsLocations[lg.id + ""].langName.ToUpper();
        imgWorld.sprite = gc.ObjectsM.ObjectsLocations[lg.id + ""].sprite_panel;
        showMsg(delegateFuncNext);
    }

    public void showMessageHelpLine(delegateFuncMsg delegateFuncNext = null)
    {
        gc.stopHero();

        MsgLava.SetActive(false);
        MsgColorBalls.SetActive(false);
        MsgWalls.SetActive(false);
        MsgTeleport.SetActive(false);
        MsgBooster.SetActive(false);
        MsgBonus.SetActive(false);
        MsgWorld.SetActive(false);
        MsgHelp.SetActive(true);

        CameraTeslaUI.SetActive(false);
        CameraColorBallsUI.SetActive(false);
        CameraWallsUI.SetActive(false);
        CameraTeleportUI.SetActive(false);
        CameraBonusUI.SetActive(false);
        
        // Texts are refreshed from the current language on each show, and the tap hint is reset
        // after showMsg has armed the fade-in.
        setCanvasMsgHelpLine();
        showMsg(delegateFuncNext);
        setTapPanelLine();
    }
    /// <summary>
    /// Arms a fade-in from alpha 0. funcNext is always replaced, so a call without an argument
    /// drops any earlier callback.
    /// </summary>
    void showMsg(delegateFuncMsg delegatefuncNext = null)
    {
        // Fade Screen In
        MsgBoxCanvasGroup.alpha = 0;
        isFadeIn = true;
        timerFadeInOut = 0;
        isShowingMessage = true;
        isFadeComplete = false;
        funcNext = delegatefuncNext;
    }

    /// <summary>
    /// Arms a fade-out from alpha 1, even if a fade-in was still running. funcNext is left as
    /// showMsg set it, so that callback still runs at the end.
    /// </summary>
    void hideMsg()
    {
        MsgBoxCanvasGroup.alpha = 1;
        isFadeIn = false;
        timerFadeInOut = 0;
        isShowingMessage = true;
        isFadeComplete = false;
    }
    /// <summary>
    /// Stops any fade and hides every message and camera UI. Alpha is left as is, because showMsg
    /// resets it to 0 before the next fade-in.
    /// </summary>
    public void clearAllMessage()
    {
        isShowingMessage = false;
        isFadeComplete = true;

        MsgLava.SetActive(false);
        MsgColorBalls.SetActive(false);
        MsgWalls.SetActive(false);
        MsgTeleport.SetActive(false);
        MsgBooster.SetActive(false);
        MsgBonus.SetActive(false);
        MsgWorld.SetActive(false);
        MsgHelp.SetActive(false);

        CameraTeslaUI.SetActive(false);
        CameraColorBallsUI.SetActive(false);
        CameraWallsUI.SetActive(false);
        CameraTeleportUI.SetActive(false);
        CameraBonusUI.SetActive(false);
    }
    /// <summary>
    /// Sets upper-cased texts for the current language: the language enum's int value indexes
    /// gc.LM.langs, and a missing key throws KeyNotFoundException.
    /// </summary>
    public void setCanvasMsgBox(){
        Dictionary<string, string> text_langs = gc.LM.langs[((int)gc.LM.currentLanguage)];
        // messages
        MsgLava.transform.Find("TextMsg").GetComponent<Text>().text = text_langs["msg_training_lava"].ToUpper();
        MsgColorBalls.transform.Find("TextMsg").GetComponent<Text>().text = text_langs["msg_training_color"].ToUpper();
        MsgWalls.transform.Find("TextMsg").GetComponent<Text>().text = text_langs["msg_training_block"].ToUpper();
        MsgTeleport.transform.Find("TextMsg").GetComponent<Text>().text = text_langs["msg_training_teleport"].ToUpper();
        MsgBooster.transform.Find("TextMsg").GetComponent<Text>().text = text_langs["msg_training_booster"].ToUpper();
        MsgBonus.transform.Find("TextMsg").GetComponent<Text>().text = text_langs["msg_training_bonus"].ToUpper();
        MsgWorld.transform.Find("TextMsg").GetComponent<Text>().text = text_langs["msg_change_world"].ToUpper();

    }
    public void setCanvasMsgHelpLine()
    {
        Dictionary<string, string> text_langs = gc.LM.langs[((int)gc.LM.currentLanguage)];
        // messages
        MsgHelp.transform.Find("TextMsg").GetComponent<Text>().text = text_langs["msg_help_line"].ToUpper();


        // HelpSelectLevel
        Transform trHelpSelectLevel = MsgHelp.transform.Find("HelpSelectLevel");
        // The four HelpSelectLevel button labels come from the same language table as the help
        // text.
        trHelpSelectLevel.Find("BtnBoosters").Find("Text").GetComponent<Text>().text = text_langs["boosters"].ToUpper();
        trHelpSelectLevel.Find("BtnSkins").Find("Text").GetComponent<Text>().text = text_langs["skins"].ToUpper();
        trHelpSelectLevel.Find("BtnWorlds").Find("Text").GetComponent<Text>().text = text_langs["locations"].ToUpper();
        trHelpSelectLevel.Find("BtnPlay").Find("Text").GetComponent<Text>().text = text_langs["start"].ToUpper();
    }
    public void setTapPanelLine()
    {
        Transform trTapPanel = MsgHelp.transform.Find("TapPanel");
        // Each time the help opens, the tap hint goes back to (-108, 5, 0), with the two-argument
        // Vector3 leaving z at 0, and then its blink animation restarts through the trigger.
        trTapPanel.localPosition = new Vector3(-108, 5);// default
        trTapPanel.GetComponent<Animator>().SetTrigger("trStartBlink");
    }
    /// <summary>
    /// Step 1 shows the button hint, and step 2 fades the message out and swaps to the item hint.
    /// Step 0 removes the item hint and re-enables Space and touch dismissal. Other values are
    /// ignored.
    /// </summary>
    public void setStepTrainingBooster(int step)
    {
        if (step == 1)
        {
            stepTrainingBooster = 1;
            setTapPanelBoosterBtn();
        }
        else if (step == 2)
        {
            // hideMsg runs while the step is still 1, but the fade finishes in later frames, so
            // Update sees step 2 when it ends.
            hideMsg();
            hideTapPanelBoosterBtn();
            stepTrainingBooster = 2;
            setTapPanelBoosterItem();
        }
        else if (step == 0)
        {
            hideTapPanelBoosterItem();
            stepTrainingBooster = 0;
        }
    }

    public void setTapPanelBoosterBtn()
    {
        goTapPanelBooster.SetActive(true);
        goTapPanelBooster.GetComponent<Animator>().SetTrigger("trStartBlink");
        goBlockPanelBooster.SetActive(true);
    }
    public  void hideTapPanelBoosterBtn()
    {
        goTapPanelBooster.SetActive(false);
        goBlockPanelBooster.SetActive(false);
    }
    public void setTapPanelBoosterItem()
    {
        goTapPanelItemBooster.SetActive(true);
        goTapPanelItemBooster.GetComponent<Animator>().SetTrigger("trStartBlink");
        goBlockPanelItemBooster.SetActive(true);
    }
    public void hideTapPanelBoosterItem()
    {
        goTapPanelItemBooster.SetActive(false);
        goBlockPanelItemBooster.SetActive(false);
    }
}
