/*
 * Keeps the list of worlds as nested serializable LineGame records and loads each one's purchase
 * flag and level progress from the GameController's PM. Awake caches the GameController. Init then
 * walks every world: it rebuilds its button lookup, reads its saved levels, highest level and
 * purchase state, and optionally its next checkpoint index. RefreshLine re-reads progress for one
 * world. getAutoLevelsFrom and getMaxAllLevels answer queries from the values those calls stored.
 */
using UnityEngine;
using System.Collections.Generic;

public class LineGameManager : MonoBehaviour {

    /// <summary>
    /// Holds the nested LineGame type declared below, not the top-level LineGame component.
    /// </summary>
    public LineGame[] LineGames;

    //----------design element---------
    [System.Serializable]
    public class LineGameSprites
    {
        public Sprite[] sprites;
    }
    [System.Serializable]
    public class LineGameBackground
    {
        public Sprite Bg_3;
        public Sprite Bg_2;
        public Sprite Bg_1;
    }
    [System.Serializable]
    public class LineGameBackgrounds
    {
        public LineGameBackground[] Backgrounds;
    }

    public LineGameBackgrounds[] SpritesBGLineGame;

    [System.Serializable]
    public class LineGameColorsObjects
    {
        public Color Block;
        public Color Bg_3;
        public Color Bg_2;
        public Color Bg_1;
        public Color Bg_0;
    }
    [System.Serializable]
    public class LineGameColors
    {
        public LineGameColorsObjects[] Colors;
    }

    [System.Serializable]
    public class LineGame
    {
        /// <summary>
        /// Matched against purchase ids and passed to PM for progress; it is distinct from the
        /// record's position in LineGames.
        /// </summary>
        public int id;
        public int priceLine;
        public string name;

        [HideInInspector]
        public bool is_buyed = false;
        
        public int[] autoSaveLevels;

        /// <summary>
        /// Shown in the Inspector, but Init and RefreshLine overwrite it with the saved levels read
        /// from PM.
        /// </summary>
        public int[] saveLevels;

        [HideInInspector]
        public int maxLevel;
        [HideInInspector]
        public int saveLevelMax;

        /// <summary>
        /// Index into autoSaveLevels of the first checkpoint above saveLevelMax, or its length when
        /// none is. It is set only when Init or RefreshLine is called with the search flag.
        /// </summary>
        [HideInInspector]
        public int autoSaveLevelNextIdx;

        //------------design-------------
        public bool is_have_training;

        public Sprite sprLineGame;
        public Sprite sprLevel;
        public Color clrTextLevel;

        public LineGameColors[] ColorsLineGame;

        public int[] IndexesBGLineGame;

        public int stepLevelChangeColor;
        public int stepLevelChangeBg;

        //----------design element---------
        [Header("Design ColorBalls")]
        public LineGameSprites[] SpritesColorBallByColor;

        [Header("Design Blocks")]
        public LineGameSprites[] SpritesBlockByColor;

        [Header("Design Hero")]
        public LineGameSprites[] SpritesHeroByColor;

        [Header("Design Skins Hero")]
        public LineGameSprites[] SpritesHeroBySkin;

        public GameObject Tesla;

        public Sprite[] SpritesPanels;
        public Color ColorPanels;
        public Color ColorToast;
        public Sprite SpriteMoney;

        public Font font;

        [Header("Font style Money")]
        public int fontMoneySize;
        public FontStyle fontMoneyStyle;

        public AudioClip audioMusic;

        // -----------------------
        // menu design level list
        // -----------------------
        [HideInInspector]
        public Transform trLine;
        [HideInInspector]
        public Transform trBtnBuyLine;
        [HideInInspector]
        public Transform trLevelContent;
        [HideInInspector]
        public Transform MetaLvl;

        //----------- denormalize scroll snap scripts -------------
        [HideInInspector]
        public ScrollLevelSnap snapScriptScrollLevel;

        [HideInInspector]
        public Dictionary<string, Transform> listLevelsBtns;
    }

    private GameController gc;
    // Use this for initialization
    void Awake () {
        // Init and RefreshLine use gc, so they must not be called before this Awake has run.
        gc = GameObject.Find("GameController").GetComponent<GameController>();
    }
	
	void Start () {
        
	}

    void Update()
    {

    }

    /// <summary>
    /// Each purchased entry from PM is parsed with int.Parse, so a non-numeric entry throws
    /// FormatException and stops the whole Init. A world is marked bought only when its id field is
    /// in that list.
    /// </summary>
    public void Init(bool with_search_next_autosave_idx = false)
    {
        List<int> listBuyed = new List<int>();
        string[] buyed = gc.PM.getBuyLineGame();
        foreach (string i in buyed)
        {
            listBuyed.Add(int.Parse(i));
        }

        foreach (LineGame lg in LineGames)
        {
            // make list level btn
            lg.listLevelsBtns = new Dictionary<string, Transform>();

            lg.saveLevels = gc.PM.getSaveLevels(lg.id);
            lg.maxLevel = gc.PM.getLevelMax(lg.id);
            // Takes the last saved level as the maximum; an empty array throws
            // IndexOutOfRangeException.
            lg.saveLevelMax = lg.saveLevels[lg.saveLevels.Length - 1];

            // Both branches assign is_buyed, so a world no longer in the purchase list is reset to
            // false on each Init.
            if (listBuyed.Contains(lg.id))
            {
                lg.is_buyed = true;
            }
            else
            {
                lg.is_buyed = false;
            }

            // Example: checkpoints {50, 100} with saveLevelMax 100 finds no larger value, so the
            // index becomes 2, the array length.
            if (with_search_next_autosave_idx)
            {
                int to;
                for (to = 0; to < lg.autoSaveLevels.Length; to++)
                {
                    if (lg.autoSaveLevels[to] > lg.saveLevelMax)
                    {
                        break;
                    }
                }

                lg.autoSaveLevelNextIdx = to;
            }
        }
    }

    /// <summary>
    /// line_game is a position in LineGames, not a world id, and an out-of-range value throws. Only
    /// the progress fields are re-read; is_buyed and listLevelsBtns keep their values.
    /// </summary>
    public void RefreshLine(int line_game, bool with_search_next_autosave_idx = false)
    {
        LineGame l = LineGames[line_game];

        l.saveLevels = gc.PM.getSaveLevels(l.id);
        l.maxLevel = gc.PM.getLevelMax(l.id);
        l.saveLevelMax = l.saveLevels[l.saveLevels.Length - 1];

        if (with_search_next_autosave_idx)
        {
            int to;
            for (to = 0; to < l.autoSaveLevels.Length; to++)
            {
                if (l.autoSaveLevels[to] > l.saveLevelMax)
                {
                    break;
                }
            }

            l.autoSaveLevelNextIdx = to;
        }
    }

    /// <summary>
    /// Same padding as LineGame.getAutoLevelsFrom, but for the world at array position line. For
    /// example, checkpoints {100, 200} with from 250 and limit 2 find nothing above 250, so the
    /// result is {350, 450}.
    /// </summary>
    public int[] getAutoLevelsFrom(int line, int from, int limit)
    {
        int[] levels = new int[limit];
        int i = 0;
        int ii = 0;
        LineGame l = LineGames[line];
        for (; i < l.autoSaveLevels.Length && ii < limit; ++i)
        {
            if (l.autoSaveLevels[i] > from)
            {
                levels[ii++] = l.autoSaveLevels[i];
            }
        }

        int plus = from;
        if (ii > 0)
        {
            plus = levels[ii - 1];
        }

        for (int j = ii; j < limit; ++j)
        {
            plus = plus + 100;
            levels[j] = plus;
        }

        return levels;
    }

    /// <summary>
    /// Starts from 0 and keeps the largest maxLevel, so an empty LineGames array gives 0. It reads
    /// the values stored by the last Init or RefreshLine, not fresh data from PM.
    /// </summary>
    public int getMaxAllLevels()
    {
        int maxLevel = 0;
        foreach(LineGame l in LineGames)
        {
            if (maxLevel < l.maxLevel)
            {
                maxLevel = l.maxLevel;
            }
        }

        return maxLevel;
    }

}
