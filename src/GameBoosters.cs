/*
 * Builds and animates a side panel of booster items. Init rebuilds the item list: the active
 * skin's booster first, then each stocked booster, stacked upward. It also hides the open button
 * when the list is empty and tints it by the controller's current line. boosterClick opens the
 * panel, which stops the hero, and closes it on a second click. The panel slides in or out in
 * FixedUpdate. The open flag is mirrored into the GameController, so afterClosePanel must run when
 * a fade-out ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameBoosters : MonoBehaviour
{
    private GameController gc;

    public GameObject GOGameController;
    private Transform trPanelBoosters;
    private Transform trMetaGameBooster;
    private Transform trBtnBooster;
    private Image imgBtnBooster;

    private StateFade fadePanel;
    private float timerFade;
    private float timeFade = 0.3f;

    private List<GameObject> listGameBooster;

    /// <summary>
    /// The idle position is 100 units left of the scene-placed active position.
    /// </summary>
    private Vector3 posPanelIdle;
    private Vector3 posPanelActive;

    /// <summary>
    /// Items stack upward from here: local y is start_pos_y - 273 plus 95 per earlier item, giving
    /// -198, -103, -8.
    /// </summary>
    private float start_pos_y = 75.0f;
    private float delta_y = 95.0f;

    private bool isShowPanelBooster;

    public Material matGrayscale;

    private void Awake()
    {
        gc = GOGameController.GetComponent<GameController>();

        trPanelBoosters = this.transform.Find("PanelBoosters");
        trMetaGameBooster = trPanelBoosters.Find("MetaBtnBooster");
        trBtnBooster = trPanelBoosters.Find("BtnBooster");
        imgBtnBooster = trBtnBooster.GetComponent<Image>();

        posPanelActive = trPanelBoosters.localPosition;
        posPanelIdle = new Vector3(posPanelActive.x - 100.0f, posPanelActive.y, posPanelActive.z);

        listGameBooster = new List<GameObject>();

        isShowPanelBooster = false;
        gc.isShowBoosterPanel = isShowPanelBooster;

        fadePanel = StateFade.None;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Slides only while the panel counts as shown. Closing keeps it true until the fade-out
    /// finishes.
    /// </summary>
    private void FixedUpdate()
    {
        if (isShowPanelBooster)
        {
            if (fadePanel != StateFade.None)
            {
                timerFade += Time.deltaTime;
                if (timerFade < timeFade)
                {
                    if (fadePanel == StateFade.FadeIn)
                    {
                        // Lerping from the current position by a rising fraction eases toward the
                        // goal. Once timeFade elapses, the position snaps exactly.
                        trPanelBoosters.localPosition = Vector3.Lerp(trPanelBoosters.localPosition, posPanelActive, timerFade / timeFade);
                    }
                    else if (fadePanel == StateFade.FadeOut)
                    {
                        trPanelBoosters.localPosition = Vector3.Lerp(trPanelBoosters.localPosition, posPanelIdle, timerFade / timeFade);
                    }
                }
                else
                {
                    if (fadePanel == StateFade.FadeIn)
                    {
                        trPanelBoosters.localPosition = posPanelActive;
                    }
                    else if (fadePanel == StateFade.FadeOut)
                    {
                        trPanelBoosters.localPosition = posPanelIdle;
                        // Clears the shown flag and lets the hero move again. This ends further
                        // slide updates.
                        afterClosePanel();
                    }
                    fadePanel = StateFade.None;
                }
            }
        }
    }

    public void Init()
    {
        // Destroys items from any earlier Init, so repeated calls don't duplicate them.
        clearItemGameBooster();

        float start_pos_y = this.start_pos_y;
        string curSkinName = gc.PM.getActiveSkin();

        string booster_id = gc.ObjectsM.ObjectsSkins[curSkinName].booster_id;
        // A skin booster id of "0" adds no skin item. The loop below also skips the skin's id, so
        // that booster is listed once, first.
        if (booster_id != "0")
        {
            Transform itemBooster = Instantiate(trMetaGameBooster, trMetaGameBooster.parent);
            Vector3 post = itemBooster.localPosition;
            itemBooster.localPosition = new Vector3(post.x, start_pos_y - 273.0f, post.z);
            itemBooster.gameObject.SetActive(true);
            itemBooster.GetComponent<ItemGameBooster>().initItemGameBooster(booster_id, curSkinName);
            start_pos_y += delta_y;
            this.listGameBooster.Add(itemBooster.gameObject);
        }

        foreach (NorvoraObjectBooster ob in gc.ObjectsM.ObjectsItemBooster.Values)
        {
            // Only boosters with a positive count get an item.
            if (ob.count > 0 && ob.id != booster_id)
            {
                Transform itemBooster = Instantiate(trMetaGameBooster, trMetaGameBooster.parent);
                Vector3 post = itemBooster.localPosition;
                itemBooster.localPosition = new Vector3(post.x, start_pos_y - 273.0f, post.z);
                itemBooster.gameObject.SetActive(true);
                itemBooster.GetComponent<ItemGameBooster>().initItemGameBooster(ob.id, curSkinName);
                start_pos_y += delta_y;
                this.listGameBooster.Add(itemBooster.gameObject);
            }
        }

        if (listGameBooster.Count > 0)
        {
            trBtnBooster.gameObject.SetActive(true);
        }
        else
        {
            trBtnBooster.gameObject.SetActive(false);
        }

        // Each Init starts with the panel hidden off to the side.
        this.trPanelBoosters.localPosition = this.posPanelIdle;

        if (gc.curLine == 3)
        {
            imgBtnBooster.color = new Color(0.35f, 1.0f, 0.48f, 1.0f);
        }
        else
        {
            imgBtnBooster.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }

        if (gc.curLine == 4)
        {
            imgBtnBooster.material = matGrayscale;
        }
        else
        {
            imgBtnBooster.material = null;
        }
    }

    public void clearItemGameBooster()
    {
        foreach (GameObject itemBooster in listGameBooster)
        {
            Destroy(itemBooster);
        }

        listGameBooster.Clear();
    }

    public void boosterClick()
    {
        // Clicks are ignored while isPreStartGame is set. The first click opens the panel, and a
        // click while open closes it.
        if (gc.isPreStartGame == false)
        {
            if (isShowPanelBooster == false)
            {
                isShowPanelBooster = true;

                gc.isShowBoosterPanel = isShowPanelBooster;
                gc.stopHero();

                fadePanel = StateFade.FadeIn;
                timerFade = 0.0f;

                // A training step of zero leaves training alone; otherwise the step advances.
                if (gc.MsgM.stepTrainingBooster != 0)
                {
                    gc.MsgM.setStepTrainingBooster(gc.MsgM.stepTrainingBooster + 1);                    
                }
            }
            else
            {
                clickItemBooster();
            }
        }
    }

    /// <summary>
    /// Starts the slide-out, which must finish before afterClosePanel runs. It also ends training
    /// if it is at step 2.
    /// </summary>
    public void clickItemBooster()
    {
        fadePanel = StateFade.FadeOut;
        timerFade = 0.0f;

        if (gc.MsgM.stepTrainingBooster == 2)
        {
            gc.MsgM.setStepTrainingBooster(0);
        }
    }

    public void afterClosePanel()
    {
        isShowPanelBooster = false;

        gc.isShowBoosterPanel = isShowPanelBooster;
        gc.unstopHero();
    }
}
