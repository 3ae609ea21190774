/*
 * Fades the camera's background color toward a target over a set time. setBgFarColor sets the
 * target and restarts the countdown, init seeds the starting color, and Update steps the color
 * once per frame.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public float timeFadeColorLeft;
    private float timerFadeColorLeft;

    private Color bgColorTarget;
    private Color bgLastColor;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (timerFadeColorLeft <= Time.deltaTime)
        {
            gameObject.GetComponent<Camera>().backgroundColor = bgColorTarget;
            bgLastColor = bgColorTarget;
        }
        else
        {
            // Each frame covers deltaTime/remaining of the gap, so it arrives as time runs out;
            // with 0.5 s left and a 0.1 s frame, it covers one fifth.
            Color color = Color.Lerp(bgLastColor, bgColorTarget, Time.deltaTime / timerFadeColorLeft);
            gameObject.GetComponent<Camera>().backgroundColor = color;
            bgLastColor = color;
            timerFadeColorLeft -= Time.deltaTime;
        }
    }

    public void init(Color initColor)
    {
        bgLastColor = initColor;
    }

    public void setBgFarColor(Color clr)
    {
        bgColorTarget = clr;
        timerFadeColorLeft = timeFadeColorLeft;
    }
}
