using UnityEngine;

/// <summary>
/// The hero (and the rival, HeroEnemy): its colour, its jump and what it runs into. Balls give their
/// colour; walls and teleports of its colour (or neutral walls) let it through; other ones, and lava
/// (the tesla between its towers, tagged "Lava"), end the run. Crossing a level label (tagged
/// "Stage") counts the level.
/// </summary>
public class HeroController : MonoBehaviour
{
    public int currentTypeColor;
    // Reset by GameController; nothing reads it (ScoreManager counts the levels in one colour).
    [HideInInspector]
    public int currentTypeColorCount;
    /// <summary>
    /// Set when a block or teleport of another colour is hit; from then on physics alone moves the
    /// hero.
    /// </summary>
    [HideInInspector]
    public bool isCollision;
    /// <summary>
    /// Set while the hero waits at a teleport's exit for the level to catch up.
    /// </summary>
    [HideInInspector]
    public bool isInTeleporting;
    /// <summary>
    /// The upward speed a tap gives, on the ground or in the air.
    /// </summary>
    public float jumpSpeed = 15f;

    GameController gc;
    Rigidbody2D rgb2D;
    bool isEnemy;

    void Awake()
    {
        gc = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        rgb2D = GetComponent<Rigidbody2D>();
        isEnemy = gameObject == gc.HeroEnemy;
    }

    void Update()
    {
        // The tap that starts the run is not a jump: timerEventGame is still 0 in that frame.
        if (!isEnemy && isRunning() && !isCollision && !isInTeleporting && !rgb2D.isKinematic
            && gc.timerEventGame > 0f && !gc.MsgM.isShowingMessage
            && (Input.GetKeyDown(KeyCode.Space) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)))
        {
            rgb2D.velocity = new Vector2(rgb2D.velocity.x, jumpSpeed);
        }
    }

    void FixedUpdate()
    {
        // The level runs at the teleport speed until the hero's place reaches the exit.
        if (isInTeleporting && gc.transform.position.x + gc.xStartHero >= transform.position.x)
        {
            isInTeleporting = false;
            gc.unstopHero();
        }
    }

    bool isRunning()
    {
        return !gc.isIdleGame && !gc.isPreStartGame && !gc.isGameOver && !gc.isPauseGame;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        contact(other.gameObject);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        contact(collision.gameObject);
    }

    void contact(GameObject go)
    {
        if (isCollision || isInTeleporting || (!isEnemy && !isRunning()))
        {
            return;
        }

        WallBlock wb = go.GetComponentInParent<WallBlock>();
        TeleportController tc = go.GetComponentInParent<TeleportController>();
        ColorsController cc = go.GetComponentInParent<ColorsController>();
        if (wb != null)
        {
            if (wb.type_color != 9 && wb.type_color != currentTypeColor)
            {
                die(false);
            }
        }
        else if (tc != null)
        {
            if (tc.isEntry && tc.type_color != currentTypeColor)
            {
                die(false);
            }
            else if (tc.isEntry && !isEnemy)
            {
                teleport(tc);
            }
        }
        else if (go.CompareTag("Lava"))
        {
            if (isEnemy || !gc.isLavaIgnore)
            {
                die(true);
            }
        }
        else if (go.CompareTag("Stage"))
        {
            // Each of the hero's colliders reports the label; its collider goes off at the first.
            EdgeCollider2D ec = go.GetComponent<EdgeCollider2D>();
            if (!isEnemy && ec.enabled)
            {
                ec.enabled = false;
                gc.addLevel();
            }
        }
        else if (cc != null && go.activeSelf && cc.getTypeColor(go.transform) >= 0)
        {
            int type_color = cc.getTypeColor(go.transform);
            if (!isEnemy)
            {
                go.SetActive(false);
                gc.playFXColorChange();
            }
            setType(type_color, !isEnemy, false, true);
        }
    }

    void die(bool isTesla)
    {
        if (isEnemy)
        {
            isCollision = true;
            gc.gameOverEnemy(true, isTesla);
            return;
        }
        isCollision = !isTesla;
        gc.gameOver(true, isTesla);
    }

    /// <summary>
    /// The rival blows up.
    /// </summary>
    public void boomGameOver()
    {
        if (!isCollision)
        {
            die(false);
        }
    }

    /// <summary>
    /// The hero leaves at the exit and waits there, frozen, while the level catches up at
    /// speedForceTeleport.
    /// </summary>
    void teleport(TeleportController tc)
    {
        Color clr = gc.colors[currentTypeColor];
        gc.teleportParticleStart(transform.position, clr);
        isInTeleporting = true;
        rgb2D.velocity = Vector2.zero;
        rgb2D.isKinematic = true;
        Vector3 pos = tc.trTeleportTarget.position;
        transform.position = new Vector3(pos.x, pos.y, transform.position.z);
        gc.teleportParticleEnd(transform.position, clr);
        gc.setSpeedForce(gc.speedForceTeleport);
    }

    /// <summary>
    /// Gives the hero a colour (an index into GameController.colors). is_game: in a run, so the
    /// walls' passability follows the colour. is_home: the menu look, on the home bodies (line 0).
    /// with_redesign: repaint the hero's sprites for the world.
    /// </summary>
    public void setType(int type_color, bool is_game, bool is_home, bool with_redesign)
    {
        currentTypeColor = type_color;
        isInTeleporting = false;
        if (is_game)
        {
            gc.setTypeBlocks(type_color);
        }
        if (!with_redesign)
        {
            return;
        }

        Color clr = gc.colors[type_color];
        if (isEnemy)
        {
            transform.Find("HeroBody/Body/Head").GetComponent<SpriteRenderer>().color = clr;
            return;
        }
        int line = is_home ? 0 : gc.curLine;
        if (line == 1 || line == 2 || line == 3)
        {
            // These worlds draw a sprite set per colour.
            gc.reColorHero();
        }
        else
        {
            // Worlds 0 and 4 share their bodies, which are tinted.
            for (int i = 0; i < gc.HerosTransforms.Length; i += 4)
            {
                HeroTransforms ht = gc.HerosTransforms[i];
                Transform body = ht.goHead.transform.parent;
                ht.goHead.GetComponent<SpriteRenderer>().color = clr;
                tint(body.Find("Body_top"), clr);
                tint(body.Find("LegsFly"), clr);
                tint(ht.trHeroBody.Find("Legs"), clr);
                tint(ht.trHeroBody.Find("Bloom"), clr);
            }
        }
    }

    void tint(Transform tr, Color clr)
    {
        foreach (SpriteRenderer sr in tr.GetComponentsInChildren<SpriteRenderer>(true))
        {
            sr.color = clr;
        }
    }

    /// <summary>
    /// Turns the hero's bodies to face right or left (the menu fly-overs).
    /// </summary>
    public void setSide(bool is_right)
    {
        foreach (HeroTransforms ht in gc.HerosTransforms)
        {
            Vector3 s = ht.trHeroBody.localScale;
            s.x = is_right ? Mathf.Abs(s.x) : -Mathf.Abs(s.x);
            ht.trHeroBody.localScale = s;
        }
    }
}
