/*
 * Adds per-world progress loading to the LineGame component and declares small serializable
 * holders that group sprites and colors in the Inspector. Init finds the GameController and reads
 * the world's saved levels and highest level through its PM. It can also find the next checkpoint
 * index, and it builds a level-to-portal lookup. RefreshLine repeats the progress reads later,
 * using the GameController reference Init stored. getAutoLevelsFrom lists the checkpoints above a
 * level, padding the list in steps of 100.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LineGameSprites
{
    public Sprite[] sprites;
}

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
public class LineGameColors{
    public LineGameColorsObjects[] Colors;
}

[System.Serializable]
public partial class LineGamePortal
{
    public int level;
}

public partial class LineGame : MonoBehaviour {

    private GameController gc;

    public int priceLine;
    public string nameLineGame;

    [HideInInspector]
    public bool is_buyed = false;

    public int[] autoSaveLevels;

    public LineGamePortal[] portals;

    //------------design-------------
    public Sprite sprLineGame;
    public Sprite sprLevel;
    public Color clrTextLevel;

    //----------design element---------
    [Header("Design ColorBalls")]
    public LineGameSprites[] SpritesColorBallByColor;

    [Header("Design Blocks")]
    public LineGameSprites[] SpritesBlockByColor;

    [Header("Design Boosters")]
    public LineGameSprites SpritesBoosters;

    public GameObject Tesla;

    public Sprite[] SpritesPanels;
    public Color ColorPanels;
    public Color ColorToast;
    public Color colorPause;
    public Sprite SpriteMoney;

    public Font font;

    [Header("Font style Money")]
    public int fontMoneySize;
    public FontStyle fontMoneyStyle;

    // -----------------------
    // menu design level list
    // -----------------------
    [HideInInspector]
    public Dictionary<string, Transform> listLevelsBtns;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// saveLevelMax is taken as the last element of the saved-levels array, so that array must not
    /// be empty. With the flag set, autoSaveLevelNextIdx becomes the index of the first checkpoint
    /// greater than saveLevelMax in array order. If none is greater, it becomes
    /// autoSaveLevels.Length. For example, {10, 20, 30} with saveLevelMax 20 gives 2.
    /// </summary>
    public void Init(bool with_search_next_autosave_idx = false)
    {
        // GameObject.Find returns null when no object is named GameController, and the
        // GetComponent call then throws NullReferenceException.
        gc = GameObject.Find("GameController").GetComponent<GameController>();

        // make list level btn
        listLevelsBtns = new Dictionary<string, Transform>();

        saveLevels = gc.PM.getSaveLevels(id);
        maxLevel = gc.PM.getLevelMax(id);
        saveLevelMax = saveLevels [saveLevels.Length - 1];

        if (with_search_next_autosave_idx) {
            int to;
            for (to = 0; to < autoSaveLevels.Length; to++) {
                if (autoSaveLevels [to] > saveLevelMax) {
                    break;
                }
            }

            autoSaveLevelNextIdx = to;
        }

        // make list portals
        listPortal = new Dictionary<int, LineGamePortal> ();
        // Portal levels must be unique: a repeated level makes Add throw ArgumentException.
        for (int i = 0; i < portals.Length; ++i) {
            listPortal.Add(portals [i].level, portals [i]);
        }
    }

    /// <summary>
    /// Must run after Init, which sets gc. Only the progress fields and, optionally, the checkpoint
    /// index are updated; listLevelsBtns and the portal lookup keep their values.
    /// </summary>
    public void RefreshLine(bool with_search_next_autosave_idx = false)
    {
        saveLevels = gc.PM.getSaveLevels(id);
        maxLevel = gc.PM.getLevelMax(id);
        saveLevelMax = saveLevels [saveLevels.Length - 1];

        if (with_search_next_autosave_idx) {
            int to;
            for (to = 0; to < autoSaveLevels.Length; to++) {
                if (autoSaveLevels [to] > saveLevelMax) {
                    break;
                }
            }

            autoSaveLevelNextIdx = to;
        }
    }

    /// <summary>
    /// Collects, in array order, up to limit checkpoints strictly above from. It then fills any
    /// remaining slots by adding 100 to the previous value. For example, {10, 50, 120} with from 40
    /// and limit 4 gives {50, 120, 220, 320}. A negative limit makes the array creation throw.
    /// </summary>
    public int[] getAutoLevelsFrom(int from, int limit)
    {
        int[] levels = new int[limit];
        int i = 0;
        int ii = 0;
        for (; i < autoSaveLevels.Length && ii < limit; ++i) {
            if (autoSaveLevels [i] > from) {
                levels[ii++] = autoSaveLevels [i];
            }
        }

        // When no checkpoint lies above from, the padding starts from from itself.
        int plus = from;
        if (ii > 0) {
            plus = levels [ii - 1];
        }

        for (int j = ii; j < limit; ++j) {
            plus = plus + 100;
            levels [j] = plus;
        }
        
        return levels;
    }

}
