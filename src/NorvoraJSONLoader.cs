/*
 * Plain data holders for a puzzle game, plus one indexed collection. NorvoraObjectBlocks describes
 * one level as four lists of placed items: blocks, teleports, coins and teslas. Blocks can nest
 * through list_inner to form a tree. Shop entries (boosters, locations, skins) pair their price
 * and unlock thresholds with the Unity UI objects that display them. NorvoraObjectColorBalls
 * indexes color-ball puzzles so they can be counted by color pair and drawn at random. The daily
 * challenge holds its missions, and each mission holds its player records, all in dictionaries
 * keyed by string ids. Most constructors copy their arguments into fields and create empty
 * collections, so those collections are never null after construction.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// One level's content. The constructor fills only the four header values and leaves all four item
/// lists empty, so loading code must add blocks, teleports, coins and teslas after construction.
/// </summary>
[Serializable]
public class NorvoraObjectBlocks  {

    public int id;
    public int count_colors;
    public bool is_bls_ignore;
    public bool is_can_baby;
    public List<NorvoraObjectBlock> list_block;
    public List<NorvoraObjectTeleport> list_teleport;
    public List<NorvoraObjectCoin> list_coin;
    public List<NorvoraObjectTesla> list_tesla;
    public NorvoraObjectBlocks(int iId
                             , int iCountColors
                             , bool bIsBlsIgnore
        ,bool bIsCanBaby
                             ){
        id = iId;
        count_colors = iCountColors;
        is_bls_ignore = bIsBlsIgnore;
        is_can_baby = bIsCanBaby;
        list_block = new List<NorvoraObjectBlock> ();
        list_teleport = new List<NorvoraObjectTeleport>();
        list_coin = new List<NorvoraObjectCoin>();
        list_tesla = new List<NorvoraObjectTesla>();
    }

}

/// <summary>
/// One block placed at x, y. It has optional movement bounded by the min and max values on each
/// axis, color and separator data kept as raw strings, and child blocks in list_inner.
/// </summary>
[Serializable]
public class NorvoraObjectBlock {
            

    public int type;
    public int count_colors;
    public int count_wall;
    public float x;
    public float y;
    public bool is_ignore;

    public bool is_move;
    public ModeMove move_mode;
    public float move_speed;
    public float move_maxy;
    public float move_miny;
    public float move_maxx;
    public float move_minx;
    public string data_colors;
    public string data_separator;
    public bool is_separator_top;
    public bool is_separator_bottom;
    public List<NorvoraObjectBlock> list_inner;
    public NorvoraObjectBlock(int iType
                            , int iCountColors
                            , int iCountWall
                            , float fX
                            , float fY
                            ,bool bIsIgnore
                            ,bool bIsMove
                            ,ModeMove mmMoveMode
                            ,float fMoveSpeed
                            ,float fMoveMaxY
                            ,float fMoveMinY
                            ,float fMoveMaxX
                            ,float fMoveMinX
                            ,string sColors
                            ,string sSep
                            ,bool bIsSeparatorTop = true
                            , bool bIsSeparatorBottom = true 
        ){
        type = iType;
        count_colors = iCountColors;
        count_wall = iCountWall;
        x = fX;
        y = fY;
        is_ignore = bIsIgnore;
        is_move = bIsMove;
        // A block that does not move always gets ModeMove.None, whatever mode was passed. The
        // speed and bounds below are still stored as given, so they are kept even when unused.
        if (!is_move) {
            move_mode = ModeMove.None;
        }
        else {
            move_mode = mmMoveMode;
        }
        
        move_speed = fMoveSpeed;
        move_maxy = fMoveMaxY;
        move_miny = fMoveMinY;
        move_maxx = fMoveMaxX;
        move_minx = fMoveMinX;
        data_colors = sColors;
        data_separator = sSep;
        // Both separator flags default to true when the caller omits them.
        is_separator_top = bIsSeparatorTop;
        is_separator_bottom = bIsSeparatorBottom;

        // A new block starts as a leaf. Nested blocks are added to list_inner afterwards.
        list_inner = new List<NorvoraObjectBlock> ();
    }

}

/// <summary>
/// A teleport with two ends, a source (type, x, y) and a destination (typeto, xTo, yTo). Each end
/// has its own movement mode, speed and bounds.
/// </summary>
[Serializable]
public class NorvoraObjectTeleport {

    public int type;
    public int data_color;
    public float x;
    public float y;

    public int typeto;
    public float xTo;
    public float yTo;

    public ModeMove mm;
    public float speed_move;
    public float m_min_x;
    public float m_max_x;
    public float m_min_y;
    public float m_max_y;


    public ModeMove mmTo;
    public float speed_moveTo;
    public float m_min_xTo;
    public float m_max_xTo;
    public float m_min_yTo;
    public float m_max_yTo;
    public NorvoraObjectTeleport(int iType                             
                              , int iDataColor
        , float fX
        , float fY

        , int iTypeTo                             
                               , float fXTo
        , float fYTo

        ,ModeMove mmMm
        ,float fSpeedMove
        , float fMMinX
        , float fMMaxX
        , float fMMinY
        , float fMMaxY

        ,ModeMove mmMmTo
        ,float fSpeedMoveTo
        , float fMMinXTo
        , float fMMaxXTo
        , float fMMinYTo
        , float fMMaxYTo
    ){
        type = iType;
        data_color = iDataColor;
        x = fX;
        y = fY;
        typeto = iTypeTo;
        xTo = fXTo;
        yTo = fYTo;

        // Unlike NorvoraObjectBlock, the movement modes are stored exactly as passed. No flag here
        // forces them to ModeMove.None.
        mm= mmMm;
        speed_move= fSpeedMove;
        m_min_x= fMMinX;
        m_max_x= fMMaxX;
        m_min_y= fMMinY;
        m_max_y= fMMaxY;

        mmTo= mmMmTo;
        speed_moveTo= fSpeedMoveTo;
        m_min_xTo= fMMinXTo;
        m_max_xTo= fMMaxXTo;
        m_min_yTo= fMMinYTo;
        m_max_yTo= fMMaxYTo;
    }
}

/// <summary>
/// A coin pickup worth coins, placed at x, y.
/// </summary>
[Serializable]
public class NorvoraObjectCoin {
    public int coins;
    public float x;
    public float y;

    public NorvoraObjectCoin(int iCoins
                                ,float fX
                                ,float fY
        ) {
        coins = iCoins;
        x = fX;
        y = fY;
    }

}

/// <summary>
/// A tesla item, described only by its position.
/// </summary>
[Serializable]
public class NorvoraObjectTesla {
    public float x;
    public float y;

    public NorvoraObjectTesla(float fX
                                ,float fY
        ) {
        x = fX;
        y = fY;
    }

}


/// <summary>
/// A shop booster. The first group of fields holds its price, its duration and reload values, and
/// the thresholds that make it available. The later fields hold the UI objects and runtime state
/// that show it.
/// </summary>
[Serializable]
public class NorvoraObjectBooster {
    public string id;                                             
    public int price;                                             
    public float time_booster;                          
    public float reload_time_booster;                             
    public int level_booster;                             
    public int reload_level_booster;                              
    public bool available_random;                               
    public int available_random_diff;                             
    public int available_level;                               
    public int available_HiScore;                                 
    public int available_SumScore;

    /// <summary>
    /// The constructor does not set these UI references, so they stay null until something assigns
    /// them.
    /// </summary>
    public GameObject itemBoosterGO;
    public Image itemBoosterImgSelectBooster;
    public Image itemBoosterImgSelectLevel;
    public Image itemBoosterImgDailyChallenge;
    public Text txtItemBoosterCount;
    public Text txtItemBoosterCountOnSelectLevel;
    public Text txtItemBoosterCountOnDailyChallenge;
    public Transform trBtnBuy;
    public Button btnBtnBuy;
    public Image imgBtnBuy;
    public string langName;
    public string langDescription;
    public Sprite[] spritesImage;

    public Animator anim;
    public int count;
    public bool cur_available_buy;

    public NorvoraObjectBooster(string sId                             
                                ,int iPrice                             
                                ,float fTime_booster               
                                ,int iLevelBooster                             
                                ,float fReload_time_booster                  
                                ,int iReload_level_booster                              
                                ,bool bAvailable_random                               
                                ,int iAvailable_random_diff                              
                                ,int iAvailable_level                               
                                ,int iAvailable_HiScore                              
                                ,int iAvailable_SumScore ){
        id = sId;                                             
        price = iPrice;
        // A new booster starts with zero owned and is not yet marked as buyable.
        count = 0;
        cur_available_buy = false;
        time_booster = fTime_booster;
        level_booster = iLevelBooster;
        reload_time_booster = fReload_time_booster;
        reload_level_booster = iReload_level_booster;
        available_random = bAvailable_random;
        available_random_diff = iAvailable_random_diff;
        available_level = iAvailable_level;
        available_HiScore = iAvailable_HiScore;
        available_SumScore = iAvailable_SumScore;

        // Five empty sprite slots are created, so indexes 0 to 4 are valid but hold null until
        // filled.
        spritesImage = new Sprite[5];
    }

}

/// <summary>
/// A playable location (scene) with its shop price, unlock thresholds, sprites and UI references.
/// is_enabled and clr_rain_back are derived in the constructor.
/// </summary>
[Serializable]
public class NorvoraObjectLocation {
    public string id;
    public int sort;                                             
    public int price;                                             
    public bool available_random;                               
    public int available_random_diff;                             
    public int available_level;                               
    public int available_HiScore;                                 
    public int available_SumScore;
    public Sprite sprite_panel;
    public Sprite sprite_buy;
    public Sprite sprite_play;
    public Sprite sprite_podium_top;
    public Sprite sprite_podium_bottom;
    public Sprite sprite_podium_lamp;
    public Sprite sprite_podium_cube;
    public Sprite sprite_podium_cb;
    public Color clr_rain_back;
    public Text txtPrice;
    public Image imgPanel;
    public Image imgBuy;
    public Image imgPlay;
    public Transform trLocation;
    public Transform trBtnBuy;
    public Transform trBtnPlay;
    public Transform trButtonBuyGreen;
    public GameObject goPanelSelectItem;
    public string langName;
    public string langDescription;

    public Animator anim;

    public bool is_enabled;
    public bool cur_available_buy;

    public NorvoraObjectLocation(string sId
                                ,int iSort                             
                                ,int iPrice                             
                                ,bool bAvailable_random                               
                                ,int iAvailable_random_diff                              
                                ,int iAvailable_level                               
                                ,int iAvailable_HiScore                              
                                ,int iAvailable_SumScore) {
        id = sId;
        sort = iSort;                                             
        price = iPrice;
        cur_available_buy = false;
        available_random = bAvailable_random;
        available_random_diff = iAvailable_random_diff;
        available_level = iAvailable_level;
        available_HiScore = iAvailable_HiScore;
        available_SumScore = iAvailable_SumScore;

        // Only locations with a positive price start disabled. For example, price 0 gives
        // is_enabled true, while price 150 gives false.
        if (price > 0) {
            is_enabled = false;
        }
        else {
            is_enabled = true;
        }
        // The rain tint is chosen by an exact string match on id. Ids "1" and "2" share one color,
        // and any id other than "1" to "4" falls to the last branch. The alpha is 64/255, about
        // 0.25, in every branch.
        if (id == "1" || id == "2") {
            clr_rain_back = new Color(252f/255f,185f/255f,21f/255f,64f/255f);
        }
        else if (id == "3") {
            clr_rain_back = new Color(53f/255f,252f/255f,67f/255f,64f/255f);
        } else if (id == "4") {
            clr_rain_back = new Color(167f / 255f, 167f / 255f, 167f / 255f, 64f / 255f);
        }
        else {
            clr_rain_back = new Color(253f/255f,180f/255f,86f/255f,64f/255f);
        }

    }

}

/// <summary>
/// One color-ball puzzle. Its colors, target_colors and num together form its key in
/// NorvoraObjectColorBalls. The per-column arrays are kept as passed, without being copied.
/// </summary>
[Serializable]
public class NorvoraObjectColorBall {

    public string id;
    public string type;
    public int columns;
    public int[] counts;
    public int colors;
    public int target_colors;
    public int num;

    public string[] colors_by_column;

    public NorvoraObjectColorBall(string sId
                                ,string sType
                                ,int iColumns
                                ,int[] aiCounts
                                , int iColors
                                ,int iTgtColors
                                ,int iNum
                                ,string[] asColors_by_column
        ) {
        id = sId;
        type = sType;
        columns= iColumns;
                counts = aiCounts;
                colors= iColors;
                target_colors= iTgtColors;
        num = iNum;
        colors_by_column = asColors_by_column;
    }

}

/// <summary>
/// A collection of color-ball puzzles of one type and column count. Add maintains three indexes
/// together: distinct colors per target, the count per colors and target pair, and the puzzle by
/// full key.
/// </summary>
[Serializable]
public class NorvoraObjectColorBalls {


    public string type;
    public int columns;

    public int count_all;
    /// <summary>
    /// Maps a target_colors value to the distinct colors values seen with it, in the order they
    /// were first added.
    /// </summary>
    public Dictionary<int, List<int>> dict_by_target_colors;

    /// <summary>
    /// Counts puzzles per "colors-target_colors" key. getCount reads this dictionary.
    /// </summary>
    public Dictionary<string, int> dict_counts;

    public Dictionary<string, NorvoraObjectColorBall> dict_colorsBalls;

    /// <summary>
    /// Insertion order of the full keys. Both random pickers index into this list, so it must hold
    /// exactly the keys present in dict_colorsBalls.
    /// </summary>
    private List<string> list_ids;

    public NorvoraObjectColorBalls(string sType, int iColumns) {
        type= sType;
        columns= iColumns;

        count_all = 0;

        list_ids = new List<string>();
        dict_counts = new Dictionary<string, int>();
        dict_colorsBalls = new Dictionary<string, NorvoraObjectColorBall>();

        dict_by_target_colors = new Dictionary<int, List<int>>();

    }

    public void Add(NorvoraObjectColorBall obj) {
        // Example: adding puzzles with colors 3 and target 5, then colors 3 and target 5 again,
        // then colors 4 and target 5, leaves dict_by_target_colors[5] as [3, 4], with no repeats.
        if (dict_by_target_colors.ContainsKey(obj.target_colors)) {
            if (!dict_by_target_colors[obj.target_colors].Contains(obj.colors)) {
                dict_by_target_colors[obj.target_colors].Add(obj.colors);
            }
        }
        else {
            dict_by_target_colors[obj.target_colors] = new List<int>();
            dict_by_target_colors[obj.target_colors].Add(obj.colors);
        }

        // This key uses a dash, as the id key below does, so "1-12" and "11-2" stay distinct.
        // getCount builds the same format, and the two must stay in step.
        string count_key = obj.colors + "-" + obj.target_colors;
        // With the same three adds, dict_counts ends as "3-5" = 2 and "4-5" = 1.
        if (dict_counts.ContainsKey(count_key)) {
            dict_counts[count_key] = dict_counts[count_key] + 1;
        }
        else { 
            dict_counts[count_key] = 1;
        }
        // The key joins the three numbers with dashes, so different puzzles give different keys:
        // colors 1, target 12, num 3 gives "1-12-3", and colors 11, target 2, num 3 "11-2-3".
        string s = obj.colors + "-" + obj.target_colors + "-" + obj.num;
        // The key is appended before the dictionary insert. The list order is what getRandomLimit
        // relies on.
        list_ids.Add(s);

        // Add throws on a duplicate key, that is on the same puzzle given twice.
        dict_colorsBalls.Add(s, obj);
        // count_all increases only after the dictionary insert succeeds, and it is used as the
        // emptiness check for random picks.
        count_all = count_all + 1;
    }

    /// <summary>
    /// Returns how many puzzles were added for this exact pair. A pair never added returns 0
    /// instead of throwing. For example, getCount(3, 5) gives 2 after the adds above.
    /// </summary>
    public int getCount(int colors, int target_colors) {
        string s = colors + "-" + target_colors;
        if (dict_counts.ContainsKey(s)) {
            return dict_counts[s];
        }
        return 0;
    }

    public NorvoraObjectColorBall getRandom() {
        // An empty collection returns null, so callers must handle null.
        if (count_all <= 0) {
            return null;
        }

        // The integer overload of Random.Range excludes its upper bound. With 4 ids, the index is
        // drawn from 0 to 3.
        return dict_colorsBalls[list_ids[UnityEngine.Random.Range(0,list_ids.Count)]];
    }

    /// <summary>
    /// Picks at random among only the first limit puzzles in insertion order. Example: with 10 ids
    /// and limit 3, the index is drawn from 0 to 2. A limit of 20 is clamped to 10.
    /// </summary>
    public NorvoraObjectColorBall getRandomLimit(int limit) {

        int max = limit;
        if (max > list_ids.Count) {
            max = list_ids.Count;
        }

        // This emptiness check comes after the clamp. With no ids, null is returned before any
        // index is read.
        if (count_all <= 0) {
            return null;
        }

        return dict_colorsBalls[list_ids[UnityEngine.Random.Range(0, max)]];
    }

}

/// <summary>
/// One skill level of a skin: its price plus the booster duration, level and reload values it
/// grants.
/// </summary>
[Serializable]
public class NorvoraObjectSkinSkill {
    public int price;
    public float time_booster;
    public int level_booster;
    public float reload_time_booster;
    public int reload_level_booster;

    public NorvoraObjectSkinSkill(string sId
                                ,int iPrice
                                ,float fTime_booster
                                ,int iLevelBooster
                                ,float fReload_time_booster
                                ,int iReload_level_booster) {
        price = iPrice;
        time_booster = fTime_booster;
        level_booster = iLevelBooster;
        reload_time_booster = fReload_time_booster;
        reload_level_booster = iReload_level_booster;
    }

}

/// <summary>
/// A hero skin: its skill levels (countSkill of them bought) and the shop row that shows it.
/// </summary>
[Serializable]
public class NorvoraObjectSkin {
    public string id;
    public int sort;
    public string booster_id;
    public bool available_random;
    public int available_random_diff;
    public int available_level;
    public int available_HiScore;
    public int available_SumScore;
    /// <summary>
    /// One entry per skill level, in the order given. countSkill counts how many of these levels
    /// are owned.
    /// </summary>
    public NorvoraObjectSkinSkill[] arSkills;
    public int countSkill;
    public Sprite sprite_shop;
    public Sprite sprite_front;
    public Sprite sprite_rear;

    public Transform trSkin;
    public Text txtName;
    public Image imgIcon;
    public Transform trBtnBuy;
    public Image imgBtnBuy;
    public Text txtPrice;
    public Image[] arImgSkills;
    public Animator anim;
    public string langName;
    public string langDescription;
    public string langDescriptionSkill1;
    public string langDescriptionSkill2;
    public string langDescriptionSkill3;
    public bool cur_available_buy;

    public NorvoraObjectSkin(string sId
                                ,int iSort
                                ,string sBoosterId
                                ,bool bAvailable_random
                                ,int iAvailable_random_diff
                                ,int iAvailable_level
                                ,int iAvailable_HiScore
                                ,int iAvailable_SumScore
                                ,NorvoraObjectSkinSkill[] aSkills
                                ,Sprite spDefault) {
        id = sId;
        sort = iSort;
        booster_id = sBoosterId;
        available_random = bAvailable_random;
        available_random_diff = iAvailable_random_diff;
        available_level = iAvailable_level;
        available_HiScore = iAvailable_HiScore;
        available_SumScore = iAvailable_SumScore;
        // aSkills must not be null, because its Length is read next to size arImgSkills. A null
        // array throws NullReferenceException here.
        arSkills = aSkills;
        // One skill image per skill level; the sheet's shop sprite replaces the default one.
        arImgSkills = new Image[arSkills.Length];
        sprite_shop = spDefault;
        // A new skin owns no skill levels and is not marked as buyable.
        countSkill = 0;
        cur_available_buy = false;
    }

}

/// <summary>
/// The day's challenge as the game's server sends it: its rounds by mission id, and the
/// Facebook pictures of their players.
/// </summary>
[Serializable]
public class NorvoraObjectDailyChallenge {
    /// <summary>
    /// list_mission maps mission ids to missions. The two list_fb dictionaries map string keys to
    /// row images and icon sprites.
    /// </summary>
    public string id;
    public Dictionary<string, NorvoraObjectDailyMission> list_mission;
    public Dictionary<string, List<Image>> list_fb_row_image;
    public Dictionary<string, Sprite> list_fb_icon;

    /// <summary>
    /// All three dictionaries start empty and are filled after construction.
    /// </summary>
    public NorvoraObjectDailyChallenge(string sId) {
        id = sId;
        list_mission = new Dictionary<string, NorvoraObjectDailyMission>();
        list_fb_row_image = new Dictionary<string, List<Image>>();
        list_fb_icon = new Dictionary<string, Sprite>();
    }

}

/// <summary>
/// One round: player is this player's own record (null until played), list_players all records.
/// </summary>
[Serializable]
public class NorvoraObjectDailyMission {
    /// <summary>
    /// type_mission and target_value give the round's goal, and type_win and win_value give its
    /// reward condition. daily_order is the round's position within the day.
    /// </summary>
    public string id;
    public TypeDailyMission type_mission;
    public int target_value;
    public int start_level;
    public TypeWinDailyMission type_win;
    public int win_value;
    public int daily_order;
    public NorvoraObjectDailyPlayer player;
    public Dictionary<string, NorvoraObjectDailyPlayer> list_players;

    public NorvoraObjectDailyMission(string sId
                                ,TypeDailyMission tdmType
                                ,int iTargetValue
                                ,int iStartLevel
                                ,TypeWinDailyMission twdmTypeWin
                                ,int iWinValue
                                ,int iDailyOrder) {
        id = sId;
        type_mission = tdmType;
        target_value = iTargetValue;
        start_level = iStartLevel;
        type_win = twdmTypeWin;
        win_value = iWinValue;
        daily_order = iDailyOrder;
        // player stays null until this player's own record is attached, so readers must check for
        // null before using it.
        player = null;
        // list_players starts empty. Records are keyed by string and added later.
        list_players = new Dictionary<string, NorvoraObjectDailyPlayer>();
    }

}

/// <summary>
/// One leaderboard row. cur_value and cur_rank are the score and place, and cur_player marks the
/// local player's own row.
/// </summary>
[Serializable]
public class NorvoraObjectDailyPlayer {
    public string name;
    public int cur_value;
    public int cur_rank;
    public bool cur_player;
    public string skin_id;
    public string id_fb;

    public NorvoraObjectDailyPlayer(string sName
                                ,int iCurValue
                                ,int iCurRank
                                ,bool bCurPlayer
                                ,string sSkinId
                                ,string sIdFb) {
        name = sName;
        cur_value = iCurValue;
        cur_rank = iCurRank;
        cur_player = bCurPlayer;
        skin_id = sSkinId;
        id_fb = sIdFb;
    }

}
