using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading screen (child "Loader" with its "Text") and the start-up: once the catalogue and
/// GameController are ready it runs the game's first idle and hides the screen.
/// </summary>
public class LoaderController : MonoBehaviour
{
    // Set by ObjectsManager after the catalogue and by GameController at the end of its Start.
    public bool readyObjects;
    public bool readyGameController;
    // What GameController waits for: both of the above and the first idle done, and no loading
    // running.
    public bool bReady;
    // Progress steps of GameController.loadBackgroundsAsync, whatever sheets it loads.
    public int stepBackground = 3;

    private bool isStarted;
    private int curProgress;
    // At start-up the two ready flags are the steps.
    private int allProgress = 2;
    private GameController gc;
    private GameObject goLoader;
    private Text txtLoader;

    void Awake()
    {
        gc = GameObject.Find("GameController").GetComponent<GameController>();
        goLoader = transform.Find("Loader").gameObject;
        txtLoader = goLoader.transform.Find("Text").GetComponent<Text>();
        goLoader.SetActive(true);
    }

    void Update()
    {
        if (!isStarted)
        {
            curProgress = (readyObjects ? 1 : 0) + (readyGameController ? 1 : 0);
            if (readyObjects && readyGameController)
            {
                // Nothing else starts the first idle: it opens the main menu, or the level select
                // and the first run on the very first start.
                gc.idleGame(true);
                // the top shows the saved money from the start (otherwise only a change paints it)
                gc.repaintMoney();
                // idleGame checks the bonuses only on the very first start; later starts check them here.
                if (!gc.PM.isFirstestStartGame)
                {
                    gc.PM.checkEvery3Hour();
                    gc.PM.checkEverydayBonus();
                }
                isStarted = true;
                bReady = true;
                goLoader.SetActive(false);
            }
        }
        if (goLoader.activeSelf)
        {
            txtLoader.text = gc.LM.getByKey("loading") + " " + (100 * curProgress / allProgress) + "%";
        }
    }

    public int getCurProgress()
    {
        return curProgress;
    }

    public void setCurProgress(int progress)
    {
        curProgress = progress;
    }

    public void incCurProgress()
    {
        curProgress++;
    }

    public IEnumerator startLoadingInGame2Param(object obj, delegateAsyncFunc callback, int steps, IEnumerator work)
    {
        // Shows the loading screen while work runs (steps of its own plus the backgrounds' steps),
        // then calls callback. obj is null at every call site.
        // The game's own loop waits meanwhile, as the location and its backgrounds are swapped.
        curProgress = 0;
        allProgress = steps + stepBackground;
        bReady = false;
        goLoader.SetActive(true);
        yield return work;
        goLoader.SetActive(false);
        bReady = true;
        callback();
    }
}
