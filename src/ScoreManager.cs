using System;
using UnityEngine;

/// <summary>
/// The run's score by its parts, the lifetime and daily sums, the high score and the roulette
/// gifts that the lifetime sum earns.
/// </summary>
public class ScoreManager : MonoBehaviour
{
    public int current_score;
    public int curScoreByLevel;
    public int curScoreByWall;
    public int curScoreByColorBall;
    public int curScoreByOneColor;
    public int curScoreByTenLevel;
    public int curScoreByCoins;
    public int curCountCoins;
    public int curCountLevel;
    public int curCountMaxOneColor;

    public int sum_score;
    public int sum_score_daily;
    public int highscore;
    /// <summary>
    /// Roulette spins: one for every koef_gift_by_score points that sum_score passes.
    /// </summary>
    public int count_gift;
    public int koef_gift_by_score = 1000;

    private GameController gc;
    private int lastColor = -1;
    private int curCountOneColor;

    void Awake()
    {
        gc = GameObject.Find("GameController").GetComponent<GameController>();
        highscore = PlayerPrefs.GetInt("HighScore", 0);
        count_gift = PlayerPrefs.GetInt("RouletteCountGift", 0);
        sum_score = PlayerPrefs.GetInt("SumScore", 0);
        sum_score_daily = PlayerPrefs.GetInt("SumScoreDaily", 0);
    }

    public void addScoreLevel(int level, int heroColor, int[] wallColors)
    {
        // A passed level gives 10; its walls 5 each (null: a level without walls); a colour ball
        // that changed the hero's colour 5, else 10 for one more level in one colour; every tenth
        // level (counted from 1) 100 more.
        curCountLevel++;
        curScoreByLevel += 10;
        if (wallColors != null)
        {
            curScoreByWall += 5 * wallColors.Length;
        }
        if (heroColor == lastColor)
        {
            curCountOneColor++;
            curScoreByOneColor += 10;
        }
        else
        {
            lastColor = heroColor;
            curCountOneColor = 1;
            curScoreByColorBall += 5;
        }
        curCountMaxOneColor = Math.Max(curCountMaxOneColor, curCountOneColor);
        if ((level + 1) % 10 == 0)
        {
            curScoreByTenLevel += 100;
        }
        countScore();
    }

    // A collected coin is worth 10.
    private void countScore()
    {
        curScoreByCoins = 10 * curCountCoins;
        current_score = curScoreByLevel + curScoreByWall + curScoreByColorBall + curScoreByOneColor + curScoreByTenLevel + curScoreByCoins;
    }

    public void clearCurScore()
    {
        current_score = 0;
        curScoreByLevel = 0;
        curScoreByWall = 0;
        curScoreByColorBall = 0;
        curScoreByOneColor = 0;
        curScoreByTenLevel = 0;
        curScoreByCoins = 0;
        curCountCoins = 0;
        curCountLevel = 0;
        curCountMaxOneColor = 0;
        curCountOneColor = 0;
        lastColor = -1;
    }

    public void sumScore(bool isDailyChallenge)
    {
        // At the end of a run its score joins the lifetime sum (a gift for every threshold passed),
        // the high score and, in the daily challenge, the day's sum.
        countScore();
        count_gift += (sum_score + current_score) / koef_gift_by_score - sum_score / koef_gift_by_score;
        sum_score += current_score;
        PlayerPrefs.SetInt("SumScore", sum_score);
        gc.PM.setRouletteCountGift(count_gift);

        if (current_score > highscore)
        {
            highscore = current_score;
            gc.setHighScore(highscore);
            gc.postHiScore(highscore);
        }

        if (isDailyChallenge)
        {
            string today = DateTime.Now.ToString("yyyyMMdd");
            if (PlayerPrefs.GetString("SumScoreDailyDate", today) != today)
            {
                sum_score_daily = 0;
            }
            sum_score_daily += current_score;
            PlayerPrefs.SetString("SumScoreDailyDate", today);
            PlayerPrefs.SetInt("SumScoreDaily", sum_score_daily);
        }
    }

    public int getNextSumScoreLevel(int sum)
    {
        // The next multiple of koef_gift_by_score above sum: 2300 gives 3000, 3000 gives 4000.
        return (sum / koef_gift_by_score + 1) * koef_gift_by_score;
    }
}
