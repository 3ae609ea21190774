using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The saved progress in PlayerPrefs (ScoreManager keeps its score sums itself and reads back
/// HighScore and RouletteCountGift).
/// </summary>
public class PrefsManager : MonoBehaviour
{
    /// <summary>
    /// Coins of the every-day bonus by day in a row; day 7 gives a free skin (these coins when no
    /// skin is left).
    /// </summary>
    public int[] scoreByDay = { 50, 100, 150, 200, 250, 300, 500 };
    public int moneyEvery3Hour = 100;

    // The shop's coin packs: BtnItem1..5 show ShopCoins[i] for ShopPrices[i] ShopCurrency.
    public int[] ShopCoins = { 1000, 3000, 7000, 15000, 40000 };
    public int[] ShopPrices = { 75, 199, 379, 749, 1890 };
    public string ShopCurrency = "rub";

    private GameController gc;

    void Awake()
    {
        gc = GameObject.Find("GameController").GetComponent<GameController>();
    }

    #region Money

    public int CurMoney
    {
        get { return PlayerPrefs.GetInt("Money", gc.startMoney); }
    }

    public void addMoney(int money)
    {
        // Negative to spend. The money display follows every change.
        PlayerPrefs.SetInt("Money", CurMoney + money);
        gc.repaintMoney();
        gc.animationMoney();
    }

    public void showAds(int money)
    {
        addMoney(money);
    }

    #endregion Money

    #region Settings

    public bool isFirstestStartGame
    {
        get { return PlayerPrefs.GetInt("FirstestStartGame", 1) == 1; }
        set { PlayerPrefs.SetInt("FirstestStartGame", value ? 1 : 0); }
    }

    public int getLanguage()
    {
        return PlayerPrefs.GetInt("Language", (int)gc.LM.currentLanguage);
    }

    public void setLanguage(int lang)
    {
        PlayerPrefs.SetInt("Language", lang);
    }

    public bool isOnMusic
    {
        get { return PlayerPrefs.GetInt("Music", 1) == 1; }
    }

    public bool isOnSound
    {
        get { return PlayerPrefs.GetInt("Sound", 1) == 1; }
    }

    public bool getMusicEnable()
    {
        return isOnMusic;
    }

    public bool getSoundEnable()
    {
        return isOnSound;
    }

    public void tglMusic()
    {
        PlayerPrefs.SetInt("Music", isOnMusic ? 0 : 1);
        gc.setMusic();
    }

    public void tglSound()
    {
        PlayerPrefs.SetInt("Sound", isOnSound ? 0 : 1);
    }

    public bool getFBLogin()
    {
        return PlayerPrefs.GetInt("FBLogin", 0) == 1;
    }

    public void setFBLogin(bool login)
    {
        PlayerPrefs.SetInt("FBLogin", login ? 1 : 0);
    }

    public bool isHelpMsgLine
    {
        // Read only where the help message is about to be shown, so the first read marks it shown.
        get
        {
            bool shown = PlayerPrefs.GetInt("HelpMsgLine", 0) == 1;
            PlayerPrefs.SetInt("HelpMsgLine", 1);
            return shown;
        }
    }

    public void clearAllData()
    {
        PlayerPrefs.DeleteAll();
    }

    #endregion Settings

    #region Worlds

    public string getActiveLocation()
    {
        return PlayerPrefs.GetString("ActiveLocation", freeLocation());
    }

    public void setActiveLocation(string id)
    {
        PlayerPrefs.SetString("ActiveLocation", id);
    }

    public string[] getEnabledLocations()
    {
        return getList("Locations", freeLocation());
    }

    public string[] getBuyLineGame()
    {
        return getEnabledLocations();
    }

    public void setEnabledLocations(string id)
    {
        List<string> list = new List<string>(getEnabledLocations());
        if (!list.Contains(id))
        {
            list.Add(id);
        }
        PlayerPrefs.SetString("Locations", string.Join(",", list));
    }

    public int getLevelMax(int line)
    {
        return PlayerPrefs.GetInt("LevelMax_" + line, 0);
    }

    public void setLevelMax(int line, int level)
    {
        // The best level only grows.
        if (level > getLevelMax(line))
        {
            PlayerPrefs.SetInt("LevelMax_" + line, level);
        }
    }

    public int[] getSaveLevels(int line)
    {
        // Ascending and never empty: level 0 is always saved.
        string[] arr = PlayerPrefs.GetString("SaveLevels_" + line, "0").Split(',');
        int[] levels = new int[arr.Length];
        for (int i = 0; i < arr.Length; i++)
        {
            levels[i] = int.Parse(arr[i]);
        }
        return levels;
    }

    public void setSaveLevels(int line, int level)
    {
        List<int> levels = new List<int>(getSaveLevels(line));
        if (!levels.Contains(level))
        {
            levels.Add(level);
            levels.Sort();
        }
        PlayerPrefs.SetString("SaveLevels_" + line, string.Join(",", levels));
    }

    #endregion Worlds

    #region Skins and boosters

    public string getActiveSkin()
    {
        return PlayerPrefs.GetString("ActiveSkin", freeSkin());
    }

    public void setActiveSkin(string id)
    {
        PlayerPrefs.SetString("ActiveSkin", id);
    }

    public string[] getBuySkins()
    {
        // Entries "id-count": the skill levels bought of each skin; the free skin starts with one.
        return getList("Skins", freeSkin() + "-1");
    }

    public void buySkin(string id, int countSkill)
    {
        List<string> list = new List<string>(getBuySkins());
        list.RemoveAll(s => s.StartsWith(id + "-"));
        list.Add(id + "-" + countSkill);
        PlayerPrefs.SetString("Skins", string.Join(",", list));
    }

    public int getCountItemBooster(string id)
    {
        return PlayerPrefs.GetInt("Booster_" + id, 0);
    }

    public void setCountItemBooster(string id, int count)
    {
        PlayerPrefs.SetInt("Booster_" + id, count);
    }

    #endregion Skins and boosters

    #region Score

    public void setHighScore(int score)
    {
        PlayerPrefs.SetInt("HighScore", score);
    }

    public void setRouletteCountGift(int count)
    {
        PlayerPrefs.SetInt("RouletteCountGift", count);
    }

    #endregion Score

    #region Bonuses

    public void checkEverydayBonus()
    {
        // One bonus a calendar day. Days in a row count up through scoreByDay and start over after
        // the last; a missed day starts again at day 1.
        string today = DateTime.Now.ToString("yyyyMMdd");
        string last = PlayerPrefs.GetString("EverydayDate", string.Empty);
        if (last == today)
        {
            return;
        }
        int count = 1;
        if (last == DateTime.Now.AddDays(-1).ToString("yyyyMMdd"))
        {
            count = PlayerPrefs.GetInt("EverydayCount", 0) % scoreByDay.Length + 1;
        }
        PlayerPrefs.SetString("EverydayDate", today);
        PlayerPrefs.SetInt("EverydayCount", count);

        if (count < 7)
        {
            gc.addMoney(scoreByDay[count - 1]);
            gc.showToastEveryDayBonus(scoreByDay[count - 1]);
        }
        else
        {
            gc.getMM().getGiftRandomSkin(true, scoreByDay[count - 1]);
        }
        gc.setEveryDayBonus(count);
    }

    public void checkEvery3Hour()
    {
        // Coins once three hours have passed since the last time they were given.
        long now = DateTime.Now.Ticks;
        if (now - long.Parse(PlayerPrefs.GetString("Every3Hour", "0")) >= TimeSpan.TicksPerHour * 3)
        {
            PlayerPrefs.SetString("Every3Hour", now.ToString());
            gc.showAndAddMoneyToastEveryHourBonus(moneyEvery3Hour);
        }
    }

    #endregion Bonuses

    private string[] getList(string key, string def)
    {
        return PlayerPrefs.GetString(key, def).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
    }

    // The catalogue's free world of the lowest sort. GameController.Start asks before the catalogue
    // is loaded; world "0", the training world, stands until then.
    private string freeLocation()
    {
        string id = "0";
        int sort = int.MaxValue;
        foreach (NorvoraObjectLocation l in gc.ObjectsM.ObjectsLocations.Values)
        {
            if (l.price <= 0 && l.sort < sort)
            {
                id = l.id;
                sort = l.sort;
            }
        }
        return id;
    }

    // The catalogue's skin of the lowest sort whose first skill level costs nothing.
    private string freeSkin()
    {
        string id = string.Empty;
        int sort = int.MaxValue;
        foreach (NorvoraObjectSkin s in gc.ObjectsM.ObjectsSkins.Values)
        {
            if (s.arSkills.Length > 0 && s.arSkills[0].price <= 0 && s.sort < sort)
            {
                id = s.id;
                sort = s.sort;
            }
        }
        return id;
    }
}
