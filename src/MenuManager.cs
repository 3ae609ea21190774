/*
 * Builds the menu controller's cache of scene objects and starts it in the saved language. Awake
 * finds the shared controllers under fixed names, then walks the "Canvas" and "MenuScenes"
 * hierarchies by exact child paths. It stores each panel, text, image, button, slider, animator,
 * scroll snapper and row template in a field, creates the empty lists and dictionaries, and
 * switches the four scroll snappers on. Start then passes the language stored by the player data
 * to setCurrentLang. Every lookup is chained without a null check, so a renamed or moved child
 * throws a NullReferenceException during Awake. Later fields may then stay unset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public partial class MenuManager : MonoBehaviour
{
	// Fields read by other classes
	public StateMenu stateMenuManager;
	/// <summary>
	/// Awake sets both flags to false, so readers see false until other code changes them.
	/// </summary>
	public bool isReadyObjects, isWithFly;
	/// <summary>
	/// Assigned from the level scroll line in Awake and enabled there along with the three other
	/// snappers.
	/// </summary>
	public ScrollLevelSnap snapScriptScrollLevel;
	public Transform trLevelContent, trBoosterSelectContent, trSkinsSelectContent, trLocationsSelectContent;
	/// <summary>
	/// All three dictionaries are created empty in Awake, keyed by string id, so they are non-null
	/// only once Awake has run.
	/// </summary>
	public Dictionary<string, Transform> listLocationBtns, listSkinBtns, listBoosterBtns;
	public GameObject goBtnFBLogin, goBtnFBLogout;
	public Text txtFBNameMe;
	public Image imgFBIconMe;

	// Inspector values
	private float speedFadeMenu = 1f, timeGameOverAnimationDelayForCalc, timeGameOverAnimation = 1f, timeGameOverAnimationDelayForCalcRoulette, timeGameOverAnimationRoulette = 1f;
	/// <summary>
	/// minTimeTurnFace, maxTimeTurnFace and the two flyLangLimit bounds have no initializer and
	/// start at 0, unlike the timer limits beside them.
	/// </summary>
	private float timerFlyLimit = 1f, timerUpDownLimit = 1f, minTimeTurnFace, maxTimeTurnFace, timeFlyLang = 1f, flyLangLimitMax, flyLangLimitMin;
	/// <summary>
	/// The two toast timings start at 2f and 0.5f; SeparatorSelectLevelBtn starts at 0.
	/// </summary>
	private float timerSelectItemBooster = 1f, timerSelectSkin = 1f, timerSelectLocation = 1f, toastDelayShow = 2f, toastDelayFade = 0.5f, timeFadeTabSkinLocation = 1f, SeparatorSelectLevelBtn;
	/// <summary>
	/// Positions are Vector3 values and default to Vector3.zero until assigned.
	/// </summary>
	private Vector3 deltaUpDown, posMainMenu, posMainMenuHero, posSettings, posSettingsHero, posFacebook, posFacebookHero, posDailyChallenge, posDailyChallengeHero;
	private Vector3 posShop, posShopHero, posSelectLevel, posSelectLevelHero, posMultiplayerHero, posSkins, posSkinsHero;
	private Sprite spriteMoney, spritePanelYellow, spritePanelGreen, spritePanelBrown, homeSpritesPanels, homeSpriteMoney, homeSpritesPanelsToast;
	private Color clrEverydayOn, clrEverydayOff, homeColorPanels, homeColorToast;
	private Material materialGrayscale;
	private Font homeFont;
	private int homeFontMoneySize;
	private FontStyle homeFontMoneyStyle;
	private string ScreenshotName;

	// Scene references and lists found in Awake
	private GameController gc;
	private ScoreManager ScoreM;
	/// <summary>
	/// The three sources are children of the GameController object and are found with a slash path.
	/// </summary>
	private AudioSource FXButton, FXBuy, FXSkinChange;
	/// <summary>
	/// templateItemBooster, templateSkin and templateLocation are existing children named Meta*
	/// inside their scroll contents, found in Awake rather than loaded as prefabs.
	/// </summary>
	private Transform MainCanvas, MainScenes, trTextToastPanel, trSelectLevelBlockPointer, trMetaLevel, templateItemBooster, templateSkin, templateLocation;
	private Transform trTabSkins, trTabLocations, trBtnSkinsBuy, trBtnSkinsChange, trSkinsSelect, trLocationsSelect, trLocationPanelDesc;
	private Transform trFBFriendsContent, trFBMetaFriend, trDCMContent, trDCMMetaMission;
	private GameObject goMainCanvas, goTop, goGame, goGameContinue, goEveryDayBonus, goSelectBooster, goPausePanel, goToastPanel, goImgToastPanel, goGiftPanel, goADSPanel;
	private GameObject goTopBtnBackGeneral, goTopBtnSettings, goTopBtnFB, goTopBtnRank, goTopBtnPause, goTopBtnMoney, goGameBonusLevel, goRouletteProgressFront, goFBLog;
	private GameObject sceneMainMenu, sceneStartGame, sceneSettings, sceneShop, sceneSkins, sceneSelectLevel, sceneFacebook, sceneDailyChallenge;
	private GameObject btnGameOverSaveLevel, btnGameOverDailyChallenge, btnGameOverRetry, btnGameOverRoulette;
	private CanvasGroup cgToastPanel, cgSkinsSelect, cgLocationsSelect;
	private Text textToastPanel, textViewToastPanel, txtGiftPanel, txtRouletteSumscore, txtRouletteCount, txtGameOverHighScore, txtGameOverCoins, txtGameOverScore;
	private Text txtGameOverItemScore1, txtGameOverItemScore2, txtGameOverItemScore3, txtGameOverItemScore4, txtGameOverItemScore5, txtGameOverItemScore6;
	private Text txtGameOverSaveLevelMoney, txtGameOverSaveLevelCurLevel, txtGameOverRetryCurLevel, txtMoney, txtSelectLevelBlockPointer;
	private Text txtGameOverDailyChallengeText, txtGameOverDailyChallengeTextWin, txtGameOverDailyChallengeTextWinValue, txtGameOverDailyChallengeSliderProgress;
	private Text txtMoneyBooster, txtDescBooster, txtBtnItemBoosterBuy, txtSkinsPanelDesc, txtSkinsPanelDescSkill1, txtSkinsPanelDescSkill2, txtSkinsPanelDescSkill3;
	private Text txtLocationsPanelDesc, txtFBLog;
	private Image imgToastBGPanel, imgToastPanel, imgGiftPanel, imgGameOverDailyChallengeImageWin, imgBooster, imgBtnItemBoosterBuy, imgBtnSkinsBuy, imgSkinsPanelImage;
	private Image imgLocationsPanelPodiumTop, imgLocationsPanelPodiumBottom, imgLocationsPanelPodiumLamp, imgLocationsPanelPodiumCube1, imgLocationsPanelPodiumCube2;
	private Image imgLocationsPanelPodiumCB1, imgLocationsPanelPodiumCB2, imgLocationsPanelPodiumCB3, imgLocationsPanelPodiumRain, imgLocationsPanelPodiumRainBack;
	private Button btnSkinsBuy, btnSkinsChange;
	private Slider sliderGameOverDailyChallengeSlider;
	private Animator animGameBonusLevel, animMoney;
	private GiftController giftCtrl;
	private RectTransform MenuLangPanel;
	private ScrollBoosterSnap snapScriptScrollBooster;
	private ScrollSkinSnap snapScriptScrollSkin;
	private ScrollLocationSnap snapScriptScrollLocation;
	/// <summary>
	/// Both widths are read from RectTransform.rect once in Awake, so they reflect the layout at
	/// that moment and do not follow later resizing.
	/// </summary>
	private float widthSelectLevelBtn, widthSelectLevelLineContentHalf;
	/// <summary>
	/// Created empty in Awake; it starts with no entries, and the mission template trDCMMetaMission
	/// is held separately.
	/// </summary>
	private List<Transform> listDCMMission;
	/// <summary>
	/// Keyed by GameObject, so a given object can hold only one remembered bool.
	/// </summary>
	private Dictionary<GameObject, bool> MemoryStateCanvas;
	/// <summary>
	/// ArrayList holds plain objects, so anything read back must be cast to its real type.
	/// </summary>
	private ArrayList MenuPanelFadeOut, MenuPanelFadeIn;
	private List<ToastMsg> list_toast;
	/// <summary>
	/// White with zero alpha, built once in Awake.
	/// </summary>
	private Color clrTransparent;

	// Runtime state
	private StateMenu BackupStateMenu;
	private bool isShoping, isGameOverSkipAnim, isGameOverRouletteSkipAnim, isFlyUp, isInSelectLevelForSkins, isSetCanvasShop, isFadeTabSkinLocation;
	/// <summary>
	/// None of these timers has an initializer, so all start at 0.
	/// </summary>
	private float timerGameOverAnimation, timerFly, timerUpDown, timerTurnFace, timerTurnFaceLimit, timerFlyLang, toastTimer, timerFadeTabSkinLocation;
	private Vector3 flyLastPosition, flyPosition, flyLastPositionHero, flyPositionHero;
	private typeFlyLang curFlyLang;
	/// <summary>
	/// selectLevel and curTabSkinsLocation also default to 0 until set.
	/// </summary>
	private int cur_tmp_count_gift, selectLevel, curTabSkinsLocation;
	/// <summary>
	/// The booster and skin ids start as empty strings, while the location id and
	/// temp_start_mission_daily_challenge start as null, so a null test treats them differently.
	/// </summary>
	private string temp_start_mission_daily_challenge, lastIdSelectItemBooster = "", lastIdSelectSkin = "", lastIdSelectLocation;
	private bool isSelectItemBooster, isSelectSkin, isSelectLocation;
	private float timeSelectItemBooster, timeSelectSkin, timeSelectLocation;
	/// <summary>
	/// Enum fields default to the member whose value is 0.
	/// </summary>
	private StateFade stateSelectItemBooster, stateSelectSkin, stateSelectLocation;
	private Sprite spriteSelectItemBooster, spriteSelectSkin, spriteSelectLocationLamp, spriteSelectLocationTop, spriteSelectLocationBottom, spriteSelectLocationCube, spriteSelectLocationCB;
	private string strDescSelectItemBooster, strDescSelectSkin, strDescSelectSkinSkill1, strDescSelectSkinSkill2, strDescSelectSkinSkill3, strDescSelectLocation;
	private Color colorSelectLocationRain;

	#region Awake & Start

	/// <summary>
	/// Runs before Start and caches every reference the menu uses, so the other MenuManager methods
	/// rely on it having finished without an exception.
	/// </summary>
	void Awake()
	{
		// GameObject.Find returns only active objects, so "GameController" and "ScoreManager" must
		// be active when this runs; otherwise GetComponent is called on null and Awake stops here.
		gc = GameObject.Find ("GameController").GetComponent<GameController> ();
		ScoreM = GameObject.Find ("ScoreManager").GetComponent<ScoreManager> ();

		// Reset to false at the start of Awake.
		isReadyObjects = false;

		//Sound effect - Start
		FXButton = GameObject.Find ("GameController/FXButton").GetComponent<AudioSource>();
		// The slash form of GameObject.Find walks from the top-level "GameController" object down
		// to its named child.
		FXBuy = GameObject.Find ("GameController/FXBuy").GetComponent<AudioSource>();
		FXSkinChange = GameObject.Find ("GameController/FXSkinChange").GetComponent<AudioSource>();
		//Sound effect - End

		MainCanvas = GameObject.Find ("Canvas").transform;
		// Kept alongside the Transform so code can toggle the whole canvas without another lookup.
		goMainCanvas = MainCanvas.gameObject;

		// Root for all eight scene GameObjects found below; it must be active for GameObject.Find
		// to see it.
		MainScenes = GameObject.Find ("MenuScenes").transform;


		// Transform.Find also returns inactive children, so panels hidden at startup can still be
		// cached here.
		goTop = MainCanvas.Find ("Top").gameObject;

		goGame = MainCanvas.Find ("Game").gameObject;
		goGameContinue = MainCanvas.Find ("GameContinue").gameObject;
		goEveryDayBonus = MainCanvas.Find ("EveryDayBonus").gameObject;
		goSelectBooster = MainCanvas.Find ("BoosterSelect").gameObject;
		goPausePanel = MainCanvas.Find ("PausePanel").gameObject;
		goToastPanel = MainCanvas.Find ("ToastPanel").gameObject;
		// The CanvasGroup lets one alpha value cover the whole toast panel and its children.
		cgToastPanel = goToastPanel.GetComponent<CanvasGroup> ();
		// The toast text, its overlay text, its background and its image are all children of
		// "ToastText", not of the panel root.
		trTextToastPanel = goToastPanel.transform.Find ("ToastText");
		textToastPanel = trTextToastPanel.GetComponent<Text> ();
		textViewToastPanel = trTextToastPanel.Find ("ToastTextView").GetComponent<Text> ();
		imgToastBGPanel = trTextToastPanel.Find ("ToastBG").GetComponent<Image> ();
		// The image's GameObject is kept as well, so it can be shown or hidden separately from the
		// text.
		goImgToastPanel = trTextToastPanel.Find ("ToastImage").gameObject;
		imgToastPanel = goImgToastPanel.GetComponent<Image> ();

		//Before starting game, check player's gift;
		//If receive variable isn't now, gift panel will popup;
		goGiftPanel = MainCanvas.Find ("GiftPanel").gameObject;
		// The gift image, its text and the GiftController all come from the same "GiftPanel"
		// object.
		imgGiftPanel = goGiftPanel.transform.Find ("ImageGift").GetComponent<Image> ();
		txtGiftPanel = goGiftPanel.transform.Find ("Text").GetComponent<Text> ();
		giftCtrl = goGiftPanel.GetComponent<GiftController> ();


		// Only the GameObject is cached for the ads panel; no component is fetched.
		goADSPanel = MainCanvas.Find ("ADSPanel").gameObject;


		// All six top-bar buttons are direct children of "Top". "BackGeneral", "Pause" and "Money"
		// keep those names in the hierarchy even though their fields use a Btn prefix.
		goTopBtnBackGeneral = goTop.transform.Find ("BackGeneral").gameObject;
		goTopBtnSettings = goTop.transform.Find ("BtnSettings").gameObject;
		goTopBtnFB = goTop.transform.Find ("BtnFB").gameObject;
		goTopBtnRank = goTop.transform.Find ("BtnRank").gameObject;
		goTopBtnPause = goTop.transform.Find ("Pause").gameObject;
		goTopBtnMoney = goTop.transform.Find ("Money").gameObject;

		goGameBonusLevel = MainCanvas.Find ("GameBonusLevel").gameObject;
		// The Animator sits on the bonus-level panel object itself.
		animGameBonusLevel = goGameBonusLevel.GetComponent<Animator>();

		sceneMainMenu = MainScenes.Find ("SceneMainMenu").gameObject;

		// The field is named sceneStartGame but it holds the child "SceneGame".
		sceneStartGame = MainScenes.Find ("SceneGame").gameObject;
		sceneSettings = MainScenes.Find ("SceneSettings").gameObject;
		sceneShop = MainScenes.Find ("SceneShop").gameObject;


		sceneSkins = MainScenes.Find ("SceneSkins").gameObject;
		sceneSelectLevel = MainScenes.Find ("SceneSelectLevel").gameObject;
		sceneFacebook = MainScenes.Find ("SceneFacebook").gameObject;
		sceneDailyChallenge = MainScenes.Find ("SceneDailyChallenge").gameObject;



		// All four game-over buttons live under "GameContinue", and the roulette, daily-challenge,
		// save and retry texts below are taken from these buttons.
		btnGameOverSaveLevel = goGameContinue.transform.Find ("BtnSave").gameObject;
		btnGameOverDailyChallenge = goGameContinue.transform.Find ("BtnDailyChallenge").gameObject;
		btnGameOverRetry = goGameContinue.transform.Find ("BtnRetry").gameObject;
		btnGameOverRoulette = goGameContinue.transform.Find ("BtnRoulette").gameObject;

		//RouletteItems
		//TextSumScore
		txtRouletteSumscore = btnGameOverRoulette.transform.Find ("TextSumScore").GetComponent<Text>();
		// Count text and progress bar are children of the roulette button, next to "TextSumScore".
		txtRouletteCount = btnGameOverRoulette.transform.Find ("TextCount").GetComponent<Text>();
		goRouletteProgressFront = btnGameOverRoulette.transform.Find ("ProgressFront").gameObject;


		// Each chained Find is one level deeper, the same as the path
		// "PanelHighscore/PanelValue/TextValue".
		txtGameOverHighScore = goGameContinue.transform.Find ("PanelHighscore").Find ("PanelValue").Find ("TextValue").GetComponent<Text>();
		txtGameOverCoins = goGameContinue.transform.Find ("PanelCalculate").Find ("PanelCoins").Find ("PanelValue").Find ("TextValue").GetComponent<Text>();
		txtGameOverScore = goGameContinue.transform.Find ("PanelCalculate").Find ("PanelScore").Find ("PanelValue").Find ("TextValue").GetComponent<Text>();
		// The six item-score rows differ only in the digit of "PanelitemScore1" to
		// "PanelitemScore6", and the lowercase "item" must match the hierarchy exactly.
		txtGameOverItemScore1 = goGameContinue.transform.Find ("PanelCalculate").Find ("PanelitemScore1").Find ("PanelValue").Find ("TextValue").GetComponent<Text>();
		txtGameOverItemScore2 = goGameContinue.transform.Find ("PanelCalculate").Find ("PanelitemScore2").Find ("PanelValue").Find ("TextValue").GetComponent<Text>();
		txtGameOverItemScore3 = goGameContinue.transform.Find ("PanelCalculate").Find ("PanelitemScore3").Find ("PanelValue").Find ("TextValue").GetComponent<Text>();
		txtGameOverItemScore4 = goGameContinue.transform.Find ("PanelCalculate").Find ("PanelitemScore4").Find ("PanelValue").Find ("TextValue").GetComponent<Text>();
		txtGameOverItemScore5 = goGameContinue.transform.Find ("PanelCalculate").Find ("PanelitemScore5").Find ("PanelValue").Find ("TextValue").GetComponent<Text>();
		txtGameOverItemScore6 = goGameContinue.transform.Find ("PanelCalculate").Find ("PanelitemScore6").Find ("PanelValue").Find ("TextValue").GetComponent<Text>();

		// "Score" under the save button is cached as the save price text, and "TextLevel" appears
		// under both the save and retry buttons.
		txtGameOverSaveLevelMoney = btnGameOverSaveLevel.transform.Find ("Score").GetComponent<Text>();
		txtGameOverSaveLevelCurLevel = btnGameOverSaveLevel.transform.Find ("TextLevel").GetComponent<Text>();
		txtGameOverRetryCurLevel = btnGameOverRetry.transform.Find ("TextLevel").GetComponent<Text>();

		// The "Money" object carries both an Animator and the Text showing the balance, so both
		// fields point at one object.
		animMoney = goTop.transform.Find ("Money").GetComponent<Animator> ();
		txtMoney = goTop.transform.Find ("Money").GetComponent<Text>();

		// The daily-challenge button holds a text, a win text with value, a win image, and a
		// slider whose "TextProgress" child is cached on its own.
		txtGameOverDailyChallengeText = btnGameOverDailyChallenge.transform.Find ("Text").GetComponent<Text> ();
		txtGameOverDailyChallengeTextWin = btnGameOverDailyChallenge.transform.Find ("TextWin").GetComponent<Text> ();
		txtGameOverDailyChallengeTextWinValue = btnGameOverDailyChallenge.transform.Find ("TextWinValue").GetComponent<Text> ();
		imgGameOverDailyChallengeImageWin = btnGameOverDailyChallenge.transform.Find ("ImageWin").GetComponent<Image>();
		sliderGameOverDailyChallengeSlider = btnGameOverDailyChallenge.transform.Find ("Slider").GetComponent<Slider>();
		txtGameOverDailyChallengeSliderProgress = btnGameOverDailyChallenge.transform.Find ("Slider").Find ("TextProgress").GetComponent<Text>();


		// ******************** 언어 설정 ************************ - 시작
		MenuLangPanel = sceneSettings.transform.Find ("BtnTglLang").Find ("Panel").GetComponent<RectTransform>();

		// ******************** 언어 설정 ************************ - 끝

		// ********************* Select Levels ************************ - 시작
		Transform trSelectLevelContentLine = sceneSelectLevel.transform.Find ("ScrollLine");
		// The block pointer sits on the scroll line, outside the viewport, so it does not scroll
		// with the level buttons.
		trSelectLevelBlockPointer = trSelectLevelContentLine.Find ("BlockLevel");
		// Transform.Find accepts a slash path, so "Top/Text" goes two levels down in one call.
		txtSelectLevelBlockPointer = trSelectLevelBlockPointer.Find ("Top/Text").GetComponent<Text>();
		trLevelContent = trSelectLevelContentLine.Find ("Viewport").Find ("Content");
		// "MetaLvl" is an existing child of the content, used as the sample for the level button
		// width.
		trMetaLevel = trLevelContent.Find ("MetaLvl");
		snapScriptScrollLevel = trSelectLevelContentLine.GetComponent<ScrollLevelSnap> ();

		// Width of one level button, taken from the template. With a 120-unit template this is
		// 120.
		widthSelectLevelBtn = trMetaLevel.GetComponent<RectTransform> ().rect.width;
		// Half of the viewport width. For a viewport 720 units wide this gives 360.
		widthSelectLevelLineContentHalf = trSelectLevelContentLine.Find ("Viewport").GetComponent<RectTransform> ().rect.width / 2f;
		// ********************* Select Levels ************************ - 끝
		listLocationBtns = new Dictionary<string, Transform>();
		// Created empty here so later lookups by id never hit a null dictionary.
		listSkinBtns = new Dictionary<string, Transform>();
		listBoosterBtns = new Dictionary<string, Transform>();

		//19.05.16 - 아이템 구매 부스터 시작
		txtMoneyBooster = goSelectBooster.transform.Find("BtnMoney").Find("Money").GetComponent<Text> ();
		// Description text and booster image come from the booster select panel. The buy button's
		// Image and its "Text" child are cached separately.
		txtDescBooster = goSelectBooster.transform.Find ("PanelDesc").Find ("Text").GetComponent<Text> ();
		imgBooster = goSelectBooster.transform.Find ("ImageBooster").GetComponent<Image> ();
		imgBtnItemBoosterBuy = goSelectBooster.transform.Find ("BtnBuyItemBooster").GetComponent<Image>();
		txtBtnItemBoosterBuy = goSelectBooster.transform.Find ("BtnBuyItemBooster").Find("Text").GetComponent<Text>();

		// The booster content and its "MetaItemBooster" template share the same Content transform.
		trBoosterSelectContent = goSelectBooster.transform.Find ("ScrollViewBooster").Find ("Viewport").Find ("Content");
		templateItemBooster = trBoosterSelectContent.Find ("MetaItemBooster");
		snapScriptScrollBooster = goSelectBooster.transform.Find ("ScrollViewBooster").GetComponent<ScrollBoosterSnap> ();
		//19.05.16 - 마무리

		//19.06.04
		trTabSkins = sceneSkins.transform.Find ("TabSkins");
		// Skins and locations are two tabs inside one "SceneSkins" scene. Buy and change buttons
		// are cached both as Transforms and as their Image and Button components.
		trTabLocations = sceneSkins.transform.Find ("TabLocations");
		trBtnSkinsBuy = sceneSkins.transform.Find ("BtnSkinBuy");
		trBtnSkinsChange = sceneSkins.transform.Find ("BtnSkinChange");
		imgBtnSkinsBuy = trBtnSkinsBuy.GetComponent<Image> ();
		btnSkinsBuy = trBtnSkinsBuy.GetComponent<Button> ();
		btnSkinsChange = trBtnSkinsChange.GetComponent<Button> ();

		trSkinsSelect = sceneSkins.transform.Find ("SkinsSelect");
		// Each tab's select panel has a CanvasGroup, giving one alpha for the whole tab.
		cgSkinsSelect = trSkinsSelect.GetComponent<CanvasGroup> ();
		imgSkinsPanelImage = trSkinsSelect.Find ("PanelImageSkin").Find ("ImageSkin").GetComponent<Image> ();

		// Temporary transform for the description text, whose three skill texts are its own
		// children.
		Transform qTrSkinsPanelDesc = trSkinsSelect.Find ("PanelDesc").Find ("Text");
		txtSkinsPanelDesc = qTrSkinsPanelDesc.GetComponent<Text> ();
		txtSkinsPanelDescSkill1 = qTrSkinsPanelDesc.Find ("TextSkill1").GetComponent<Text> ();
		txtSkinsPanelDescSkill2 = qTrSkinsPanelDesc.Find ("TextSkill2").GetComponent<Text> ();
		txtSkinsPanelDescSkill3 = qTrSkinsPanelDesc.Find ("TextSkill3").GetComponent<Text> ();


		// The skin content and "MetaSkin" template follow the same ScrollView, Viewport, Content
		// layout as the booster list.
		trSkinsSelectContent = trSkinsSelect.Find ("ScrollViewSkins")
										.Find ("Viewport").Find ("Content");
		templateSkin = trSkinsSelectContent.Find ("MetaSkin");
		snapScriptScrollSkin = trSkinsSelect.Find ("ScrollViewSkins").GetComponent<ScrollSkinSnap> ();

		trLocationsSelect = sceneSkins.transform.Find ("LocationsSelect");
		cgLocationsSelect = trLocationsSelect.GetComponent<CanvasGroup> ();
		// Temporary root for the podium images; the rain and its backdrop sit one level deeper
		// under "RainBlock".
		Transform qTrLocationsPanelPodiumImage = trLocationsSelect.Find ("PanelImageLocation");
		imgLocationsPanelPodiumTop = qTrLocationsPanelPodiumImage.Find ("PodiumTop").GetComponent<Image> ();
		imgLocationsPanelPodiumBottom = qTrLocationsPanelPodiumImage.Find ("PodiumBottom").GetComponent<Image> ();
		imgLocationsPanelPodiumLamp = qTrLocationsPanelPodiumImage.Find ("PodiumLamp").GetComponent<Image> ();
		imgLocationsPanelPodiumCube1 = qTrLocationsPanelPodiumImage.Find ("PodiumCube1").GetComponent<Image> ();
		imgLocationsPanelPodiumCube2 = qTrLocationsPanelPodiumImage.Find ("PodiumCube2").GetComponent<Image> ();
		imgLocationsPanelPodiumCB1 = qTrLocationsPanelPodiumImage.Find ("PodiumCB1").GetComponent<Image> ();
		imgLocationsPanelPodiumCB2 = qTrLocationsPanelPodiumImage.Find ("PodiumCB2").GetComponent<Image> ();
		imgLocationsPanelPodiumCB3 = qTrLocationsPanelPodiumImage.Find ("PodiumCB3").GetComponent<Image> ();
		imgLocationsPanelPodiumRain = qTrLocationsPanelPodiumImage.Find ("RainBlock").Find ("ImageRains").GetComponent<Image> ();
		imgLocationsPanelPodiumRainBack = qTrLocationsPanelPodiumImage.Find ("RainBlock").Find ("ImageBack").GetComponent<Image> ();
		// The description panel Transform is kept along with its text.
		trLocationPanelDesc = trLocationsSelect.Find ("PanelDesc");
		txtLocationsPanelDesc = trLocationPanelDesc.Find ("Text").GetComponent<Text> ();
		// The location content and "MetaLocation" template repeat the ScrollView, Viewport,
		// Content pattern.
		trLocationsSelectContent = trLocationsSelect.Find ("ScrollViewLocations")
			.Find ("Viewport").Find ("Content");
		templateLocation = trLocationsSelectContent.Find ("MetaLocation");
		snapScriptScrollLocation = trLocationsSelect.Find ("ScrollViewLocations").GetComponent<ScrollLocationSnap> ();

		//19.06.11 Facebook
		goFBLog = sceneFacebook.transform.Find ("FBLog").gameObject;
		// The log text is a child of "FBLog", whose GameObject is cached too.
		txtFBLog = goFBLog.transform.Find ("FBLogText").GetComponent<Text>();

		Transform qTrFBMe = sceneFacebook.transform.Find ("PanelInfoMe");
		// The player's icon is three levels deep, under "FBIcon/IconMask".
		imgFBIconMe = qTrFBMe.Find ("FBIcon").Find ("IconMask").Find("FBImage").GetComponent<Image>();
		txtFBNameMe = qTrFBMe.Find ("Name").GetComponent<Text>();
		// The login and logout buttons are both cached as GameObjects under "PanelInfoMe".
		goBtnFBLogin = qTrFBMe.Find ("BtnLogin").gameObject;
		goBtnFBLogout = qTrFBMe.Find ("BtnLogout").gameObject;

		Transform qTrFBFriends = sceneFacebook.transform.Find ("PanelFriends");
		// The friends list content and its "MetaFriend" template are found the same way as the
		// other scroll lists.
		trFBFriendsContent = qTrFBFriends.Find ("ScrollViewFriends").Find ("Viewport").Find ("Content");
		trFBMetaFriend = trFBFriendsContent.Find ("MetaFriend");

		// Daily challenge missions use a "MetaMission" template inside the scene's scroll content.
		trDCMContent = sceneDailyChallenge.transform.Find ("ScrollView").Find ("Viewport").Find ("Content");
		trDCMMetaMission = trDCMContent.Find ("MetaMission");
		listDCMMission = new List<Transform> ();

		//Panel
		MemoryStateCanvas = new Dictionary<GameObject,bool> ();

		// Both fade lists start empty.
		MenuPanelFadeOut = new ArrayList();
		MenuPanelFadeIn = new ArrayList ();

		// The toast queue starts empty.
		list_toast = new List<ToastMsg>();

		// Both flags are reset to false here.
		isShoping = false;
		isWithFly = false;

		// White with zero alpha, so colour arithmetic keeps RGB and only alpha changes.
		clrTransparent = new Color (1, 1, 1, 0); // red,green,blue,alpha - Transparent Color

		// All four snap components are switched on explicitly. Any that were disabled in the scene
		// become active after Awake.
		snapScriptScrollSkin.enabled = true;
		snapScriptScrollLocation.enabled = true;
		snapScriptScrollBooster.enabled = true;
		snapScriptScrollLevel.enabled = true;
	}

	// Use this for initialization
	void Start() {
		// Start runs only after the Awake calls of objects active at load, so gc is cached by
		// then. The stored int is cast to LangType before it is applied.
		setCurrentLang ((LangType)gc.PM.getLanguage (), true);
	}

	#endregion
}
