/*
 * Loads the game's object catalogue from an XML file and exposes it as dictionaries plus a few
 * random pickers. Awake creates empty dictionaries and starts LoadXMLCo. That coroutine keeps a
 * writable copy of the file in persistent storage, replaces it with the bundled copy from
 * streaming assets when the bundled root ver number is higher, and then calls GetObjectsFromXML.
 * The parser fills colour-ball sets, block layouts, boosters, skins and locations, registers their
 * localized texts with gc.LM, and attaches sprites loaded from Resources by splitting sprite names
 * on underscores. Only after parsing does the Awake callback run the two GameController setup
 * calls and set LoaderController.readyObjects, so other code should wait for that flag before
 * reading the dictionaries.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using UnityEngine;
using System.Text;

/// <summary>
/// MonoBehaviour that needs scene objects named LoaderController and GameController, because Awake
/// looks both up by name and calls GetComponent on the result.
/// </summary>
public class ObjectsManager : MonoBehaviour
{
	/// <summary>
	/// File name used under two roots: Application.persistentDataPath holds the writable copy that
	/// is parsed, and Application.streamingAssetsPath holds the copy shipped with the build.
	/// </summary>
	private string ObjectsFile = @"objects.xml";
	
	/// <summary>
	/// Document that GetObjectsFromXML parses. By the time parsing starts it holds the persistent
	/// copy, either as found or after it was overwritten from streaming assets.
	/// </summary>
	private XmlDocument ObjectsXML;
	/// <summary>
	/// Bundled document. It is loaded only when a persistent copy already exists, and only to read
	/// its root ver attribute.
	/// </summary>
	private XmlDocument StartObjectsXML;
	
	/// <summary>
	/// GameController found in Awake. The parser uses its LM member to register localized texts,
	/// and the random pickers use its level and score values.
	/// </summary>
	private GameController gc;
	private LoaderController LoadC;

	/// <summary>
	/// Colour-ball sets keyed by the type string v of each cbs/type node. A repeated v makes
	/// Dictionary.Add throw, and parsing stops there.
	/// </summary>
	public Dictionary<string, NorvoraObjectColorBalls> ObjectsColorBalls;
	
	/// <summary>
	/// Block layouts keyed by the integer n attribute of each bls/bl node.
	/// </summary>
	public Dictionary<int, NorvoraObjectBlocks> ObjectsBlocks;
    /// <summary>
    /// Subset of ObjectsBlocks for nodes whose b attribute is above zero. It holds the same
    /// instances, so a change made through this dictionary is also seen through ObjectsBlocks.
    /// </summary>
    public Dictionary<int, NorvoraObjectBlocks> ObjectsBlocksBaby;

	/// <summary>
	/// Boosters keyed by their n attribute, which also forms the suffix of their localization keys
	/// and must match the third part of their sprite names.
	/// </summary>
	public Dictionary<string, NorvoraObjectBooster> ObjectsItemBooster;
	
	/// <summary>
	/// Skins keyed by their n attribute. Sprite loops below look skins up by this name.
	/// </summary>
	public Dictionary<string, NorvoraObjectSkin> ObjectsSkins;

    /// <summary>
    /// Locations keyed by their n attribute, which must match the second part of the location
    /// sprite names.
    /// </summary>
    public Dictionary<string, NorvoraObjectLocation> ObjectsLocations;
	
	public NorvoraObjectDailyChallenge ObjectDailyChallenge;

    public Sprite spriteNoSkillBySkin;
    public Sprite spriteSkillBySkin;
    /// <summary>
    /// Passed to every skin's constructor while parsing. Whatever this field holds when
    /// GetObjectsFromXML runs is what each skin receives.
    /// </summary>
    public Sprite spriteDefaultSkin;

	/// <summary>
	/// The order here matters: the dictionaries are created before the coroutine starts, because
	/// GetObjectsFromXML adds to them without creating them.
	/// </summary>
	void Awake()
	{
        LoadC = GameObject.Find("LoaderController").GetComponent<LoaderController>();

		gc = GameObject.Find("GameController").GetComponent<GameController>();
		
		ObjectsXML = new XmlDocument();
		StartObjectsXML = new XmlDocument();
		
		ObjectsColorBalls = new Dictionary<string, NorvoraObjectColorBalls>();
		
		ObjectsBlocks = new Dictionary<int, NorvoraObjectBlocks>();
        ObjectsBlocksBaby = new Dictionary<int, NorvoraObjectBlocks>();

		ObjectsItemBooster = new Dictionary<string, NorvoraObjectBooster>();
		
		ObjectsSkins = new Dictionary<string, NorvoraObjectSkin>();

        ObjectsLocations = new Dictionary<string, NorvoraObjectLocation>();
		
		// The callback runs only if GetObjectsFromXML returns without an exception. GameController
		// setup comes first and readyObjects is set last, so code polling readyObjects finds the
		// parsed data and both GameController steps already done.
		StartCoroutine(LoadXMLCo(() =>
		                         {
			gc.refillDiffKoef();
            gc.InitBoostersSkins();
			LoadC.readyObjects = true;
		}));
	}
	
	void Start ()
	{

	}

    /// <summary>
    /// Coroutine that decides which copy of the file to parse. is_must_rewrite starts true, so on a
    /// first run with no persistent copy the bundled file is always copied over. When a copy is
    /// present, the flag is cleared only if the bundled version is not higher.
    /// </summary>
    public IEnumerator LoadXMLCo(Action callback)
    {

        // BUY OBJECTS IN SHOP FROM XML
        bool is_must_rewrite = true;
        if (File.Exists(Application.persistentDataPath + "/" + ObjectsFile))
        {
            ObjectsXML.Load(Application.persistentDataPath + "/" + ObjectsFile);

            string PlayerPathStart = Application.streamingAssetsPath + "/" + ObjectsFile;

            // A path containing :// is treated as a URL and fetched through WWW, and the coroutine
            // yields until the download completes. Any other path is loaded straight from disk.
            if (PlayerPathStart.Contains("://"))
            {
                WWW wwwP = new WWW(PlayerPathStart);
                yield return wwwP;
                byte[] xmlBytes = wwwP.bytes;
                // The downloaded bytes are decoded as UTF-8 before LoadXml, so on this route the
                // bundled file is read as UTF-8 text.
                StartObjectsXML.LoadXml(Encoding.UTF8.GetString(xmlBytes));
            }
            else
            {
                StartObjectsXML.Load(PlayerPathStart);
            }

            // Both documents need a root element with an integer ver attribute. A missing node or
            // attribute, or a value that int.Parse rejects, throws inside the coroutine and ends
            // it before GetObjectsFromXML and the callback run.
            string startVer = StartObjectsXML.SelectSingleNode("root").Attributes["ver"].Value;
            string curVer = ObjectsXML.SelectSingleNode("root").Attributes["ver"].Value;
            var numStartVer = int.Parse(startVer);
            var numCurVer = int.Parse(curVer);
            // Example: bundled ver 7 and stored ver 6 leave is_must_rewrite true, so the stored
            // file is replaced. Equal versions, or a stored ver 8, keep the stored file. The
            // comparison is numeric, so 10 counts as higher than 9.
            if (numStartVer <= numCurVer)
            {
                is_must_rewrite = false;
            }
        }

        // Overwrites the whole persistent file with the bundled one, then reloads ObjectsXML from
        // the new copy so the parse below sees it.
        if (is_must_rewrite)
        {
            string PlayerPath = Application.streamingAssetsPath + "/" + ObjectsFile;

            if (PlayerPath.Contains("://"))
            {
                WWW wwwP = new WWW(PlayerPath);
                yield return wwwP;
                // WriteAllBytes stores the downloaded bytes unchanged.
                File.WriteAllBytes(Application.persistentDataPath + "/" + ObjectsFile, wwwP.bytes);
            }
            else
            {
                // Copies the bundled file as text into the persistent location.
                File.WriteAllText(Application.persistentDataPath + "/" + ObjectsFile, File.ReadAllText(PlayerPath));
            }

            ObjectsXML.Load(Application.persistentDataPath + "/" + ObjectsFile);
        }
        // Waits one frame before parsing. The parse itself is synchronous and runs to completion
        // within the following frame.
        yield return null;
        GetObjectsFromXML();
        callback();
    }
	
	/// <summary>
	/// Parses the whole document in one call, in a fixed order: colour balls, blocks, boosters and
	/// their sprites, skins and their sprites, then locations and their sprites. Required
	/// attributes are read with int.Parse or Single.Parse outside any try, so a missing or
	/// malformed one throws and leaves later sections unparsed. Optional ones sit in empty
	/// try/catch blocks, which keep the default when the attribute is absent and also when its text
	/// does not parse. A second call would hit duplicate keys, because nothing clears the
	/// dictionaries first.
	/// </summary>
	public void GetObjectsFromXML()
	{
		// BALLS

        int ball_count = 0;
        XmlNodeList xmlTypeBalls = ObjectsXML.SelectNodes("root/cbs/type");
        foreach (XmlNode NodeType in xmlTypeBalls)
        {
            string type = NodeType.Attributes["v"].Value;
            // col is the number of columns. cnt must hold at least col semicolon-separated
            // integers, one per column, because the loop below indexes target_colors_arr by
            // column.
            int arc_col = int.Parse(NodeType.Attributes["col"].Value);

            string target_colors = NodeType.Attributes["cnt"].Value;
            int[] target_colors_arr = target_colors.Split(';').Select(s => Convert.ToInt32(s)).ToArray();
            // The largest per-column count sets how many rows the redistribution loop walks.
            int target_colors_count = target_colors_arr.Max();

            NorvoraObjectColorBalls CurObjectColorBalls = new NorvoraObjectColorBalls(type, arc_col);

            XmlNodeList xmlColors = NodeType.SelectNodes("colors");
            foreach (XmlNode NodeColor in xmlColors)
            {
                int _color = int.Parse(NodeColor.Attributes["v"].Value);
                XmlNodeList xmlTargets = NodeColor.SelectNodes("tgt");
                foreach (XmlNode NodeTarget in xmlTargets)
                {
                    int _target = int.Parse(NodeTarget.Attributes["v"].Value);

                    XmlNodeList xmlBalls = NodeTarget.SelectNodes("cb");
                    foreach (XmlNode NodeBall in xmlBalls)
                    {
                        int num = int.Parse(NodeBall.Attributes["n"].Value);
                        // The inner text is a flat run of characters that the loop below deals out
                        // into columns.
                        string chars = NodeBall.InnerText;

                        string[] NewChars = new string[arc_col];

                        // Fills the columns row by row: on row i, each column whose count is above
                        // i takes the next character. Example: col 3, cnt 2;1;3 and text abcdef
                        // give ad, b and cef. The text must hold at least the sum of the counts (6
                        // here) or chars[k++] throws. Extra characters are ignored, and a column
                        // with count 0 is never appended to and stays null.
                        int k = 0;
                        for (int i = 0; i < target_colors_count; i++)
                        {
                            for (int j = 0; j < arc_col; j++)
                            {
                                if (i < target_colors_arr[j])
                                {
                                    NewChars[j] += chars[k++];
                                }
                            }
                        }

                        // The id packs type, colour, target and number into one string;
                        // convertToCbsId shows the layout.
                        string cid = convertToCbsId(type, _color, _target, num);

                        NorvoraObjectColorBall tCO = new NorvoraObjectColorBall(cid, type, arc_col, target_colors_arr, _color, _target, num, NewChars);

                        CurObjectColorBalls.Add(tCO);

                        ball_count++;

                    }
                }
            }
            // One set per cbs/type node, added only after all of its balls have been parsed into
            // it.
            ObjectsColorBalls.Add(type, CurObjectColorBalls);
        }
		// END CBS
		
        // BLOCKS

        XmlNodeList xmlTypeBlocks = ObjectsXML.SelectNodes("root/bls/bl");
        foreach (XmlNode NodeType in xmlTypeBlocks)
        {
            int num = int.Parse(NodeType.Attributes["n"].Value);
            int var_color = int.Parse(NodeType.Attributes["c"].Value);
            // ign and b are optional whole-block flags. Any integer above zero sets them, and a
            // missing attribute leaves them false.
            bool _ignore = false;
            try
            {
                _ignore = int.Parse(NodeType.Attributes["ign"].Value) > 0;
            }
            catch { }
            bool _baby = false;
            try
            {
                _baby = int.Parse(NodeType.Attributes["b"].Value) > 0;
            }
            catch { }

            NorvoraObjectBlocks CurObjectBlocks = new NorvoraObjectBlocks(num, var_color, _ignore, _baby);

            // Each type child becomes one NorvoraObjectBlock. Only its v and cnt attributes are
            // required.
            XmlNodeList xmlTypes = NodeType.SelectNodes("type");
            foreach (XmlNode NodeTitle in xmlTypes)
            {
                int _type = int.Parse(NodeTitle.Attributes["v"].Value);
                // Block parts take their colour from the parent bl node's c attribute, because
                // type nodes carry no colour of their own.
                int _color = var_color;
                int group_count = int.Parse(NodeTitle.Attributes["cnt"].Value);

                string _separator = string.Empty;
                try
                {
                    _separator = NodeTitle.Attributes["s"].Value;
                }
                catch { }

                // The separator flags default to true, unlike the other flags, so a part with no
                // st or sb keeps both.
                bool separator_top = true;
                try
                {
                    separator_top = int.Parse(NodeTitle.Attributes["st"].Value) > 0;
                }
                catch { }

                bool separator_bottom = true;
                try
                {
                    separator_bottom = int.Parse(NodeTitle.Attributes["sb"].Value) > 0;
                }
                catch { }

                // Coordinates are parsed with the invariant culture, so a dot is the decimal
                // separator whatever the device locale.
                float _x = 0f;
                try
                {
                    _x = Single.Parse(NodeTitle.Attributes["x"].Value, CultureInfo.InvariantCulture);
                }
                catch { }

                float _y = 0f;
                try
                {
                    _y = Single.Parse(NodeTitle.Attributes["y"].Value, CultureInfo.InvariantCulture);
                }
                catch { }

                bool _ignoreMatch = false;
                try
                {
                    _ignoreMatch = int.Parse(NodeTitle.Attributes["ign"].Value) > 0;
                }
                catch { }

                bool _move = false;
                try
                {
                    _move = int.Parse(NodeTitle.Attributes["m"].Value) > 0;
                }
                catch { }
                // Movement settings are read only when m is above zero. Otherwise the part keeps
                // mode Down with zero speed and zero bounds.
                ModeMove _move_mode = ModeMove.Down;
                float _move_speed = 0f;
                float _move_max_y = 0f;
                float _move_min_y = 0f;
                float _move_max_x = 0f;
                float _move_min_x = 0f;
                if (_move)
                {
                    try
                    {
                        string move_code = NodeTitle.Attributes["mm"].Value;
                        // mm maps D, U, L, R, ED and EU to the six directions. Any other code, or
                        // no mm at all, leaves Down.
                        if (move_code == "D")
                        {
                            _move_mode = ModeMove.Down;
                        }
                        else if (move_code == "U")
                        {
                            _move_mode = ModeMove.Up;
                        }
                        else if (move_code == "L")
                        {
                            _move_mode = ModeMove.Left;
                        }
                        else if (move_code == "R")
                        {
                            _move_mode = ModeMove.Right;
                        }
                        else if (move_code == "ED")
                        {
                            _move_mode = ModeMove.ElevatorDown;
                        }
                        else if (move_code == "EU")
                        {
                            _move_mode = ModeMove.ElevatorUp;
                        }
                    }
                    catch { }
                    try
                    {
                        _move_speed = Single.Parse(NodeTitle.Attributes["m_speed"].Value, CultureInfo.InvariantCulture);
                    }
                    catch { }
                    try
                    {
                        _move_max_y = Single.Parse(NodeTitle.Attributes["m_maxy"].Value, CultureInfo.InvariantCulture);
                    }
                    catch { }
                    try
                    {
                        _move_min_y = Single.Parse(NodeTitle.Attributes["m_miny"].Value, CultureInfo.InvariantCulture);
                    }
                    catch { }
                    try
                    {
                        _move_max_x = Single.Parse(NodeTitle.Attributes["m_maxx"].Value, CultureInfo.InvariantCulture);
                    }
                    catch { }
                    try
                    {
                        _move_min_x = Single.Parse(NodeTitle.Attributes["m_minx"].Value, CultureInfo.InvariantCulture);
                    }
                    catch { }
                }
                // With in above zero, the part's own inner text is ignored and its content comes
                // from its in children instead.
                bool _inner = false;
                try
                {
                    _inner = int.Parse(NodeTitle.Attributes["in"].Value) > 0;
                }
                catch { }
                string chars = string.Empty;
                if (!_inner)
                {
                    chars = NodeTitle.InnerText;
                }

                // The constructor takes the move bounds in the order max y, min y, max x, min x.
                NorvoraObjectBlock tCO = new NorvoraObjectBlock(_type, _color, group_count, _x, _y, _ignoreMatch, _move, _move_mode, _move_speed, _move_max_y, _move_min_y, _move_max_x, _move_min_x, chars, _separator, separator_top, separator_bottom);

                // Each in child becomes a nested block in tCO.list_inner with type 0, ignoreMatch
                // false, both separator flags true and the parent's colour. Only cnt is required;
                // position, movement and text come from the in node itself.
                if (_inner)
                {
                    XmlNodeList xmlInners = NodeTitle.SelectNodes("in");
                    foreach (XmlNode NodeInner in xmlInners)
                    {
                        int in_color = _color;
                        int in_count = int.Parse(NodeInner.Attributes["cnt"].Value);
                        float in_x = 0f;
                        try
                        {
                            in_x = Single.Parse(NodeInner.Attributes["x"].Value, CultureInfo.InvariantCulture);
                        }
                        catch { }
                        float in_y = 0f;
                        try
                        {
                            in_y = Single.Parse(NodeInner.Attributes["y"].Value, CultureInfo.InvariantCulture);
                        }
                        catch { }
                        string in_separator = string.Empty;
                        try
                        {
                            // This reads s from the parent type node, not from the inner node, so
                            // every inner part shares the parent's separator.
                            in_separator = NodeTitle.Attributes["s"].Value;
                        }
                        catch { }
                        bool in_move = false;
                        try
                        {
                            in_move = int.Parse(NodeInner.Attributes["m"].Value) > 0;
                        }
                        catch { }
                        ModeMove inner_move_mode = ModeMove.Down;
                        float inner_move_speed = 0f;
                        float inner_move_max_y = 0f;
                        float inner_move_min_y = 0f;
                        float inner_move_max_x = 0f;
                        float inner_move_min_x = 0f;
                        if (in_move)
                        {
                            try
                            {
                                string move_code = NodeInner.Attributes["mm"].Value;
                                if (move_code == "D")
                                {
                                    inner_move_mode = ModeMove.Down;
                                }
                                else if (move_code == "U")
                                {
                                    inner_move_mode = ModeMove.Up;
                                }
                                else if (move_code == "L")
                                {
                                    inner_move_mode = ModeMove.Left;
                                }
                                else if (move_code == "R")
                                {
                                    inner_move_mode = ModeMove.Right;
                                }
                                else if (move_code == "ED")
                                {
                                    inner_move_mode = ModeMove.ElevatorDown;
                                }
                                else if (move_code == "EU")
                                {
                                    inner_move_mode = ModeMove.ElevatorUp;
                                }
                            }
                            catch { }
                            try
                            {
                                inner_move_speed = Single.Parse(NodeInner.Attributes["m_speed"].Value, CultureInfo.InvariantCulture);
                            }
                            catch { }
                            try
                            {
                                inner_move_max_y = Single.Parse(NodeInner.Attributes["m_maxy"].Value, CultureInfo.InvariantCulture);
                            }
                            catch { }
                            try
                            {
                                inner_move_min_y = Single.Parse(NodeInner.Attributes["m_miny"].Value, CultureInfo.InvariantCulture);
                            }
                            catch { }
                            try
                            {
                                inner_move_max_x = Single.Parse(NodeInner.Attributes["m_maxx"].Value, CultureInfo.InvariantCulture);
                            }
                            catch { }
                            try
                            {
                                inner_move_min_x = Single.Parse(NodeInner.Attributes["m_minx"].Value, CultureInfo.InvariantCulture);
                            }
                            catch { }
                        }
                        string in_chars = NodeInner.InnerText;

                        tCO.list_inner.Add(new NorvoraObjectBlock(0, in_color, in_count, in_x, in_y, false, in_move, inner_move_mode, inner_move_speed, inner_move_max_y, inner_move_min_y, inner_move_max_x, inner_move_min_x, in_chars, in_separator, true, true));
                    }
                }

                CurObjectBlocks.list_block.Add(tCO);
            }

            // tport children become teleports. v, vto and the inner text, parsed as an integer
            // count, are required; everything else is optional.
            XmlNodeList xmlTeleports = NodeType.SelectNodes("tport");
            foreach (XmlNode NodeInner in xmlTeleports)
            {
                int _type = int.Parse(NodeInner.Attributes["v"].Value);
                int _visual = int.Parse(NodeInner.Attributes["vto"].Value);
                int _count = int.Parse(NodeInner.InnerText);
                float _x = 0f;
                try
                {
                    _x = Single.Parse(NodeInner.Attributes["x"].Value, CultureInfo.InvariantCulture);
                }
                catch { }
                float _y = 0f;
                try
                {
                    _y = Single.Parse(NodeInner.Attributes["y"].Value, CultureInfo.InvariantCulture);
                }
                catch { }
                float _xTo = 0f;
                try
                {
                    _xTo = Single.Parse(NodeInner.Attributes["xto"].Value, CultureInfo.InvariantCulture);
                }
                catch { }
                float _yTo = 0f;
                try
                {
                    _yTo = Single.Parse(NodeInner.Attributes["yto"].Value, CultureInfo.InvariantCulture);
                }
                catch { }

                bool _move = false;
                try
                {
                    _move = int.Parse(NodeInner.Attributes["m"].Value) > 0;
                }
                catch { }
                // Teleport modes default to None rather than Down, so a teleport without m, or
                // with an unknown mm code, keeps mode None.
                ModeMove _move_mode = ModeMove.None;
                float _move_speed = 0f;
                float _move_max_y = 0f;
                float _move_min_y = 0f;
                float _move_max_x = 0f;
                float _move_min_x = 0f;
                if (_move)
                {
                    try
                    {
                        string move_code = NodeInner.Attributes["mm"].Value;
                        if (move_code == "D")
                        {
                            _move_mode = ModeMove.Down;
                        }
                        else if (move_code == "U")
                        {
                            _move_mode = ModeMove.Up;
                        }
                        else if (move_code == "L")
                        {
                            _move_mode = ModeMove.Left;
                        }
                        else if (move_code == "R")
                        {
                            _move_mode = ModeMove.Right;
                        }
                        else if (move_code == "ED")
                        {
                            _move_mode = ModeMove.ElevatorDown;
                        }
                        else if (move_code == "EU")
                        {
                            _move_mode = ModeMove.ElevatorUp;
                        }
                    }
                    catch { }
                    try
                    {
                        _move_speed = Single.Parse(NodeInner.Attributes["m_speed"].Value, CultureInfo.InvariantCulture);
                    }
                    catch { }
                    try
                    {
                        _move_max_y = Single.Parse(NodeInner.Attributes["m_maxy"].Value, CultureInfo.InvariantCulture);
                    }
                    catch { }
                    try
                    {
                        _move_min_y = Single.Parse(NodeInner.Attributes["m_miny"].Value, CultureInfo.InvariantCulture);
                    }
                    catch { }
                    try
                    {
                        _move_max_x = Single.Parse(NodeInner.Attributes["m_maxx"].Value, CultureInfo.InvariantCulture);
                    }
                    catch { }
                    try
                    {
                        _move_min_x = Single.Parse(NodeInner.Attributes["m_minx"].Value, CultureInfo.InvariantCulture);
                    }
                    catch { }
                }
                // A second, independent set of movement settings comes from the _to-suffixed
                // attributes: m_to, mm_to, m_speed_to and the m_*_to bounds. It is read only when
                // m_to is above zero.
                ModeMove _move_mode_to = ModeMove.None;
                float _move_speed_to = 0f;
                float _move_max_y_to = 0f;
                float _move_min_y_to = 0f;
                float _move_max_x_to = 0f;
                float _move_min_x_to = 0f;
                bool _move_to = false;
                try
                {
                    _move_to = int.Parse(NodeInner.Attributes["m_to"].Value) > 0;
                }
                catch { }
                if (_move_to)
                {
                    try
                    {
                        string move_code = NodeInner.Attributes["mm_to"].Value;
                        if (move_code == "D")
                        {
                            _move_mode_to = ModeMove.Down;
                        }
                        else if (move_code == "U")
                        {
                            _move_mode_to = ModeMove.Up;
                        }
                        else if (move_code == "L")
                        {
                            _move_mode_to = ModeMove.Left;
                        }
                        else if (move_code == "R")
                        {
                            _move_mode_to = ModeMove.Right;
                        }
                        else if (move_code == "ED")
                        {
                            _move_mode_to = ModeMove.ElevatorDown;
                        }
                        else if (move_code == "EU")
                        {
                            _move_mode_to = ModeMove.ElevatorUp;
                        }
                    }
                    catch { }
                    try
                    {
                        _move_speed_to = Single.Parse(NodeInner.Attributes["m_speed_to"].Value, CultureInfo.InvariantCulture);
                    }
                    catch { }
                    try
                    {
                        _move_max_y_to = Single.Parse(NodeInner.Attributes["m_maxy_to"].Value, CultureInfo.InvariantCulture);
                    }
                    catch { }
                    try
                    {
                        _move_min_y_to = Single.Parse(NodeInner.Attributes["m_miny_to"].Value, CultureInfo.InvariantCulture);
                    }
                    catch { }
                    try
                    {
                        _move_max_x_to = Single.Parse(NodeInner.Attributes["m_maxx_to"].Value, CultureInfo.InvariantCulture);
                    }
                    catch { }
                    try
                    {
                        _move_min_x_to = Single.Parse(NodeInner.Attributes["m_minx_to"].Value, CultureInfo.InvariantCulture);
                    }
                    catch { }
                }

                // The teleport constructor takes bounds as min x, max x, min y, max y, an order
                // different from NorvoraObjectBlock's.
                NorvoraObjectTeleport tCO = new NorvoraObjectTeleport(_type, _count, _x, _y, _visual, _xTo, _yTo, _move_mode, _move_speed, _move_min_x, _move_max_x, _move_min_y, _move_max_y, _move_mode_to, _move_speed_to, _move_min_x_to, _move_max_x_to, _move_min_y_to, _move_max_y_to);

                CurObjectBlocks.list_teleport.Add(tCO);
            }

            // coin children need an integer inner text; their x and y default to 0.
            XmlNodeList xmlCoins = NodeType.SelectNodes("coin");
            foreach (XmlNode NodeInner in xmlCoins)
            {
                int _count = int.Parse(NodeInner.InnerText);
                float _x = 0f;
                try
                {
                    _x = Single.Parse(NodeInner.Attributes["x"].Value, CultureInfo.InvariantCulture);
                }
                catch { }
                float _y = 0f;
                try
                {
                    _y = Single.Parse(NodeInner.Attributes["y"].Value, CultureInfo.InvariantCulture);
                }
                catch { }

                NorvoraObjectCoin tCO = new NorvoraObjectCoin(_count, _x, _y);

                CurObjectBlocks.list_coin.Add(tCO);
            }

            // tsl children carry only an optional position.
            XmlNodeList xmlTesla = NodeType.SelectNodes("tsl");
            foreach (XmlNode NodeInner in xmlTesla)
            {
                float _x = 0f;
                try
                {
                    _x = Single.Parse(NodeInner.Attributes["x"].Value, CultureInfo.InvariantCulture);
                }
                catch { }
                float _y = 0f;
                try
                {
                    _y = Single.Parse(NodeInner.Attributes["y"].Value, CultureInfo.InvariantCulture);
                }
                catch { }

                NorvoraObjectTesla tCO = new NorvoraObjectTesla(_x, _y);

                CurObjectBlocks.list_tesla.Add(tCO);
            }

            // A repeated n throws here. Baby blocks are added to both dictionaries as the same
            // object.
            ObjectsBlocks.Add(num, CurObjectBlocks);
            if (_baby)
            {
                ObjectsBlocksBaby.Add(num, CurObjectBlocks);
            }
        }
        // END BLOCKS

        // BOOSTERS
        XmlNodeList xmlTypeBoosters = ObjectsXML.SelectNodes("root/bsts/bst");
        foreach (XmlNode NodeType in xmlTypeBoosters)
        {
            // Every booster attribute read here is required. A booster may still have no ls/l
            // entries and so register no texts.
            string name = NodeType.Attributes["n"].Value;
            float time = Single.Parse(NodeType.Attributes["tm"].Value, CultureInfo.InvariantCulture);
            int level = int.Parse(NodeType.Attributes["lvl"].Value);
            float reTime = Single.Parse(NodeType.Attributes["retm"].Value, CultureInfo.InvariantCulture);
            int reLevel = int.Parse(NodeType.Attributes["relvl"].Value);

            int price = int.Parse(NodeType.Attributes["cost"].Value);
            bool _ar = int.Parse(NodeType.Attributes["ar"].Value) > 0;
            int _ard = int.Parse(NodeType.Attributes["ard"].Value);
            int _alvl = int.Parse(NodeType.Attributes["alvl"].Value);
            int _ash = int.Parse(NodeType.Attributes["ash"].Value);
            int _assum = int.Parse(NodeType.Attributes["assum"].Value);

            NorvoraObjectBooster CurObject = new NorvoraObjectBooster(
                                                name,
                                                price,
                                                time,
                                                level,
                                                reTime,
                                                reLevel,
                                                _ar,
                                                _ard,
                                                _alvl,
                                                _ash,
                                                _assum
                                );

            // Each ls/l entry registers the name and description, for the language in v, under
            // booster_name_ and booster_desc_ followed by the booster name. Both n and d children
            // are needed, or SelectSingleNode returns null and InnerText throws.
            foreach (XmlNode childNode in NodeType.SelectNodes("ls/l"))
            {
                string lang = childNode.Attributes["v"].Value;
                gc.LM.addKeyLang(lang, "booster_name_" + name, childNode.SelectSingleNode("n").InnerText);
                gc.LM.addKeyLang(lang, "booster_desc_" + name, childNode.SelectSingleNode("d").InnerText);
            }
            ObjectsItemBooster.Add(name, CurObject);
        }
        //end BOOSTERS

        Sprite[] TmpSpritesBoosters = Resources.LoadAll<Sprite>("Boosters/boosted");
        // Sprites from Resources/Boosters/boosted are matched by name, which must split on
        // underscores into exactly three parts: the third a booster name, the second an integer
        // slot. A booster whose name contains an underscore therefore never gets sprites, and
        // sprites for unknown boosters are skipped. A non-integer middle part makes int.Parse
        // throw. Slot 0 also fills slot 4.
        foreach (Sprite childSprite in TmpSpritesBoosters)
        {
            string[] name_parts = childSprite.name.Split('_');
            if (name_parts.Length == 3)
            {
                if (ObjectsItemBooster.ContainsKey(name_parts[2]))
                {
                    int image_idx = int.Parse(name_parts[1]);
                    if (image_idx == 0)
                    {
                        ObjectsItemBooster[name_parts[2]].spritesImage[0] = childSprite;
                        ObjectsItemBooster[name_parts[2]].spritesImage[4] = childSprite;
                    }
                    else
                    {
                        ObjectsItemBooster[name_parts[2]].spritesImage[image_idx] = childSprite;
                    }
                }
            }
        }

		// SKINS
		
		XmlNodeList xmlSkin = ObjectsXML.SelectNodes("root/ss/skin");
		foreach(XmlNode NodeType in xmlSkin) 
		{
			// sort is optional and defaults to 0. ar, ard, alvl, ash and assum are required here,
			// as for boosters and locations.
			string name = NodeType.Attributes["n"].Value;
            int sort = 0;
            try
            {
                sort = int.Parse(NodeType.Attributes["sort"].Value);
            }
            catch { }
			
			bool _ar = int.Parse(NodeType.Attributes["ar"].Value) > 0;
			int _ard = int.Parse(NodeType.Attributes["ard"].Value);
			int _alvl = int.Parse(NodeType.Attributes["alvl"].Value);
			int _ash = int.Parse(NodeType.Attributes["ash"].Value);
			int _assum = int.Parse(NodeType.Attributes["assum"].Value);

            foreach (XmlNode childNode in NodeType.SelectNodes("ls/l"))
            {
                string lang = childNode.Attributes["v"].Value;
                gc.LM.addKeyLang(lang, "skin_name_" + name, childNode.SelectSingleNode("n").InnerText);
                string cur_txt = childNode.SelectSingleNode("d").InnerText;
                // %[ and ]% in descriptions become angle brackets, so markup written as %[b]% in
                // the file reaches the localization table as <b>.
                cur_txt = cur_txt.Replace("%[", "<").Replace("]%", ">");
                gc.LM.addKeyLang(lang, "skin_desc_" + name, cur_txt);
                // The skill description dsk is optional. When it is absent, the key is still
                // registered, with an empty string.
                string cur_txt_skill = string.Empty;
                try
                {
                    cur_txt_skill = childNode.SelectSingleNode("dsk").InnerText;
                }
                catch { }
                gc.LM.addKeyLang(lang, "skin_descskill_" + name, cur_txt_skill);
            }

            // The skls node is required: the try around bst tolerates its absence, but SelectNodes
            // on a null node below throws. The starting value bst is kept as a string and defaults
            // to 0.
            XmlNode NodeSkills = NodeType.SelectSingleNode("skls");
            string skill_at_start = "0";
			try 
			{
                skill_at_start = NodeSkills.Attributes["bst"].Value;
			} catch {}
            
			XmlNodeList xmlSkills = NodeSkills.SelectNodes("sk");
			// The array is sized from the node count and filled in file order. getCurPriceSkin and
			// getRandomSkin compare countSkill against its length and index it by countSkill.
			NorvoraObjectSkinSkill[] arSkills = new NorvoraObjectSkinSkill[xmlSkills.Count];
			int ii = 0;
			foreach(XmlNode NodeSkill in xmlSkills) 
			{
				// Each skill requires v and cost. Its timing and level values default to 0.
				string vSkill = NodeSkill.Attributes["v"].Value;
				int sPrice = int.Parse(NodeSkill.Attributes["cost"].Value);
				float time = 0f;
				try
					{
					time = Single.Parse(NodeSkill.Attributes["tm"].Value, CultureInfo.InvariantCulture);
					} catch {}
				int level = 0;
				try
					{
					level = int.Parse(NodeSkill.Attributes["lvl"].Value);
					} catch {}
				float reTime = 0f;
				try
					{
					reTime = Single.Parse(NodeSkill.Attributes["retm"].Value, CultureInfo.InvariantCulture);
					} catch {}
				int reLevel = 0;
				try
					{
					reLevel = int.Parse(NodeSkill.Attributes["relvl"].Value);
					} catch {}					
				arSkills[ii] = new NorvoraObjectSkinSkill(vSkill, sPrice, time, level, reTime, reLevel);
				ii++;
			}

			// Every skin starts with spriteDefaultSkin as passed here. The shop, front and rear
			// sprites are attached by the loops below.
			NorvoraObjectSkin CurObject = new NorvoraObjectSkin(name, sort, skill_at_start, _ar, _ard, _alvl, _ash, _assum, arSkills, spriteDefaultSkin);
			
			ObjectsSkins.Add(name, CurObject);
		}
        // END SKINS
		
        Sprite[] TmpSpritesSkins_shop = Resources.LoadAll<Sprite>("Skins/skins_shop");
        // Shop sprites map to skins by the third underscore part. Unlike the booster loop, there
        // is no ContainsKey check, so a three-part sprite name with no matching skin throws
        // KeyNotFoundException.
        foreach (Sprite childSprite in TmpSpritesSkins_shop)
        {
            string[] name_parts = childSprite.name.Split('_');
            if (name_parts.Length == 3)
            {
                ObjectsSkins[name_parts[2]].sprite_shop = childSprite;
            }
        }
		
		Sprite[] TmpSpritesSkins = Resources.LoadAll<Sprite>("Skins/skins");
        // The middle part chooses between the front and rear sprite, and other middle parts are
        // ignored. A front or rear sprite whose third part names no skin throws.
        foreach (Sprite childSprite in TmpSpritesSkins)
        {
            string[] name_parts = childSprite.name.Split('_');
            if (name_parts.Length == 3)
            {
                if (name_parts[1] == "front")
                {
                    ObjectsSkins[name_parts[2]].sprite_front = childSprite;
                }
                else if (name_parts[1] == "rear")
                {
                    ObjectsSkins[name_parts[2]].sprite_rear = childSprite;
                }
            }
        }



        // LOCATIONS
        XmlNodeList xmlLocation = ObjectsXML.SelectNodes("root/locs/loc");
        foreach (XmlNode NodeType in xmlLocation)
        {
            // Locations follow the skin layout but also require cost and have no skill list.
            string name = NodeType.Attributes["n"].Value;
            int sort = 0;
            try
            {
                sort = int.Parse(NodeType.Attributes["sort"].Value);
            }
            catch { }

            bool _ar = int.Parse(NodeType.Attributes["ar"].Value) > 0;
            int _ard = int.Parse(NodeType.Attributes["ard"].Value);
            int _alvl = int.Parse(NodeType.Attributes["alvl"].Value);
            int _ash = int.Parse(NodeType.Attributes["ash"].Value);
            int _assum = int.Parse(NodeType.Attributes["assum"].Value);

            int price = int.Parse(NodeType.Attributes["cost"].Value);

            foreach (XmlNode childNode in NodeType.SelectNodes("ls/l"))
            {
                string lang = childNode.Attributes["v"].Value;
                gc.LM.addKeyLang(lang, "location_name_" + name, childNode.SelectSingleNode("n").InnerText);
                string cur_txt = childNode.SelectSingleNode("d").InnerText;
                cur_txt = cur_txt.Replace("%[", "<").Replace("]%", ">");
                gc.LM.addKeyLang(lang, "location_desc_" + name, cur_txt);
            }

            NorvoraObjectLocation CurObject = new NorvoraObjectLocation(name, sort, price, _ar, _ard, _alvl, _ash, _assum);

            ObjectsLocations.Add(name, CurObject);
        }

        Sprite[] TmpSpritesLocations = Resources.LoadAll<Sprite>("Locations/buttons_worlds");
        // Location sprites use the second underscore part as the location name and the third as
        // the role: panel, buy or play, or top, bottom, head, cube and cb for the podium pieces,
        // with head stored as the lamp sprite. Unknown roles are skipped, but a known role that
        // names no location throws KeyNotFoundException.
        foreach (Sprite childSprite in TmpSpritesLocations)
        {
            string[] name_parts = childSprite.name.Split('_');
            if (name_parts.Length == 3)
            {
                if (name_parts[2] == "panel")
                {
                    ObjectsLocations[name_parts[1]].sprite_panel = childSprite;
                }
                else if (name_parts[2] == "buy")
                {
                    ObjectsLocations[name_parts[1]].sprite_buy = childSprite;
                }
                else if (name_parts[2] == "play")
                {
                    ObjectsLocations[name_parts[1]].sprite_play = childSprite;
                }
                else if (name_parts[2] == "top")
                {
                    ObjectsLocations[name_parts[1]].sprite_podium_top = childSprite;
                }
                else if (name_parts[2] == "bottom")
                {
                    ObjectsLocations[name_parts[1]].sprite_podium_bottom = childSprite;
                }
                else if (name_parts[2] == "head")
                {
                    ObjectsLocations[name_parts[1]].sprite_podium_lamp = childSprite;
                }
                else if (name_parts[2] == "cube")
                {
                    ObjectsLocations[name_parts[1]].sprite_podium_cube = childSprite;
                }
                else if (name_parts[2] == "cb")
                {
                    ObjectsLocations[name_parts[1]].sprite_podium_cb = childSprite;
                }
            }
        }
        // END LOCATIONS

    }

    /// <summary>
    /// idx is a position in the key sequence, not a block number n. The keys are copied into a new
    /// array on every call, and an idx outside 0 to Count-1 throws IndexOutOfRangeException.
    /// </summary>
    public NorvoraObjectBlocks getObjectsBlocksByIdx(int idx)
    {
        return ObjectsBlocks[ObjectsBlocks.Keys.ToArray()[idx]];
    }

    /// <summary>
    /// Same positional lookup over the baby subset. Positions here differ from those of the same
    /// blocks in ObjectsBlocks.
    /// </summary>
    public NorvoraObjectBlocks getObjectsBlocksBabyByIdx(int idx)
    {
        return ObjectsBlocksBaby[ObjectsBlocksBaby.Keys.ToArray()[idx]];
    }

    /// <summary>
    /// Picks a colour ball in stages: first a type, then, when limit_target_colors is above zero, a
    /// target key, a colour and a number. Without a target limit the choice is left to the set's
    /// own getRandom, and limit_colors is ignored.
    /// </summary>
    public NorvoraObjectColorBall getRandomColorBall(string[] available_types = null, int limit_target_colors = 0, int limit_colors = 0)
    {
        string type_name = string.Empty;
        if (available_types != null && available_types.Length > 0)
        {
            // Random.Range with integer arguments excludes the upper bound, so every index from 0
            // to Length-1 can be drawn. A type name missing from ObjectsColorBalls falls back to a
            // random loaded type instead of failing.
            type_name = available_types[UnityEngine.Random.Range(0, available_types.Length)];
            if (!ObjectsColorBalls.ContainsKey(type_name))
            {
                string[] dictType = ObjectsColorBalls.Keys.ToArray();
                type_name = dictType[UnityEngine.Random.Range(0, dictType.Length)];
            }
        }
        else
        {
            string[] dictType = ObjectsColorBalls.Keys.ToArray();
            // With no types loaded at all, Range(0, 0) returns 0 and indexing the empty array
            // throws.
            type_name = dictType[UnityEngine.Random.Range(0, dictType.Length)];
        }

        NorvoraObjectColorBalls cball = ObjectsColorBalls[type_name];
        if (limit_target_colors > 0)
        {
            // Keeps only target keys no greater than the limit. Example: keys 1, 2 and 3 with
            // limit 2 leave 1 and 2. If none qualify, the list is empty and indexing it throws
            // ArgumentOutOfRangeException.
            int[] available_target_colors = cball.dict_by_target_colors.Keys.ToArray();
            List<int> list_target_colors = new List<int>();
            foreach (int cur_target_color in available_target_colors)
            {
                if (cur_target_color <= limit_target_colors)
                {
                    list_target_colors.Add(cur_target_color);
                }
            }
            int key = list_target_colors[UnityEngine.Random.Range(0, list_target_colors.Count)];
            list_target_colors = null;

            int ball_color = 0;
            List<int> available_ball_colors = cball.dict_by_target_colors[key];
            // A limit_colors of 0 or below allows any colour stored for the chosen key. Otherwise
            // colours above the limit are dropped, and the same exception follows if none remain.
            if (limit_colors <= 0)
            {
                ball_color = available_ball_colors[UnityEngine.Random.Range(0, available_ball_colors.Count)];
            }
            else
            {
                List<int> list_ball_colors = new List<int>();
                foreach (int cur_ball_color in available_ball_colors)
                {
                    if (cur_ball_color <= limit_colors)
                    {
                        list_ball_colors.Add(cur_ball_color);
                    }
                }
                ball_color = list_ball_colors[UnityEngine.Random.Range(0, list_ball_colors.Count)];
                list_ball_colors = null;
            }

            // getCount gives how many numbered balls exist for this colour and key. Numbers start
            // at 1, so Range(1, count + 1) draws from 1 to count; a count of 0 yields null.
            int count = cball.getCount(ball_color, key);


            if (count > 0)
            {
                // This key is built without convertToCbsId, in the colour-target-number form that
                // dict_colorsBalls uses. Example: colour 3, target 2 and number 5 give "3-2-5".
                return cball.dict_colorsBalls[ball_color + "-" + key + "-" + UnityEngine.Random.Range(1, count + 1)];
            }
            else
            {
                return null;
            }
        }
        else
        {
            return cball.getRandom();
        }
    }

    /// <summary>
    /// Builds a ball id by concatenation: type left-padded with zeros to three characters, then
    /// colours and target colours as plain decimal, then num padded to three. Example: type 7,
    /// colours 3, target 2 and num 5 give 00732005. Only type and num are padded, so a colour or
    /// target value of 10 or more lengthens the id, and a type longer than three characters is kept
    /// whole.
    /// </summary>
    public static string convertToCbsId(string type, int colors, int target_colors, int num)
    {
        return type.PadLeft(3, '0')+colors+target_colors+num.ToString().PadLeft(3, '0');
    }

    /// <summary>
    /// Returns the price stored on the skill at index countSkill. Example: with three skills and
    /// countSkill 1 it returns the second skill's price; once countSkill reaches 3 it returns -1.
    /// An unknown id throws KeyNotFoundException.
    /// </summary>
    public int getCurPriceSkin(string id_skin)
    {
        NorvoraObjectSkin nSkin = ObjectsSkins[id_skin];
        if (nSkin.countSkill < nSkin.arSkills.Length)
        {
            return nSkin.arSkills[nSkin.countSkill].price;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// Chooses a booster by weighted random draw among those flagged available_random that pass
    /// every unlock gate. A gate value of 0 or below disables that gate. Returns null when nothing
    /// qualifies.
    /// </summary>
    public NorvoraObjectBooster getRandomItemBooster()
    {
        List<NorvoraObjectBooster> available_boosters = new List<NorvoraObjectBooster>();
        float summ_diff = 0f;
        foreach (var cur_booster in ObjectsItemBooster.Values)
        {
            if (cur_booster.available_random)
            {
                // The gates compare against gc.levelMax, gc.ScoreM.highscore and
                // gc.ScoreM.sum_score, and a booster passes a gate when the value reaches the
                // threshold exactly.
                if (cur_booster.available_level <= 0 || (cur_booster.available_level > 0 && gc.levelMax >= cur_booster.available_level))
                {
                    if (cur_booster.available_HiScore <= 0 || (cur_booster.available_HiScore > 0 && gc.ScoreM.highscore >= cur_booster.available_HiScore))
                    {
                        if (cur_booster.available_SumScore <= 0 || (cur_booster.available_SumScore > 0 && gc.ScoreM.sum_score >= cur_booster.available_SumScore))
                        {
                            summ_diff += cur_booster.available_random_diff;
                            available_boosters.Add(cur_booster);
                        }
                    }
                }
            }
        }

        if (available_boosters.Count > 0)
        {
            // Draws an integer from 0 to 9999 and walks a running total of each booster's share of
            // summ_diff, scaled to 10000. Example: weights 1 and 3 give totals 2500 and 10000, so
            // draws up to 2499 pick the first and 2500 to 9999 the second. A weight-0 booster adds
            // nothing to the total and is never picked. If every weight is 0, each share is NaN,
            // no comparison succeeds and null is returned.
            int random_diff = UnityEngine.Random.Range(0, 10000);
            float cur_diff = 0f;
            int index = 0;
            bool found = false;

            while (!found && index < available_boosters.Count)
            {
                cur_diff += (available_boosters[index].available_random_diff / summ_diff) * 10000f;
                if (random_diff < cur_diff)
                {
                    found = true;
                }
                else
                {
                    index++;
                }
            }

            if (found)
            {
                return available_boosters[index];
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Uses the same weighted draw as getRandomItemBooster. A skin qualifies only while countSkill
    /// is below its number of skills, so skins whose skill list is used up drop out of the draw.
    /// </summary>
    public NorvoraObjectSkin getRandomSkin()
    {
        List<NorvoraObjectSkin> available_skins = new List<NorvoraObjectSkin>();
        float summ_diff = 0f;
        foreach (var cur_skin in ObjectsSkins.Values)
        {
            if (cur_skin.available_random && cur_skin.countSkill < cur_skin.arSkills.Length)
            {
                if (cur_skin.available_level <= 0 || (cur_skin.available_level > 0 && gc.levelMax >= cur_skin.available_level))
                {
                    if (cur_skin.available_HiScore <= 0 || (cur_skin.available_HiScore > 0 && gc.ScoreM.highscore >= cur_skin.available_HiScore))
                    {
                        if (cur_skin.available_SumScore <= 0 || (cur_skin.available_SumScore > 0 && gc.ScoreM.sum_score >= cur_skin.available_SumScore))
                        {
                            summ_diff += cur_skin.available_random_diff;
                            available_skins.Add(cur_skin);
                        }
                    }
                }
            }
        }
        if (available_skins.Count > 0)
        {
            int random_diff = UnityEngine.Random.Range(0, 10000);
            float cur_diff = 0f;
            int index = 0;
            bool found = false;

            while (!found && index < available_skins.Count)
            {
                cur_diff += (available_skins[index].available_random_diff / summ_diff)*10000f;
                if (random_diff < cur_diff)
                {
                    found = true;
                }
                else
                {
                    index++;
                }
            }

            if (found)
            {
                return available_skins[index];
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }
}
