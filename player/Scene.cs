// The scene as the engine would load it: the root objects carrying the game's scripts and the inspector values
// the code cannot run without; the prefabs it loads through Resources. Art is blank placeholders.
using System;
using UnityEngine;

public static class Scene
{
    // world units: the floor's top at -4, the ceiling's bottom at 4
    const float Half = 4f, TeslaLength = 2f;
    static readonly Color[] palette = { new Color(1, 0.2f, 0.2f), new Color(0.2f, 1, 0.2f), new Color(0.2f, 0.4f, 1), new Color(1, 1, 0.2f) };

    public static void Build(string serverUrl)
    {
        GameObject gcGo = Obj("GameController", null, typeof(GameController));
        gcGo.tag = "GameController";
        GameController gc = gcGo.GetComponent<GameController>();
        Obj("Music", gcGo.transform, typeof(AudioSource)).GetComponent<AudioSource>().loop = true;
        foreach (string n in new[] { "LoaderController", "PrefsManager", "LangManager", "SocialManager", "MultiManager", "IAPManager", "MsgBoxManager", "ObjectsManager", "ScoreManager", "FyberManager" })
            Obj(n, null, typeof(GameController).Assembly.GetType(n));
        GameObject.Find("LangManager").GetComponent<LangManager>().arLang = new[] { "English", "Русский" };
        Obj("WebManager", null, typeof(WebManager)).GetComponent<WebManager>().serverUrl = serverUrl;
        GameObject mm = Obj("MenuManager", null, typeof(MenuManager), typeof(AppRating));
        Obj("FBManager", Obj("Managers", null).transform, typeof(FBScript));

        // the view is 18 units wide: levels are laid 12 ahead and cleared 27 behind
        Obj("Main Camera", null, typeof(Camera)).GetComponent<Camera>().orthographicSize = 16f;

        // the Canvas parts whose scripts read inspector values
        Transform canvas = Obj("Canvas", null).transform;
        GameObject boosters = Obj("GameBoosters", Obj("Game", canvas).transform, typeof(GameBoosters));
        boosters.GetComponent<GameBoosters>().GOGameController = gcGo;
        // templates whose copies the code switches on
        Obj("MetaBtnBooster", Obj("PanelBoosters", boosters.transform).transform, typeof(ItemGameBooster)).SetActive(false);
        Obj("GiftPanel", canvas, typeof(GiftController)).GetComponent<GiftController>().goMenuManager = mm;
        Obj("ScrollViewBooster", Obj("BoosterSelect", canvas).transform, typeof(ScrollBoosterSnap)).GetComponent<ScrollBoosterSnap>().GOMenuManager = mm;
        Transform msgBox = Obj("MessageBox", canvas).transform;
        MsgBoxManager msgM = GameObject.Find("MsgBoxManager").GetComponent<MsgBoxManager>();
        msgM.goTapPanelBooster = Obj("TapPanelBooster", msgBox, false);
        msgM.goTapPanelItemBooster = Obj("TapPanelItemBooster", msgBox, false);
        msgM.goBlockPanelBooster = Obj("BlockPanelBooster", msgBox, false);
        msgM.goBlockPanelItemBooster = Obj("BlockPanelItemBooster", msgBox, false);
        Transform scenes = Obj("MenuScenes", null).transform;
        ScrollLevelSnap sls = Obj("ScrollLine", Obj("SceneSelectLevel", scenes).transform, typeof(ScrollLevelSnap)).GetComponent<ScrollLevelSnap>();
        sls.goGameController = gcGo;
        sls.GOMenuManager = mm;
        Obj("MetaLvl", sls.transform.Find("Viewport/Content"), false);
        Obj("MetaMission", Obj("SceneDailyChallenge", scenes).transform.Find("ScrollView/Viewport/Content"), false);
        Transform skins = Obj("SceneSkins", scenes).transform;
        Obj("ScrollViewSkins", Obj("SkinsSelect", skins).transform, typeof(ScrollSkinSnap)).GetComponent<ScrollSkinSnap>().GOMenuManager = mm;
        Obj("ScrollViewLocations", Obj("LocationsSelect", skins, false).transform, typeof(ScrollLocationSnap)).GetComponent<ScrollLocationSnap>().GOMenuManager = mm;

        // panels the menu fades in start hidden
        foreach (string p in new[] { "GameContinue", "EveryDayBonus", "BoosterSelect", "PausePanel", "ToastPanel", "MessageBox", "GiftPanel" })
            canvas.Find(p).GetComponent<CanvasGroup>().alpha = 0;
        foreach (string p in new[] { "SceneSelectLevel", "SceneSettings", "SceneShop", "SceneSkins", "SceneFacebook", "SceneDailyChallenge" })
            scenes.Find(p).GetComponent<CanvasGroup>().alpha = 0;
        // the level select starts inactive (ClearMenu leaves it as it is): a menu restored over it would show it too
        scenes.Find("SceneSelectLevel").gameObject.SetActive(false);

        // the pools; the line's prefabs are put into them when a world is set
        Pool(Obj("Background", null), 3, Prefab("BG_0", typeof(SpriteRenderer)), Prefab("BG_1", typeof(SpriteRenderer)));
        Pool(Obj("Teslas", null), 3, (GameObject)null);
        Pool(Obj("Teleports", null), 1, null, null, null, null);
        Pool(Obj("Coins", null), 5, (GameObject)null);
        Pool(Obj("Stages", null), 3, Stage());
        Pool(Obj("BordersWall", null), 10, Border());
        Pool(Obj("BonusLevels", null, typeof(BonusLevelsController)), 10, (GameObject)null);

        // the hero and the rival; bodies 0/4 and 1/3 are shared, as setType and the activation in redesign expect
        gc.Hero = Hero("Hero", false, "HeroBody", "HeroBody_1", "HeroBody_2");
        gc.HeroEnemy = Hero("HeroEnemy", true);
        // the magnet booster pulls the coins its trigger meets; its own body keeps its contacts from the hero's
        GameObject magnet = Obj("Booster_Magnet", gc.Hero.transform, typeof(CircleCollider2D), typeof(Rigidbody2D));
        magnet.GetComponent<Rigidbody2D>().isKinematic = true;
        magnet.GetComponent<CircleCollider2D>().radius = 4f;
        magnet.GetComponent<CircleCollider2D>().isTrigger = true;
        magnet.SetActive(false);
        Transform h = gc.Hero.transform;
        HeroTransforms[] bodies = { Body(h.Find("HeroBody")), Body(h.Find("HeroBody_1")), Body(h.Find("HeroBody_2")) };
        gc.HerosTransforms = new[] { bodies[0], bodies[1], bodies[2], bodies[1], bodies[0] };
        gc.goPortalLevels = new GameObject[5];
        for (int i = 0; i < 5; i++)
            gc.goPortalLevels[i] = Portal(i);

        // the inspector values the code divides by, indexes or moves with
        gc.colors = (Color[])palette.Clone();
        gc.speedForce = 10f;
        gc.speedForceContinue = 10f;
        gc.speedForceTeleport = 20f;
        gc.SpeedBgDelimeter = 40f;
        gc.stepDifficulte = 10;
        gc.diffCountTypeWalls = 3;
        gc.timeQuitDelay = 2f;
        gc.lengthBackground = 20f;
        gc.delimeterSepTesla = 8f;
        gc.listMainBackgroundSprites = Sprites("fon_", 4);
        gc.listBackgroundSpritesPixelDynamic = Sprites("fon_pixel_dynamic_", 2);
        gc.listBackgroundSpritesPixelStatic = Sprites("fon_pixel_static_", 2);
        // a rewarded video pays what the shop's video button shows
        gc.moneyAD = gc.scoreByShowAds = 100;
        gc.moneyInviteFB = 500;
        // saving the level of a death costs coins, more every 50 levels from 100
        gc.moneySaveLevel = 100;
        gc.moneySaveLevelStep = 50;

        // what the code loads through Resources
        Engine.RegisterResource("Music/07_main", new AudioClip { name = "07_main" });
        for (int n = 0; n < 5; n++)
            Engine.RegisterResource("Lines/LineGame_" + n, Line(n));
        for (int n = 0; n < 3; n++)
        {
            Engine.RegisterResource("GameSpawners/BlockColors/BlockColors_" + n, PoolPrefab("BlockColors_" + n, Balls(n, 101, 1, 4), Balls(n, 102, 2, 2), Balls(n, 103, 3, 2)));
            Engine.RegisterResource("GameSpawners/BlockWalls/BlockWalls_" + n, PoolPrefab("BlockWalls_" + n, Wall(n, 201, 4)));
            Engine.RegisterResource("Prefabs/Tesla/Tesla_" + n, Tesla(n));
            for (int t = 0; t < 4; t++)
                Engine.RegisterResource("Prefabs/Teleports/Lines/" + n + "/Teleport_" + t, Teleport(t));
            GameObject ball = Prefab("ColorBonusBall_" + n, typeof(ScoreColorBonusJump), typeof(SpriteRenderer), typeof(CircleCollider2D));
            ball.GetComponent<CircleCollider2D>().isTrigger = true;
            Engine.RegisterResource("Prefabs/ColorBonusBall/ColorBonusBall_" + n, ball);
        }
    }

    // an object in the scene (parent null: a root), or under a prefab when the parent is one
    static GameObject Obj(string name, Transform parent, params Type[] comps)
    {
        GameObject g = new GameObject(name);
        if (parent != null)
            g.transform.SetParent(parent, false);
        foreach (Type t in comps)
            g.AddComponent(t);
        return g;
    }

    static GameObject Obj(string name, Transform parent, bool active)
    {
        GameObject g = Obj(name, parent);
        g.SetActive(active);
        return g;
    }

    static GameObject Prefab(string name, params Type[] comps)
    {
        GameObject g = Engine.NewPrefab(name);
        foreach (Type t in comps)
            g.AddComponent(t);
        return g;
    }

    // a child with a box collider and a sprite, centred at x, y
    static GameObject Box(string name, Transform parent, float x, float y, float w, float h, bool trigger, string tag = "Untagged")
    {
        GameObject g = Obj(name, parent, typeof(SpriteRenderer), typeof(BoxCollider2D));
        g.tag = tag;
        g.transform.localPosition = new Vector3(x, y, 0);
        BoxCollider2D bc = g.GetComponent<BoxCollider2D>();
        bc.size = new Vector2(w, h);
        bc.isTrigger = trigger;
        g.GetComponent<SpriteRenderer>().size = new Vector2(w, h);
        return g;
    }

    static void Point(string name, Transform parent, float x)
    {
        Obj(name, parent).transform.localPosition = new Vector3(x, 0, 0);
    }

    static Sprite[] Sprites(string prefix, int count)
    {
        Sprite[] s = new Sprite[count];
        for (int i = 0; i < count; i++)
            s[i] = new Sprite { name = prefix + i };
        return s;
    }

    static void Pool(GameObject go, int size, params GameObject[] prefabs)
    {
        ObjectPool pool = go.GetComponent<ObjectPool>();
        pool.startupPools = Array.ConvertAll(prefabs, p => new ObjectPool.StartupPool { size = size, prefab = p });
    }

    static GameObject PoolPrefab(string name, params GameObject[] prefabs)
    {
        GameObject g = Prefab(name, typeof(ObjectPool));
        Pool(g, 2, prefabs);
        return g;
    }

    // floor and ceiling pieces; BorderScale stretches them
    static GameObject Border()
    {
        GameObject g = Prefab("Border", typeof(BorderScale));
        Box("Top", g.transform, 0, Half + 0.5f, 1, 1, false);
        Box("Bottom", g.transform, 0, -Half - 0.5f, 1, 1, false);
        return g;
    }

    // the level label: crossing it counts the level
    static GameObject Stage()
    {
        GameObject g = Prefab("Stage", typeof(EdgeCollider2D));
        g.tag = "Stage";
        EdgeCollider2D ec = g.GetComponent<EdgeCollider2D>();
        ec.points = new[] { new Vector2(0, -Half), new Vector2(0, Half) };
        ec.isTrigger = true;
        return g;
    }

    // a colour ball set: cols columns of rows balls filling the corridor; row 1 at the floor
    static GameObject Balls(int line, int type, int cols, int rows)
    {
        GameObject g = Prefab("ColorBalls_" + line + "_" + type, typeof(ColorsController));
        float h = 2 * Half / rows;
        for (int c = 1; c <= cols; c++)
            for (int r = 1; r <= rows; r++)
                Box("Ball_" + c + "_" + r, g.transform, 0.5f + 1.5f * (c - 1), -Half + h * (r - 0.5f), 1, h, true);
        Point("EndPoint", g.transform, 1.5f * cols);
        return g;
    }

    // a wall of count blocks (Block_1 at the floor), neutral until the level data colours them
    static GameObject Wall(int line, int type, int count)
    {
        GameObject g = Prefab("WallBlock_" + line + "_" + type, typeof(WallController));
        float h = 2 * Half / count;
        for (int i = 1; i <= count; i++)
            Box("Block_" + i, g.transform, 0.5f, -Half + h * (i - 0.5f), 1, h, false, "Wall").AddComponent<WallBlock>().type_wall = 9;
        Point("EndPoint", g.transform, 1);
        return g;
    }

    // two towers with the lava between them, solid with the floor's top: the shield runs on it
    static GameObject Tesla(int line)
    {
        GameObject g = Prefab("Tesla_" + line);
        Point("TowerRight", g.transform, TeslaLength);
        Box("Lava", g.transform, TeslaLength / 2, -Half - 0.5f, TeslaLength, 1, false, "Lava");
        return g;
    }

    static GameObject Teleport(int type)
    {
        GameObject g = Prefab("Teleport_" + type, typeof(TeleportController), typeof(SpriteRenderer), typeof(BoxCollider2D));
        g.GetComponent<BoxCollider2D>().size = new Vector2(1, 2);
        g.GetComponent<BoxCollider2D>().isTrigger = true;
        Point("EndPoint", g.transform, 1);
        return g;
    }

    static GameObject Portal(int line)
    {
        GameObject g = Obj("Portal_" + line, null, false);
        Box("EnterPoint", g.transform, 0.5f, 0, 1, 2 * Half, true).AddComponent<PortalController>();
        Point("EndPoint", g.transform, 10);
        return g;
    }

    // a hero: the colliders and body come from the lookups; its bodies carry the head and the burst
    static GameObject Hero(string name, bool enemy, params string[] bodies)
    {
        GameObject g = Obj(name, null, typeof(Rigidbody2D));
        g.transform.position = new Vector3(enemy ? -5 : -10, 0, 0);
        Rigidbody2D rb = g.GetComponent<Rigidbody2D>();
        rb.gravityScale = 4f;
        rb.isKinematic = true;
        rb.constraints = RigidbodyConstraints2D.FreezeRotation;
        foreach (string n in bodies)
        {
            Transform b = Obj("Body", Obj(n, g.transform).transform).transform;
            Obj("Head", b);
            Obj("HeadBoom", b, false);
        }
        return g;
    }

    static HeroTransforms Body(Transform body)
    {
        Transform b = body.Find("Body");
        return new HeroTransforms { trHeroBody = body, trBoom = b.Find("HeadBoom"), goHead = b.Find("Head").gameObject };
    }

    // one world's values (worlds 3 and 4 reuse the prefabs of 1 and 0)
    static GameObject Line(int n)
    {
        GameObject g = Prefab("LineGame_" + n, typeof(LineGame));
        LineGame lg = g.GetComponent<LineGame>();
        lg.id = n;
        lg.nameLineGame = "World " + (n + 1);
        lg.priceLine = n == 0 ? 0 : 1000 * n;
        lg.autoSaveLevels = new[] { 10, 20, 30, 40, 50, 75, 100 };
        lg.portals = n == 0 ? new[] { new LineGamePortal { level = 24, newLine = 2, newLevel = 0, newCount = 5, backLine = 0, backLevel = 25 } } : new LineGamePortal[0];
        lg.is_have_training = n == 0;
        lg.changeLineIdx = n == 3 ? 1 : n == 4 ? 0 : -1;
        lg.stepLevelChangeColor = 5;
        lg.stepLevelChangeBg = 10;
        lg.IndexesBGLineGame = n == 1 || n == 3 ? new[] { 0, 1 } : new[] { 0, 1, 2, 3 };
        lg.ColorsLineGame = new LineGameColors[2];
        for (int k = 0; k < 2; k++)
        {
            lg.ColorsLineGame[k] = new LineGameColors { Colors = new LineGameColorsObjects[palette.Length] };
            for (int c = 0; c < palette.Length; c++)
            {
                Color b = Color.Lerp(palette[c], Color.white, 0.3f * k + 0.1f * n);
                lg.ColorsLineGame[k].Colors[c] = new LineGameColorsObjects { Block = b, Bg_0 = b, Bg_1 = b, Bg_2 = b, Bg_3 = b };
            }
        }
        lg.SpritesHeroByColor = new LineGameSprites[palette.Length];
        for (int c = 0; c < palette.Length; c++)
            lg.SpritesHeroByColor[c] = new LineGameSprites { sprites = Sprites("hero_" + n + "_" + c + "_", 5) };
        lg.SpritesHeroBySkin = new LineGameSprites[0];
        lg.SpritesPanels = Sprites("panel_" + n + "_", 2);
        lg.audioMusic = new AudioClip { name = "music_" + n };
        return g;
    }
}
