/*
 * Shows a gift panel through a CanvasGroup alpha fade. showGiftPanel resets it to transparent and
 * starts a fade-in. FixedUpdate then runs the states: 0.5 s fade-in, 3 s hold, 0.5 s fade-out.
 * After that it clears isShowGift and asks the MenuManager to hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftController : MonoBehaviour
{
    public GameObject goMenuManager;

    private MenuManager MM;

    private float timeShowGift = 3.0f;
    private float timeShowGiftFade = 0.5f;
    private float timerShowGift;
    private CanvasGroup cgGiftPanel;
    private StateFade stateShowGift;
    private bool isShowGift;

    private void Awake()
    {
        MM = goMenuManager.GetComponent<MenuManager>();
        cgGiftPanel = this.transform.GetComponent<CanvasGroup>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Space or a new touch ends the display early by starting the fade-out. The same check
        // also runs in FixedUpdate.
        if (isShowGift && stateShowGift != StateFade.FadeOut)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                stateShowGift = StateFade.FadeOut;
                timerShowGift = 0.0f;
            }

            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    stateShowGift = StateFade.FadeOut;
                    timerShowGift = 0.0f;
                }
            }
        }
    }

    private void FixedUpdate()
    {
        if (isShowGift)
        {
            if (stateShowGift != StateFade.FadeOut)
            {
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    stateShowGift = StateFade.FadeOut;
                    timerShowGift = 0.0f;
                }

                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        stateShowGift = StateFade.FadeOut;
                        timerShowGift = 0.0f;
                    }
                }
            }

            timerShowGift += Time.deltaTime;
            if (stateShowGift == StateFade.FadeIn)
            {
                if (timerShowGift < timeShowGiftFade)
                {
                    // Alpha rises linearly; 0.2 s into the fade-in gives 0.4.
                    cgGiftPanel.alpha = timerShowGift / timeShowGiftFade;
                }
                else
                {
                    cgGiftPanel.alpha = 1.0f;
                    // None serves as the hold phase here, so the timer restarts for the 3 s wait.
                    stateShowGift = StateFade.None;
                    timerShowGift = 0.0f;
                }
            }
            else if (stateShowGift == StateFade.None)
            {
                if (timerShowGift >= timeShowGift)
                {
                    stateShowGift = StateFade.FadeOut;
                    timerShowGift = 0.0f;
                }
            }
            else if (stateShowGift == StateFade.FadeOut)
            {
                if (timerShowGift < timeShowGiftFade)
                {
                    // Alpha falls linearly; 0.2 s into the fade-out gives 0.6.
                    cgGiftPanel.alpha = 1.0f - (timerShowGift / timeShowGiftFade);
                }
                else
                {
                    cgGiftPanel.alpha = 0.0f;
                    stateShowGift = StateFade.None;
                    timerShowGift = 0.0f;
                    // Clearing isShowGift stops all further updates until showGiftPanel is called
                    // again.
                    isShowGift = false;
                    MM.hideGiftPanel();
                }
            }
        }
    }

    public void showGiftPanel()
    {
        cgGiftPanel.alpha = 0.0f;
        timerShowGift = 0.0f;
        stateShowGift = StateFade.FadeIn;
        isShowGift = true;
    }
}
