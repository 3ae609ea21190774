using UnityEngine;

/// <summary>
/// A coin (also the bonus ball of the bonus levels), with a trigger collider. The hero running into
/// it collects it; while the magnet booster is on, a coin inside the magnet's collider flies to the
/// hero.
/// </summary>
public class ScoreColorBonusJump : MonoBehaviour
{
    public int coins;
    public float speedMagnet = 40f;
    public float heightJump = 0.3f;

    bool withJump;
    bool isMagnet;
    Vector3 startPosition;
    GameController gc;

    void Awake()
    {
        gc = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
    }

    /// <summary>
    /// colors, when given, tints the ball with one of them at random; with_jump makes it bob up and
    /// down in place.
    /// </summary>
    public void Init(int count_coins, Color[] colors, bool with_jump)
    {
        coins = count_coins;
        withJump = with_jump;
        isMagnet = false;
        startPosition = transform.position;
        if (colors != null)
        {
            GetComponent<SpriteRenderer>().color = colors[Random.Range(0, colors.Length)];
        }
    }

    void FixedUpdate()
    {
        if (isMagnet)
        {
            transform.position = Vector3.MoveTowards(transform.position, gc.Hero.transform.position, speedMagnet * Time.deltaTime);
        }
        else if (withJump)
        {
            transform.position = startPosition + new Vector3(0f, heightJump * Mathf.Sin(Time.time * Mathf.PI * 2f), 0f);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (gc.isGameOver || !gameObject.activeSelf)
        {
            return;
        }
        if (other.gameObject == gc.HeroBoosterMagnet)
        {
            if (!isMagnet)
            {
                isMagnet = true;
                gc.listHeroBoosterCoins.Add(this);
            }
        }
        else if (other.gameObject == gc.Hero)
        {
            // Collected: the coins go to the wallet and to the run's count.
            gameObject.SetActive(false);
            isMagnet = false;
            gc.listHeroBoosterCoins.Remove(this);
            gc.ScoreM.curCountCoins += coins;
            gc.addMoney(coins);
        }
    }

    /// <summary>
    /// A coin the magnet was pulling goes back to its place.
    /// </summary>
    public void restoreColorBonus()
    {
        isMagnet = false;
        transform.position = startPosition;
    }
}
