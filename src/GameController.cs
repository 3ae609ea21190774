using Facebook.Unity;
using Firebase;
using Firebase.Analytics;
using Fyber;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using DevToDev;
using UnityEngine.UI;

#region common enums

/// <summary>
/// Signature of a parameterless action with no result.
/// </summary>
public delegate void delegateMsgBoxFunction();

/// <summary>
/// generateBonusLevel casts Random.Range(0, 2) to this enum, so these two kinds must keep the
/// values 0 and 1 for both to be drawn.
/// </summary>
public enum TypeBonusLevel
{
    Shine = 0,
    Fire = 1
}

#endregion common enums

/// <summary>
/// Кладовая объектов данного уровня на длину tesle
/// </summary>
public partial class LevelHistory
{
    /// <summary>
    /// Id of the colour ball placed on this level. It stays empty for levels built without a ball,
    /// such as the first training level and bonus levels.
    /// </summary>
    public string idColorBall;
    /// <summary>
    /// -1 and an empty type_wall mark a level without walls, as in training levels 0 and 1 and bonus
    /// levels.
    /// </summary>
    public int idNorvoraObjectBlock = -1;
    /// <summary>
    /// Colour indices given to this level's wall blocks by getWallColorsByColorBlock. addLevel
    /// passes them to ScoreM.addScoreLevel when the level is passed; null marks a level with no
    /// wall section.
    /// </summary>
    public int[] type_wall;

    /// <summary>
    /// Puts the record back to the no-ball, no-wall state. clearLevelHistory runs this on each
    /// record before it empties the dictionary.
    /// </summary>
    public void Clear()
    {
        idColorBall = string.Empty;
        idNorvoraObjectBlock = -1;
        type_wall = null;
    }
}

/// <summary>
/// Основной класс, через который идет взаимодействие с элементами игры
/// </summary>
public class GameController : MonoBehaviour
{
    #region объявление переменных

    //- ThirdParty
    [HideInInspector]
    public LoaderController LoadC;

    /// <summary>
    /// Camera component on the main camera. Start hands it the home far-background colour, and
    /// setBgFarColor later forwards each new far colour to it.
    /// </summary>
    private CameraController CC;
    /// <summary>
    /// Menu manager. Nearly all UI work in this class is forwarded to it, and getMM hands it out
    /// because the field is private.
    /// </summary>
    private MenuManager MM;
    /// <summary>
    /// Persistent player state: money, the sound and music switches, level maxima, saved levels,
    /// skins, booster counts and the active location are all read and written through it.
    /// </summary>
    [HideInInspector]
    public PrefsManager PM;
    [HideInInspector]
    public LangManager LM;
    [HideInInspector]
    public WebManager WebM;
    [HideInInspector]
    public SocialManager SM;
    [HideInInspector]
    public MultiManager MultiM;
    [HideInInspector]
    public IAPManager IAPM;
    [HideInInspector]
    public MsgBoxManager MsgM;
    [HideInInspector]
    public ObjectsManager ObjectsM;
    [HideInInspector]
    public ScoreManager ScoreM;
    [HideInInspector]
    public BonusLevelsController BonusLevelsC;
    [HideInInspector]
    public GameBoosters gameBoosters;

    /// <summary>
    /// Facebook script. idleGame sets must_login and calls SignIn on the first idle after launch
    /// when the previous session was logged in.
    /// </summary>
    [HideInInspector]
    public FBScript FBM;
    /// <summary>
    /// Holder of FBM. It is switched on only from idleGame, either on the very first start of the
    /// app or on the first idle after launch.
    /// </summary>
    [HideInInspector]
    public GameObject goFBM;
    /// <summary>
    /// gameOver asks it for an interstitial on the 5th, 9th, 13th death and so on, counted by
    /// idx_game_play.
    /// </summary>
    [HideInInspector]
    public FyberManager FyberM;

    // игровые объекты
    /// <summary>
    ///  Объект менеджеров
    /// </summary>
    [HideInInspector]
    public GameObject goManagers;
    /// <summary>
    /// Объект, содержащий в себе все элементы игры: полы, стены, бонусы и т.д
    /// </summary>
    [HideInInspector]
    public GameObject goMains;

    /// <summary>
    /// Главная камера
    /// </summary>
    [HideInInspector]
    public GameObject goMainCamera;
    /// <summary>
    /// Камера персонажа
    /// </summary>
    [HideInInspector]
    public GameObject goHeroCamera;

    /// <summary>
    /// Статическое фоновое изображение для режима МАХСИМУМ
    /// </summary>
    private GameObject goStaticBg;
    /// <summary>
    /// Статическое фоновое изображение для режима МАХСИМУМ
    /// </summary>
    private SpriteRenderer srStaticBg;

    /// <summary>
    /// Объект, который симулирует телепорт при его использовании
    /// </summary>
    private Transform trPSTeleportStart;
    /// <summary>
    /// Объект, который симулирует телепорт при окончании преобразования
    /// </summary>
    private Transform trPSTeleportEnd;
    /// <summary>
    ///  Объект, содержащий в себе структуру объектов фонового заднего плана
    /// </summary>
    private Transform tr_background;

    public int StepShowAdsOnMultiplayer;

    // Sounds
    /// <summary>
    /// Источник музыки
    /// </summary>
    private AudioSource audio_src;

    /// <summary>
    /// Clip last requested by changeMusic. It is stored even while music is off, so setMusic can
    /// start it as soon as music is switched back on.
    /// </summary>
    private AudioClip audio_cur_clip;
    /// <summary>
    /// Источник звука прохождения уровня
    /// </summary>
    private AudioSource audio_src_level_pass;
    /// <summary>
    /// Источник звука начала игры
    /// </summary>
    private AudioSource audio_src_start;
    /// <summary>
    /// Colour-change sound. playFXColorChange plays it with is_over false, so a change that comes
    /// while it is still sounding does not restart it.
    /// </summary>
    private AudioSource audio_src_color_change;
    /// <summary>
    /// Played on an automatic level save in addLevel, on the enemy's death while the player's round
    /// still runs, and from playFXNorvora.
    /// </summary>
    private AudioSource audio_src_hiscore;

    //- Hero
    /// <summary>
    /// Объект - персонаж
    /// </summary>
    public GameObject Hero;

    /// <summary>
    /// Объект бустера магнита
    /// </summary>
    public GameObject HeroBoosterMagnet;

    /// <summary>
    /// Hero components cached in Awake. gameOver disables both colliders so the body can fall
    /// through, and restoreHeroAfterGameOver enables them again.
    /// </summary>
    private PolygonCollider2D HeroPC2D;
    private EdgeCollider2D HeroEC2D;
    /// <summary>
    /// Hero body. It is kinematic while idle, in pre-start and while paused, and becomes dynamic in
    /// startGame and in unstopHero outside pre-start.
    /// </summary>
    private Rigidbody2D HeroRgb2D;
    /// <summary>
    /// Hero logic. Its isCollision, isInTeleporting and currentTypeColor values drive the movement,
    /// run animation, recolouring, explosion colour and boosters here.
    /// </summary>
    private HeroController HeroHC;
    private AudioSource HeroAudioDeath;
    private AudioSource HeroAudioDeathLava;

    // HeroEnemy
    /// <summary>
    /// Объект - персонаж соперника
    /// </summary>
    public GameObject HeroEnemy;

    /// <summary>
    /// Enemy counterparts of the hero components. They are used only in the MultiplayerEnemy mode
    /// and reset by restoreHeroEnemyAfterGameOver.
    /// </summary>
    private PolygonCollider2D HeroEnemyPC2D;
    private EdgeCollider2D HeroEnemyEC2D;
    private Rigidbody2D HeroEnemyRgb2D;
    private AudioSource HeroEnemyAudioDeathLava;
    private HeroController HeroEnemyHC;

    /// <summary>
    /// Список трансформов спрайтов других линий
    /// </summary>
    public HeroTransforms[] HerosTransforms;

    /// <summary>
    /// Список монет, которые собрал пользователь (используется для бустера магнита)
    /// </summary>
    public List<ScoreColorBonusJump> listHeroBoosterCoins;

    public PhysicsMaterial2D materialHero;

    /// <summary>
    /// Цвет персонажа в главном меню
    /// </summary>
    public Color colorHeroMenu;

    /// <summary>
    /// Скорость передвижения уровня
    /// </summary>
    public float speedForce;
    /// <summary>
    /// Скорость передвижения уровня при телепорте
    /// </summary>
    public float speedForceTeleport;
    /// <summary>
    /// Скорость передвижения уровня при продолжении игры
    /// </summary>
    public float speedForceContinue;
    /// <summary>
    /// Текущая скорость передвижения уровня
    /// </summary>
    public float curSpeedForce;

    /// <summary>
    /// TransformBoomParticles для анимейтора соперника
    /// </summary>
    private Transform trBoomEnemy;

    /// <summary>
    /// Ball-block prefabs in pool order, rebuilt by setGOLineGame. selectColorBall searches them by
    /// name, and the index it returns picks the prefab that generateLevelWall spawns.
    /// </summary>
    public GameObject[] colorsBlocks;
    /// <summary>
    /// Wall-block prefabs in pool order, rebuilt by setGOLineGame. The generators find a block's
    /// prefab here by the name WallBlock_&lt;line&gt;_&lt;type&gt;.
    /// </summary>
    public GameObject[] wallsBlocks;

    public GameObject[] colorsBlocksBaby;
    public GameObject[] wallsBlocksBaby;

    /// <summary>
    /// Цвета в игре, используются для заполнения настроек блоков
    /// </summary>
    public Color[] colors;
    /// <summary>
    /// Цвет пола
    /// </summary>
    public Color colorPol;

    /// <summary>
    /// Цвет панельки с рекламой
    /// </summary>
    public Color colorADSPanel;

    public Material materialPol;
    public Material materialRainsBlock;
    public Material materialRainsBack;

    // пограничные коллайдеры, хранятся в списке, а не в очереди, так как наперед неизвестен размер
    // добаляем в конец списка и удалем по очереди, так как стартуем сначала
    /// <summary>
    /// Важный параметр для ограничения сзади: по мере движения позади удаляются боксы (стены и пола)
    /// </summary>
    public float lengthRear;

    /// <summary>
    /// Border prefab: the first startup entry of the border pool, set in Start. It is the key for
    /// every border spawn and for reskinning pooled borders in redesignBorders.
    /// </summary>
    [HideInInspector]
    public GameObject border;
    public float lengthBorder;
    /// <summary>
    /// Border segments in spawn order. CleanBlocksInRear pops from the head only while the head has
    /// fallen far enough behind, so a segment stays until every segment spawned before it has gone.
    /// </summary>
    ArrayList listBorder;

    // Backgorund (передний и задний координатные плана
    public float lengthBackground;
    /// <summary>
    /// The two parallax layers. Index 0 takes the front materials and the Bg_3 colour, index 1 the
    /// rear materials and the Bg_2 colour. Each layer keeps its tiles and their renderers in two
    /// lists aligned by position.
    /// </summary>
    ListBG[] listBackground;
    /// <summary>
    /// Background sprites by integer key. loadBackgroundsSync or loadBackgroundsAsync rebuilds it
    /// for each location; generateBackground and PreStartGame read it.
    /// </summary>
    Dictionary<int, Sprite> listSpriteBG;
    /// <summary>
    /// setSpeedForce divides the level speed by this value to get SpeedBg.
    /// </summary>
    public float SpeedBgDelimeter;
    /// <summary>
    /// Offset added to the front layer on each physics step. moveBG applies it without
    /// Time.deltaTime, so it is a distance per step, not per second.
    /// </summary>
    float SpeedBg;

    // Time Fade и массивы для изменения цвета
    public float timeFadeColorLeft;
    /// <summary>
    /// Seconds left in the running fade. Update counts it down and snaps to the target once it is
    /// no more than one frame's time.
    /// </summary>
    float timerFadeColorLeft;
    /// <summary>
    /// Fade target and last applied colour for each parallax layer. New tiles from
    /// generateBackground take the last applied colour so they match tiles already on screen.
    /// </summary>
    Color[] bgColorTarget;
    Color[] bgLastColor;

    /// <summary>
    /// Far-background colour given to the camera controller in Start, before any location colour is
    /// applied.
    /// </summary>
    public Color bgFarHomeColor;
    public Color[] bgFarColors;

    // Список объектов
    ArrayList listTesla;
    /// <summary>
    /// Spawned teleports, coins, ball blocks, wall sets and stage labels, plus the tesla list
    /// above. Each list keeps spawn order, so CleanBlocksInRear can recycle from its head and
    /// clearAllObjects can empty it.
    /// </summary>
    ArrayList listTeleport;
    ArrayList listCoin;
    ArrayList listColorsBlocks;
    ArrayList listWallBlocks;
    /// <summary>
    /// Stage-label prefab: the first entry of the stage pool, set only when that pool has entries.
    /// </summary>
    GameObject Stage;
    ArrayList listStage;

    /// <summary>
    /// Дальница между блоками стены и пола
    /// </summary>
    public float delimeterWallColor;
    /// <summary>
    /// Дистанция между концом блоок стен и пола и Теслами
    /// </summary>
    public float delimeterColorWall;
    /// <summary>
    /// Gap laid as a plain border piece between the sections of a level, and the margin added after
    /// each section's measured width.
    /// </summary>
    public float delimeterSepTesla;
    public float delimeterSepBonusX;
    public float delimeterSepBonusY;
    /// <summary>
    /// Width of a tesla column, read from the prefab's TowerRight child in setGOLineGame. Most
    /// spacing of the generated track is measured in this unit.
    /// </summary>
    float lengthTesla;
    /// <summary>
    /// Half of lengthTesla. Stage labels are placed this far into the stretch that follows a wall
    /// section.
    /// </summary>
    float lengthTesla_half;

    /// <summary>
    /// Фаг игры окончена или нет
    /// </summary>
    public bool isGameOver;
    /// <summary>
    /// Флаг игра не идет
    /// </summary>
    public bool isIdleGame;
    /// <summary>
    /// Флаг предстартового состояния
    /// </summary>
    public bool isPreStartGame;
    /// <summary>
    /// Флаг паузы состояния
    /// </summary>
    public bool isPauseGame;
    /// <summary>
    /// Флаг показ модалки бустера
    /// </summary>
    public bool isShowBoosterPanel;

    /// <summary>
    /// Флаг, указывающий на то находится ли анимейтор персонажа в положении бега 
    /// (проигрывается анимация ног у бегущего персонажа)
    /// </summary>
    public bool bAnimatorRun;
    /// <summary>
    /// Тоже самое, только для оппонента
    /// </summary>
    private bool bAnimatorRunEnemy;

    // object pools
    ObjectPool ObjPoolBorder;
    /// <summary>
    /// Per-kind object pools. The background, tesla, teleport, coin, stage and border pools come
    /// from the scene in Start; the wall and ball pools are created for each location by
    /// setGOLineGame.
    /// </summary>
    ObjectPool ObjPoolBackground;
    ObjectPool ObjPoolTesla;
    ObjectPool ObjPoolWallBlock;
    ObjectPool ObjPoolColorBlock;
    ObjectPool ObjPoolStage;
    ObjectPool ObjPoolTeleport;
    ObjectPool ObjPoolCoin;

    /// <summary>
    /// Процент выпадения белого бонуса
    /// </summary>
    public float ScoreColorBonus;

    /// <summary>
    /// Текущий уровень
    /// </summary>
    public int curLevel;
    /// <summary>
    /// Номер локации (используется для загрузки в определенной последовательности)
    /// </summary>
    public int curLine;
    /// <summary>
    /// Объект текущей локации (все ранится в нем)
    /// </summary>
    public LineGame curLineGame;
    /// <summary>
    /// Объект текущего отображения окружения локации
    /// </summary>
    public GameObject curGOLineGame;
    /// <summary>
    /// One portal section per location index. generatePortalLevel moves and activates the one for
    /// curLine, and clearAllObjects hides them all.
    /// </summary>
    public GameObject[] goPortalLevels;
    /// <summary>
    /// Параметр, отвечающий за число уровней после которых собираются новые статистки для усложнения
    /// </summary>
    public int stepDifficulte;
    /// <summary>
    /// Параметр, отвечающий за число типов блоков на последнем шаге сложности
    /// </summary>
    public int diffCountTypeWalls;
    /// <summary>
    /// Массив с данными сколько необходимо гененрировать определенного типа блоков следующей стены в диапазоне от [curLevel/stepDifficulte .. curLevel/stepDifficulte+1)
    /// </summary>
    public int[] diffKoefWalls;
    /// <summary>
    /// Текущий шаг сложности для подсчета диапазона уровней для различный типов блоков 
    /// curStepDiff = curLevel/stepDifficulte;
    /// </summary>
    public int curStepDiff;
    /// <summary>
    /// Доход от просмотра рекламы  
    /// </summary>
    public int moneyAD;
    public int moneyLoginFB;
    public int moneyInviteFB;
    /// <summary>
    /// Количество монет для сохранения уровней
    /// </summary>
    public int moneySaveLevel;
    /// <summary>
    /// С какого уровня начинается прибовление стоимости сохранения уровней
    /// </summary>
    public int moneySaveLevelStep;

    //- максимально достигнутый уровень в данной локации
    public int levelMax;

    /// <summary>
    /// параметр количества очков до начала игры (используется для отображения по спец. анимации набранных очков с больших уровней
    /// </summary>
    [HideInInspector]
    public int startSumScore;

    /// <summary>
    /// текущее количество подарка. необходимо для проверки если монеты одть собраны на счету закончились,
    /// но если не успели происходит процедура все равно начисления имен за этот уровень
    /// </summary>
    [HideInInspector]
    public int cur_tmp_count_gift;

    /// <summary>
    /// Массив начального стартового колчества монет
    /// </summary>
    public int startMoney;
    /// <summary>
    /// параметры для продолжения игры после смея
    /// </summary>
    public bool isContinueGameOver;
    /// <summary>
    /// Set by showingAdsContinue and cleared by idleGame.
    /// </summary>
    public bool isShowedAds;
    [HideInInspector]
    public int countMoneyPerGame;
    [HideInInspector]
    public float countTimePerGame;

    /// <summary>
    /// Amount passed to PM.showAds by showingAds.
    /// </summary>
    public int scoreByShowAds;
    /// <summary>
    /// Tap-to-start panel. PreStartGame starts its blink animation and startGame ends it.
    /// </summary>
    GameObject goTapPanel;

    /// <summary>
    /// True between a tesla death and the explosion it leads to. FixedUpdate advances
    /// timerTeslaDelay to timerTeslaDelayLimit and then clears this flag.
    /// </summary>
    bool isGameOverTeslaDelay;
    float timerTeslaDelay;
    /// <summary>
    /// Ограничение таймера для лампового эффекта
    /// </summary>
    float timerTeslaDelayLimit = 0.2f;
    /// <summary>
    /// Лерп для создания блюшения по окончании лампового эффекта
    /// </summary>
    Vector3 lastHeroPosition;
    /// <summary>
    ///  Лерп для создания блюшения по окончании лампового эффекта
    /// </summary>
    Vector3 newHeroPosition;
    /// <summary>
    /// The enemy's own tesla-death delay: the same 0.2 s limit, but with no drop.
    /// </summary>
    private bool isGameOverTeslaDelayEnemy;
    private float timerTeslaDelayEnemy;
    /// <summary>
    /// Ограничение таймера для лампового эффекта
    /// </summary>
    private float timerTeslaDelayEnemyLimit = 0.2f;

    //- параметр для запоминания позиций эффектов взрыва героя для всех линий
    public Dictionary<Transform, Vector3> boomPositions = new Dictionary<Transform, Vector3>();
    /// <summary>
    /// The enemy's explosion pieces and their rest positions, recorded once in Start.
    /// </summary>
    public Dictionary<Transform, Vector3> boomPositionsEnemy = new Dictionary<Transform, Vector3>();

    /// <summary>
    /// Current mode. It decides track generation, bonus and portal sections, which clocks run,
    /// enemy handling, stage numbering and music.
    /// </summary>
    public TypeGame modeGame;
    /// <summary>
    /// Created by CreateMultiplayerGame with the active skin id.
    /// </summary>
    public GameScenario GameScenarioCurrent;
    /// <summary>
    /// Enemy run data. moveHeroEnemy explodes the enemy once it has travelled ResultX.
    /// </summary>
    public GameScenario GameScenarioEnemy;
    /// <summary>
    /// Round clock for the two multiplayer modes. It runs only while not paused, and startGame
    /// resets it.
    /// </summary>
    public float timerGame;
    /// <summary>
    /// Round clock for every mode. It runs while the round is neither over nor paused; startGame
    /// resets it and gameOver adds it to countTimePerGame.
    /// </summary>
    public float timerEventGame;
    /// <summary>
    /// Seconds within which a second back press quits the app.
    /// </summary>
    public float timeQuitDelay;
    /// <summary>
    /// Time left for a second back press to quit. A value of -1, or anything not above 0, means no
    /// press is pending.
    /// </summary>
    public float timerQuit;

    //- параметр проверки того на сколько прошел уровень стен и полов, чтобы сгенерировать следующий уровень
    [HideInInspector]
    public float check_generate_add_pos;

    //- параметр позиции последней сгенерировнной стены
    float last_generate_pos;
    /// <summary>
    /// Уровень до которого сгенерилась стена и полы
    /// </summary>
    int last_generate_level;
    /// <summary>
    /// Генератор списка цветов: указывает последнюю группу цветов в игре
    /// </summary>
    int last_idx_color_change;
    /// <summary>
    /// Генератор  списка задних и передних фонов: указывает последнюю группу фонов в игре
    /// </summary>
    int last_idx_bg_change;

    //- История объектов данного уровня для подсчета очков - выделенная память через структуру данных
    Dictionary<int, LevelHistory> listHistoryLevels;

    /// <summary>
    /// True while a background fade or snap is pending. Update finishes the fade and then clears
    /// the flag.
    /// </summary>
    bool isFadeColorLeft = true;

    /// <summary>
    /// Флаг обучения, указывает что в игре есть помимо кубиков другие блоки
    /// </summary>
    int counterEasyLevel;

    //- Ограничение передней границы для позиционирования текущего состояния
    [HideInInspector]
    public float xStartHero = -10;
    /// <summary>
    /// The enemy's x offset from the controller, 5 units ahead of the hero's.
    /// </summary>
    float xStartHeroEnemy = -5;

    /// <summary>
    /// Постоянны позиционирования загрузочного состояния
    /// </summary>
    public Vector3 posStartGame = new Vector3(0, 0, 0);
    /// <summary>
    /// Постоянны позиционирования персонажа главного меню
    /// </summary>
    public Vector3 posStartHeroGame = new Vector3(-10, 0, 0);
    /// <summary>
    /// Постоянны позиционирования соперника
    /// </summary>
    public Vector3 posStartHeroEnemyGame = new Vector3(-5, 0, 0);
    /// <summary>
    /// Стартовая позиция героя вначале игры
    /// </summary>
    Vector3 posStartHero = new Vector3(-62.5f, 5, 0);
    /// <summary>
    /// Стартовая позиция камеры вначале игры
    /// </summary>
    Vector3 posStartCamera = new Vector3(-100, 0, 0);
    /// <summary>
    /// Число выбранной ранее локации --> для проверки перевызова локации
    /// </summary>
    public int lastLoadingcurLine = -2;

    /// <summary>
    /// Тригер обучения (на каком уровня показать обучение просто)
    /// </summary>
    float posShowTrainingLava = -1;
    /// <summary>
    /// Тригер обучения (на каком уровня показать обучение бустеры
    /// </summary>
    float posShowTrainingBooster = -1;
    public string lastIdMissionDailyChallenge;
    /// <summary>
    /// Level at which the daily challenge began. Stage labels in that mode count from it.
    /// </summary>
    public int lastMissionDailyChallengeStartLevel = 0;

    /// <summary>
    /// materialBGSimple goes on the background tiles of locations 1 and 3, and materialBGMiddle on
    /// those of location 2.
    /// </summary>
    public Material materialBGSimple, materialBGFront, materialBGMiddle, materialBGRear;
    /// <summary>
    /// Head colour used by reColorHero when the location id is 3 and the hero's colour index is 0.
    /// </summary>
    public Color clrHeadGrayOnLine4;

    /// <summary>
    /// Longest border piece. generateBorder splits longer stretches into pieces of this size, and
    /// after death FixedUpdate lays borders in steps of this length.
    /// </summary>
    float width_max_border = 20;

    /// <summary>
    /// Последнее установленное окружение игры
    /// </summary>
    private int lastSetGOLineGame = -1;

    /// <summary>
    /// Флаг нахождения в мире портала
    /// </summary>
    private bool isInPortalWorld;
    /// <summary>
    /// Текущий портал
    /// </summary>
    private LineGamePortal curPortal;
    /// <summary>
    /// Уровень возврата из мира портала
    /// </summary>
    private int backPortalLevel;
    /// <summary>
    /// Счетчик сыгранных игр (для показа рекламы)
    /// </summary>
    private int idx_game_play;

    #endregion объявление переменных

    #region Start - Update

    // ЭТАП 1. Проходит при загрузке сцены, объявляем основные объекты для дальнейшего взаимодействия
    private void Awake()
    {
        // Finds every manager and child object by scene name and hierarchy path. If an object is
        // renamed, Find returns null and the following GetComponent throws, so these names must
        // match the scene. Hero and HeroEnemy are not looked up here and must be set in the
        // inspector.
        LoadC = GameObject.Find("LoaderController").GetComponent<LoaderController>();

        goMainCamera = GameObject.Find("Main Camera");
        goStaticBg = goMainCamera.transform.Find("StaticBg").gameObject;
        srStaticBg = goStaticBg.GetComponent<SpriteRenderer>();

        CC = goMainCamera.GetComponent<CameraController>();
        MM = GameObject.Find("MenuManager").GetComponent<MenuManager>();
        PM = GameObject.Find("PrefsManager").GetComponent<PrefsManager>();
        LM = GameObject.Find("LangManager").GetComponent<LangManager>();
        WebM = GameObject.Find("WebManager").GetComponent<WebManager>();
        SM = GameObject.Find("SocialManager").GetComponent<SocialManager>();
        MultiM = GameObject.Find("MultiManager").GetComponent<MultiManager>();
        IAPM = GameObject.Find("IAPManager").GetComponent<IAPManager>();
        MsgM = GameObject.Find("MsgBoxManager").GetComponent<MsgBoxManager>();
        ObjectsM = GameObject.Find("ObjectsManager").GetComponent<ObjectsManager>();
        ScoreM = GameObject.Find("ScoreManager").GetComponent<ScoreManager>();
        BonusLevelsC = GameObject.Find("BonusLevels").GetComponent<BonusLevelsController>();
        gameBoosters = GameObject.Find("Canvas").transform.Find("Game").Find("GameBoosters").GetComponent<GameBoosters>();

        goManagers = GameObject.Find("Managers");
        goFBM = goManagers.transform.Find("FBManager").gameObject;
        FBM = goFBM.GetComponent<FBScript>();
        FyberM = GameObject.Find("FyberManager").GetComponent<FyberManager>();

        goMains = GameObject.Find("Mains");
        trPSTeleportStart = goMains.transform.Find("TeleportParticle").Find("TeleportStart");
        trPSTeleportEnd = goMains.transform.Find("TeleportParticle").Find("TeleportEnd");

        goTapPanel = GameObject.Find("MenuScenes").transform.Find("SceneGame").Find("TapPanel").gameObject;

        // Enemy explosion container. gameOverEnemy detaches it on the enemy's death, and
        // restoreHeroEnemyAfterGameOver puts it back under Body.
        trBoomEnemy = HeroEnemy.transform.Find("HeroBody").Find("Body").Find("HeadBoom");

        audio_src = transform.Find("Music").GetComponent<AudioSource>();
        audio_src_level_pass = transform.Find("FXLevelPass").GetComponent<AudioSource>();
        audio_src_start = transform.Find("FXStart").GetComponent<AudioSource>();
        audio_src_color_change = transform.Find("FXColorChange").GetComponent<AudioSource>();
        audio_src_hiscore = transform.Find("FXHiScore").GetComponent<AudioSource>();

        goHeroCamera = Hero.transform.Find("CameraHero").gameObject;
        HeroPC2D = Hero.GetComponent<PolygonCollider2D>();
        HeroEC2D = Hero.GetComponent<EdgeCollider2D>();
        HeroRgb2D = Hero.GetComponent<Rigidbody2D>();
        HeroHC = Hero.GetComponent<HeroController>();
        HeroBoosterMagnet = Hero.transform.Find("Booster_Magnet").gameObject;
        HeroAudioDeath = Hero.transform.Find("FXDeathCollision").GetComponent<AudioSource>();
        HeroAudioDeathLava = Hero.transform.Find("FXDeathLava").GetComponent<AudioSource>();
        //
        HeroEnemyPC2D = HeroEnemy.GetComponent<PolygonCollider2D>();
        HeroEnemyEC2D = HeroEnemy.GetComponent<EdgeCollider2D>();
        HeroEnemyRgb2D = HeroEnemy.GetComponent<Rigidbody2D>();
        HeroEnemyHC = HeroEnemy.GetComponent<HeroController>();
        HeroEnemyAudioDeathLava = HeroEnemy.transform.Find("FXDeathLava").GetComponent<AudioSource>();

        // No back press pending.
        timerQuit = -1;

        // listSpriteBG must exist before loadBackgroundsSync or loadBackgroundsAsync adds sprites
        // to it.
        listHeroBoosterCoins = new List<ScoreColorBonusJump>();
        listSpriteBG = new Dictionary<int, Sprite>();
        idx_game_play = 0;
    }

    // ЭТАП 3. Проходит после загрузки сцены, прогружаем и определяем некоторые параметры
    private void Start()
    {
        // Relies on the references found in Awake. It runs the network checks, finds the pools,
        // works out the screen-based distances, builds the parallax layers and tracking lists,
        // then loads the stored location. Only at the end does it flag readiness to the loader.
        InitHerosComponents();

        CC.init(bgFarHomeColor);

        WebM.checkInternet(null); //- проверка недоступности сети и установка состояния MM.isWebEnabled  true/false
        MM.refreshNetworkBtns(); //- обновляем состояние сетевых кнопок
        MM.refreshAdBtn(); //- обновляем состояние кнопки рекламы (в частности, на экране продолжения)

        lastLoadingcurLine = -2;

        tr_background = GameObject.Find("Background").transform;
        ObjPoolBackground = tr_background.GetComponent<ObjectPool>();
        ObjPoolTesla = GameObject.Find("Teslas").GetComponent<ObjectPool>();
        ObjPoolTeleport = GameObject.Find("Teleports").GetComponent<ObjectPool>();
        ObjPoolCoin = GameObject.Find("Coins").GetComponent<ObjectPool>();
        ObjPoolStage = GameObject.Find("Stages").GetComponent<ObjectPool>();
        ObjPoolBorder = GameObject.Find("BordersWall").GetComponent<ObjectPool>();

        // The border pool needs at least one startup entry, since every border spawn is keyed by
        // this prefab.
        border = ObjPoolBorder.startupPools[0].prefab;
        // Without a stage pool entry, Stage stays null.
        if (ObjPoolStage.startupPools.Length > 0)
        {
            Stage = ObjPoolStage.startupPools[0].prefab;
        }

        // Screen width in world units, divided by 1.5. With a view 30 units wide this gives 20, so
        // the next level is laid once the track ends less than 20 units ahead of the controller.
        check_generate_add_pos = (Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)) - Camera.main.ScreenToWorldPoint(Vector3.zero)).x / 1.5f;
        // Back margin of 1.5 × 1.5 look-aheads, which is 1.5 screen widths: 45 units in the same
        // example.
        lengthRear = check_generate_add_pos * 1.5f * 1.5f;

        // Two parallax layers. moveBG, generateBackground, the colour fade and the clean-up all
        // loop over this array.
        listBackground = new ListBG[2];
        listBackground[0] = new ListBG();
        listBackground[1] = new ListBG();

        bgColorTarget = new Color[2];
        bgLastColor = new Color[2];

        listBorder = new ArrayList();

        listColorsBlocks = new ArrayList();
        listWallBlocks = new ArrayList();

        listTesla = new ArrayList();
        listTeleport = new ArrayList();
        listCoin = new ArrayList();
        listStage = new ArrayList();

        // history
        listHistoryLevels = new Dictionary<int, LevelHistory>();

        GameScenarioCurrent = null;

        //- анимейтор бегущего персонажа для определенных условий
        bAnimatorRun = false;
        bAnimatorRunEnemy = false;

        //- game mode
        modeGame = TypeGame.Singleplayer;

        // create active location
        createActiveLocation(PM.getActiveLocation());
        // Needs curLineGame, which the line above has just created from the stored location.
        changeMusic(curLineGame.audioMusic);
        MM.snapScriptScrollLevel.Init();

        //  memory boom teslaWork
        memoryHeroBoomParticles(HerosTransforms[0].trBoom);
        // Adds the enemy pieces without clearing the dictionary first, so it may run only once: a
        // second call would meet the same Transform keys, and Dictionary.Add throws on duplicates.
        memoryHeroEnemyBoomParticles();

        // Last step, so the loader only sees this controller as ready once it is fully set up.
        LoadC.readyGameController = true;
    }

    /// <summary>
    /// Accessor for the private menu manager.
    /// </summary>
    public MenuManager getMM()
    {
        return MM;
    }

    /// <summary>
    /// Caches the Animator on each hero body. Update uses it through HerosTransforms[curLine] to
    /// switch the bRun flag.
    /// </summary>
    public void InitHerosComponents()
    {
        for (int i = 0; i < HerosTransforms.Length; i++)
        {
            HeroTransforms htObj = HerosTransforms[i];
            htObj.animator = htObj.trHeroBody.GetComponent<Animator>();
        }
    }

    /// <summary>
    /// Устанавливаем окружение игры
    /// </summary>
    /// <param name="idx_lg"></param>
    public void setGOLineGame(int idx_lg)
    {
        // Rebuilds the per-location pools and prefab tables, and does nothing when the index
        // equals the last call's. The wall and ball pools are destroyed and recreated from
        // Resources; the tesla, teleport, bonus and coin pools are emptied and refilled with new
        // prefabs.
        if (lastSetGOLineGame != idx_lg)
        {
            lastSetGOLineGame = idx_lg;
            if (idx_lg == 3)
            {
                idx_lg = 1;
            }
            else if (idx_lg == 4)
            {
                idx_lg = 0;
            }

            // The old ball pool is destroyed before its replacement is made, so only one ball pool
            // sits under goMains.
            if (ObjPoolColorBlock != null)
            {
                Destroy(ObjPoolColorBlock.gameObject);
            }

            GameObject newObject;

            //- загружаем object pool block's colors
            newObject = Instantiate(Resources.Load<GameObject>("GameSpawners/BlockColors/BlockColors_" + idx_lg), goMains.transform);
            // colorsBlocks mirrors the new pool's startup prefabs in order. selectColorBall
            // searches these references by name, and the generators spawn them.
            ObjPoolColorBlock = newObject.GetComponent<ObjectPool>();
            colorsBlocks = new GameObject[ObjPoolColorBlock.startupPools.Length];
            for (int idx = 0; idx < colorsBlocks.Length; idx++)
            {
                colorsBlocks[idx] = ObjPoolColorBlock.startupPools[idx].prefab;
            }
            // The pool fills asynchronously after its prefab table is in place.
            ObjPoolColorBlock.CreateStartupPoolsAsync();

            if (ObjPoolWallBlock != null)
            {
                Destroy(ObjPoolWallBlock.gameObject);
            }

            //- загрущжаем object pool block's walls
            newObject = Instantiate(Resources.Load<GameObject>("GameSpawners/BlockWalls/BlockWalls_" + idx_lg), goMains.transform);
            // wallsBlocks is rebuilt the same way from the new wall pool, for the name search in
            // the generators.
            ObjPoolWallBlock = newObject.GetComponent<ObjectPool>();
            wallsBlocks = new GameObject[ObjPoolWallBlock.startupPools.Length];
            for (int idx = 0; idx < wallsBlocks.Length; idx++)
            {
                wallsBlocks[idx] = ObjPoolWallBlock.startupPools[idx].prefab;
            }
            ObjPoolWallBlock.CreateStartupPoolsAsync();

            //- загружаем object pool Tesla's
            ObjPoolTesla.DestroyAllInit();
            // Tesla prefab for this asset set. lengthTesla is read from it before the pool is
            // refilled.
            GameObject goTesla = Resources.Load<GameObject>("Prefabs/Tesla/Tesla_" + idx_lg);
            ObjPoolTesla.startupPools[0].prefab = goTesla;
            // lengthTesla changes with the asset set, so all later spacing of the track follows
            // the loaded tesla.
            lengthTesla = goTesla.transform.Find("TowerRight").localPosition.x;
            lengthTesla_half = lengthTesla / 2f;
            ObjPoolTesla.CreateStartupPoolsAsync();

            //- загружаем object pool Teleport
            ObjPoolTeleport.DestroyAllInit();
            // Four teleport prefabs per asset set. A teleport's type and typeto fields, 0 to 3,
            // index these pool entries.
            GameObject goTeleport = Resources.Load<GameObject>("Prefabs/Teleports/Lines/" + idx_lg + "/Teleport_0");
            ObjPoolTeleport.startupPools[0].prefab = goTeleport;
            goTeleport = Resources.Load<GameObject>("Prefabs/Teleports/Lines/" + idx_lg + "/Teleport_1");
            ObjPoolTeleport.startupPools[1].prefab = goTeleport;
            goTeleport = Resources.Load<GameObject>("Prefabs/Teleports/Lines/" + idx_lg + "/Teleport_2");
            ObjPoolTeleport.startupPools[2].prefab = goTeleport;
            goTeleport = Resources.Load<GameObject>("Prefabs/Teleports/Lines/" + idx_lg + "/Teleport_3");
            ObjPoolTeleport.startupPools[3].prefab = goTeleport;
            ObjPoolTeleport.CreateStartupPoolsAsync();

            // The bonus pool's single prefab is the asset set's colour bonus ball.
            BonusLevelsC.ObjPoolBonus.DestroyAllInit();
            GameObject goBonusBall = Resources.Load<GameObject>("Prefabs/ColorBonusBall/ColorBonusBall_" + idx_lg);
            BonusLevelsC.ObjPoolBonus.startupPools[0].prefab = goBonusBall;
            BonusLevelsC.ObjPoolBonus.CreateStartupPoolsAsync();

            //- Coin
            ObjPoolCoin.DestroyAllInit();
            // Coins are spawned from the same bonus-ball prefab as the bonus pool.
            ObjPoolCoin.startupPools[0].prefab = goBonusBall;
            ObjPoolCoin.CreateStartupPoolsAsync();
        }
    }

    /// <summary>
    /// заполнение таблицы дифиналзации блоков
    /// </summary>
    public void refillDiffKoef()
    {
        // One weight per wall set. fillDiffKoef writes every entry, so ObjectsM must already hold
        // its blocks, and this must run before setCurrentLevel or addStepDiff fills the array.
        diffKoefWalls = new int[ObjectsM.ObjectsBlocks.Count];
    }

    // вызывается на каждый шаг физики
    void FixedUpdate()
    {
        // Physics-step pipeline, run only once the loader is ready, in this order: background
        // tiles, track ahead, borders after death, clean-up behind, movement, then the explosion
        // timers.
        if (LoadC.bReady)
        {
            //- процедура генерации заднего фона к стенам
            generateBackground();

            //- процедура генерация стен и полов
            if (!isGameOver && !isIdleGame)
            {
                // In MultiplayerEnemy mode no track is laid here.
                if (modeGame != TypeGame.MultiplayerEnemy)
                {
                    //- если это обучение подключаем другую процедуру генерации стен
                    if (last_generate_level < 6 && modeGame == TypeGame.Singleplayer && curLineGame.is_have_training)
                    {
                        // In single player, the first six levels of a location with training use
                        // the scripted generator instead of the difficulty-based one.
                        generateLevelWallTraining();
                    }
                    else //- генерация уровня с реальными параметрами сложности
                    {
                        generateLevelWall();
                    }
                }
            }
            //- генерация границ после авторассстрела
            if (isGameOver && !isIdleGame)
            {
                // After death the controller keeps moving, so plain borders keep being laid, one
                // 20-unit piece per step, while the track end is within look-ahead.
                if (last_generate_pos <= transform.position.x + check_generate_add_pos)
                {
                    generateBorder(last_generate_pos, width_max_border, true, true);
                    last_generate_pos += width_max_border;
                }
            }
            //- удаление позади находящийся объектов 
            CleanBlocksInRear();

            //- ДВИЖЕНИЕ 
            if (!isIdleGame && !isPreStartGame)
            {
                // timerGame runs only in the two multiplayer modes.
                if (modeGame == TypeGame.Multiplayer
                    || modeGame == TypeGame.MultiplayerEnemy)
                {
                    if (!isPauseGame)
                    {
                        timerGame += Time.deltaTime;
                    }
                }
                if (!isGameOver && !isPauseGame)
                {
                    timerEventGame += Time.deltaTime;
                }
                // передвинуть уровень
                moveLevel(Time.deltaTime * curSpeedForce);
                // двигаем персонажа
                moveHero();
                // The enemy is pinned to the controller only in MultiplayerEnemy mode and only
                // while it has not collided.
                if (modeGame == TypeGame.MultiplayerEnemy && !HeroEnemyHC.isCollision)
                {
                    moveHeroEnemy();
                }
                // двигаем задний фон
                moveBG(SpeedBg);
            }

            //- создание эффекта ламповости для активирования дыма после гибели (только для героя)
            // проверка таймера для анимации превращения в дым
            // отрабатывает один раз, после срабатывания таймера (когда ламповый эффект побежал в противоположное напрваление) --> создается взрыв и удаляется объект
            if (isGameOverTeslaDelay)
            {
                // Inside FixedUpdate, Time.deltaTime is the fixed step length.
                timerTeslaDelay += Time.deltaTime;
                // After 0.2 s the drop ends. The explosion is coloured, detached from the hero,
                // pushed with force 200 and shown, and the head is hidden.
                if (timerTeslaDelay >= timerTeslaDelayLimit)
                {
                    isGameOverTeslaDelay = false;
                    timerTeslaDelay = 0f;

                    activeHeroBoomParticles();
                    HeroTransforms htObj = HerosTransforms[curLine];
                    htObj.trBoom.parent = Hero.transform.parent;
                    htObj.trBoom.GetComponent<PointEffector2D>().forceMagnitude = 200f;
                    htObj.trBoom.gameObject.SetActive(true);
                    htObj.goHead.SetActive(false);
                }
                else //- активный ламповый эффект
                {
                    // Moves the hero down 0.1 over the delay: halfway through, at 0.1 s, it is
                    // 0.05 below where it died.
                    Hero.transform.localPosition = Vector3.Lerp(lastHeroPosition, newHeroPosition, timerTeslaDelay / timerTeslaDelayLimit);
                }
            }
            if (isGameOverTeslaDelayEnemy)
            {
                // The enemy's delay ends in the same explosion, without the drop.
                timerTeslaDelayEnemy += Time.deltaTime;
                if (timerTeslaDelayEnemy >= timerTeslaDelayEnemyLimit)
                {
                    isGameOverTeslaDelayEnemy = false;
                    timerTeslaDelayEnemy = 0f;

                    activeHeroEnemyBoomParticles();
                    trBoomEnemy.parent = HeroEnemy.transform.parent;
                    trBoomEnemy.GetComponent<PointEffector2D>().forceMagnitude = 200f;
                    trBoomEnemy.gameObject.SetActive(true);
                    HeroEnemy.transform.Find("HeroBody").Find("Body").Find("Head").gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Unity calls this on pause and on resume alike. is_pause is not read, so any call while a
    /// round runs unpaused opens the pause menu.
    /// </summary>
    private void OnApplicationPause(bool is_pause)
    {
        if (!isIdleGame && !isPauseGame)
        {
            MM.Pause();
        }
    }

    /// <summary>
    /// Lets other components refresh the ad button without a menu reference.
    /// </summary>
    public void refreshAdBtn()
    {
        MM.refreshAdBtn();
    }

    // вызывается на каждый кадр, временные параметры и условия
    void Update()
    {
        // Per-frame input, run animation, background fade and tap-to-start, only after the loader
        // is ready.
        if (LoadC.bReady)
        {
            //- для кнопки "Назад" - закрытие игры на Андроид и проверка при нажатии еще раз
            if (timerQuit > 0)
            {
                // Counts down the window for a second back press.
                timerQuit -= Time.deltaTime;
            }
            // Escape is the Android back button. During a round it pauses, or, when already
            // paused, quits on a second press within timeQuitDelay. In menus it returns to the
            // main menu, and on the main menu it quits on a second press.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                //- если игра идет - показываем/закрываем окно паузы игры
                if (!isIdleGame)
                {
                    if (!isPauseGame)
                    {
                        MM.Pause();
                    }
                    else
                    {
                        //- если паузу пользователь установил сам, и не успел выйти из игры заново жмем кнопку и только выходим
                        if (timerQuit > 0)
                        {
                            timerQuit = -1;
                            Application.Quit();
                        }
                        else //- выход из игры по кнопки "Назад"
                        {
                            // First press while paused only opens the quit window.
                            timerQuit = timeQuitDelay;
                        }
                    }
                }
                //- во время экрана "Дейли челлендж"
                else if (MM.stateMenuManager == StateMenu.DailyChallenge)
                {
                    MM.goToMainMenuFromDailyChallenge();
                }
                //- во время экрана "Ежедневный бонус" - закрываем его
                else if (MM.stateMenuManager == StateMenu.Everyday)
                {
                    MM.CloseEveryDayBonus();
                }
                //- во время экрана "Соцсеть" - выходим в главное меню
                else if (MM.stateMenuManager == StateMenu.Facebook)
                {
                    MM.goToMainMenuFromFacebook();
                }
                //- во время экрана "Игра" - показываем/закрываем окно паузы
                else if (MM.stateMenuManager == StateMenu.Game)
                {
                    MM.Pause();
                }
                //- во время экрана "Выбор уровня" - выходим в главное меню
                else if (MM.stateMenuManager == StateMenu.SelectLevel)
                {
                    MM.goToMainMenuFromSelectLevel();
                }
                //- во время экрана "Настройка" - выходим в главное меню
                else if (MM.stateMenuManager == StateMenu.Settings)
                {
                    MM.goToMainMenuFromSettings();
                }
                //- во время экрана "Магазин" - выходим в главное меню
                else if (MM.stateMenuManager == StateMenu.Shop)
                {
                    MM.closeShop();
                }
                //- во время экрана "Скины" - выходим в главное меню
                else if (MM.stateMenuManager == StateMenu.Skins)
                {
                    MM.goToMainMenuFromSkins();
                }
                //- во время экрана "Главное Меню" - закрытие игры при повторном нажатии
                else if (MM.stateMenuManager == StateMenu.Main)
                {
                    //- если пользователь не успел выйти из игры заново жмем кнопку и только выходим
                    if (timerQuit > 0)
                    {
                        timerQuit = -1;
                        Application.Quit();
                    }
                    else //- выход из игры по кнопки "Назад"
                    {
                        // First press on the main menu opens the quit window.
                        timerQuit = timeQuitDelay;
                    }
                }
            }

            //- нажатие кнопки "Home" - ставим игру на паузу (PC)
            if (Input.GetKeyDown(KeyCode.Home))
            {
                // Home pauses a running round, as on desktop.
                if (!isIdleGame && !isPauseGame)
                {
                    MM.Pause();
                }
            }

            //- процесс анимации ног бегущего героя
            if (!isIdleGame && !isPreStartGame && !isPauseGame)
            {
                //- героя
                if (HeroRgb2D.velocity.y == 0f && !HeroHC.isCollision)
                {
                    if (!bAnimatorRun)
                    {
                        HerosTransforms[curLine].animator.SetBool("bRun", true);
                        bAnimatorRun = true;
                    }
                }
                else
                {
                    if (bAnimatorRun)
                    {
                        HerosTransforms[curLine].animator.SetBool("bRun", false);
                        bAnimatorRun = false;
                    }
                }
                //- соперника
                if (modeGame == TypeGame.MultiplayerEnemy)
                {
                    // The enemy's animator sits on its first child.
                    if (HeroEnemyRgb2D.velocity.y == 0f && !HeroEnemyHC.isCollision)
                    {
                        if (!bAnimatorRunEnemy)
                        {
                            HeroEnemy.transform.GetChild(0).GetComponent<Animator>().SetBool("bRun", true);
                            bAnimatorRunEnemy = true;
                        }
                    }
                    else
                    {
                        if (bAnimatorRunEnemy)
                        {
                            HeroEnemy.transform.GetChild(0).GetComponent<Animator>().SetBool("bRun", false);
                            bAnimatorRunEnemy = false;
                        }
                    }
                }
            }

            //- плавный фэйт при смене цвета блоков
            if (isFadeColorLeft)
            {
                //- проверка таймера для установки конечного цвета
                if (timerFadeColorLeft <= Time.deltaTime)
                {
                    // Fade ends: every tile of each layer gets its target colour. On locations 1
                    // and 3 the static background also takes the rear target at half alpha.
                    for (int clrIdx = 0; clrIdx < listBackground.Length; clrIdx++)
                    {
                        foreach (SpriteRenderer sr in listBackground[clrIdx].listSR)
                        {
                            sr.color = bgColorTarget[clrIdx];
                        }
                        if (clrIdx == 1)
                        {
                            if (curLine == 1 || curLine == 3)
                            {
                                Color clr = bgColorTarget[clrIdx];
                                srStaticBg.color = new Color(clr.r, clr.g, clr.b, 0.5f);
                            }
                        }

                        //- сохраняем цвет до которого фэйтили
                        bgLastColor[clrIdx] = bgColorTarget[clrIdx];
                    }

                    //- конец фэйтинга
                    isFadeColorLeft = false;
                }
                else //- первичный фэйт цвета
                {
                    // Lerps by deltaTime over the time left, which makes the colour change linear
                    // in time. With 0.5 s and 0.1 s frames, the fractions 0.2, 0.25, 1/3 and 0.5
                    // bring the colour to 20, 40, 60 and 80 percent, and the snap above finishes
                    // it.
                    for (int clrIdx = 0; clrIdx < listBackground.Length; clrIdx++)
                    {
                        //- новый цвет для блоков
                        Color clr = Color.Lerp(bgLastColor[clrIdx], bgColorTarget[clrIdx], Time.deltaTime / timerFadeColorLeft);
                        foreach (SpriteRenderer sr in listBackground[clrIdx].listSR)
                        {
                            sr.color = clr;
                        }
                        if (clrIdx == 1)
                        {
                            if (curLine == 1 || curLine == 3)
                            {
                                // The static background takes the target straight away, not the
                                // faded colour.
                                Color clr2 = bgColorTarget[clrIdx];
                                srStaticBg.color = new Color(clr2.r, clr2.g, clr2.b, 0.5f);
                            }
                        }

                        //- сохраняем цвет до которого фэйтили
                        bgLastColor[clrIdx] = clr;
                    }

                    //- сокращаем таймер для фэйтинга
                    timerFadeColorLeft -= Time.deltaTime;
                }
            }

            //- НАЖАТЬ НА ЛЮБУЮ КНОПКУ ДЛЯ ЗАПУСКА ИГРЫ
            if (isPreStartGame
                && !MM.isWithFly && !MsgM.isShowingMessage)
            {
                // start space
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    // Space, or the start of a first touch, begins the round unless a fly-in or a
                    // message is showing.
                    startGame();
                }

                // case  touch
                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        startGame();
                    }
                }
            }
        }
    }

    #endregion Start - Update

    /// <summary>
    /// Математическое движение уровня
    /// </summary>
    /// <param name="spd"></param>
    public void moveLevel(float spd)
    {
        // Moves the controller right by spd. FixedUpdate passes deltaTime × curSpeedForce, so the
        // level speed is in units per second.
        transform.position = new Vector3(transform.position.x + 1 * spd, transform.position.y, transform.position.z);
    }

    /// <summary>
    /// Математическое движение фона
    /// </summary>
    /// <param name="spd"></param>
    public void moveBG(float spd)
    {
        // The front layer moves spd per call and the rear layer spd + spd/4: with SpeedBg 0.4 that
        // is 0.4 and 0.5.
        float f_spd = spd;
        float diff_spd = spd / 2f / 2;

        foreach (ListBG lb in listBackground)
        {
            foreach (GameObject go in lb.listGO)
            {
                Transform tr = go.transform;
                Vector3 v = tr.position;
                tr.position = new Vector3(v.x + f_spd, v.y, v.z);
            }

            f_spd += diff_spd;
        }
    }

    public void moveHero()
    {
        // The hero is pinned only while neither collided nor teleporting, so during those states
        // the level can run on without it.
        if (!HeroHC.isCollision && !HeroHC.isInTeleporting)
        {
            // x velocity is zeroed so physics moves the hero only vertically.
            HeroRgb2D.velocity = new Vector2(0, HeroRgb2D.velocity.y);
            Hero.transform.position = new Vector3(transform.position.x + xStartHero, Hero.transform.position.y, Hero.transform.position.z);
        }
    }
    public void moveHeroEnemy()
    {
        if (!HeroEnemyHC.isCollision)
        {
            HeroEnemyRgb2D.velocity = new Vector2(0, HeroEnemyRgb2D.velocity.y);
            HeroEnemy.transform.position = new Vector3(transform.position.x + xStartHeroEnemy, HeroEnemy.transform.position.y, HeroEnemy.transform.position.z);
        }

        // The start gap of 5 (-5 minus -10) is taken off the enemy's x before the test; once
        // ResultX is reached, the enemy explodes.
        if (HeroEnemy.transform.position.x - (posStartHeroEnemyGame.x - posStartHeroGame.x) >= GameScenarioEnemy.ResultX)
        {
            HeroEnemyHC.boomGameOver();
        }
    }

    /// <summary>
    /// Генерация границ
    /// </summary>
    /// <param name="start_pos"></param>
    /// <param name="length"></param>
    /// <param name="is_top"></param>
    /// <param name="is_bottom"></param>
    public void generateBorder(float start_pos, float length, bool is_top, bool is_bottom)
    {
        // Lays a stretch in pieces of at most 20. A length of 45 becomes 20, 20 and 5, centred at
        // start + 10, start + 30 and start + 42.5. Exactly 20 stays one piece, and 0 or less lays
        // nothing.
        float one_length = width_max_border;
        float cur_pos = start_pos;
        float cur_length = 0;
        float cur_remains = length;
        while (cur_remains > 0)
        {
            if (cur_remains - one_length > 0)
            {
                cur_length = one_length;
                cur_remains -= one_length;
            }
            else
            {
                cur_length = cur_remains;
                cur_remains = -1;
            }

            // Centred on its piece, keeping the prefab's height and depth.
            GameObject go_col = ObjPoolBorder.Spawn(border, new Vector3(cur_pos + cur_length / 2, border.transform.position.y, border.transform.position.z));
            // is_bottom false leaves out the floor piece; the generators use this under each
            // tesla.
            go_col.GetComponent<BorderScale>().setSize(cur_length, is_top, is_bottom);
            listBorder.Add(go_col);

            cur_pos += cur_length;
        }
    }

    public void clearBackgrounds()
    {
        // Removes the sprites from the background pool's objects for each startup prefab, then
        // empties the sprite table, so the next load can Add the same keys without Dictionary.Add
        // throwing on duplicates.
        for (int i = 0; i < ObjPoolBackground.startupPools.Length; i++)
        {
            List<GameObject> lpbgs = ObjPoolBackground.GetPooled(ObjPoolBackground.startupPools[i].prefab, null, true);
            for (int j = 0; j < lpbgs.Count; j++)
            {
                lpbgs[j].GetComponent<SpriteRenderer>().sprite = null;
            }
        }
        listSpriteBG.Clear();
    }

    public void loadBackgroundsSync()
    {
        // Fills listSpriteBG for curLineGame in one frame, by location id. Ids 1 and 3 take
        // inspector sprites: with indexes {2, 5}, the dynamic sprites go under 2 and 5 and the
        // static ones under 4 and 7.
        if (curLineGame.id == 1 || curLineGame.id == 3)
        {
            for (int i = 0; i < curLineGame.IndexesBGLineGame.Length; i++)
            {
                int idx = curLineGame.IndexesBGLineGame[i];

                listSpriteBG.Add(idx, listBackgroundSpritesPixelDynamic[idx]);
                listSpriteBG.Add(idx + curLineGame.IndexesBGLineGame.Length, listBackgroundSpritesPixelStatic[idx]);
            }
        }
        else if (curLineGame.id == 2)
        {

            // Id 2 loads the whole neon sheet and keys each sprite by the integer in the third
            // underscore-separated part of its name.
            Sprite[] sp = Resources.LoadAll<Sprite>("Backgrounds/fon_neon");

            foreach (Sprite s in sp)
            {
                string[] name_split = s.name.Split(new char[] { '_' });
                listSpriteBG.Add(int.Parse(name_split[2]), s);
            }
        }
        else //- чтение файлов фонов
        {
            // Other ids: indexes 0–3 come from the first sheet, already held in
            // listMainBackgroundSprites; 4–7 come from fon_rgba_1 and 8 and up from fon_rgba_2,
            // each sheet loaded once, on first need. Index 6, for example, loads fon_rgba_1.
            bool[] loaded_bg = { false, false, false };
            Dictionary<string, Sprite> dict_ss = new Dictionary<string, Sprite>();
            dict_ss.Add("0", listMainBackgroundSprites[0]);
            dict_ss.Add("1", listMainBackgroundSprites[1]);
            dict_ss.Add("2", listMainBackgroundSprites[2]);
            dict_ss.Add("3", listMainBackgroundSprites[3]);
            loaded_bg[0] = true;

            for (int i = 0; i < curLineGame.IndexesBGLineGame.Length; i++)
            {
                int idx = curLineGame.IndexesBGLineGame[i];

                int idx_file = 0;
                if (idx >= 4 && idx < 8)
                {
                    idx_file = 1;
                }
                else if (idx >= 8)
                {
                    idx_file = 2;
                }

                if (!loaded_bg[idx_file])
                {
                    Sprite[] ss = Resources.LoadAll<Sprite>("Backgrounds/fon_rgba_" + idx_file);
                    foreach (Sprite s in ss)
                    {
                        string[] name_split = s.name.Split(new char[] { '_' });
                        // Only the sprite named after this index goes straight into the table.
                        // Every sprite of the sheet is also kept by its name part, so later
                        // indexes from the same sheet are served from dict_ss.
                        if (name_split[1] == idx + string.Empty)
                        {
                            listSpriteBG.Add(idx, s);
                        }
                        dict_ss.Add(name_split[1], s);
                    }
                    loaded_bg[idx_file] = true;
                }
                else
                {
                    // Index from a sheet already loaded, or 0–3, looked up by its number as text.
                    listSpriteBG.Add(idx, dict_ss[idx + string.Empty]);
                }
            }

            dict_ss.Clear();
        }
    }

    public IEnumerator loadBackgroundsAsync()
    {
        // Same steps as loadBackgroundsSync, but it yields a frame after the first sheet and after
        // each further sheet, and reports progress above the loader's value at the start.
        int start_prog = LoadC.getCurProgress();
        int step = 0;
        if (curLineGame.id == 1 || curLineGame.id == 3)
        {
            for (int i = 0; i < curLineGame.IndexesBGLineGame.Length; i++)
            {
                int idx = curLineGame.IndexesBGLineGame[i];

                listSpriteBG.Add(idx, listBackgroundSpritesPixelDynamic[idx]);
                listSpriteBG.Add(idx + curLineGame.IndexesBGLineGame.Length, listBackgroundSpritesPixelStatic[idx]);
            }
        }
        else if (curLineGame.id == 2)
        {

            Sprite[] sp = Resources.LoadAll<Sprite>("Backgrounds/fon_neon");

            foreach (Sprite s in sp)
            {
                string[] name_split = s.name.Split(new char[] { '_' });
                listSpriteBG.Add(int.Parse(name_split[2]), s);
            }
        }
        else //- чтение файлов фонов
        {
            bool[] loaded_bg = { false, false, false };
            Dictionary<string, Sprite> dict_ss = new Dictionary<string, Sprite>();
            dict_ss.Add("0", listMainBackgroundSprites[0]);
            dict_ss.Add("1", listMainBackgroundSprites[1]);
            dict_ss.Add("2", listMainBackgroundSprites[2]);
            dict_ss.Add("3", listMainBackgroundSprites[3]);
            loaded_bg[0] = true;
            step++;
            LoadC.setCurProgress(start_prog + step);
            yield return null;

            for (int i = 0; i < curLineGame.IndexesBGLineGame.Length; i++)
            {
                int idx = curLineGame.IndexesBGLineGame[i];

                int idx_file = 0;
                if (idx >= 4 && idx < 8)
                {
                    idx_file = 1;
                }
                else if (idx >= 8)
                {
                    idx_file = 2;
                }

                if (!loaded_bg[idx_file])
                {
                    Sprite[] ss = Resources.LoadAll<Sprite>("Backgrounds/fon_rgba_" + idx_file);
                    foreach (Sprite s in ss)
                    {
                        string[] name_split = s.name.Split(new char[] { '_' });
                        if (name_split[1] == idx + string.Empty)
                        {
                            listSpriteBG.Add(idx, s);
                        }
                        dict_ss.Add(name_split[1], s);
                    }
                    loaded_bg[idx_file] = true;

                    step++;
                    LoadC.setCurProgress(start_prog + step);
                    yield return null;
                }
                else
                {
                    listSpriteBG.Add(idx, dict_ss[idx + string.Empty]);
                }
            }

            dict_ss.Clear();
        }

        // Ends at the start value plus stepBackground however many sheets were loaded, so the
        // loader's total stays fixed.
        LoadC.setCurProgress(start_prog + LoadC.stepBackground);
    }

    /// <summary>
    ///  Процедура генерации заднего плана
    /// </summary>
    public void generateBackground()
    {
        // Keeps each parallax layer filled. When a layer's last tile has fallen to or behind the
        // controller's x, one more tile is added lengthBackground further right. Locations with no
        // background indexes get no tiles.
        if (curLineGame != null && curLineGame.IndexesBGLineGame.Length > 0)
        {
            refreshGameBg();

            for (int i = 0; i < listBackground.Length; i++)
            {
                ListBG background = listBackground[i];
                // Layers start from the tile PreStartGame seeds, so an empty layer never grows
                // here.
                if (background.listGO.Count > 0)
                {
                    GameObject go = background.listGO[background.listGO.Count - 1] as GameObject;
                    if (go.transform.position.x - transform.position.x <= 0)
                    {
                        int idx = curLineGame.IndexesBGLineGame[last_idx_bg_change];
                        // Coin flip between the two material variants of a layer.
                        int sdx = UnityEngine.Random.Range(0, 2);

                        GameObject tmpGO = ObjPoolBackground.Spawn(ObjPoolBackground.startupPools[i].prefab, new Vector3(go.transform.position.x + lengthBackground, go.transform.position.y, go.transform.localPosition.z));
                        SpriteRenderer sr = tmpGO.GetComponent<SpriteRenderer>();

                        // Locations 1 and 3 pick a random index. The rear layer reads the static
                        // sprite stored that many keys higher.
                        if (curLine == 1 || curLine == 3)
                        {
                            int rnd = UnityEngine.Random.Range(0, curLineGame.IndexesBGLineGame.Length);
                            if (i == 1)
                            {
                                sr.sprite = listSpriteBG[curLineGame.IndexesBGLineGame[rnd] + curLineGame.IndexesBGLineGame.Length];
                            }
                            else
                            {
                                sr.sprite = listSpriteBG[curLineGame.IndexesBGLineGame[rnd]];
                            }
                            sr.material = materialBGSimple;
                        }
                        else if (curLine == 2)
                        {
                            // Location 2 uses keys 0–1 for the front layer and 2–3 for the rear
                            // layer.
                            int rnd = UnityEngine.Random.Range(0, 2);
                            if (i > 0)
                            {
                                rnd += 2;
                            }
                            sr.sprite = listSpriteBG[rnd];
                            sr.material = materialBGMiddle;
                        }
                        else
                        {
                            // Other locations use the current background index, with a front or
                            // rear material chosen by the coin flip.
                            sr.sprite = listSpriteBG[idx];

                            if (i == 0)
                            {
                                if (curLine == 0 || curLine == 1 || curLine == 3 || curLine == 4)
                                {
                                    if (sdx < 1)
                                    {
                                        sr.material = MatBGFront1;
                                    }
                                    else
                                    {
                                        sr.material = MatBGFront2;
                                    }
                                }
                                else if (curLine == 2)
                                {
                                    if (sdx < 1)
                                    {
                                        sr.material = MatBGFrontDiffuse1;
                                    }
                                    else
                                    {
                                        sr.material = MatBGFrontDiffuse2;
                                    }
                                }
                            }
                            else if (i == 1)
                            {
                                if (curLine == 0 || curLine == 1 || curLine == 3 || curLine == 4)
                                {
                                    if (sdx < 1)
                                    {
                                        sr.material = MatBGRear1;
                                    }
                                    else
                                    {
                                        sr.material = MatBGRear2;
                                    }
                                }
                                else if (curLine == 2)
                                {
                                    if (sdx < 1)
                                    {
                                        sr.material = MatBGRearDiffuse1;
                                    }
                                    else
                                    {
                                        sr.material = MatBGRearDiffuse2;
                                    }
                                }
                            }
                        }

                        //- применяем к новому фонову прошлые параметры цвета
                        // A new tile starts from the colour the running fade last set, so it
                        // matches the tiles already on screen.
                        sr.color = bgLastColor[i];

                        // Tile and renderer go in at the same position of the two lists, which
                        // CleanBlocksInRear and clearAllObjects remove in step.
                        background.listGO.Add(tmpGO);
                        background.listSR.Add(sr);
                    }
                }
            }
        }
    }

    #region Level Events

    public void addLevel()
    {
        // Counts a passed level, and does nothing after death. It scores the level from its
        // history record, and the dictionary indexer throws if the generators have not added a
        // record under curLevel.
        if (!isGameOver)
        {
            if (PM.isOnSound)
            {
                audio_src_level_pass.Play();
            }

            //- добавление очков за пройденный уровне в счете игры за сессию (если нет было -1)
            ScoreM.addScoreLevel(curLevel, HeroHC.currentTypeColor, listHistoryLevels[curLevel].type_wall);

            //- добавляем новый уровено
            curLevel++;

            //- для усложнения игры пересчитываем шаг сложности через каждые stepDifficulte уровней
            if ((curLevel + 1) % stepDifficulte == 0)
            {
                // With stepDifficulte 10, the step rises when curLevel becomes 9, 19, 29 and so
                // on.
                addStepDiff();
            }
            //- уведчить значение если уровень максимальный
            if (modeGame == TypeGame.Singleplayer)
            {
                // New records are kept only in single player, and the level achievements and
                // progress analytics below fire only on a new record.
                if (levelMax < curLevel)
                {
                    levelMax = curLevel;
                    PM.setLevelMax(curLine, levelMax);
                    curLineGame.maxLevel = levelMax;

                    //- достижения уровней
                    if (curLevel == 20)
                    {
                        SM.postAchievement(Achievements.Level_20);
                    }
                    else if (curLevel == 50)
                    {
                        SM.postAchievement(Achievements.Level_50);
                    }
                    else if (curLevel == 100)
                    {
                        SM.postAchievement(Achievements.Level_100);
                    }
                    // Non-stop achievements count the levels passed in this round, not the
                    // absolute level.
                    if (ScoreM.curCountLevel == 20)
                    {
                        SM.postAchievement(Achievements.Level_20_NonStop);
                    }
                    else if (ScoreM.curCountLevel == 50)
                    {
                        SM.postAchievement(Achievements.Level_50_NonStop);
                    }
                    else if (ScoreM.curCountLevel == 100)
                    {
                        SM.postAchievement(Achievements.Level_100_NonStop);
                    }

                    //- firebase - first training complete
                    if (curLevel == 6 && curLineGame.is_have_training)
                    {
                        // Tutorial event when level 6 of a location with training is reached for
                        // the first time.
                        FirebaseAnalytics.LogEvent(NorvoraAnalyticEvents.EventTutorial);
                        AppMetrica.Instance.ReportEvent(NorvoraAnalyticEvents.EventTutorial);
                        DevToDev.Analytics.CustomEvent(NorvoraAnalyticEvents.EventTutorial);
                    }
                    //- для "стандартных" уровней
                    if (NorvoraAnalyticEvents.ArGradeLevel.Contains(curLevel))
                    {
                        // Progress event for the levels listed in ArGradeLevel, sent with location
                        // and level to all three analytics services.
                        Parameter[] parametersL = {
                      new Parameter(NorvoraAnalyticEvents.ParamLocation, curLine),
                      new Parameter(NorvoraAnalyticEvents.ParamLevel, curLevel)
                    };
                        FirebaseAnalytics.LogEvent(NorvoraAnalyticEvents.EventLocationLevel, parametersL);
                        Dictionary<string, object> parametersA = new Dictionary<string, object>();
                        parametersA.Add(NorvoraAnalyticEvents.ParamLocation, curLine);
                        parametersA.Add(NorvoraAnalyticEvents.ParamLevel, curLevel);
                        AppMetrica.Instance.ReportEvent(NorvoraAnalyticEvents.EventLocationLevel, parametersA);
                        CustomEventParams parametersD = new CustomEventParams();
                        parametersD.AddParam(NorvoraAnalyticEvents.ParamLocation, curLine);
                        parametersD.AddParam(NorvoraAnalyticEvents.ParamLevel, curLevel);
                        DevToDev.Analytics.CustomEvent(NorvoraAnalyticEvents.EventLocationLevel, parametersD);
                    }
                }

                //- автосохранение уровней и вывод анимации и стрелки при далнешем просмотре
                if (curLineGame.autoSaveLevelNextIdx < curLineGame.autoSaveLevels.Length
                    && curLevel >= curLineGame.autoSaveLevels[curLineGame.autoSaveLevelNextIdx])
                {
                    // Saves the checkpoint level itself for free, then moves to the next
                    // checkpoint, so each checkpoint fires once.
                    saveLevelBuy(curLine, curLineGame.autoSaveLevels[curLineGame.autoSaveLevelNextIdx], 0);
                    repaintLevelsButtons(curLevel, true);
                    curLineGame.autoSaveLevelNextIdx++;

                    showToastAutoSave(curLevel);

                    if (PM.isOnSound)
                    {
                        audio_src_hiscore.Play();
                    }
                }
            }
            // In single player each passed level may unlock boosters or skins.
            if ((modeGame == TypeGame.Singleplayer))
            {
                //- проверка если игра простая:  вывод при определенных шагах, какие объекты (сложности) можно будет начать использовать
                checkAvailableObjects();
                //- показ обучения при последующем прохождении уровней
                if (curLevel < 6 && modeGame == TypeGame.Singleplayer
                    && curLineGame.is_have_training)
                {
                    // Training messages after levels 1, 2, 3 and 5 on a location with training.
                    if (curLevel == 1)
                    {
                        MsgM.showMessageTrainingColorBall();
                    }
                    else if (curLevel == 2)
                    {
                        MsgM.showMessageTrainingWalls();
                    }
                    else if (curLevel == 3)
                    {
                        MsgM.showMessageTrainingTeleport();
                    }
                    else if (curLevel == 5)
                    {
                        MsgM.showMessageTrainingBonus();
                    }
                }
            }
        }
    }
    #endregion Level Events

    #region  создание объектов для пола/стены уровня и генерация уронвя игры

    /// <summary>
    /// Генерация случайного шара
    /// </summary>
    /// <param name="cur_level"></param>
    /// <returns></returns>
    public NorvoraObjectColorBall selectColorBall(int cur_level, out int type_block)
    {
        //- перебор luck для рандом объекта

        NorvoraObjectColorBall lovCB = null;
        // Up to 90 tries for a ball from ObjectsM. Locations 0–2 widen the allowed ball groups in
        // level bands below 10, 20, 30 and 50 and allow any group from level 50 on. Locations 3
        // and up allow any group, with the arguments 2, 2, at every level.
        for (int luck = 0; lovCB == null && luck < 90; luck++)
        {
            //- если локация обычная тогда исключаем шары повышения сложности уровня до 50 уровня
            if (cur_level < 50 && curLine < 3)
            {
                if (cur_level < 10)
                {
                    // только однотонные шары
                    lovCB = ObjectsM.getRandomColorBall(new string[] { "101" }, 2, 2);
                }
                else if (cur_level < 20)
                {
                    // вместо однотонных шаров - двухтонные - колесо цветов < 75%
                    lovCB = ObjectsM.getRandomColorBall(new string[] { "101", "102" }, 2, 3);
                }
                else if (cur_level < 30)
                {
                    // только двуц и трех цветовые шары
                    lovCB = ObjectsM.getRandomColorBall(new string[] { "101", "102" }, 3, 0);
                }
                else // дает больше цветов
                {
                    lovCB = ObjectsM.getRandomColorBall(new string[] { "101", "102", "103" }, 0, 0);
                }
            }
            else
            {
                if (curLine >= 3)
                {
                    lovCB = ObjectsM.getRandomColorBall(null, 2, 2);
                }
                else
                {
                    lovCB = ObjectsM.getRandomColorBall(null, 0, 0);
                }
            }
        }

        bool isFind = false;
        int counter = 0;
        string id_color_block = "ColorBalls_0";
        // Prefab name from the location, or from changeLineIdx when it is set, and the ball's
        // type: location 2 with type 3 gives ColorBalls_2_3.
        if (curLineGame.changeLineIdx >= 0)
        {
            id_color_block = "ColorBalls_" + curLineGame.changeLineIdx + "_" + lovCB.type;
        }
        else
        {
            id_color_block = "ColorBalls_" + curLine + "_" + lovCB.type;
        }
        // Linear search by name; when nothing matches, the first prefab is used.
        while (!isFind && counter < colorsBlocks.Length)
        {
            if (colorsBlocks[counter].name == id_color_block)
            {
                isFind = true;
            }
            else
            {
                counter++;
            }
        }
        if (isFind)
        {
            type_block = counter;
        }
        else
        {
            type_block = 0; //- если блок не найден - берется первый
        }

        return lovCB;
    }

    ///---при обучении генерируем облегченную программу
    public void generateLevelWallTraining()
    {
        // Scripted track for the first six levels. Pending training messages fire once their x
        // comes within look-ahead of the controller.
        if (posShowTrainingLava > 0)
        {
            //- сообщение - посмотреть на лаву для тренировки
            if (posShowTrainingLava <= transform.position.x + check_generate_add_pos)
            {
                MsgM.showMessageTrainingLava();
                posShowTrainingLava = -1;
            }
        }
        if (posShowTrainingBooster > 0)
        {
            //- сообщение - обучение бустеру
            if (posShowTrainingBooster <= transform.position.x + check_generate_add_pos)
            {
                // The booster lesson first grants booster 1 for free and refreshes the booster
                // panel.
                buyBooster("1", true);
                gameBoosters.Init();
                MsgM.showMessageTrainingBooster();
                posShowTrainingBooster = -1;
            }

        }
        if (last_generate_pos <= transform.position.x + check_generate_add_pos)
        {
            // Level 0: a border, a tesla, then a two-tesla border, four lengths in all. With
            // lengthTesla 8 the tesla stands at 8, the lava message waits at 16 and the label 1
            // sits at 32.
            if (last_generate_level < 1)
            {
                //- добавляем стены и полы перед первой тесло-колонной
                posShowTrainingLava = lengthTesla * 2f;
                generateBorder(last_generate_pos, lengthTesla, true, true);
                last_generate_pos += lengthTesla;
                generateTesla(last_generate_pos);
                generateBorder(last_generate_pos, lengthTesla, true, false);
                last_generate_pos += lengthTesla;
                generateBorder(last_generate_pos, lengthTesla * 2f, true, true);
                last_generate_pos += lengthTesla * 2f;

                //- добавление истории и иницализация обекта страницы
                listHistoryLevels.Add(last_generate_level, new LevelHistory(string.Empty, -1, null));
                // Labels are one-based: the label after level index 0 shows 1.
                last_generate_level++;
                generateStage(last_generate_pos, last_generate_level);
            }
            else if (last_generate_level < 2)
            {
                // добавление полов/стен
                generateBorder(last_generate_pos, lengthTesla, true, true);
                last_generate_pos += lengthTesla;
                generateBorder(last_generate_pos, lengthTesla, true, true);
                last_generate_pos += lengthTesla + delimeterSepTesla;
                generateBorder(last_generate_pos - delimeterSepTesla, delimeterSepTesla, true, true);

                // добавление цвета шара + расположение
                GameObject go_cb = ObjPoolColorBlock.Spawn(colorsBlocks[0], new Vector3(last_generate_pos, 0, 0)); // расположение шара
                // The fixed ball 1-1-1 from group 101.
                NorvoraObjectColorBall lovCB = ObjectsM.ObjectsColorBalls["101"].dict_colorsBalls["1-1-1"]; // выбираем объект шаров
                go_cb.GetComponent<ColorsController>().InitTypeBalls(lovCB);
                go_cb.GetComponent<ColorsController>().ColorInit();
                listColorsBlocks.Add(go_cb);

                float last_move_colorblock = last_generate_pos; // расположение шара (начальной тесло колоны для определенной оберстки пола и стен)
                // The ball block's width is its EndPoint child's local x; the border strip covers
                // that width plus one gap.
                last_generate_pos += go_cb.transform.Find("EndPoint").transform.localPosition.x + delimeterSepTesla;
                generateBorder(last_move_colorblock, last_generate_pos - last_move_colorblock, true, true);

                // добавление полов/стен
                generateBorder(last_generate_pos, lengthTesla, true, true);
                last_generate_pos += lengthTesla + delimeterSepTesla;
                generateBorder(last_generate_pos - delimeterSepTesla, delimeterSepTesla, true, true);

                //- добавление истории и иницализация обекта страницы
                listHistoryLevels.Add(last_generate_level, new LevelHistory(lovCB.id, -1, null));
                last_generate_level++;
                generateStage(last_generate_pos, last_generate_level);
            }
            else if (last_generate_level < 3)
            {
                // добавление полов/стен
                generateBorder(last_generate_pos, delimeterSepTesla, true, true);
                last_generate_pos += delimeterSepTesla;
                generateBorder(last_generate_pos, lengthTesla, true, true);
                last_generate_pos += lengthTesla + delimeterSepTesla;
                generateBorder(last_generate_pos - delimeterSepTesla, delimeterSepTesla, true, true);

                // добавление цвета шара + расположение
                GameObject go_cb = ObjPoolColorBlock.Spawn(colorsBlocks[0], new Vector3(last_generate_pos, 0, 0));
                NorvoraObjectColorBall lovCB = ObjectsM.ObjectsColorBalls["101"].dict_colorsBalls["1-1-1"]; // выбираем объект шаров
                go_cb.GetComponent<ColorsController>().InitTypeBalls(lovCB);
                go_cb.GetComponent<ColorsController>().ColorInit();
                listColorsBlocks.Add(go_cb);


                float last_move_colorblock = last_generate_pos; // расположение шара (начальной тесло колоны для определенной оберстки пола и стен)
                last_generate_pos += go_cb.transform.Find("EndPoint").transform.localPosition.x + delimeterSepTesla;
                generateBorder(last_move_colorblock, last_generate_pos - last_move_colorblock, true, true);

                // добавление полов/стен
                generateBorder(last_generate_pos, lengthTesla, true, true);
                last_generate_pos += lengthTesla + delimeterSepTesla;
                generateBorder(last_generate_pos - delimeterSepTesla, delimeterSepTesla, true, true);

                // Start of the wall section, where the section's border strip will begin.
                last_move_colorblock = last_generate_pos;//- теперь на оносе к новому шару

                //- работа с кладовой блоков: получаем случайный объект и заполняем его объектами
                bool isFind = false;

                float max_x_block = 0;
                float next_x_block = 0;
                NorvoraObjectBlocks lovB = ObjectsM.getObjectsBlocksByIdx(0);
                int[] work_colors = getWallColorsByColorBlock(lovB.count_colors, lovB.is_bls_ignore);
                foreach (NorvoraObjectBlock lob in lovB.list_block)
                {
                    //- тип блока
                    string id_block_wall = "WallBlock_" + curLine + "_" + lob.type;
                    // changeLineIdx swaps the location named in the wall prefab id.
                    if (curLineGame.changeLineIdx >= 0)
                    {
                        id_block_wall = "WallBlock_" + curLineGame.changeLineIdx + "_" + lob.type;
                    }
                    int lg_idx_block = 0;
                    isFind = false;
                    // Linear search by name; a wall type with no matching prefab is left out of
                    // the section.
                    while (!isFind && lg_idx_block < wallsBlocks.Length)
                    {
                        if (wallsBlocks[lg_idx_block].name == id_block_wall)
                        {
                            isFind = true;
                        }
                        else
                        {
                            lg_idx_block++;
                        }
                    }
                    if (isFind)
                    {
                        GameObject go_wc = ObjPoolWallBlock.Spawn(wallsBlocks[lg_idx_block], new Vector3(last_generate_pos + lob.x, lob.y, 0));
                        go_wc.GetComponent<WallController>().InitTypesWall(lob);
                        go_wc.GetComponent<WallController>().WallInitTypes(work_colors);
                        listWallBlocks.Add(go_wc);
                        // обновление ширины блока в колоне---
                        next_x_block = go_wc.transform.Find("EndPoint").transform.localPosition.x + lob.x;
                        if (max_x_block < next_x_block)
                        {
                            max_x_block = next_x_block;
                        }
                        //=---------
                    }
                }
                // Each teleport is a pair. The entry gets its exit position when created, and the
                // exit's transform once both have spawned.
                foreach (NorvoraObjectTeleport lot in lovB.list_teleport)
                {
                    GameObject go_tp = ObjPoolTeleport.Spawn(ObjPoolTeleport.startupPools[lot.type].prefab, new Vector3(last_generate_pos + lot.x, lot.y, 0));
                    TeleportController tc = go_tp.GetComponent<TeleportController>();
                    tc.Init(work_colors, lot.data_color, new Vector3(last_generate_pos + lot.xTo, lot.yTo, 0), true);
                    tc.InitModeMove(lot.mm, lot.speed_move, lot.m_min_x, lot.m_max_x, lot.m_min_y, lot.m_max_y);
                    listTeleport.Add(go_tp);
                    //
                    GameObject go_tpto = ObjPoolTeleport.Spawn(ObjPoolTeleport.startupPools[lot.typeto].prefab, new Vector3(last_generate_pos + lot.xTo, lot.yTo, 0));
                    TeleportController tcto = go_tpto.GetComponent<TeleportController>();
                    tcto.Init(work_colors, lot.data_color, Vector3.zero, false);
                    tcto.InitModeMove(lot.mmTo, lot.speed_moveTo, lot.m_min_xTo, lot.m_max_xTo, lot.m_min_yTo, lot.m_max_yTo);
                    tc.trTeleportTarget = go_tpto.transform;
                    listTeleport.Add(go_tpto);
                    //
                    // обновление ширины блока в колоне---
                    next_x_block = go_tpto.transform.Find("EndPoint").transform.localPosition.x + lot.xTo;
                    if (max_x_block < next_x_block)
                    {
                        max_x_block = next_x_block;
                    }
                    //=---------
                }
                foreach (NorvoraObjectCoin loc in lovB.list_coin)
                {
                    GameObject go_coin = ObjPoolCoin.Spawn(ObjPoolCoin.startupPools[0].prefab, new Vector3(last_generate_pos + loc.x, loc.y, 0));
                    go_coin.GetComponent<ScoreColorBonusJump>().Init(loc.coins, null, true);
                    listCoin.Add(go_coin);
                }
                // Teslas inside a set widen the section to their x plus lengthTesla.
                foreach (NorvoraObjectTesla lot in lovB.list_tesla)
                {
                    GameObject go_tesla = ObjPoolTesla.Spawn(ObjPoolTesla.startupPools[0].prefab, new Vector3(last_generate_pos + lot.x, lot.y, 0));
                    listTesla.Add(go_tesla);
                    // обновление ширины блока в колоне---
                    next_x_block = lot.x + lengthTesla;
                    if (max_x_block < next_x_block)
                    {
                        max_x_block = next_x_block;
                    }
                    //=---------
                }

                // Moves past the section and one gap; the border strip covers the whole section.
                last_generate_pos += max_x_block + delimeterSepTesla;
                generateBorder(last_move_colorblock, last_generate_pos - last_move_colorblock, true, true);

                // добавление полов/стен
                generateBorder(last_generate_pos, lengthTesla, true, true);

                //- добавление истории и иницализация обекта страницы
                listHistoryLevels.Add(last_generate_level, new LevelHistory(lovCB.id, lovB.id, work_colors));
                last_generate_level++;
                // Label placed half a tesla into the closing stretch.
                generateStage(last_generate_pos + lengthTesla_half, last_generate_level);

                last_generate_pos += lengthTesla + delimeterSepTesla;
                generateBorder(last_generate_pos - delimeterSepTesla, delimeterSepTesla, true, true);
            }
            else if (last_generate_level < 4 || (last_generate_level == 5 && last_generate_level <= levelMax))
            {
                // Level 3, and level 5 when levelMax shows it was reached before: the fixed ball
                // with a wall set from ObjectsBlocks.
                GameObject go_cb = ObjPoolColorBlock.Spawn(colorsBlocks[0], new Vector3(last_generate_pos, 0, 0)); // расположение шара
                NorvoraObjectColorBall lovCB = ObjectsM.ObjectsColorBalls["101"].dict_colorsBalls["1-1-1"]; // выбираем объект шаров
                go_cb.GetComponent<ColorsController>().InitTypeBalls(lovCB);
                go_cb.GetComponent<ColorsController>().ColorInit();
                listColorsBlocks.Add(go_cb);

                float last_move_colorblock = last_generate_pos; // расположение шара (начальной тесло колоны для определенной оберстки пола и стен)
                last_generate_pos += go_cb.transform.Find("EndPoint").transform.localPosition.x + delimeterSepTesla;
                generateBorder(last_move_colorblock, last_generate_pos - last_move_colorblock, true, true);

                // добавление полов/стен
                generateBorder(last_generate_pos, lengthTesla, true, true);
                last_generate_pos += lengthTesla + delimeterSepTesla;
                generateBorder(last_generate_pos - delimeterSepTesla, delimeterSepTesla, true, true);

                last_move_colorblock = last_generate_pos;

                //- работа с кладовой блоков: получаем случайный объект и заполняем его объектами
                bool isFind = false;

                float max_x_block = 0;
                float next_x_block = 0;
                // Wall set key 4 for level 3, or key 2 from level 4 on; only level 5 reaches this
                // branch with an index of 4 or more.
                int type_objects_blocks = 4;
                if (last_generate_level >= 4)
                {
                    type_objects_blocks = 2;
                }
                NorvoraObjectBlocks lovB = ObjectsM.ObjectsBlocks[type_objects_blocks];
                int[] work_colors = getWallColorsByColorBlock(lovB.count_colors, lovB.is_bls_ignore);
                foreach (NorvoraObjectBlock lob in lovB.list_block)
                {
                    //- тип блока
                    string id_block_wall = "WallBlock_" + curLine + "_" + lob.type;
                    if (curLineGame.changeLineIdx >= 0)
                    {
                        id_block_wall = "WallBlock_" + curLineGame.changeLineIdx + "_" + lob.type;
                    }
                    int lg_idx_block = 0;
                    isFind = false;
                    while (!isFind && lg_idx_block < wallsBlocks.Length)
                    {
                        if (wallsBlocks[lg_idx_block].name == id_block_wall)
                        {
                            isFind = true;
                        }
                        else
                        {
                            lg_idx_block++;
                        }
                    }
                    if (isFind)
                    {
                        GameObject go_wc = ObjPoolWallBlock.Spawn(wallsBlocks[lg_idx_block], new Vector3(last_generate_pos + lob.x, lob.y, 0));
                        go_wc.GetComponent<WallController>().InitTypesWall(lob);
                        go_wc.GetComponent<WallController>().WallInitTypes(work_colors);
                        listWallBlocks.Add(go_wc);
                        // обновление ширины блока в колоне---
                        next_x_block = go_wc.transform.Find("EndPoint").transform.localPosition.x + lob.x;
                        if (max_x_block < next_x_block)
                        {
                            max_x_block = next_x_block;
                        }
                        //=---------
                    }
                }
                foreach (NorvoraObjectTeleport lot in lovB.list_teleport)
                {
                    GameObject go_tp = ObjPoolTeleport.Spawn(ObjPoolTeleport.startupPools[lot.type].prefab, new Vector3(last_generate_pos + lot.x, lot.y, 0));
                    TeleportController tc = go_tp.GetComponent<TeleportController>();
                    tc.Init(work_colors, lot.data_color, new Vector3(last_generate_pos + lot.xTo, lot.yTo, 0), true);
                    tc.InitModeMove(lot.mm, lot.speed_move, lot.m_min_x, lot.m_max_x, lot.m_min_y, lot.m_max_y);
                    listTeleport.Add(go_tp);
                    //
                    GameObject go_tpto = ObjPoolTeleport.Spawn(ObjPoolTeleport.startupPools[lot.typeto].prefab, new Vector3(last_generate_pos + lot.xTo, lot.yTo, 0));
                    TeleportController tcto = go_tpto.GetComponent<TeleportController>();
                    tcto.Init(work_colors, lot.data_color, Vector3.zero, false);
                    tcto.InitModeMove(lot.mmTo, lot.speed_moveTo, lot.m_min_xTo, lot.m_max_xTo, lot.m_min_yTo, lot.m_max_yTo);
                    tc.trTeleportTarget = go_tpto.transform;
                    listTeleport.Add(go_tpto);
                    //
                    // обновление ширины блока в колоне---
                    next_x_block = go_tpto.transform.Find("EndPoint").transform.localPosition.x + lot.xTo;
                    if (max_x_block < next_x_block)
                    {
                        max_x_block = next_x_block;
                    }
                    //=---------
                }
                foreach (NorvoraObjectCoin loc in lovB.list_coin)
                {
                    GameObject go_coin = ObjPoolCoin.Spawn(ObjPoolCoin.startupPools[0].prefab, new Vector3(last_generate_pos + loc.x, loc.y, 0));
                    go_coin.GetComponent<ScoreColorBonusJump>().Init(loc.coins, null, true);
                    listCoin.Add(go_coin);
                }
                foreach (NorvoraObjectTesla lot in lovB.list_tesla)
                {
                    GameObject go_tesla = ObjPoolTesla.Spawn(ObjPoolTesla.startupPools[0].prefab, new Vector3(last_generate_pos + lot.x, lot.y, 0));
                    listTesla.Add(go_tesla);
                    // обновление ширины блока в колоне---
                    next_x_block = lot.x + lengthTesla;
                    if (max_x_block < next_x_block)
                    {
                        max_x_block = next_x_block;
                    }
                    //=---------
                }

                last_generate_pos += max_x_block + delimeterSepTesla;
                generateBorder(last_move_colorblock, last_generate_pos - last_move_colorblock, true, true);

                // добавление полов/стен
                generateBorder(last_generate_pos, lengthTesla, true, true);

                //- добавление истории и иницализация обекта страницы
                listHistoryLevels.Add(last_generate_level, new LevelHistory(lovCB.id, lovB.id, work_colors));
                last_generate_level++;
                generateStage(last_generate_pos + lengthTesla_half, last_generate_level);

                last_generate_pos += lengthTesla + delimeterSepTesla;
                generateBorder(last_generate_pos - delimeterSepTesla, delimeterSepTesla, true, true);
            }
            else if (last_generate_level < 5)
            {
                // Level 4: the fixed ball 4-4-3 with wall set key 38.
                GameObject go_cb = ObjPoolColorBlock.Spawn(colorsBlocks[0], new Vector3(last_generate_pos, 0, 0)); // расположение шара
                NorvoraObjectColorBall lovCB = ObjectsM.ObjectsColorBalls["101"].dict_colorsBalls["4-4-3"]; // выбираем объект шаров
                go_cb.GetComponent<ColorsController>().InitTypeBalls(lovCB);
                go_cb.GetComponent<ColorsController>().ColorInit();
                listColorsBlocks.Add(go_cb);

                float last_move_colorblock = last_generate_pos; // расположение шара (начальной тесло колоны для определенной оберстки пола и стен)
                last_generate_pos += go_cb.transform.Find("EndPoint").transform.localPosition.x + delimeterSepTesla;
                generateBorder(last_move_colorblock, last_generate_pos - last_move_colorblock, true, true);

                // добавление полов/стен
                generateBorder(last_generate_pos, lengthTesla, true, true);
                last_generate_pos += lengthTesla + delimeterSepTesla;
                generateBorder(last_generate_pos - delimeterSepTesla, delimeterSepTesla, true, true);

                last_move_colorblock = last_generate_pos;

                //- работа с кладовой блоков: получаем случайный объект и заполняем его объектами
                bool isFind = false;

                float max_x_block = 0;
                float next_x_block = 0;
                NorvoraObjectBlocks lovB = ObjectsM.ObjectsBlocks[38];
                int[] work_colors = getWallColorsByColorBlock(lovB.count_colors, lovB.is_bls_ignore);
                foreach (NorvoraObjectBlock lob in lovB.list_block)
                {
                    //- тип блока
                    string id_block_wall = "WallBlock_" + curLine + "_" + lob.type;
                    if (curLineGame.changeLineIdx >= 0)
                    {
                        id_block_wall = "WallBlock_" + curLineGame.changeLineIdx + "_" + lob.type;
                    }
                    int lg_idx_block = 0;
                    isFind = false;
                    while (!isFind && lg_idx_block < wallsBlocks.Length)
                    {
                        if (wallsBlocks[lg_idx_block].name == id_block_wall)
                        {
                            isFind = true;
                        }
                        else
                        {
                            lg_idx_block++;
                        }
                    }
                    if (isFind)
                    {
                        GameObject go_wc = ObjPoolWallBlock.Spawn(wallsBlocks[lg_idx_block], new Vector3(last_generate_pos + lob.x, lob.y, 0));
                        go_wc.GetComponent<WallController>().InitTypesWall(lob);
                        go_wc.GetComponent<WallController>().WallInitTypes(work_colors);
                        listWallBlocks.Add(go_wc);
                        // обновление ширины блока в колоне---
                        next_x_block = go_wc.transform.Find("EndPoint").transform.localPosition.x + lob.x;
                        if (max_x_block < next_x_block)
                        {
                            max_x_block = next_x_block;
                        }
                        //=---------
                    }
                }
                foreach (NorvoraObjectTeleport lot in lovB.list_teleport)
                {
                    GameObject go_tp = ObjPoolTeleport.Spawn(ObjPoolTeleport.startupPools[lot.type].prefab, new Vector3(last_generate_pos + lot.x, lot.y, 0));
                    TeleportController tc = go_tp.GetComponent<TeleportController>();
                    tc.Init(work_colors, lot.data_color, new Vector3(last_generate_pos + lot.xTo, lot.yTo, 0), true);
                    tc.InitModeMove(lot.mm, lot.speed_move, lot.m_min_x, lot.m_max_x, lot.m_min_y, lot.m_max_y);
                    listTeleport.Add(go_tp);
                    //
                    GameObject go_tpto = ObjPoolTeleport.Spawn(ObjPoolTeleport.startupPools[lot.typeto].prefab, new Vector3(last_generate_pos + lot.xTo, lot.yTo, 0));
                    TeleportController tcto = go_tpto.GetComponent<TeleportController>();
                    tcto.Init(work_colors, lot.data_color, Vector3.zero, false);
                    tcto.InitModeMove(lot.mmTo, lot.speed_moveTo, lot.m_min_xTo, lot.m_max_xTo, lot.m_min_yTo, lot.m_max_yTo);
                    tc.trTeleportTarget = go_tpto.transform;
                    listTeleport.Add(go_tpto);
                    //
                    // обновление ширины блока в колоне---
                    next_x_block = go_tpto.transform.Find("EndPoint").transform.localPosition.x + lot.xTo;
                    if (max_x_block < next_x_block)
                    {
                        max_x_block = next_x_block;
                    }
                    //=---------
                }
                foreach (NorvoraObjectCoin loc in lovB.list_coin)
                {
                    GameObject go_coin = ObjPoolCoin.Spawn(ObjPoolCoin.startupPools[0].prefab, new Vector3(last_generate_pos + loc.x, loc.y, 0));
                    go_coin.GetComponent<ScoreColorBonusJump>().Init(loc.coins, null, true);
                    listCoin.Add(go_coin);
                }
                foreach (NorvoraObjectTesla lot in lovB.list_tesla)
                {
                    GameObject go_tesla = ObjPoolTesla.Spawn(ObjPoolTesla.startupPools[0].prefab, new Vector3(last_generate_pos + lot.x, lot.y, 0));
                    listTesla.Add(go_tesla);
                    // обновление ширины блока в колоне---
                    next_x_block = lot.x + lengthTesla;
                    if (max_x_block < next_x_block)
                    {
                        max_x_block = next_x_block;
                    }
                    //=---------
                }

                // The booster lesson waits two gaps past this wall section: a section start of
                // 100, width 30 and gap 2 put it at 134.
                posShowTrainingBooster = last_generate_pos + max_x_block + delimeterSepTesla * 2f;

                last_generate_pos += max_x_block + delimeterSepTesla;
                generateBorder(last_move_colorblock, last_generate_pos - last_move_colorblock, true, true);

                // добавление полов/стен
                generateBorder(last_generate_pos, lengthTesla, true, true);

                //- добавление истории и иницализация обекта страницы
                listHistoryLevels.Add(last_generate_level, new LevelHistory(lovCB.id, lovB.id, work_colors));
                last_generate_level++;
                generateStage(last_generate_pos + lengthTesla_half, last_generate_level);

                last_generate_pos += lengthTesla + delimeterSepTesla;
                generateBorder(last_generate_pos - delimeterSepTesla, delimeterSepTesla, true, true);
            }
            else if (last_generate_level < 6)
            {
                // Level 5 on a first visit: a bonus level with an empty history record.
                float col_last_generate_pos = last_generate_pos;

                last_generate_pos += generateBonusLevel(last_generate_pos);

                //- добавление истории и иницализация обекта страницы
                listHistoryLevels.Add(last_generate_level, new LevelHistory(string.Empty, -1, null));
                last_generate_level++;
                generateStage(last_generate_pos, last_generate_level);

                last_generate_pos += lengthTesla;
                generateBorder(col_last_generate_pos, last_generate_pos - col_last_generate_pos, true, true);
            }
        }
    }

    /// <summary>
    /// Генерация новой стены и полов
    /// </summary>
    public void generateLevelWall()
    {
        // Lays one level when the track end is within look-ahead: with the controller at 50 and
        // look-ahead 20, a level is added while last_generate_pos is 70 or less, at most one per
        // step. Order: pre-start tesla, bonus, ball, tesla, wall section, closing tesla or border,
        // label, then bonus or portal sections and the history record.
        if (last_generate_pos <= transform.position.x + check_generate_add_pos)
        {
            float col_last_generate_pos = 0;

            //- группа генерации тесел и бордюров перед меню бежит
            if (isPreStartGame)
            {
                //- добавляем стены и полы перед первой тесло-колонной
                generateBorder(last_generate_pos, delimeterSepTesla, true, true);
                // While waiting for the tap, each level gets an extra gap and tesla in front of
                // it.
                last_generate_pos += delimeterSepTesla;

                //- создаем тесло
                generateTesla(last_generate_pos);

                generateBorder(last_generate_pos, lengthTesla, true, false);
                last_generate_pos += lengthTesla + delimeterSepTesla;
                generateBorder(last_generate_pos - delimeterSepTesla, delimeterSepTesla, true, true);
            }

            //- генерируем бонус-миниигры через каждые 10 уровней
            if (modeGame == TypeGame.Singleplayer && last_generate_level > levelMax
                && last_generate_level % 10 == 0)
            {
                // Bonus before a level whose index is a multiple of 10, in single player, beyond
                // the best level reached.
                col_last_generate_pos = last_generate_pos;
                last_generate_pos += generateBonusLevel(last_generate_pos);
                last_generate_pos += lengthTesla;
                generateBorder(col_last_generate_pos, last_generate_pos - col_last_generate_pos, true, true);
            }

            //- генерация цвета на стенах(ходим через колесо цветов)
            if (modeGame == TypeGame.Singleplayer && last_generate_level % curLineGame.stepLevelChangeColor == 0)
            {
                // In single player the colour group changes every stepLevelChangeColor levels;
                // with a step of 5, at levels 0, 5, 10 and so on.
                refreshGameColors();
            }

            //- получаем случайный объект цвета и получем его колесо
            int type_block;
            NorvoraObjectColorBall lovCB = selectColorBall(last_generate_level, out type_block);

            GameObject go_cb = ObjPoolColorBlock.Spawn(colorsBlocks[type_block], new Vector3(last_generate_pos, 0, 0));
            go_cb.GetComponent<ColorsController>().InitTypeBalls(lovCB);
            go_cb.GetComponent<ColorsController>().ColorInit();
            listColorsBlocks.Add(go_cb);

            //  дополняем граиници до кволесо колоны----------
            col_last_generate_pos = last_generate_pos; // расположение шара (начальной тесло колоны для определенной оберстки пола и стен)
            // Ball block width plus a gap, covered by a border.
            last_generate_pos += go_cb.transform.Find("EndPoint").transform.localPosition.x + delimeterSepTesla;
            generateBorder(col_last_generate_pos, last_generate_pos - col_last_generate_pos, true, true);

            //- добавляем теслу:
            generateTesla(last_generate_pos);

            // добавление полов/стен
            generateBorder(last_generate_pos, lengthTesla, true, false);
            // Tesla stretch: a top border only, with no floor.
            last_generate_pos += lengthTesla + delimeterSepTesla;
            generateBorder(last_generate_pos - delimeterSepTesla, delimeterSepTesla, true, true);

            //- работа с кладовой блоков: получаем случайный объект и заполняем его объектами
            int target_colors = lovCB.target_colors;
            bool isFind = false;

            float max_x_block = 0;
            float next_x_block = 0;
            NorvoraObjectBlocks lovB = getDiffRandomWallBlock(target_colors);
            col_last_generate_pos = last_generate_pos;
            // Colours come from the ball just spawned, which is now the last ball block.
            int[] work_colors = getWallColorsByColorBlock(lovB.count_colors, lovB.is_bls_ignore);
            foreach (NorvoraObjectBlock lob in lovB.list_block)
            {
                //- тип блока
                string id_block_wall = "WallBlock_" + curLine + "_" + lob.type;
                if (curLineGame.changeLineIdx >= 0)
                {
                    id_block_wall = "WallBlock_" + curLineGame.changeLineIdx + "_" + lob.type;
                }
                int lg_idx_block = 0;
                isFind = false;
                while (!isFind && lg_idx_block < wallsBlocks.Length)
                {
                    if (wallsBlocks[lg_idx_block].name == id_block_wall)
                    {
                        isFind = true;
                    }
                    else
                    {
                        lg_idx_block++;
                    }
                }
                if (isFind)
                {
                    GameObject go_wc = ObjPoolWallBlock.Spawn(wallsBlocks[lg_idx_block], new Vector3(last_generate_pos + lob.x, lob.y, 0));
                    go_wc.GetComponent<WallController>().InitTypesWall(lob);
                    go_wc.GetComponent<WallController>().WallInitTypes(work_colors);
                    listWallBlocks.Add(go_wc);

                    // обновление ширины блока в колоне---
                    next_x_block = go_wc.transform.Find("EndPoint").transform.localPosition.x + lob.x;
                    if (max_x_block < next_x_block)
                    {
                        max_x_block = next_x_block;
                    }
                    //=---------
                }
            }
            foreach (NorvoraObjectTeleport lot in lovB.list_teleport)
            {
                GameObject go_tp = ObjPoolTeleport.Spawn(ObjPoolTeleport.startupPools[lot.type].prefab, new Vector3(last_generate_pos + lot.x, lot.y, 0));
                TeleportController tc = go_tp.GetComponent<TeleportController>();
                tc.Init(work_colors, lot.data_color, new Vector3(last_generate_pos + lot.xTo, lot.yTo, 0), true);
                tc.InitModeMove(lot.mm, lot.speed_move, lot.m_min_x, lot.m_max_x, lot.m_min_y, lot.m_max_y);
                listTeleport.Add(go_tp);
                //
                GameObject go_tpto = ObjPoolTeleport.Spawn(ObjPoolTeleport.startupPools[lot.typeto].prefab, new Vector3(last_generate_pos + lot.xTo, lot.yTo, 0));
                TeleportController tcto = go_tpto.GetComponent<TeleportController>();
                tcto.Init(work_colors, lot.data_color, Vector3.zero, false);
                tcto.InitModeMove(lot.mmTo, lot.speed_moveTo, lot.m_min_xTo, lot.m_max_xTo, lot.m_min_yTo, lot.m_max_yTo);
                tc.trTeleportTarget = go_tpto.transform;
                listTeleport.Add(go_tpto);
                //
                // обновление ширины блока в колоне---
                next_x_block = go_tpto.transform.Find("EndPoint").transform.localPosition.x + lot.xTo;
                if (max_x_block < next_x_block)
                {
                    max_x_block = next_x_block;
                }
                //=---------
            }
            foreach (NorvoraObjectCoin loc in lovB.list_coin)
            {
                GameObject go_coin = ObjPoolCoin.Spawn(ObjPoolCoin.startupPools[0].prefab, new Vector3(last_generate_pos + loc.x, loc.y, 0));
                go_coin.GetComponent<ScoreColorBonusJump>().Init(loc.coins, null, true);
                listCoin.Add(go_coin);
            }
            foreach (NorvoraObjectTesla lot in lovB.list_tesla)
            {
                GameObject go_tesla = ObjPoolTesla.Spawn(ObjPoolTesla.startupPools[0].prefab, new Vector3(last_generate_pos + lot.x, lot.y, 0));
                listTesla.Add(go_tesla);
                // обновление ширины блока в колоне---
                next_x_block = lot.x + lengthTesla;
                if (max_x_block < next_x_block)
                {
                    max_x_block = next_x_block;
                }
                //=---------
            }

            last_generate_pos += max_x_block + delimeterSepTesla;
            generateBorder(col_last_generate_pos, last_generate_pos - col_last_generate_pos, true, true);

            //- если мы в порталовом мире, то ставить следующий порталл в конце урвоня в доп порталовом мире
            if (modeGame == TypeGame.Singleplayer)
            {
                // A level with a portal after it, or the last level of a portal world, ends in a
                // plain border instead of a tesla.
                if (curLineGame.listPortal.ContainsKey(last_generate_level)
                    || (isInPortalWorld && curPortal.newLevel + curPortal.newCount - 1 == last_generate_level))
                {
                    //- добавляем границы вместо тесла
                    generateBorder(last_generate_pos, lengthTesla, true, true);
                }
                else
                {
                    //- добавляем "последнюю" тесла
                    generateTesla(last_generate_pos);
                    generateBorder(last_generate_pos, lengthTesla, true, false);
                }
            }
            else
            {
                //- добавляем "последнюю" тесла при режиме на время
                generateTesla(last_generate_pos);
                generateBorder(last_generate_pos, lengthTesla, true, false);
            }

            //- добавляем метку (надпись) на стену с номером текущего уровня после Теслы + дельта между блоков стен
            if (modeGame == TypeGame.DailyChallenge)
            {
                // Daily challenge labels count from the mission start: a mission started at 40
                // shows 3 after level index 42.
                generateStage(last_generate_pos + lengthTesla_half, last_generate_level + 1 - lastMissionDailyChallengeStartLevel);
            }
            else
            {
                generateStage(last_generate_pos + lengthTesla_half, last_generate_level + 1);
            }

            last_generate_pos += lengthTesla + delimeterSepTesla;
            generateBorder(last_generate_pos - delimeterSepTesla, delimeterSepTesla, true, true);

            //- генерируем бонус-миниигры через каждые 10 уровней
            if (modeGame == TypeGame.Singleplayer)
            {
                // Bonus after a level whose index ends in 9, beyond the best level reached.
                if (last_generate_level % 10 == 9 && last_generate_level > levelMax)
                {
                    col_last_generate_pos = last_generate_pos;
                    last_generate_pos += generateBonusLevel(last_generate_pos);
                    last_generate_pos += lengthTesla;
                    generateBorder(col_last_generate_pos, last_generate_pos - col_last_generate_pos, true, true);
                }

                // Portal section: the location's portal after its level, or the back portal after
                // the last level of a portal world. The border covers the length the portal
                // returns plus a tesla.
                if (curLineGame.listPortal.ContainsKey(last_generate_level)
                    || (isInPortalWorld && curPortal.newLevel + curPortal.newCount - 1 == last_generate_level))
                {
                    col_last_generate_pos = last_generate_pos;

                    if (isInPortalWorld)
                    {
                        last_generate_pos += generatePortalLevel(last_generate_pos, curPortal, true);
                    }
                    else
                    {
                        last_generate_pos += generatePortalLevel(last_generate_pos, curLineGame.listPortal[last_generate_level]);
                    }

                    last_generate_pos += lengthTesla;
                    generateBorder(col_last_generate_pos, last_generate_pos - col_last_generate_pos, true, true);
                }
            }

            //- добавление истории и иницализация обекта страницы
            listHistoryLevels.Add(last_generate_level, new LevelHistory(lovCB.id, lovB.id, work_colors));
            // The record above sits under the level just laid, and the next call lays the next
            // level.
            last_generate_level++;
        }
    }

    /// <summary>
    /// Tesla column at new_x, tracked for clean-up.
    /// </summary>
    public void generateTesla(float new_x)
    {
        GameObject go_tesla = ObjPoolTesla.Spawn(ObjPoolTesla.startupPools[0].prefab, new Vector3(new_x, 0, 0));
        listTesla.Add(go_tesla);
    }

    /// <summary>
    /// Notifies the menu, then lets BonusLevelsC build a Shine or Fire level at random. The length
    /// it returns is added to the track.
    /// </summary>
    public float generateBonusLevel(float new_x)
    {
        showBonusLevel();
        return BonusLevelsC.preInitLevel((TypeBonusLevel)(Random.Range(0, 2)), new_x);
    }

    /// <summary>
    /// Moves curLine's single portal object to new_x, shows it and hands its entry the portal data.
    /// Returns the distance to its EndPoint plus ten tesla lengths of runway.
    /// </summary>
    public float generatePortalLevel(float new_x, LineGamePortal lgPortal, bool isBackPortal = false)
    {
        Transform tr = goPortalLevels[curLine].transform;
        tr.position = new Vector3(new_x, 0f, 0f);

        //- получаем доступ для получения данны при входе в порталл
        goPortalLevels[curLine].SetActive(true);
        tr.Find("EnterPoint").GetComponent<PortalController>().setDataLevelLine(lgPortal, isBackPortal);

        return tr.Find("EndPoint").position.x - new_x + lengthTesla * 10f;
    }

    /// <summary>
    /// Level label at new_x showing the given number, tracked for clean-up.
    /// </summary>
    public void generateStage(float new_x, int level)
    {
        GameObject goStage = ObjPoolStage.Spawn(Stage, new Vector3(new_x, 0, 0));
        Transform trStage = goStage.transform;
        trStage.Find("Text").GetComponent<Text>().text = level + string.Empty;
        listStage.Add(goStage);
    }

    public void generateStage_old(float new_x)
    {
        GameObject go_stage = ObjPoolStage.Spawn(Stage, new Vector3(new_x + delimeterWallColor / 2, 0, 0));
        Transform tr_stage = go_stage.transform;
        tr_stage.Find("Text").GetComponent<Text>().text = (curLevel + 1).ToString();
        listStage.Add(go_stage);
    }

    #endregion создание объектов для пола/стены уровня и генерация уронвя игры

    /// <summary>
    ///  Генерация цвета (движение по колсеу цветов) для объекта цвета шара и определенного по номерам объектов стен из его цветов
    /// </summary>
    public void refreshGameColors()
    {
        // Colour group from the level being laid: level 12 with step 5 and 3 groups gives 12 / 5 =
        // 2, then 2 % 3 = 2.
        last_idx_color_change = last_generate_level / curLineGame.stepLevelChangeColor % curLineGame.ColorsLineGame.Length;

        // colors takes the group's block colours, so its length follows the group.
        colors = new Color[curLineGame.ColorsLineGame[last_idx_color_change].Colors.Length];
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = curLineGame.ColorsLineGame[last_idx_color_change].Colors[i].Block;
        }

        // Floor colour comes from the location, not from the group.
        colorPol = curLineGame.clrWallPol;
    }

    /// <summary>
    /// Установка цвета домашнего меню
    /// </summary>
    public void setHomeGameColors()
    {
        // Every entry becomes the menu hero colour; the array keeps its length.
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = colorHeroMenu;
        }
    }

    public void refreshGameBg()
    {
        // Background index from the level being laid: level 7 with step 3 and 4 entries gives 7 /
        // 3 = 2, then 2 % 4 = 2.
        last_idx_bg_change = (last_generate_level / curLineGame.stepLevelChangeBg) % curLineGame.IndexesBGLineGame.Length;
    }

    public void loadingSelectLevelForFirstestGame()
    {
        // Synchronous load used by idleGame on the very first start: location, music, borders,
        // pools and backgrounds, then the level selection.
        createActiveLocation(PM.getActiveLocation());
        lastLoadingcurLine = curLine;
        changeMusic(curLineGame.audioMusic);

        redesignBorders();
        setGOLineGame(curLine);
        clearBackgrounds();

        MM.setSelectLevel(curLineGame.saveLevelMax, false);

        loadBackgroundsSync();
    }

    public IEnumerator loadingSelectLevelAsync()
    {
        // Loads the active location one step per frame and raises the loader's progress after each
        // step. That makes six increments, the same count changeWorldInGame passes to the loader;
        // loadBackgroundsAsync also sets progress in between.
        createActiveLocation(PM.getActiveLocation());
        yield return null;
        LoadC.incCurProgress();
        lastLoadingcurLine = curLine;
        changeMusic(curLineGame.audioMusic);
        yield return null;
        LoadC.incCurProgress();

        redesignBorders();
        yield return null;
        LoadC.incCurProgress();

        setGOLineGame(curLine);
        yield return null;
        LoadC.incCurProgress();

        clearBackgrounds();
        // Runs after the sprites are dropped, so the old location's assets are no longer
        // referenced by the pooled tiles.
        AsyncOperation as_op = Resources.UnloadUnusedAssets();
        //wait until unloading is done
        while (!as_op.isDone)
        {
            yield return null;
        }
        LoadC.incCurProgress();

        yield return loadBackgroundsAsync();
        LoadC.incCurProgress();


        MM.setSelectLevel(curLineGame.saveLevelMax, false);
    }

    public IEnumerator loadingDailyChallengeAsync()
    {
        // The daily challenge always runs on location 0.
        createActiveLocation("0");
        yield return null;
        LoadC.incCurProgress();
        lastLoadingcurLine = 0;
        changeMusic(curLineGame.audioMusic);
        yield return null;
        LoadC.incCurProgress();

        redesignBorders();
        yield return null;
        LoadC.incCurProgress();

        setGOLineGame(curLine);
        yield return null;
        LoadC.incCurProgress();

        clearBackgrounds();
        AsyncOperation as_op = Resources.UnloadUnusedAssets();
        //wait until unloading is done
        while (!as_op.isDone)
        {
            yield return null;
        }
        LoadC.incCurProgress();

        yield return loadBackgroundsAsync();
        LoadC.incCurProgress();

        MM.setSelectLevel(curLineGame.saveLevelMax, false);
    }

    public void redesignBorders()
    {
        // Reskins every pooled border with the location's sprite, colour and material.
        Sprite spr = curLineGame.spriteBorder;
        Color clr = curLineGame.colorBorder;
        Material mtl = curLineGame.materialBorder;
        List<GameObject> lbgs = ObjPoolBorder.GetPooled(border, null, true);
        foreach (GameObject go in lbgs)
        {
            go.GetComponent<BorderScale>().setSprite(spr, clr, mtl);
        }
    }

    public void redesignADSPanel(bool is_home = false)
    {
        // At home the panel uses colorADSPanel with no material; during a round it uses the
        // location's colour and border material.
        Color clr = colorADSPanel;
        Material mtl = null;
        if (!is_home)
        {
            clr = curLineGame.colorADSPanel;
            mtl = curLineGame.materialBorder;
        }
        MM.setRedesignADSPanel(clr, mtl);
    }

    public void redesignLineGame(int line = -1, bool is_home = false)
    {
        // -1 means the current location.
        if (line < 0)
        {
            line = curLine;
        }

        bool is_active = false;
        for (int i = 0; i < HerosTransforms.Length; i++)
        {
            is_active = i == line || (i == 1 && line == 3) || (i == 3 && line == 1) || (i == 0 && line == 4) || (i == 4 && line == 0);

            //- разварачиваем компоненты по массиву
            HerosTransforms[i].trHeroBody.gameObject.SetActive(is_active);
            // Hidden bodies 1–3 lose their sprites, and their head colour goes back to white.
            if (!is_active && (i == 1 || i == 2 || i == 3))
            {
                //- очищаем спрайты неактивных тел

                HeroTransforms htObj = HerosTransforms[i];
                //- defailt (color) --- head

                htObj.goHead.GetComponent<SpriteRenderer>().sprite = null;
                htObj.goHead.GetComponent<SpriteRenderer>().color = Color.white;
                htObj.goHead.transform.Find("Eye").GetComponent<SpriteRenderer>().sprite = null;
                htObj.goHead.transform.Find("Eye2").GetComponent<SpriteRenderer>().sprite = null;
                htObj.goHead.transform.parent.Find("Body_top").GetComponent<SpriteRenderer>().sprite = null;

                SpriteRenderer[] childs = htObj.goHead.transform.parent.Find("LegsFly").GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer sr in childs)
                {
                    sr.sprite = null;
                }

                //- sprite's (default) --- body 
                childs = htObj.trHeroBody.Find("Legs").GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer sr in childs)
                {
                    sr.sprite = null;
                }
                htObj.trHeroBody.Find("Bloom").GetComponent<SpriteRenderer>().sprite = null;
            }
        }

        //- устанавливаем цвет для каждой индивидуальной цветной линии
        if (line == 0 || line == 4)
        {
            //- для этих линий тело не перерисовывается
        }
        else if (line == 1 || line == 2 || line == 3)
        {
            // Locations 1–3 take colour sprites and the active skin.
            reColorHero();
            setHeroSkinByLineGame(line, PM.getActiveSkin());
        }


        //- активация компонетов камер
        goMainCamera.GetComponent<UnityStandardAssets.ImageEffects.Matrixscale>().enabled = line == 3; //BABY
        goMainCamera.GetComponent<UnityStandardAssets.ImageEffects.Grayscale>().enabled = line == 4; //DARK
        goMainCamera.GetComponent<UnityStandardAssets.ImageEffects.Fisheye>().enabled = line == 4; //DARK
        goMainCamera.GetComponent<UnityStandardAssets.ImageEffects.NoiseAndScratches>().enabled = line == 4; //DARK
        goHeroCamera.GetComponent<UnityStandardAssets.ImageEffects.Matrixscale>().enabled = line == 3; //BABY
        goHeroCamera.GetComponent<UnityStandardAssets.ImageEffects.Grayscale>().enabled = line == 4; //DARK

        //- первоначально заглушка всего изображения
        srStaticBg.sprite = null;
        // The static background is hidden and left without a sprite.
        goStaticBg.SetActive(false);

        //- устанавливка кнопок атишок (для Дарк и Бейби они иные)
        MM.redesignCanvas(is_home);
    }

    /// <summary>
    /// Функция для перерисовки тела в игре
    /// </summary>
    public void reColorHero()
    {
        // Only location ids 1–3 recolour. The sprite set for the hero's colour holds head, eyes,
        // body top, legs and bloom at positions 0 to 4.
        if (curLineGame.id == 1 || curLineGame.id == 2 || curLineGame.id == 3)
        {
            HeroTransforms htObj = HerosTransforms[curLine];

            //- заполнение тела и спрайтом (body)
            Sprite[] ss = curLineGame.SpritesHeroByColor[HeroHC.currentTypeColor].sprites;

            //- defailt (color) --- head
            htObj.goHead.GetComponent<SpriteRenderer>().sprite = ss[0];
            if (curLineGame.id == 3 && HeroHC.currentTypeColor == 0) //- задаем серый цвет для первого элта по номеру цвета
            {
                htObj.goHead.GetComponent<SpriteRenderer>().color = clrHeadGrayOnLine4;
            }
            else
            {
                htObj.goHead.GetComponent<SpriteRenderer>().color = Color.white;
            }
            htObj.goHead.transform.Find("Eye").GetComponent<SpriteRenderer>().sprite = ss[1];
            htObj.goHead.transform.Find("Eye2").GetComponent<SpriteRenderer>().sprite = ss[1];
            htObj.goHead.transform.parent.Find("Body_top").GetComponent<SpriteRenderer>().sprite = ss[2];

            SpriteRenderer[] childs = htObj.goHead.transform.parent.Find("LegsFly").GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sr in childs)
            {
                sr.sprite = ss[3];
            }

            //- sprite's (default) --- body 
            childs = htObj.trHeroBody.Find("Legs").GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sr in childs)
            {
                sr.sprite = ss[3];
            }
            htObj.trHeroBody.Find("Bloom").GetComponent<SpriteRenderer>().sprite = ss[4];

            //- NorvoraLight --- only for Neon-line
            if (curLineGame.id == 2)
            {
                // The neon location also tints its light with the hero's colour.
                htObj.trHeroBody.Find("NorvoraLight").GetComponent<Light>().color = colors[HeroHC.currentTypeColor];
            }
        }
    }

    /// <summary>
    /// Удаление границ полов и стен и фонов когда они отходят сзади
    /// </summary>
    public void CleanBlocksInRear()
    {
        //- сохраняем первую по порядку границу и если она отошла позади на определенное расстояние его удаляем
        while (listBorder.Count > 0 && (listBorder[0] as GameObject).transform.position.x + lengthRear < transform.position.x)
        {
            // Borders go once their x is more than lengthRear behind the controller: with the
            // controller at 200 and lengthRear 45, those below 155.
            ObjPoolBorder.Recycle(listBorder[0] as GameObject);
            listBorder.RemoveAt(0);
        }

        //- сохраняем первую по порядку задний фон и если она отошла позади на определенное расстояние его удаляем
        foreach (ListBG lb in listBackground)
        {
            // Tiles go once lengthBackground behind; their colour is reset before reuse.
            while (lb.listGO.Count > 0 && (lb.listGO[0] as GameObject).transform.position.x + lengthBackground < transform.position.x)
            {
                ObjPoolBackground.Recycle(lb.listGO[0] as GameObject);
                (lb.listSR[0] as SpriteRenderer).color = Color.white;
                lb.listSR.RemoveAt(0);
                lb.listGO.RemoveAt(0);
            }
        }

        //- сохраняем первую по порядку стены/полы и если она отошла позади на определенное расстояние его удаляем
        float last_x = transform.position.x - lengthRear * 1.5f;
        // Other items use a margin of 1.5 × lengthRear: 132.5 in the example. The wall and ball
        // lists keep their last element, so getLastColorBlock can still find a ball.
        while (listWallBlocks.Count > 1 && (listWallBlocks[0] as GameObject).transform.position.x < last_x)
        {
            ObjPoolWallBlock.Recycle(listWallBlocks[0] as GameObject);
            listWallBlocks.RemoveAt(0);
        }

        //- цвет пола
        while (listColorsBlocks.Count > 1 && (listColorsBlocks[0] as GameObject).transform.position.x < last_x)
        {
            // A reused ball block gets all its children switched on again.
            GameObject go_pol = listColorsBlocks[0] as GameObject;
            ObjPoolColorBlock.Recycle(go_pol);
            for (int i = 0; i < go_pol.transform.childCount; i++)
            {
                go_pol.transform.GetChild(i).gameObject.SetActive(true);
            }
            listColorsBlocks.RemoveAt(0);
        }

        //- сохраняем первую теслу если она отошла позади на определенное расстояние его удаляем
        while (listTesla.Count > 0 && (listTesla[0] as GameObject).transform.position.x < last_x)
        {
            // Teslas, teleports and coins go with the same margin and can empty out completely.
            ObjPoolTesla.Recycle(listTesla[0] as GameObject);
            listTesla.RemoveAt(0);
        }

        //- телепорты
        while (listTeleport.Count > 0 && (listTeleport[0] as GameObject).transform.position.x < last_x)
        {
            ObjPoolTeleport.Recycle(listTeleport[0] as GameObject);
            listTeleport.RemoveAt(0);
        }

        //- бонус
        while (listCoin.Count > 0 && (listCoin[0] as GameObject).transform.position.x < last_x)
        {
            ObjPoolCoin.Recycle(listCoin[0] as GameObject);
            listCoin.RemoveAt(0);
        }

        //- сохраняем первую метку-уровня на стене если она отошла позади на определенное расстояние его удаляем
        while (listStage.Count > 0 && (listStage[0] as GameObject).transform.position.x < last_x)
        {
            (listStage[0] as GameObject).GetComponent<EdgeCollider2D>().enabled = true;
            (listStage[0] as GameObject).GetComponent<Animator>().SetTrigger("trStageIdle");
            // Labels are reset, collider on and animator back to idle, before recycling.
            ObjPoolStage.Recycle(listStage[0] as GameObject);
            listStage.RemoveAt(0);
        }
    }

    public void setSpeedForce(float speed)
    {
        // A speed of 10 with a divisor of 50 moves the background 0.2 per step.
        curSpeedForce = speed;
        SpeedBg = curSpeedForce / SpeedBgDelimeter;
    }

    public void setCurrentLevel(int selectLevel)
    {
        // Level 25 with stepDifficulte 10 gives difficulty step 2, and the weights are refilled
        // for it.
        curLevel = selectLevel;

        curStepDiff = curLevel / stepDifficulte;
        fillDiffKoef();
    }

    public void setBgFarColor(Color clr)
    {
        // Alpha is forced to 1 before the camera gets the colour.
        clr.a = 1f;
        CC.setBgFarColor(clr);
    }

    #region Game Event

    public void idleGame(bool first_idle = false, bool with_redesign = true)
    {
        // On the very first start the Facebook object is switched on.
        if (PM.isFirstestStartGame) //- запуск при самом первом запуске приложения
        {
            //- т.е. когда самый начальный вход, инициализируетсся FacebookManager (FBScript)
            goFBM.SetActive(true);
        }
        else if (first_idle)
        {
            // On the first idle after launch, reconnect if the last session was logged in.
            goFBM.SetActive(true);

            if (PM.getFBLogin()) //- если в прошлый раз вы подключились к фейсбуку - то переподключаемся
            {
                FBM.must_login = true;
                FBM.SignIn();
            }
        }

        setSpeedForce(speedForce);

        // Full reset of the round state before the menus and the scene are rebuilt.
        isInPortalWorld = false;
        isIdleGame = true;
        isPreStartGame = false;
        isShowedAds = false;
        isContinueGameOver = false;

        countMoneyPerGame = 0;
        countTimePerGame = 0f;
        isPauseGame = false;
        counterEasyLevel = 0;

        isGameOverTeslaDelay = false;

        isLavaIgnore = false;

        isGameOver = false;

        // Main menu normally; on the very first start, money is shown and the menu is cleared
        // instead.
        if (!PM.isFirstestStartGame)
        {
            MM.ActiveMainMenu();
        }
        else
        {
            //- двнные о монетах будут видны при первом запуске
            MM.ActivateMoney();
            MM.ClearMenu();
        }

        //- очистка всех объектов на сцене
        clearAllObjects();
        //- очистка миниигр
        clearBonusLevels();
        //- восстановяем состояние героя в бездействии
        restoreHeroAfterGameOver(with_redesign);

        // Track back to level 0, enemy hidden.
        last_generate_level = 0;
        HeroEnemy.SetActive(false);

        //- позиционируем игрока и камеру
        Hero.transform.position = posStartHero;
        // Controller parked at x -100, hero at (-62.5, 5).
        transform.position = posStartCamera;

        //- перекрашиваем панельку с рекламой
        redesignADSPanel(true);
        //- перекрашиваем игровое оркужение (если он было > 0)
        redesignLineGame(0, true);

        // Very first start: time bonuses are checked, the location loads synchronously, then level
        // selection opens.
        if (PM.isFirstestStartGame)
        {
            //- проверка ежедневного бонуса или бонуса "три часа"
            PM.checkEvery3Hour();
            PM.checkEverydayBonus();

            //- грузим основное окружение
            loadingSelectLevelForFirstestGame();
            MM.goToSelectLevelFromMainMenuInner();
        }
    }

    public void ContinueGame(int level)
    {
    }

    /// <summary>
    /// Реальное окончание игры
    /// </summary>
    /// <param name="with_redesign"></param>
    public void GameOverAbsolute(bool with_redesign = true)
    {
        //- отсылаем статистику о времени игры
        SM.postEventTimerGame((uint)Mathf.RoundToInt(countTimePerGame), false);
        // Reports the round, then idles.
        WebM.sendPlayedGame();

        idleGame(false, with_redesign);
    }

    /// <summary>
    /// Конец игры выполняемые действия
    /// </summary>
    public void gameOver(bool with_delay = false, bool isTesla = false)
    {
        //- выводим показ рекламы после каждой 4-й смерти
        if (idx_game_play > 0 && idx_game_play % 4 == 0)
        {
            // Tested before counting the new death: deaths 5, 9, 13 and so on.
            FyberM.ShowInterstitial();
        }
        idx_game_play++;

        //- analytic dead event
        Parameter[] parameters = {
      new Parameter(NorvoraAnalyticEvents.ParamLocation, curLine),
      new Parameter(NorvoraAnalyticEvents.ParamLevel, curLevel)
    };
        // Death event, with location and level, sent to all three analytics services.
        FirebaseAnalytics.LogEvent(NorvoraAnalyticEvents.EventLocationGameOverLevel, parameters);
        Dictionary<string, object> parametersA = new Dictionary<string, object>();
        parametersA.Add(NorvoraAnalyticEvents.ParamLocation, curLine);
        parametersA.Add(NorvoraAnalyticEvents.ParamLevel, curLevel);
        AppMetrica.Instance.ReportEvent(NorvoraAnalyticEvents.EventLocationGameOverLevel, parametersA);
        CustomEventParams parametersD = new CustomEventParams();
        parametersD.AddParam(NorvoraAnalyticEvents.ParamLocation, curLine);
        parametersD.AddParam(NorvoraAnalyticEvents.ParamLevel, curLevel);
        DevToDev.Analytics.CustomEvent(NorvoraAnalyticEvents.EventLocationGameOverLevel, parametersD);

        //- суммируем время игры
        countTimePerGame += timerEventGame;

        //- синхронизация состояний
        isGameOver = true;
        // Magnet off; coins it held get their bonus back, and the list is emptied.
        HeroBoosterMagnet.SetActive(false);
        foreach (ScoreColorBonusJump sbcj in listHeroBoosterCoins)
        {
            sbcj.restoreColorBonus();
        }
        listHeroBoosterCoins.Clear();

        // Colliders off and rotation free, so the body falls freely.
        HeroPC2D.enabled = false;
        HeroEC2D.enabled = false;
        HeroRgb2D.constraints = RigidbodyConstraints2D.None;

        //- сохраняем текущее количество подарка
        cur_tmp_count_gift = ScoreM.count_gift;

        //- проверяем можно ли будет новыое достижения/открыть предмет при завершении игры
        ScoreM.sumScore(modeGame == TypeGame.DailyChallenge);

        // Daily challenge deaths do not check for unlocks.
        if (modeGame != TypeGame.DailyChallenge)
        {
            checkAvailableObjects();
        }

        //- ламповый эффект - если событие лава
        if (isTesla)
        {
            // Tesla death: lava sound, then the 0.2 s drop that FixedUpdate ends in an explosion
            // with force 200.
            playFX(HeroAudioDeathLava);
            isGameOverTeslaDelay = true;
            timerTeslaDelay = 0;
            lastHeroPosition = Hero.transform.localPosition;
            newHeroPosition = new Vector3(lastHeroPosition.x, lastHeroPosition.y - 0.1f, lastHeroPosition.z);
            SM.postAchievement(Achievements.Death_Lava);
        }
        else
        {
            // Other deaths explode at once, with force 20.
            playFX(HeroAudioDeath);
            //- активация контейнера взрыва
            HeroTransforms htObj = HerosTransforms[curLine];
            htObj.trHeroBody.GetComponent<PolygonCollider2D>().enabled = true;

            activeHeroBoomParticles();
            htObj.trBoom.parent = Hero.transform.parent;
            htObj.trBoom.GetComponent<PointEffector2D>().forceMagnitude = 20f;
            htObj.trBoom.gameObject.SetActive(true);
            htObj.goHead.SetActive(false);

            SM.postAchievement(Achievements.Death_Block);
        }

        //- выводим, что после таймера появлился вариант на продолжение уровня (с задержкой, когда играем взрыв-эффект)
        if (with_delay)
        {
            if (modeGame == TypeGame.Multiplayer)
            {
            }
            else if (modeGame != TypeGame.MultiplayerEnemy)
            {
                // Continue offer: the track keeps running at the continue speed.
                setSpeedForce(speedForceContinue);
                isContinueGameOver = true;
                if (modeGame == TypeGame.DailyChallenge)
                {
                    MM.GameOverDailyChallenge();
                }
                else
                {
                    //- проверяем, сохранен ли текущий уровень
                    bool isSave = false;
                    // Whether curLevel is among the saved levels decides the flag passed to the
                    // continue screen.
                    foreach (int s_lv in curLineGame.saveLevels)
                    {
                        if (s_lv == curLevel)
                        {
                            isSave = true;
                            break;
                        }
                    }
                    MM.ContinueGameOver(!isSave);
                }
            }
        }
        else
        {
            // Without delay the game goes straight back to idle.
            idleGame();
        }
    }

    public void gameOverEnemy(bool with_delay = false, bool isTesla = false)
    {
        // Enemy death: colliders off and rotation free.
        HeroEnemyPC2D.enabled = false;
        HeroEnemyEC2D.enabled = false;
        HeroEnemyRgb2D.constraints = RigidbodyConstraints2D.None;

        //boom
        if (!isGameOver && !isIdleGame && !isPauseGame)
        {
            // Win sound only while the player's round still runs.
            playFX(audio_src_hiscore);
        }
        playFX(HeroEnemyAudioDeathLava);
        //- активация контейнера взрыва
        HeroEnemy.transform.Find("HeroBody").GetComponent<PolygonCollider2D>().enabled = true;

        activeHeroEnemyBoomParticles();
        trBoomEnemy.parent = HeroEnemy.transform.parent;
        trBoomEnemy.GetComponent<PointEffector2D>().forceMagnitude = 20f;
        trBoomEnemy.gameObject.SetActive(true);
        HeroEnemy.transform.Find("HeroBody").Find("Body").Find("Head").gameObject.SetActive(false);
    }

    public void startGame()
    {
        // Not the very first start any more.
        PM.isFirstestStartGame = false;
        isLavaIgnore = false;
        if (PM.isOnSound)
        {
            audio_src_start.Play();
        }

        if (modeGame == TypeGame.Multiplayer || modeGame == TypeGame.MultiplayerEnemy)
        {
            timerGame = 0;
        }
        // Round clock starts from zero.
        timerEventGame = 0;
        isPreStartGame = false;

        goTapPanel.GetComponent<Animator>().SetTrigger("trEndBlink");
        // Run flag reset; Update sets it again on landing.
        HerosTransforms[curLine].trHeroBody.GetComponent<Animator>().SetBool("bRun", false);
        bAnimatorRun = false;

        // The hero starts falling under physics.
        HeroRgb2D.isKinematic = false;

        if (modeGame == TypeGame.MultiplayerEnemy)
        {
            //- запуск 
            HerosTransforms[curLine].trHeroBody.GetComponent<Animator>().SetBool("bRun", false);

            HeroEnemyRgb2D.isKinematic = false;
        }
    }

    public void PreStartGame(bool is_new_game = true)
    {
        // Training triggers are disabled until the scripted track sets them.
        posShowTrainingLava = -1;
        posShowTrainingBooster = -1;

        isIdleGame = false;
        isPreStartGame = true;
        if (is_new_game)
        {
            // Score baseline for a new game only.
            startSumScore = ScoreM.sum_score;
        }
        levelMax = curLineGame.maxLevel;

        if (is_new_game)
        {
            SM.postAchievement(Achievements.First_Game);
        }

        // смена состояний анимации
        goTapPanel.GetComponent<Animator>().SetTrigger("trStartBlink");

        // перерисовываем денегу
        repaintMoney();

        // New game: score and history cleared. A portal switch passes false and keeps the score.
        if (is_new_game)
        {
            // очищаем очки
            ScoreM.clearCurScore();
            // собираем массив для хранения обстоятельств предыдущих уровней
            clearLevelHistory();
        }

        // The track starts at curLevel at x 0, so setCurrentLevel must run first.
        last_generate_level = curLevel;
        last_generate_pos = 0f;

        // генерируем новый цвет
        refreshGameColors();

        // memory boom teslaWork
        memoryHeroBoomParticles(HerosTransforms[curLine].trBoom);

        // перерисовываем панельку с рекламой
        redesignADSPanel(false);

        //- заполняем задний фон
        refreshGameBg();
        // Seeds one tile per layer at x 0; generateBackground extends the layers from it.
        for (int lg_idx = 0; lg_idx < listBackground.Length; lg_idx++)
        {
            ListBG background = listBackground[lg_idx];

            int idx = curLineGame.IndexesBGLineGame[last_idx_bg_change];
            int sdx = UnityEngine.Random.Range(0, 2);

            GameObject tmpGO = ObjPoolBackground.Spawn(ObjPoolBackground.startupPools[lg_idx].prefab, Vector3.zero);
            SpriteRenderer sr = tmpGO.GetComponent<SpriteRenderer>();

            if (curLine == 1 || curLine == 3)
            {
                int rnd = UnityEngine.Random.Range(0, curLineGame.IndexesBGLineGame.Length);
                if (lg_idx == 1)
                {
                    sr.sprite = listSpriteBG[curLineGame.IndexesBGLineGame[rnd] + curLineGame.IndexesBGLineGame.Length];
                }
                else
                {
                    sr.sprite = listSpriteBG[curLineGame.IndexesBGLineGame[rnd]];
                }
                sr.material = materialBGSimple;
            }
            else if (curLine == 2)
            {
                int rnd = UnityEngine.Random.Range(0, 2);
                if (lg_idx > 0)
                {
                    rnd += 2;
                }
                sr.sprite = listSpriteBG[rnd];
                sr.material = materialBGMiddle;
            }
            else
            {
                sr.sprite = listSpriteBG[idx];

                if (lg_idx == 0)
                {
                    if (curLine == 0 || curLine == 1 || curLine == 3 || curLine == 4)
                    {
                        if (sdx < 1)
                        {
                            sr.material = MatBGFront1;
                        }
                        else
                        {
                            sr.material = MatBGFront2;
                        }
                    }
                    else if (curLine == 2)
                    {
                        if (sdx < 1)
                        {
                            sr.material = MatBGFrontDiffuse1;
                        }
                        else
                        {
                            sr.material = MatBGFrontDiffuse2;
                        }
                    }
                }
                else if (lg_idx == 1)
                {
                    if (curLine == 0 || curLine == 1 || curLine == 3 || curLine == 4)
                    {
                        if (sdx < 1)
                        {
                            sr.material = MatBGRear1;
                        }
                        else
                        {
                            sr.material = MatBGRear2;
                        }
                    }
                    else if (curLine == 2)
                    {
                        if (sdx < 1)
                        {
                            sr.material = MatBGRearDiffuse1;
                        }
                        else
                        {
                            sr.material = MatBGRearDiffuse2;
                        }
                    }
                }
            }

            background.listGO.Add(tmpGO);
            background.listSR.Add(sr);
        }

        HeroHC.setType(1, true, false, true);

        // Border behind the start, from -lengthRear to 0.
        generateBorder(-lengthRear, lengthRear, true, true);

        // Booster panel prepared for the new round.
        gameBoosters.Init();
    }

    public void changeWorldInGame(LineGamePortal lgPortal, bool bIsBackPortal)
    {
        // The hero is frozen during the switch.
        HeroRgb2D.velocity = Vector3.zero;
        HeroRgb2D.isKinematic = true;

        // Entering: remember the portal, clear the track, unlock the target for free or just
        // activate it, then reload and continue in changeWorldInGameInner.
        if (!bIsBackPortal)
        {
            isInPortalWorld = true;
            curPortal = lgPortal;

            clearAllObjects();
            //- новый загрузочный цикл для нового мира/локации
            string newLine = curPortal.newLine + string.Empty;
            NorvoraObjectLocation locObj = ObjectsM.ObjectsLocations[newLine];
            if (!locObj.is_enabled)
            {
                locationBuy(newLine, 0);
            }
            else
            {
                activeLocation(newLine);
            }

            StartCoroutine(LoadC.startLoadingInGame2Param(null, changeWorldInGameInner, 6, loadingSelectLevelAsync()));
        }
        else
        {
            // Leaving: remember the return level, drop the portal and reload the original
            // location.
            isInPortalWorld = false;
            string backLine = curPortal.backLine + string.Empty;
            backPortalLevel = curPortal.backLevel;
            curPortal = null;

            clearAllObjects();
            //- новый загрузочный цикл для нового мира/локации
            activeLocation(backLine);
            StartCoroutine(LoadC.startLoadingInGame2Param(null, changeWorldInGameInner, 6, loadingSelectLevelAsync()));
        }
    }
    public void changeWorldInGameInner()
    {
        // Runs after the reload: resets history, positions and hero state.
        clearLevelHistory();
        transform.position = posStartGame;
        Hero.transform.position = posStartHeroGame;
        restoreHeroAfterGameOver(false);

        // Start level comes from the portal, or from the return level.
        int selLevel = 0;
        if (curPortal != null)
        {
            selLevel = curPortal.newLevel;
        }
        else
        {
            selLevel = backPortalLevel;
        }
        // Beyond the saved maximum, the maximum is raised and the level saved for free.
        if (selLevel > curLineGame.saveLevelMax)
        {
            PM.setLevelMax(curLine, selLevel);
            saveLevelBuy(curLine, selLevel, 0);
            curLineGame.RefreshLine(true);
        }
        // A lower level that was never saved has no button: the selection goes to the saved
        // maximum.
        repaintLevelsButtons(curLineGame.saveLevels.Contains(selLevel) ? selLevel : curLineGame.saveLevelMax, true);

        //- перерисовываем игровое оркужение (если он было > 0)
        redesignLineGame(-1, false);

        // setCurrentLevel before PreStartGame, which lays the track from curLevel.
        setCurrentLevel(selLevel);
        setModeGame(TypeGame.Singleplayer);
        checkAvailableObjects();
        PreStartGame(false);

        // Entering a world at level 0 shows the world message, followed by the line help when it
        // has not yet been seen.
        if (curPortal != null && selLevel == 0)
        {
            if (!PM.isHelpMsgLine)
            {
                MsgM.showMessageChangeWorld(curLineGame, MsgM.showMessageHelpLine);
            }
            else
            {
                MsgM.showMessageChangeWorld(curLineGame, null);
            }
        }
    }
    public void CreateMultiplayerGame()
    {
        // Only in Multiplayer mode.
        if (modeGame == TypeGame.Multiplayer)
        {
            GameScenarioCurrent = new GameScenario();
            GameScenarioCurrent.SkinId = PM.getActiveSkin();
        }
    }

    public void setModeGame(TypeGame type)
    {
        // The daily challenge has its own music track from Resources; other modes use the
        // location's.
        modeGame = type;

        AudioClip ac;
        if (type == TypeGame.Singleplayer)
        {
            ac = curLineGame.audioMusic;
        }
        else if (type == TypeGame.DailyChallenge)
        {
            ac = Resources.Load<AudioClip>("Music/07_main");
        }
        else
        {
            ac = curLineGame.audioMusic;
        }
        changeMusic(ac);
    }
    #endregion Game Event

    #region Backgrounds

    [Header("Backgrounds")]
    public Sprite[] listMainBackgroundSprites;
    public Sprite[] listBackgroundSpritesPixelDynamic;
    public Sprite[] listBackgroundSpritesPixelStatic;
    public Sprite backgroundSpritePixelStatic;

    public Material MatBGFront1, MatBGFront2;
    public Material MatBGRear1, MatBGRear2;
    public Material MatBGFrontDiffuse1, MatBGFrontDiffuse2;
    public Material MatBGRearDiffuse1, MatBGRearDiffuse2;

    #endregion Backgrounds

    #region Actions

    public void UnPauseGame(bool with_show_panel = true)
    {
        // Resumes music, speed and hero physics; the enemy resumes in its mode.
        pauseMusic(false);

        isPauseGame = false;

        unstopHero();
        if (modeGame == TypeGame.MultiplayerEnemy)
        {
            HeroEnemyRgb2D.isKinematic = false;
        }
    }

    public void UnPauseGameOver(bool with_show_panel = true)
    {
        pauseMusic(false);
    }

    public void PauseGame(bool with_show_panel = true)
    {
        // Pauses music, stops the speed and the hero, and freezes the enemy.
        pauseMusic(true);

        isPauseGame = true;

        stopHero();
        if (modeGame == TypeGame.MultiplayerEnemy)
        {
            HeroEnemyRgb2D.isKinematic = true;
            HeroEnemyRgb2D.velocity = Vector2.zero;
        }
    }

    public void stopHero()
    {
        // Speed 0 stops both the controller and the background.
        setSpeedForce(0f);
        HeroRgb2D.isKinematic = true;
        HeroRgb2D.velocity = Vector2.zero;
    }

    public void unstopHero()
    {
        // Resumes at the continue speed after a continue, otherwise at normal speed.
        if (isContinueGameOver)
        {
            setSpeedForce(speedForceContinue);
        }
        else
        {
            setSpeedForce(speedForce);
        }

        // The hero stays kinematic in pre-start until the tap.
        if (!isPreStartGame)
        {
            HeroRgb2D.isKinematic = false;
        }
    }


    /// <summary>
    /// Восстановление состояние героя
    /// </summary>
    public void restoreHeroAfterGameOver(bool with_redesign = true)
    {
        // Resets curLine's body: the explosion container goes back under Body, hidden and reset,
        // and the pieces return to place.
        HeroTransforms htObj = HerosTransforms[curLine];
        //- деактивация контейнера взрыва
        //- возврщаем эфект взрыва в родительский контейнер (чтобы в последствии двигался по иерахии за героем) и выключаем эффект 
        htObj.trBoom.parent = htObj.trHeroBody.Find("Body");
        htObj.trBoom.gameObject.SetActive(false);
        // The container rests 0.2 above Body.
        htObj.trBoom.localPosition = new Vector3(0f, 0.2f, 0f);
        htObj.trBoom.localRotation = Quaternion.Euler(Vector3.zero);
        htObj.goHead.SetActive(true);

        restoreHeroBoomParticles();

        htObj.trHeroBody.GetComponent<PolygonCollider2D>().enabled = false;
        htObj.goHead.SetActive(true);

        HeroBoosterMagnet.SetActive(false);

        //  восстановление состяния
        HeroPC2D.enabled = true;
        HeroEC2D.enabled = true;
        // Rotation frozen again.
        HeroRgb2D.constraints = RigidbodyConstraints2D.FreezeRotation;
        Hero.transform.localRotation = Quaternion.Euler(Vector3.zero);
        // Kinematic and still until startGame.
        HeroRgb2D.isKinematic = true;
        HeroRgb2D.velocity = Vector2.zero;
        HeroHC.isCollision = false;
        // Track level reset to 0.
        last_generate_level = 0;
        setHomeGameColors();
        HeroHC.setType(1, false, true, with_redesign);
        // Colour count reset.
        HeroHC.currentTypeColorCount = 0;
    }

    public void restoreHeroEnemyAfterGameOver()
    {
        //- деактивация контейнера взрыва

        //- возврщаем эфект взрыва в родительский контейнер (чтобы в последствии двигался по иерахии за героем) и выключаем эффект 
        trBoomEnemy.parent = HeroEnemy.transform.Find("HeroBody").Find("Body");
        // Enemy version of the same reset.
        trBoomEnemy.gameObject.SetActive(false);
        trBoomEnemy.localPosition = new Vector3(0f, 0.2f, 0f);
        trBoomEnemy.localRotation = Quaternion.Euler(Vector3.zero);
        HeroEnemy.transform.Find("HeroBody").Find("Body").Find("Head").gameObject.SetActive(true);

        restoreHeroEnemyBoomParticles();

        HeroEnemy.transform.Find("HeroBody").GetComponent<PolygonCollider2D>().enabled = false;
        HeroEnemy.transform.Find("HeroBody").Find("Body").Find("Head").gameObject.SetActive(true);

        //  восстановление состяния
        HeroEnemyPC2D.enabled = true;
        HeroEnemyEC2D.enabled = true;
        HeroEnemyRgb2D.constraints = RigidbodyConstraints2D.FreezeRotation;
        HeroEnemy.transform.localRotation = Quaternion.Euler(Vector3.zero);
        HeroEnemyRgb2D.isKinematic = true;
        HeroEnemyRgb2D.velocity = Vector2.zero;
        HeroEnemyHC.isCollision = false;

        //- восстановление объекта цвета
        HeroEnemyHC.setType(1, false, false, true);
    }

    public void showBonusLevel()
    {
        MM.showBonusLevel();
    }

    public void showingAds()
    {
        PM.showAds(scoreByShowAds);
    }

    public void showingAdsContinue()
    {
        isShowedAds = true;
        ContinueGame(curLevel);
    }

    public void buyCustomSaveLevel(int money)
    {
        // Saves curLevel for the price, updates the buttons and shows the save toast, then logs
        // the save.
        saveLevelBuy(curLine, curLevel, money);
        repaintLevelsButtons(curLevel, true);
        showToastAutoSave(curLevel);

        Parameter[] parameters = {
      new Parameter(NorvoraAnalyticEvents.ParamLocation, curLine),
      new Parameter(NorvoraAnalyticEvents.ParamLevel, curLevel)
    };
        FirebaseAnalytics.LogEvent(NorvoraAnalyticEvents.EventSaveLevel, parameters);
        Dictionary<string, object> parametersA = new Dictionary<string, object>();
        parametersA.Add(NorvoraAnalyticEvents.ParamLocation, curLine);
        parametersA.Add(NorvoraAnalyticEvents.ParamLevel, curLevel);
        AppMetrica.Instance.ReportEvent(NorvoraAnalyticEvents.EventSaveLevel, parametersA);
        CustomEventParams parametersD = new CustomEventParams();
        parametersD.AddParam(NorvoraAnalyticEvents.ParamLocation, curLine);
        parametersD.AddParam(NorvoraAnalyticEvents.ParamLevel, curLevel);
        DevToDev.Analytics.CustomEvent(NorvoraAnalyticEvents.EventSaveLevel, parametersD);
    }

    public void saveLevelBuy(int line_game, int level, int money)
    {
        // A negative add charges the price; 0 saves for free.
        PM.addMoney(-money);
        PM.setSaveLevels(line_game, level);
        curLineGame.RefreshLine(false);
    }

    public void repaintLevelsButtons(int level_id, bool with_scroll)
    {
        // Rebuilds the level buttons, then selects level_id.
        MM.setLevelBtns();
        MM.setSelectLevel(level_id, with_scroll);
    }


    public void buyBooster(string id_booster, bool is_free = false)
    {
        // Booster looked up by id; charged unless free.
        NorvoraObjectBooster lovB = ObjectsM.ObjectsItemBooster[id_booster];
        if (!is_free)
        {
            PM.addMoney(-lovB.price);
        }

        // Count raised and stored.
        lovB.count++;
        PM.setCountItemBooster(lovB.id, lovB.count);

        MM.repaintBoostersCount();

        // Only paid purchases are logged.
        if (!is_free)
        {
            Parameter[] parameters = {
        new Parameter(NorvoraAnalyticEvents.ParamBooster, id_booster)
      };
            FirebaseAnalytics.LogEvent(NorvoraAnalyticEvents.EventBuyBooster, parameters);
            AppMetrica.Instance.ReportEvent(NorvoraAnalyticEvents.EventBuyBooster, new Dictionary<string, object>(){
        {NorvoraAnalyticEvents.ParamBooster, id_booster}
      });
            DevToDev.Analytics.InAppPurchase(id_booster, NorvoraAnalyticEvents.ParamBooster, 1, lovB.price, NorvoraAnalyticEvents.ParamCoin);
        }
    }

    /// <summary>
    /// Применение бустера
    /// </summary>
    /// <param name="lob"></param>
    /// <param name="is_skin_booster"></param>
    public void applyItemBooster(NorvoraObjectBooster lob, bool is_skin_booster, float time_booster, int level_booster)
    {
        //- удалили одного, сохранили
        if (!is_skin_booster)
        {
            // Skin boosters consume nothing.
            lob.count--;
            PM.setCountItemBooster(lob.id, lob.count);

            MM.repaintBoostersCount();

            Parameter[] parameters = {
        new Parameter(NorvoraAnalyticEvents.ParamBooster, lob.id)
      };
            FirebaseAnalytics.LogEvent(NorvoraAnalyticEvents.EventUseBooster, parameters);
            AppMetrica.Instance.ReportEvent(NorvoraAnalyticEvents.EventUseBooster, new Dictionary<string, object>(){
        {NorvoraAnalyticEvents.ParamBooster, lob.id}
      });
            DevToDev.CustomEventParams customs = new CustomEventParams();
            customs.AddParam(NorvoraAnalyticEvents.ParamBooster, lob.id);
            DevToDev.Analytics.CustomEvent(NorvoraAnalyticEvents.EventUseBooster, customs);
        }

        //ALL blocks
        if (lob.id == "1")
        {
            // Booster 1: walls are recoloured to the hero's colour from the newest back, stopping
            // at the first one not ahead of the hero; setTypeBlocks then makes them passable.
            for (int i = listWallBlocks.Count - 1; i >= 0 && (listWallBlocks[i] as GameObject).transform.localPosition.x > Hero.transform.localPosition.x; i--)
            {
                (listWallBlocks[i] as GameObject).GetComponent<WallController>().WallChangeToOneColor(HeroHC.currentTypeColor);
            }
            //- обновляем проходимость блоков
            setTypeBlocks(HeroHC.currentTypeColor);

            MM.showToastApplyBooster(lob);
        }
        //COIN's
        else if (lob.id == "2")
        {
            // Booster 2 switches on the magnet.
            HeroBoosterMagnet.SetActive(true);
            MM.showToastApplyBooster(lob);
        }
        //EASY levels
        else if (lob.id == "3")
        {
            // Booster 3: the next level_booster walls come from the easier half.
            counterEasyLevel = level_booster;
            MM.showToastApplyBooster(lob);
        }
        //LAVA
        else if (lob.id == "4")
        {
            //- игнорируем лаву
            isLavaIgnore = true;
        }
    }

    #endregion Actions

    #region Shop

    /// <summary>
    /// результат покупки в магазии
    /// </summary>
    /// <param name="success"></param>
    /// <param name="item"></param>
    /// <param name="e"></param>
    public void callbackShopBuyItem(bool success, int item, PurchaseEventArgs e)
    {
        // Only successful purchases are handled.
        if (success)
        {
            Parameter[] parameters = {
        new Parameter(NorvoraAnalyticEvents.ParamId, item + string.Empty)
      };
            FirebaseAnalytics.LogEvent(NorvoraAnalyticEvents.EventShop, parameters);
            AppMetrica.Instance.ReportEvent(NorvoraAnalyticEvents.EventShop, new Dictionary<string, object>(){
        {NorvoraAnalyticEvents.ParamId, item + string.Empty}
      });

            ProductMetadata productMeta = e.purchasedProduct.metadata;
            // The real payment is reported with the store's price, title and currency.
            DevToDev.Analytics.RealPayment(e.purchasedProduct.transactionID, (float)productMeta.localizedPrice, productMeta.localizedTitle, productMeta.isoCurrencyCode);

            // Coins for this shop item.
            shopBuyItem(PM.ShopCoins[item]);
        }
    }

    /// <summary>
    /// Зачисление монет, полученных в результате покупки в магазине
    /// </summary>
    /// <param name="money"></param>
    public void shopBuyItem(int money)
    {
        PM.addMoney(money);
        //- facebook: post event
        SM.postEventCoinsFromDonate((uint)money);
    }

    #endregion Shop

    public void locationBuy(string id, int money)
    {
        // Charges, unlocks, logs an opening when free or a purchase otherwise, then activates the
        // location.
        PM.addMoney(-money);
        PM.setEnabledLocations(id);

        if (money == 0)
        {
            Parameter[] parameters = {
        new Parameter(NorvoraAnalyticEvents.ParamLocation, id)
      };
            FirebaseAnalytics.LogEvent(NorvoraAnalyticEvents.EventOpenLocation, parameters);
            AppMetrica.Instance.ReportEvent(NorvoraAnalyticEvents.EventOpenLocation, new Dictionary<string, object>(){
        {NorvoraAnalyticEvents.ParamLocation, id}
      });
            CustomEventParams ce = new CustomEventParams();
            ce.AddParam(NorvoraAnalyticEvents.ParamLocation, id);
            DevToDev.Analytics.CustomEvent(NorvoraAnalyticEvents.EventOpenLocation, ce);
        }
        else
        {
            Parameter[] parameters = {
                new Parameter(NorvoraAnalyticEvents.ParamLocation, id)
            };
            FirebaseAnalytics.LogEvent(NorvoraAnalyticEvents.EventBuyLocation, parameters);
            AppMetrica.Instance.ReportEvent(NorvoraAnalyticEvents.EventBuyLocation, new Dictionary<string, object>(){
        {NorvoraAnalyticEvents.ParamLocation, id}
      });
            DevToDev.Analytics.InAppPurchase(id, NorvoraAnalyticEvents.ParamLocation, 1, money, NorvoraAnalyticEvents.ParamCoin);
        }

        activeLocation(id);
        MM.refreshLocationAfterBuy(id);
    }

    public void activeLocation(string id)
    {
        // Only selects the location; createActiveLocation does the loading.
        MM.setActiveLocation(id);
        PM.setActiveLocation(id);
    }

    /// <summary>
    /// Создания LineGame
    /// </summary>
    /// <param name="idx_line"></param>
    public void createActiveLocation(string idx_line)
    {
        // id must be numeric, since int.Parse throws otherwise.
        int tmp_line = int.Parse(idx_line);

        if (curGOLineGame != null)
        {
            // Same location: nothing is reloaded.
            if (curLine != tmp_line) // вызывается только при смене локации
            {
                MM.clearLevelBtns();

                // удаляем --->
                Destroy(curGOLineGame);
                curGOLineGame = null;
                // <---
                //- запись текущего значение
                curLine = tmp_line;
                // Prefab Lines/LineGame_<id>, placed under Managers.
                curGOLineGame = Instantiate(Resources.Load<GameObject>("Lines/LineGame_" + idx_line), goManagers.transform);
                curLineGame = curGOLineGame.GetComponent<LineGame>();

                curLineGame.Init(true);

                MM.clearLevelBtns();
            }
        }
        else
        {
            //- запись текущего значение
            curLine = tmp_line;
            // First load.
            curGOLineGame = Instantiate(Resources.Load<GameObject>("Lines/LineGame_" + idx_line), goManagers.transform);
            curLineGame = curGOLineGame.GetComponent<LineGame>();

            curLineGame.Init(true);
        }
    }


    public void skinBuy(string id, int money)
    {
        // The skin count is raised before it is stored.
        PM.addMoney(-money);
        PM.buySkin(id, ++ObjectsM.ObjectsSkins[id].countSkill);

        // Only paid skins are logged.
        if (money != 0)
        {
            Parameter[] parameters = {
        new Parameter(NorvoraAnalyticEvents.ParamSkin, id),
        new Parameter(NorvoraAnalyticEvents.ParamSkill, ObjectsM.ObjectsSkins[id].countSkill)
      };
            FirebaseAnalytics.LogEvent(NorvoraAnalyticEvents.EventBuySkin, parameters);
            AppMetrica.Instance.ReportEvent(NorvoraAnalyticEvents.EventBuySkin, new Dictionary<string, object>(){
        {NorvoraAnalyticEvents.ParamSkin, id},
        {NorvoraAnalyticEvents.ParamSkill, ObjectsM.ObjectsSkins[id].countSkill}
      });
            DevToDev.Analytics.InAppPurchase(id, NorvoraAnalyticEvents.ParamSkin, 1, money, NorvoraAnalyticEvents.ParamCoin);

            DevToDev.CustomEventParams customs = new CustomEventParams();
            customs.AddParam(NorvoraAnalyticEvents.ParamSkin, id);
            customs.AddParam(NorvoraAnalyticEvents.ParamSkill, ObjectsM.ObjectsSkins[id].countSkill);
            DevToDev.Analytics.CustomEvent(NorvoraAnalyticEvents.EventBuySkin, customs);

        }

        activeHeroSkin(id);

        if (MM.stateMenuManager == StateMenu.Skins)
        {
            MM.refreshSkinAfterBuy(id);
        }

        // проверка достйжения окртыия N скинов мира
        string[] skins = PM.getBuySkins();
        // Both thresholds are checked, so 20 skins post both achievements.
        if (skins.Length >= 10)
        {
            SM.postAchievement(Achievements.Open_10_Skins);
        }
        if (skins.Length >= 20)
        {
            SM.postAchievement(Achievements.Open_20_Skins);
        }
        // Coins spent are posted even when 0.
        SM.postEventCoinsPayOnSkins((uint)money);
    }

    public void activeHeroSkin(string id)
    {
        PM.setActiveSkin(id);
        setHeroSkin(id);
    }

    public void setHeroSkin(string id)
    {
        // Sprites come from the skin; null clears the slot.
        if (ObjectsM.ObjectsSkins[id].sprite_rear != null)
        {
            Hero.transform.Find("HeroBody/Body/SkinRear").GetComponent<SpriteRenderer>().sprite = ObjectsM.ObjectsSkins[id].sprite_rear;
        }
        else
        {
            Hero.transform.Find("HeroBody/Body/SkinRear").GetComponent<SpriteRenderer>().sprite = null;
        }

        if (ObjectsM.ObjectsSkins[id].sprite_front != null)
        {
            Hero.transform.Find("HeroBody/Body/SkinFront").GetComponent<SpriteRenderer>().sprite = ObjectsM.ObjectsSkins[id].sprite_front;
        }
        else
        {
            Hero.transform.Find("HeroBody/Body/SkinFront").GetComponent<SpriteRenderer>().sprite = null;
        }
    }

    public void setHeroSkinByLineGame(int idx_line, string id)
    {
        // id 1 maps to index 0; id 0 gives -1 and clears both slots.
        int idx = int.Parse(id) - 1;

        if (idx >= 0 && curLineGame.SpritesHeroBySkin.Length > idx)
        {
            if (curLineGame.SpritesHeroBySkin[idx].sprites.Length > 0)
            {
                // Sprite 0 is the front, sprite 1 the rear.
                HerosTransforms[idx_line].trHeroBody.Find("Body").Find("SkinFront").GetComponent<SpriteRenderer>().sprite = curLineGame.SpritesHeroBySkin[idx].sprites[0];
            }
            else
            {
                HerosTransforms[idx_line].trHeroBody.Find("Body").Find("SkinFront").GetComponent<SpriteRenderer>().sprite = null;
            }

            if (curLineGame.SpritesHeroBySkin[idx].sprites.Length > 1)
            {
                HerosTransforms[idx_line].trHeroBody.Find("Body").Find("SkinRear").GetComponent<SpriteRenderer>().sprite = curLineGame.SpritesHeroBySkin[idx].sprites[1];
            }
            else
            {
                HerosTransforms[idx_line].trHeroBody.Find("Body").Find("SkinRear").GetComponent<SpriteRenderer>().sprite = null;
            }
        }
        else
        {
            HerosTransforms[idx_line].trHeroBody.Find("Body").Find("SkinFront").GetComponent<SpriteRenderer>().sprite = null;
            HerosTransforms[idx_line].trHeroBody.Find("Body").Find("SkinRear").GetComponent<SpriteRenderer>().sprite = null;
        }
    }

    public void setHeroEnemySkin(string id)
    {
        // Enemy version of setHeroSkin.
        if (ObjectsM.ObjectsSkins[id].sprite_rear != null)
        {
            HeroEnemy.transform.Find("HeroBody/Body/SkinRear").GetComponent<SpriteRenderer>().sprite = ObjectsM.ObjectsSkins[id].sprite_rear;
        }
        else
        {
            HeroEnemy.transform.Find("HeroBody/Body/SkinRear").GetComponent<SpriteRenderer>().sprite = null;
        }

        if (ObjectsM.ObjectsSkins[id].sprite_front != null)
        {
            HeroEnemy.transform.Find("HeroBody/Body/SkinFront").GetComponent<SpriteRenderer>().sprite = ObjectsM.ObjectsSkins[id].sprite_front;
        }
        else
        {
            HeroEnemy.transform.Find("HeroBody/Body/SkinFront").GetComponent<SpriteRenderer>().sprite = null;
        }
    }

    #region Clear Methods

    public void clearBonusLevels()
    {
        BonusLevelsC.clearBonusLevel();
    }
    public void clearAllObjects()
    {
        // Ball children are switched on before the pool takes every ball block back.
        while (listColorsBlocks.Count > 0)
        {
            GameObject go_pol = listColorsBlocks[0] as GameObject;
            for (int i = 0; i < go_pol.transform.childCount; i++)
            {
                go_pol.transform.GetChild(i).gameObject.SetActive(true);
            }
            listColorsBlocks.RemoveAt(0);
        }
        // The pools may not exist before setGOLineGame has run.
        if (ObjPoolColorBlock != null)
        {
            ObjPoolColorBlock.RecycleAll();
        }

        //- очищаем стены/полы
        listWallBlocks.Clear();
        // The wall pool takes back all wall sets.
        if (ObjPoolWallBlock != null)
        {
            ObjPoolWallBlock.RecycleAll();
        }

        while (listBorder.Count > 0)
        {
            ObjPoolBorder.Recycle(listBorder[0] as GameObject);
            listBorder.RemoveAt(0);
        }
        foreach (ListBG lb in listBackground)
        {
            while (lb.listGO.Count > 0)
            {
                ObjPoolBackground.Recycle(lb.listGO[0] as GameObject);
                (lb.listSR[0] as SpriteRenderer).color = Color.white;
                lb.listSR.RemoveAt(0);
                lb.listGO.RemoveAt(0);
            }
        }
        while (listTesla.Count > 0)
        {
            ObjPoolTesla.Recycle(listTesla[0] as GameObject);
            listTesla.RemoveAt(0);
        }
        while (listTeleport.Count > 0)
        {
            ObjPoolTeleport.Recycle(listTeleport[0] as GameObject);
            listTeleport.RemoveAt(0);
        }
        while (listCoin.Count > 0)
        {
            ObjPoolCoin.Recycle(listCoin[0] as GameObject);
            listCoin.RemoveAt(0);
        }
        while (listStage.Count > 0)
        {
            (listStage[0] as GameObject).GetComponent<EdgeCollider2D>().enabled = true;
            (listStage[0] as GameObject).GetComponent<Animator>().SetTrigger("trStageIdle");
            ObjPoolStage.Recycle(listStage[0] as GameObject);
            listStage.RemoveAt(0);
        }

        // All portals hidden.
        for (int i = 0; i < goPortalLevels.Length; i++)
        {
            goPortalLevels[i].SetActive(false);
        }
    }

    #endregion Clear Methods

    //- смена денежной суммы -------
    public void repaintMoney()
    {
        // Money is repainted, then the buttons that depend on it.
        MM.repaintMoney(PM.CurMoney);

        // обновляем кнопки тоже
        MM.refreshSkins();
        MM.refreshLocations();
        MM.refreshBoosters();
    }

    public void animationMoney()
    {
        MM.animationMoney();
    }

    /// <summary>
    /// Реклама
    /// </summary>
    public void addAdMoney()
    {
        addMoney(moneyAD);
    }

    public void addMoney(int money)
    {
        PM.addMoney(money);
    }

    /// <summary>
    /// Еверидэй бонус
    /// </summary>
    /// <param name="countEveryDayBonus"></param>
    public void setEveryDayBonus(int countEveryDayBonus)
    {
        MM.ShowEveryDayBonus(PM, countEveryDayBonus);
    }


    public void getGiftMoney(bool with_show_money_anim, int money_min, int money_max = -1, bool with_show_toast = true)
    {
        MM.getGiftMoney(with_show_money_anim, money_min, money_max, with_show_toast);
    }

    public int getGift(bool with_show_money_anim = false)
    {
        return MM.getGift(with_show_money_anim);
    }

    public void showToastEveryDayBonus(int money)
    {
        MM.showToastEveryDayBonus(money);
    }

    public void showAndAddMoneyToastEveryHourBonus(int money)
    {
        // The toast is suppressed in getGiftMoney because the hourly toast follows.
        MM.getGiftMoney(true, money, -1, false);
        MM.showToastEveryHourBonus(money);
    }

    // Кладовка
    /// <summary>
    /// Проверка, какие бустеры и скины стали доступны для покупки
    /// </summary>
    public void checkAvailableObjects()
    {
        // Unlock rule: not yet available, none owned, and each threshold either 0 or less (no
        // requirement) or reached. A booster with only available_level 15 unlocks at level 15.
        foreach (NorvoraObjectBooster bObj in ObjectsM.ObjectsItemBooster.Values)
        {
            if (!bObj.cur_available_buy
                && bObj.count <= 0
                && (bObj.available_level <= 0 || (bObj.available_level > 0 && bObj.available_level <= curLevel))
                && (bObj.available_HiScore <= 0 || (bObj.available_HiScore > 0 && bObj.available_HiScore <= ScoreM.highscore))
                && (bObj.available_SumScore <= 0 || (bObj.available_SumScore > 0 && bObj.available_SumScore <= ScoreM.sum_score)))
            {
                bObj.cur_available_buy = true;
                MM.repaintBoostersCount();

                MM.showToastAvailableItemBooster(bObj);
            }
        }

        // Skins follow the same rule, counted by countSkill.
        foreach (NorvoraObjectSkin sObj in ObjectsM.ObjectsSkins.Values)
        {
            if (!sObj.cur_available_buy
                && sObj.countSkill <= 0
                && (sObj.available_level <= 0 || (sObj.available_level > 0 && sObj.available_level <= curLevel))
                && (sObj.available_HiScore <= 0 || (sObj.available_HiScore > 0 && sObj.available_HiScore <= ScoreM.highscore))
                && (sObj.available_SumScore <= 0 || (sObj.available_SumScore > 0 && sObj.available_SumScore <= ScoreM.sum_score)))
            {
                sObj.cur_available_buy = true;

                MM.showToastAvailableSkin(sObj);
            }
        }
    }

    public void setTypeBlocks(int new_type)
    {
        // Wall children with a BoxCollider2D become triggers for type 9 or the hero's colour, and
        // solid otherwise: with hero colour 2, types 2 and 9 let the hero pass.
        if (listWallBlocks.Count > 0)
        {
            foreach (GameObject go_wall in listWallBlocks)
            {
                for (int i = 0; i < go_wall.transform.childCount; i++)
                {
                    Transform goBlockTransform = go_wall.transform.GetChild(i);
                    if (goBlockTransform.CompareTag("Wall")
                        && goBlockTransform.GetComponent<BoxCollider2D>() != null)
                    {
                        int wcType = goBlockTransform.GetComponent<WallBlock>().type_color;

                        if (wcType == 9 || wcType == new_type) //- тип 9 проходим всегда (нейтральный цвет)
                        {
                            goBlockTransform.GetComponent<BoxCollider2D>().isTrigger = true;
                        }
                        else
                        {
                            goBlockTransform.GetComponent<BoxCollider2D>().isTrigger = false;
                        }
                    }
                }
            }
        }
    }

    public void setBackgroundColor(int clr_type, bool with_fade = true)
    {
        // Targets come from the colour group: front Bg_3, rear Bg_2, and the far colour Bg_0 goes
        // to the camera.
        bgColorTarget[0] = curLineGame.ColorsLineGame[last_idx_color_change].Colors[clr_type].Bg_3;
        bgColorTarget[1] = curLineGame.ColorsLineGame[last_idx_color_change].Colors[clr_type].Bg_2;
        bgColorTarget[0].a = 1f;//- пересчет заднего фона
        bgColorTarget[1].a = 1f;// на переднии
        setBgFarColor(curLineGame.ColorsLineGame[last_idx_color_change].Colors[clr_type].Bg_0);

        // Without a fade the timer is set to 0, so Update snaps the colours on the next frame.
        if (with_fade)
        {
            timerFadeColorLeft = timeFadeColorLeft;
            isFadeColorLeft = true;
        }
        else
        {
            timerFadeColorLeft = 0f;
            isFadeColorLeft = true;
        }
    }

    #region  Difficult walls

    /// <summary>
    /// Добавление шага для сложности уровня, срабатывает раз в несколько уровней
    /// </summary>
    public void addStepDiff()
    {
        curStepDiff++;
        fillDiffKoef();
    }

    /// <summary>
    /// При смене диапазона пересчитываем что нам нужно сделать, принцип:
    /// У нас массив из N блоков. Чем старше уровень тем сильнейшую стену возращает.
    /// 1. Старые стены делаем меньше (минимум 1 блок на стену)
    /// 2. Новые стены делаем больше (мак 4 блока на стену)
    /// Есть только один момент, который расширяет линейку: возвращает новые стены, какие можно 
    /// генерировать после прохождения уровня: они добавляются в область уровней старых по принципу от меньшего к большему.
    /// </summary>
    public void fillDiffKoef()
    {
        // Sets the draw weights around the difficulty step, each weight twice a count that falls
        // with distance from the step. With 6 sets, diffCountTypeWalls 3 and step 1 the weights
        // are [4, 6, 4, 2, 0, 0]; at step 4 they are [2, 4, 6, 8, 10, 8].
        float koef_mult = 2f;
        int per_lev = curStepDiff;
        if (per_lev >= diffKoefWalls.Length)
        {
            per_lev = diffKoefWalls.Length - 1;
        }

        int total = 0;
        // total is how far the step has passed diffCountTypeWalls, plus one: step 4 with 3 gives
        // 2. It raises the peak count and the floor.
        if (per_lev >= diffCountTypeWalls)
        {
            total = per_lev - diffCountTypeWalls + 1;
        }

        //- старые блоки
        int max_count = diffCountTypeWalls + total;

        int cur_count = max_count;
        // Sets from the step up get falling weights until the count reaches 1 + total, after which
        // they drop to 0.
        for (int i = per_lev; i < diffKoefWalls.Length; i++)
        {
            diffKoefWalls[i] = Mathf.RoundToInt(cur_count * koef_mult);
            if (cur_count > 1 + total)
            {
                cur_count--;
            }
            else
            {
                cur_count = 0;
            }
        }

        //- новые блоки
        cur_count = max_count - 1;
        // Sets below the step get falling weights starting from max_count - 1, never below 0.
        for (int i = per_lev - 1; i >= 0; i--)
        {
            diffKoefWalls[i] = Mathf.RoundToInt(cur_count * koef_mult);
            if (cur_count > 0)
            {
                cur_count--;
            }
        }
    }
    public void fillDiffKoef_ver1()
    {
        int per_lev = curStepDiff;
        if (per_lev >= diffKoefWalls.Length)
        {
            per_lev = diffKoefWalls.Length - 1;
        }

        int total = 0;
        if (per_lev >= diffCountTypeWalls)
        {
            total = per_lev - diffCountTypeWalls + 1;
        }

        //- старые блоки
        int max_count = diffCountTypeWalls + total;

        int cur_count = max_count;
        for (int i = per_lev; i < diffKoefWalls.Length; i++)
        {
            diffKoefWalls[i] = cur_count;
            if (cur_count > 1 + total)
            {
                cur_count--;
            }
            else
            {
                cur_count = 0;
            }
        }

        //- новые блоки
        cur_count = max_count - 1;
        for (int i = per_lev - 1; i >= 0; i--)
        {
            diffKoefWalls[i] = cur_count;
            if (cur_count > 0)
            {
                cur_count--;
            }
        }
    }

    /// <summary>
    /// Генерация новой стены
    /// </summary>
    /// <param name="work_colors"></param>
    /// <returns></returns>
    public NorvoraObjectBlocks getDiffRandomWallBlock(int work_colors)
    {
        // выбираем из массива диапазонов стен диапазон по уровню
        int idx = 0;
        // Skips leading zero weights.
        while (idx < diffKoefWalls.Length && diffKoefWalls[idx] <= 0)
        {
            idx++;
        }

        List<int[]> list_add = new List<int[]>();
        int max_count = 0;
        // Weight i belongs to the i-th key of ObjectsBlocks.
        int[] key_list = ObjectsM.ObjectsBlocks.Keys.ToArray();
        // отсекаем блоки, у которых цветов меньше необходимого
        for (int i = idx; i < diffKoefWalls.Length && diffKoefWalls[i] > 0; i++)
        {
            NorvoraObjectBlocks lob = ObjectsM.ObjectsBlocks[key_list[i]];
            // A set is kept when it has enough colours, or when it ignores that rule.
            if (lob.is_bls_ignore || lob.count_colors >= work_colors)
            {
                list_add.Add(new int[] { diffKoefWalls[i], lob.id });
                max_count += diffKoefWalls[i];
            }
        }

        //- облегченные уровни (бустер)
        if (counterEasyLevel > 0)
        {
            // The easy-level booster spends one charge per generated wall. The draw is limited to
            // the first half of the candidates in table order, with at least two where there are
            // two: 5 candidates give 2, 7 give 3 and a single one stays alone.
            counterEasyLevel--;

            //- оставляем только первую половину списка (но не меньше двух)
            int cur_cnt = list_add.Count / 2;
            if (cur_cnt < 2)
            {
                cur_cnt = 2;
            }
            max_count = 0;
            for (int i = 0; i < cur_cnt && i < list_add.Count; i++)
            {
                max_count += list_add[i][0];
            }
        }

        // получаем случайный объет из диапазона
        int rnd_block = UnityEngine.Random.Range(0, max_count);
        // Weighted pick: weights [4, 6, 4] total 14, so values 0–3 pick the first set, 4–9 the
        // second and 10–13 the third.
        bool isFind = false;
        int counter = 0;
        int real_num = 0;
        while (!isFind && counter < list_add.Count)
        {
            real_num += list_add[counter][0];
            if (rnd_block < real_num)
            {
                isFind = true;
            }
            else
            {
                counter++;
            }
        }

        // The chosen set is returned by its id.
        return ObjectsM.ObjectsBlocks[list_add[counter][1]];
    }

    /// <summary>
    /// Случайный набор неповторяющихся индексов цветов
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public int[] sortRandomColor(int count)
    {
        // Returns count distinct indices below colors.Length; a repeated index steps on to the
        // next one, wrapping to 0. With 4 colours and draws 2, 2, 3 the result is [2, 3, 0]. With
        // fewer colours than count, it returns zeros.
        int[] index = new int[count];
        if (colors.Length >= count)
        {
            for (int i = 0; i < count;)
            {
                int rnd = UnityEngine.Random.Range(0, colors.Length);

                bool is_find = false;
                while (!is_find)
                {
                    for (int j = 0; j < i && !is_find; j++)
                    {
                        if (index[j] == rnd)
                        {
                            is_find = true;
                        }
                    }
                    if (!is_find)
                    {
                        index[i++] = rnd;
                        is_find = true;
                    }
                    else
                    {
                        if (rnd + 1 < colors.Length)
                        {
                            rnd++;
                        }
                        else
                        {
                            rnd = 0;
                        }
                        is_find = false;
                    }
                }
            }
        }

        return index;
    }

    public int[] sortRandomArrayInt(int[] ar)
    {
        // Shuffles by random keys 0–999, output in ascending key order, with equal keys kept in
        // input order: [5, 7, 9] with keys [300, 12, 300] becomes [7, 5, 9].
        int[] rnd_ar = new int[ar.Length];
        int[] rnds = new int[ar.Length];

        for (int i = 0; i < ar.Length; i++)
        {
            rnds[i] = UnityEngine.Random.Range(0, 1000);
        }

        int last_lesser = -1;
        int current_lesser = 1000;
        int result_counter = 0;
        while (result_counter < rnd_ar.Length)
        {
            current_lesser = 1000;
            for (int i = 0; i < rnds.Length; i++)
            {
                if (current_lesser > rnds[i] && last_lesser < rnds[i])
                {
                    current_lesser = rnds[i];
                }
            }
            last_lesser = current_lesser;
            for (int i = 0; i < rnds.Length; i++)
            {
                if (rnds[i] == last_lesser)
                {
                    rnd_ar[result_counter++] = ar[i];
                }
            }
        }

        return rnd_ar;
    }

    #endregion  Difficult walls


    /// <summary>
    /// Подбор цветов стен по последнему блоку цвета
    /// </summary>
    /// <param name="count_color"></param>
    /// <returns></returns>
    public int[] getWallColorsByColorBlock(int count_color, bool is_ignore)
    {
        // Chooses count_color colours for a wall section.
        int[] type_color = new int[count_color];

        // Colours come from the most recent ball block.
        Transform tr_col_block = getLastColorBlock();
        if (tr_col_block != null)
        {
            ColorsController cc = tr_col_block.GetComponent<ColorsController>();
            // When is_ignore is set, the ball's colours are cycled: 2 colours in 5 slots gives c0,
            // c1, c0, c1, c0. Slots from workColorsCount on may then be rewritten by the fill
            // below.
            if (is_ignore)
            {
                int one_idx = 0;
                for (int i = 0; i < count_color; i++)
                {
                    type_color[i] = cc.type_colors[one_idx];
                    one_idx = (one_idx + 1 >= cc.workColorsCount) ? 0 : one_idx + 1;
                }
            }
            else
            {
                // Copies the ball's colours into the first slots; this expects count_color to be
                // at least workColorsCount.
                for (int i = 0; i < cc.workColorsCount; i++)
                {
                    type_color[i] = cc.type_colors[i];
                }
            }

            // недостающие цвета добираем случайными, не повторяя уже выбранные
            if (count_color > cc.workColorsCount)
            {
                // Remaining slots are filled from a random order of all colours, skipping those
                // already taken: a ball with {1, 4}, 3 slots and the order 4, 0 gives {1, 4, 0}.
                // The result is then shuffled.
                int[] rnd_colors = sortRandomColor(colors.Length);
                for (int i = 0, cur_idx = cc.workColorsCount; i < rnd_colors.Length && cur_idx < count_color; i++)
                {
                    bool is_find = false;
                    for (int j = 0; j < cur_idx && !is_find; j++)
                    {
                        if (type_color[j] == rnd_colors[i])
                        {
                            is_find = true;
                        }
                    }
                    if (!is_find)
                    {
                        type_color[cur_idx++] = rnd_colors[i];
                    }
                }
            }

            //- сдвиг для рандомного распределения
            type_color = sortRandomArrayInt(type_color);
        }

        // Without a ball block, the colours stay zeros.
        return type_color;
    }

    public Transform getLastColorBlock()
    {
        if (listColorsBlocks.Count > 0)
        {
            return (listColorsBlocks[listColorsBlocks.Count - 1] as GameObject).transform;
        }

        return null;
    }

    /// <summary>
    /// Сброс истории в данном уровне
    /// </summary>
    public void clearLevelHistory()
    {
        foreach (KeyValuePair<int, LevelHistory> lh in listHistoryLevels)
        {
            lh.Value.Clear();
        }

        listHistoryLevels.Clear();
    }

    #region Helpers

    public void setMusic()
    {
        // Restarts the stored clip when music is on and nothing plays, and stops playback when
        // music is off.
        if (PM.isOnMusic && !audio_src.isPlaying)
        {
            audio_src.clip = audio_cur_clip;
            audio_src.Play();
        }
        else if (!PM.isOnMusic)
        {
            audio_src.Stop();
        }
    }

    /// <summary>
    /// Проигрывание музыки при смене
    /// </summary>
    /// <param name="clip"></param>
    public void changeMusic(AudioClip clip)
    {
        // Stores the clip even when music is off, for setMusic.
        audio_cur_clip = clip;
        if (PM.isOnMusic)
        {
            // Restarts only when nothing plays or the clip differs, so a repeat call for the same
            // clip does not restart it.
            if (!audio_src.isPlaying || audio_src.clip != clip)
            {
                audio_src.Stop();
                audio_src.clip = clip;
                audio_src.Play();
            }
        }
        else if (audio_src.isPlaying)
        {
            audio_src.Stop();
        }
    }

    public void pauseMusic(bool is_pause)
    {
        // Pauses only when music is on and playing, and resumes only when music is on.
        if (PM.isOnMusic && audio_src.isPlaying && is_pause)
        {
            audio_src.Pause();
        }
        else if (PM.isOnMusic && !is_pause)
        {
            audio_src.UnPause();
        }
    }

    /// <summary>
    /// Заполнение скиннов
    /// </summary>
    public void setBuySkins()
    {
        // Entries have the form id-count: "7-3" gives skin 7 a count of 3. Entries of any other
        // shape are skipped.
        string[] skins = PM.getBuySkins();
        for (int i = 0; i < skins.Length; i++)
        {
            string[] skin_arr = skins[i].Split(new char[] { '-' });
            if (skin_arr.Length == 2)
            {
                ObjectsM.ObjectsSkins[skin_arr[0]].countSkill = int.Parse(skin_arr[1]);
            }
        }
    }

    public void activeNetwork()
    {
        // Authenticates or registers, refreshes the network buttons, then requests the daily
        // challenge.
        WebM.sendAuthPlayer(); //- выполняет авторизацию, либо регистрирует
        MM.refreshNetworkBtns();

        WebM.getDailyChallenge(MM); //- выполняем получение события Дейли Челленджа
    }

    public void deActiveNetwork()
    {
        MM.refreshNetworkBtns();
    }

    public void refreshShopBtn()
    {
        MM.refreshShopBtn();
    }

    public void reloadDailyChallenge()
    {
        WebM.getDailyChallenge(MM); //- выполняем получение события Дейли Челленджа
    }

    public void showToastNoInternet()
    {
        MM.showToastNoInternet();
    }

    public void showToastNoAuth()
    {
        MM.showToastNoAuth();
    }

    public void showToastAutoSave(int level)
    {
        MM.showToastAutoSave(level);
    }

    public void showToastGameOverNextAutoSave()
    {
        // past the last checkpoint there is no next one to tell of
        if (curLineGame.autoSaveLevelNextIdx < curLineGame.autoSaveLevels.Length)
        {
            MM.showToastGameOverNextAutoSave(curLineGame.autoSaveLevels[curLineGame.autoSaveLevelNextIdx]);
        }
    }

    public void showToastRestorePurchases()
    {
        MM.showToastRestorePurchases();
    }

    //- выполнения действий после получения данных с ДБ
    public void InitBoostersSkins()
    {
        //- задаем правильне spirite at boosters
        MM.initItemBoosters();
        MM.setLangItemBoosters();
        MM.initSkins();
        MM.setLangSkins();

        MM.initLocations();
        MM.setLangLocations();

        // Objects are marked ready after their setup and before the availability refresh.
        MM.isReadyObjects = true;

        MM.refreshAvailableItemBoosters();
        MM.refreshAvailableSkins();
        MM.repaintBoostersCount();
        MM.setSelectBooster("1", false, false);

        string lastLine = PM.getActiveLocation();
        // curLine is set from the stored location without loading it.
        curLine = int.Parse(lastLine);
        MM.setSelectLocation(lastLine, false, false);
        MM.setActiveLocation(lastLine);

        string lastSkin = PM.getActiveSkin();
        setHeroSkin(lastSkin);
        MM.setSelectSkin(lastSkin, false, false);
    }

    /// <summary>
    /// Set by booster 4 and cleared by idleGame and startGame.
    /// </summary>
    public bool isLavaIgnore;
    /// <summary>
    /// Запоминаем позиции эффекта взрыва героя для всех линий
    /// </summary>
    public void memoryHeroBoomParticles(Transform trBoom)
    {
        // Cleared first, so it can be called for each round's body.
        boomPositions.Clear();
        for (int i = 0; i < trBoom.childCount; i++)
        {
            boomPositions.Add(trBoom.GetChild(i), trBoom.GetChild(i).localPosition);
        }
    }

    public void memoryHeroEnemyBoomParticles()
    {
        for (int i = 0; i < trBoomEnemy.childCount; i++)
        {
            boomPositionsEnemy.Add(trBoomEnemy.GetChild(i), trBoomEnemy.GetChild(i).localPosition);
        }
    }

    /// <summary>
    /// Вернуть эффекат взрыва героя в первоначальное положение
    /// </summary>
    public void restoreHeroBoomParticles()
    {
        // Pieces return to their rest position and rotation.
        foreach (KeyValuePair<Transform, Vector3> kv in boomPositions)
        {
            kv.Key.localPosition = kv.Value;
            kv.Key.localRotation = Quaternion.Euler(Vector3.zero);
        }
    }
    public void restoreHeroEnemyBoomParticles()
    {
        foreach (KeyValuePair<Transform, Vector3> kv in boomPositionsEnemy)
        {
            kv.Key.localPosition = kv.Value;
            kv.Key.localRotation = Quaternion.Euler(Vector3.zero);
        }
    }

    /// <summary>
    /// Устанавливаем цвет частиц эффекта взрыва героя
    /// </summary>
    public void activeHeroBoomParticles()
    {
        // Pieces take the hero's current colour at alpha 0.8.
        foreach (KeyValuePair<Transform, Vector3> kv in boomPositions)
        {
            Color c = colors[HeroHC.currentTypeColor];
            c.a = 0.8f;
            kv.Key.GetComponent<SpriteRenderer>().color = c;
        }
    }

    public void activeHeroEnemyBoomParticles()
    {
        foreach (KeyValuePair<Transform, Vector3> kv in boomPositionsEnemy)
        {
            Color c = colors[HeroEnemyHC.currentTypeColor];
            c.a = 0.8f;
            kv.Key.GetComponent<SpriteRenderer>().color = c;
        }
    }

    // генерация эффекта при телепорте
    public void teleportParticleStart(Vector3 vPos, Color clr)
    {
        trPSTeleportStart.localPosition = vPos;

        // MainModule is a struct, but its setters write straight to the particle system, so
        // assigning to the local copy takes effect.
        ParticleSystem.MinMaxGradient mmg = new ParticleSystem.MinMaxGradient(clr);
        foreach (ParticleSystem parSys in trPSTeleportStart.GetComponentsInChildren<ParticleSystem>())
        {
            ParticleSystem.MainModule mm = parSys.main;
            mm.startColor = mmg;
            parSys.Play();
        }
    }
    public void teleportParticleEnd(Vector3 vPos, Color clr)
    {
        trPSTeleportEnd.localPosition = vPos;

        ParticleSystem.MinMaxGradient mmg = new ParticleSystem.MinMaxGradient(clr);
        foreach (ParticleSystem parSys in trPSTeleportEnd.GetComponentsInChildren<ParticleSystem>())
        {
            ParticleSystem.MainModule mm = parSys.main;
            mm.startColor = mmg;
            parSys.Play();
        }
    }

    public int getMaxAllLevels()
    {
        // Highest level over all locations, or 0 when there are none.
        int level_max = 0;
        foreach (NorvoraObjectLocation lovL in ObjectsM.ObjectsLocations.Values)
        {
            int level_cur = PM.getLevelMax(int.Parse(lovL.id));
            if (level_max < level_cur)
            {
                level_max = level_cur;
            }
        }

        return level_max;
    }


    public void setHighScore(int score)
    {
        PM.setHighScore(score);
    }

    public void postHiScore(int level)
    {
        SM.postScore(level);
    }

    public void refreshSettingsSigns()
    {
        MM.refreshSettingsSigns();
    }

    public void playFXColorChange()
    {
        // Not restarted while already playing.
        playFX(audio_src_color_change, false);
    }

    public void playFXNorvora()
    {
        playFX(audio_src_hiscore);
    }

    public void playFX(AudioSource ASFX, bool is_over = true)
    {
        // Plays only when sound is on. is_over false leaves a sound that is already playing alone.
        if (PM.isOnSound)
        {
            if (!ASFX.isPlaying || is_over)
            {
                ASFX.Play();
            }
        }
    }

    #endregion Helpers
}
