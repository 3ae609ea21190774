using UnityEngine;

/// <summary>
/// The way into a portal ("EnterPoint" of a portal object, with a trigger collider). The hero
/// running in changes the world.
/// </summary>
public class PortalController : MonoBehaviour
{
    LineGamePortal portal;
    bool isBackPortal;
    GameController gc;

    void Awake()
    {
        gc = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
    }

    public void setDataLevelLine(LineGamePortal lgPortal, bool bIsBackPortal)
    {
        portal = lgPortal;
        isBackPortal = bIsBackPortal;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (portal != null && other.gameObject == gc.Hero && !gc.isGameOver)
        {
            LineGamePortal lgPortal = portal;
            portal = null;
            // The new world's track starts again at x 0, so the bonus levels laid here go too.
            gc.clearBonusLevels();
            gc.changeWorldInGame(lgPortal, isBackPortal);
        }
    }
}
