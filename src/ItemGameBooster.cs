/*
 * Drives one booster button during play: initItemGameBooster reads a booster definition, and a
 * skill from the chosen skin if that skin is bound to the same booster, and sets up two timers. A
 * click spends the skin timer if it is set up and idle, otherwise the regular booster timer if
 * charges remain. It then disables the button and starts that timer's first phase. Update advances
 * both timers every frame. The radial image drains while the effect lasts, then refills during
 * reload, counted either in seconds or in levels reached through gc.curLevel. When the refill
 * ends, activeItemBooster makes the button clickable again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemGameBooster : MonoBehaviour 
{
	private GameController gc;
	public Image imgTimerBooster;
	public Image imgTimerSkin;
	public Image imgImageBooster;
	public Transform trTimerSkin;
	public Material materialGrayscale;
	private Button btnItemBooster;
	public NorvoraObjectBooster lob;

	/// <summary>
	/// One two-phase timer: index 0 is the effect phase drained in FadeOut, index 1 the reload
	/// phase filled in FadeIn, and stateTimer chooses whether each phase counts seconds or levels.
	/// </summary>
	private class TimersBooster
	{
		public StateTimerGameBooster[] stateTimer;
		public StateFade stateFade;

		/// <summary>
		/// Level at which the current level-counted phase began; progress is gc.curLevel minus this
		/// value.
		/// </summary>
		public int startFadeLevel;
		/// <summary>
		/// timeFadeLevel holds each phase's length in levels, and timerFadeLevel the last level
		/// drawn, where 0 forces a redraw on the next frame.
		/// </summary>
		public int[] timeFadeLevel;
		public int[] timerFadeLevel;
		public float[] timeFadeTime;
		public float[] timerFadeTime;

		public TimersBooster()
		{
			stateTimer = new StateTimerGameBooster[2];
			timeFadeLevel = new int[2];
			timerFadeLevel = new int[2];
			timeFadeTime = new float[2];
			timerFadeTime = new float[2];
			stateFade = StateFade.None;
			startFadeLevel = 0;
		}
	};
	/// <summary>
	/// timersBoosterSkin stays in its default state unless the chosen skin is bound to this
	/// booster.
	/// </summary>
	private TimersBooster timersBooster, timersBoosterSkin;

	/// <summary>
	/// Child objects named TimerBooster, TimerSkin and ImageBooster must exist, because a null from
	/// Find makes the following GetComponent call throw.
	/// </summary>
	void Awake ()
	{
		gc = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController> ();

		// Nothing is assigned here; initItemGameBooster sets lob.
		lob = null;

		btnItemBooster = transform.GetComponent <Button>();
		imgTimerBooster = transform.Find("TimerBooster").GetComponent<Image>();
		trTimerSkin = transform.Find("TimerSkin").transform;
		imgTimerSkin = trTimerSkin.GetComponent<Image>();
		imgImageBooster = transform.Find("ImageBooster"). GetComponent<Image> ();

		timersBooster = new TimersBooster();
		timersBoosterSkin = new TimersBooster();
	}

	void Start () {
	}

	// Update is called once per frame
	void Update () 
	{
		#region Timers_BOOSTERS
		if (timersBooster.stateFade == StateFade.FadeOut) {
			if(timersBooster.stateTimer[0] == StateTimerGameBooster.Time) {
				timersBooster.timerFadeTime[0] += Time.deltaTime;
				if (timersBooster.timerFadeTime [0] < timersBooster.timeFadeTime [0]) {
					// Example: timeFadeTime[0] = 10 and 2.5 s elapsed gives fillAmount 1 - 0.25 =
					// 0.75.
					imgTimerBooster.fillAmount = 1 - timersBooster.timerFadeTime [0] / timersBooster.timeFadeTime [0];
				} else {
					// Ends the booster's lasting effect before the reload begins.
					actionAfter ();
					imgTimerBooster.fillAmount = 0;
					timersBooster.timerFadeTime[0] = 0;
					// Selects the reload mode: seconds, levels, or none, in which case the button
					// is enabled again at once.
					if(timersBooster.stateTimer[1] == StateTimerGameBooster.Time) {
						timersBooster.timerFadeTime[1] = 0;
						timersBooster.stateFade = StateFade.FadeIn;
					}
					else if (timersBooster.stateTimer [1] == StateTimerGameBooster.Level) {
						// Storing the current level makes the level reload wait until the level
						// number rises before its first redraw.
						timersBooster.timerFadeLevel [1] = gc.curLevel;
						timersBooster.startFadeLevel = gc.curLevel;
						timersBooster.stateFade = StateFade.FadeIn;
					} else {
						imgTimerBooster.fillAmount = 1;
						activeItemBooster ();
						timersBooster.stateFade = StateFade.None;
					}
				}
			} else if (timersBooster.stateTimer [0] == StateTimerGameBooster.Level) {
				if (timersBooster.timerFadeLevel [0] < gc.curLevel) {
					// Example: timeFadeLevel[0] = 3, started at level 5. The fill draws 0.67 at
					// level 5, 0.33 at level 6 and 0 at level 7, and at level 8 the else branch
					// starts the reload.
					if (timersBooster.timerFadeLevel [0] == 0 || gc.curLevel - timersBooster.startFadeLevel < timersBooster.timeFadeLevel [0]) {
						imgTimerBooster.fillAmount = 1 - (float)(gc.curLevel - timersBooster.startFadeLevel + 1) / timersBooster.timeFadeLevel [0];
						timersBooster.timerFadeLevel [0] = gc.curLevel;

					} else {
						imgTimerBooster.fillAmount = 0;
						timersBooster.timerFadeLevel [0] = 0;
						if(timersBooster.stateTimer[1] == StateTimerGameBooster.Time) {
							timersBooster.timerFadeTime[1] = 0;
							timersBooster.stateFade = StateFade.FadeIn;
						}
						else if (timersBooster.stateTimer [1] == StateTimerGameBooster.Level) {
							timersBooster.timerFadeLevel [1] = gc.curLevel;
							timersBooster.startFadeLevel = gc.curLevel;
							timersBooster.stateFade = StateFade.FadeIn;
						} else {
							imgTimerBooster.fillAmount = 1;
							activeItemBooster ();
							timersBooster.stateFade = StateFade.None;
						}
					}
				}
			}
		} else if (timersBooster.stateFade == StateFade.FadeIn) {
			if(timersBooster.stateTimer[1] == StateTimerGameBooster.Time) {
				// Example: timeFadeTime[1] = 4 and 1 s elapsed gives fillAmount 0.25.
				timersBooster.timerFadeTime[1] += Time.deltaTime;
				if (timersBooster.timerFadeTime [1] < timersBooster.timeFadeTime [1]) {
					imgTimerBooster.fillAmount = timersBooster.timerFadeTime [1] / timersBooster.timeFadeTime [1];
				} else {
					imgTimerBooster.fillAmount = 1;
					timersBooster.timerFadeTime[1] = 0;
					activeItemBooster ();
					timersBooster.stateFade = StateFade.None;
				}
			} else if (timersBooster.stateTimer [1] == StateTimerGameBooster.Level) {
				if (timersBooster.timerFadeLevel [1] < gc.curLevel) {
					if (timersBooster.timerFadeLevel [1] == 0 || gc.curLevel - timersBooster.startFadeLevel < timersBooster.timeFadeLevel [1]) {
						// Example: timeFadeLevel[1] = 2, started at level 8. At level 9 the fill
						// is 0.5, and at level 10 the test fails, so the button is enabled again.
						imgTimerBooster.fillAmount = (float)(gc.curLevel - timersBooster.startFadeLevel) / timersBooster.timeFadeLevel [1];
						timersBooster.timerFadeLevel [1] = gc.curLevel;

					} else {
						imgTimerBooster.fillAmount = 1;
						timersBooster.timerFadeLevel [1] = 0;
						activeItemBooster ();
						timersBooster.stateFade = StateFade.None;
					}
				}
			}
		}
		#endregion

		#region Timers_SKINS
		// The skin timers follow the same rules as the booster timers but draw on imgTimerSkin.
		if (timersBoosterSkin.stateFade == StateFade.FadeOut) {
			if(timersBoosterSkin.stateTimer[0] == StateTimerGameBooster.Time) {
				timersBoosterSkin.timerFadeTime[0] += Time.deltaTime;
				if (timersBoosterSkin.timerFadeTime [0] < timersBoosterSkin.timeFadeTime [0]) {
					imgTimerSkin.fillAmount = 1 - timersBoosterSkin.timerFadeTime [0] / timersBoosterSkin.timeFadeTime [0];
				} else {
					// Skin timers call the same actionAfter and activeItemBooster as the booster
					// timers, so they act on the same lob and button.
					actionAfter ();
					imgTimerSkin.fillAmount = 0;
					timersBoosterSkin.timerFadeTime[0] = 0;
					if(timersBoosterSkin.stateTimer[1] == StateTimerGameBooster.Time) {
						timersBoosterSkin.timerFadeTime[1] = 0;
						timersBoosterSkin.stateFade = StateFade.FadeIn;
					}
					else if (timersBoosterSkin.stateTimer [1] == StateTimerGameBooster.Level) {
						timersBoosterSkin.timerFadeLevel [1] = gc.curLevel;
						timersBoosterSkin.startFadeLevel = gc.curLevel;
						timersBoosterSkin.stateFade = StateFade.FadeIn;
					} else {
						imgTimerSkin.fillAmount = 1;
						activeItemBooster ();
						timersBoosterSkin.stateFade = StateFade.None;
					}
				}
			} else if (timersBoosterSkin.stateTimer [0] == StateTimerGameBooster.Level) {
				if (timersBoosterSkin.timerFadeLevel [0] < gc.curLevel) {
					if (timersBoosterSkin.timerFadeLevel [0] == 0 || gc.curLevel - timersBoosterSkin.startFadeLevel < timersBoosterSkin.timeFadeLevel [0]) {
						imgTimerSkin.fillAmount = 1 - (float)(gc.curLevel - timersBoosterSkin.startFadeLevel + 1) / timersBoosterSkin.timeFadeLevel [0];
						timersBoosterSkin.timerFadeLevel [0] = gc.curLevel;

					} else {
						imgTimerSkin.fillAmount = 0;
						timersBoosterSkin.timerFadeLevel [0] = 0;
						if(timersBoosterSkin.stateTimer[1] == StateTimerGameBooster.Time) {
							timersBoosterSkin.timerFadeTime[1] = 0;
							timersBoosterSkin.stateFade = StateFade.FadeIn;
						}
						else if (timersBoosterSkin.stateTimer [1] == StateTimerGameBooster.Level) {
							timersBoosterSkin.timerFadeLevel [1] = gc.curLevel;
							timersBoosterSkin.startFadeLevel = gc.curLevel;
							timersBoosterSkin.stateFade = StateFade.FadeIn;
						} else {
							imgTimerSkin.fillAmount = 1;
							activeItemBooster ();
							timersBoosterSkin.stateFade = StateFade.None;
						}
					}
				}
			}
		} else if (timersBoosterSkin.stateFade == StateFade.FadeIn) {
			if(timersBoosterSkin.stateTimer[1] == StateTimerGameBooster.Time) {
				timersBoosterSkin.timerFadeTime[1] += Time.deltaTime;
				if (timersBoosterSkin.timerFadeTime [1] < timersBoosterSkin.timeFadeTime [1]) {
					imgTimerSkin.fillAmount = timersBoosterSkin.timerFadeTime [1] / timersBoosterSkin.timeFadeTime [1];
				} else {
					imgTimerSkin.fillAmount = 1;
					timersBoosterSkin.timerFadeTime[1] = 0;
					activeItemBooster ();
					timersBoosterSkin.stateFade = StateFade.None;
				}
			} else if (timersBoosterSkin.stateTimer [1] == StateTimerGameBooster.Level) {
				if (timersBoosterSkin.timerFadeLevel [1] < gc.curLevel) {
					if (timersBoosterSkin.timerFadeLevel [1] == 0 || gc.curLevel - timersBoosterSkin.startFadeLevel < timersBoosterSkin.timeFadeLevel [1]) {
						imgTimerSkin.fillAmount = (float)(gc.curLevel - timersBoosterSkin.startFadeLevel) / timersBoosterSkin.timeFadeLevel [1];
						timersBoosterSkin.timerFadeLevel [1] = gc.curLevel;

					} else {
						imgTimerSkin.fillAmount = 1;
						timersBoosterSkin.timerFadeLevel [1] = 0;
						activeItemBooster ();
						timersBoosterSkin.stateFade = StateFade.None;
					}
				}
			}
		}
		#endregion TIMERS
	}

	/// <summary>
	/// Sets up both timers from the object tables held by the GameController and binds the click;
	/// lob must be set here before a click or an ending timer reads it.
	/// </summary>
	public void initItemGameBooster(string id_booster, string id_skin)
	{
		lob = gc.ObjectsM.ObjectsItemBooster[id_booster];
		imgImageBooster.sprite = lob.spritesImage [gc.curLine];
		if(gc.curLine == 4)
			imgImageBooster.material = materialGrayscale;
		
		#region Таймеры_Активации
		//таймер усиление абилки тайм
		if (lob.time_booster > 0) {
			timersBooster.stateTimer [0] = StateTimerGameBooster.Time;
			timersBooster.timeFadeTime [0] = lob.time_booster;
		} 

		//таймер усиление абилки левел
		else if (lob.level_booster > 0) {
			timersBooster.stateTimer [0] = StateTimerGameBooster.Level;
			timersBooster.timeFadeLevel [0] = lob.level_booster;
		}

		//таймер перезагрузки усиления время
		if (lob.reload_time_booster > 0) {
			timersBooster.stateTimer [1] = StateTimerGameBooster.Time;
			timersBooster.timeFadeTime [1] = lob.reload_time_booster;
		} 

		//таймер перезагрузки усиления левел
		else if (lob.reload_level_booster > 0) {
			timersBooster.stateTimer [1] = StateTimerGameBooster.Level;
			timersBooster.timeFadeLevel [1] = lob.reload_level_booster;
		}
		// A full image means the booster is ready.
		imgTimerBooster.fillAmount = 1;
		#endregion Таймеры_Активации

		#region Таймеры_бустера_Скина
		NorvoraObjectSkin los = gc.ObjectsM.ObjectsSkins[id_skin];

		// Only the skin's last skill is used, so countSkill must be at least 1 when the ids match.
		if (los.booster_id == id_booster) {
			NorvoraObjectSkinSkill losSkill = los.arSkills[los.countSkill-1];

			if (losSkill.time_booster > 0) {
				timersBoosterSkin.stateTimer [0] = StateTimerGameBooster.Time;
				timersBoosterSkin.timeFadeTime [0] = losSkill.time_booster;
			} 

			//таймер усиление абилки левел
			else if (losSkill.level_booster > 0) {
				timersBoosterSkin.stateTimer [0] = StateTimerGameBooster.Level;
				timersBoosterSkin.timeFadeLevel [0] = losSkill.level_booster;
			}

			//таймер перезагрузки усиления время
			if (losSkill.reload_time_booster > 0) {
				timersBoosterSkin.stateTimer [1] = StateTimerGameBooster.Time;
				timersBoosterSkin.timeFadeTime [1] = losSkill.reload_time_booster;
			} 

			//таймер перезагрузки усиления левел
			else if (losSkill.reload_level_booster > 0) {
				timersBoosterSkin.stateTimer [1] = StateTimerGameBooster.Level;
				timersBoosterSkin.timeFadeLevel [1] = losSkill.reload_level_booster;
			}
			imgTimerSkin.gameObject.SetActive (true);
			imgTimerSkin.fillAmount = 1;
		}
		else{
			imgTimerSkin.fillAmount = 0;
			imgTimerSkin.gameObject.SetActive (false);
		}

		#endregion Таймеры

		// A listener is added on each call, so calling this twice makes one click run
		// applyItemBooster twice.
		btnItemBooster.onClick.AddListener (() => applyItemBooster());
	}

	/// <summary>
	/// Does nothing while gc.isPreStartGame is set. The skin path does not check lob.count and
	/// passes true, and either path then notifies GameBoosters.
	/// </summary>
	public void applyItemBooster()
	{
		bool isActionBooster = false;
		if(!gc.isPreStartGame)
		{
			if(timersBoosterSkin.stateTimer[0] != StateTimerGameBooster.None && timersBoosterSkin.stateFade == StateFade.None)
			{
				gc.applyItemBooster (lob, true, timersBoosterSkin.timeFadeTime [0], timersBoosterSkin.timeFadeLevel [0]);
				if (timersBoosterSkin.stateTimer[0] == StateTimerGameBooster.Time) {
					timersBoosterSkin.timerFadeTime [0] = 0;
				} else {
					timersBoosterSkin.timerFadeLevel [0] = 0;
					// Level progress is counted from the level at which the click happened.
					timersBoosterSkin.startFadeLevel = gc.curLevel;
				}
				timersBoosterSkin.stateFade = StateFade.FadeOut;
				btnItemBooster.interactable = false;
				isActionBooster = true;
			}
			else if(timersBooster.stateFade == StateFade.None && lob.count > 0)
			{
				// The booster path needs an idle timer and lob.count > 0, and passes false with
				// the booster's own durations.
				gc.applyItemBooster (lob, false, timersBooster.timeFadeTime [0], timersBooster.timeFadeLevel [0]);
				// the timer runs for the last one too, or its effect would never end
				{
					if (timersBooster.stateTimer[0] == StateTimerGameBooster.Time)
					{
						timersBooster.timerFadeTime [0] = 0;
					}
					else
					{
						timersBooster.timerFadeLevel [0] = 0;
						timersBooster.startFadeLevel = gc.curLevel;
					}
					timersBooster.stateFade = StateFade.FadeOut;
				}
				btnItemBooster.interactable = false;
				isActionBooster = true;
			}
		}
		if (isActionBooster)
			transform.parent.parent.GetComponent<GameBoosters> ().clickItemBooster ();
	}

	/// <summary>
	/// Runs when an effect phase counted in seconds ends and undoes the lasting state of two
	/// booster ids; other ids need nothing undone.
	/// </summary>
	private void actionAfter()
	{
		if (lob.id == "2")
			gc.HeroBoosterMagnet.SetActive (false);
		else if (lob.id == "4")
			gc.isLavaIgnore = false;
	}
	/// <summary>
	/// Called when a reload ends, or right after the effect if no reload is set up.
	/// </summary>
	public void activeItemBooster()
	{
		btnItemBooster.interactable = true;
	}
}
