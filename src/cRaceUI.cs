/*
 * Builds and drives the race screen's interface. Initialize loads the race GUI prefab under this
 * object and indexes every active object under the race panel by name in mGUIParts. It then
 * attaches controller components to those parts and wires their events and buttons. The public
 * methods are then called in the race's phase order: entry drama, standby, countdown, race, goal
 * and result. Each phase switches part visibility through the name index, which GetPartUI
 * resolves. The explanation guide children are swapped by coroutines that wait for the outgoing
 * animation before starting the next one. OnDestroy removes the GUI root and releases the race
 * atlas textures loaded in MakeRaceUI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cRaceUI : MonoBehaviour
{
	/// <summary>
	/// Resources path of the GUI prefab; MakeRaceUI loads the same path as a literal.
	/// </summary>
	private const string GUIRootPath = "Prefabs/Gui/Race/RaceUI";

	/// <summary>
	/// Path from the GUI root to the panel whose descendants RegisterUI indexes; ActiveAllUI
	/// searches the same path globally.
	/// </summary>
	private const string AnchorRootPath = "Camera/Anchor/Panel/race(test)";

	/// <summary>
	/// The name constants below are object names in the prefab and serve as keys for GetPartUI.
	/// </summary>
	public const string UIAnchorCenter = "Anchor(Center)";

	public const string UIAnchorBottomRight = "Anchor(BottomRight)";

	public const string UIAnchorTopLeft = "Anchor(TopLeft)";

	public const string UIAnchorTopRight = "Anchor(TopRight)";

	public const string UIAnchorTop = "Anchor(Top)";

	public const string UITimeName = "Time";

	public const string UIRoundName = "RoundName";

	public const string UIHeatGaugeName = "OverHeatGauge";

	public const string UIStopName = "Sprite (stop)";

	public const string UITapObjectRootName = "Hit";

	public const string UITapObjectName = "Sprite (race_bg04)";

	public const string UIWindowRootName = "window";

	public const string UIWindowName = "cmn_window01";

	public const string UIExplanationName = "Explanation";

	public const string UISpeedMeterName = "Speed";

	public const string UICountDownName = "Count";

	public const string UIResultName = "Result";

	public const string UISpeedBonusName = "SpeedBonus";

	public const string UIExcellentName = "Sprite (text23)";

	public const string UIDashBoostName = "DashBoost";

	public const string UIDashBoostIconName = "Sprite (race_ico06)";

	public const string UIDashBoostGaugeName = "Sprite (race_bar07)";

	public const string UIOverHeatTextName = "OverHeat";

	public const string UITimingGaugeName = "RingGaugeUI";

	public const string UICombinationName = "Combo";

	public const string UIFeverName = "FEVER";

	public const string UIDistanceMeterName = "ENEMY";

	public const string UIBarometerName = "Guide";

	public const string UIVitalGaugeName = "Stamina_Gauge";

	public const string UIProgressBarName = "ProgressBar";

	public const string UIPassiveSkillEffect = "PassiveSkill";

	public const string UIPassiveSkillEffectEnemy = "PassiveSkill_Enemy";

	public const string UIEntryInfoHeaderName = "RaceBefore_top";

	public const string UIEntryInfoFooterName = "RaceBefore_footer";

	public const string UIResultInfoHeaderName = "RaceAfter_top";

	public const string UIResultInfoFooterName = "RaceAfter_footer";

	public const string UIEnemyCommentName = "cmn_font(Doll1)";

	public const string UIEnemyImageName = "Sprite(SS)";

	public const string UISkillCutIn = "CutIn";

	public const string UISkillCutEnd = "CutEND";

	/// <summary>
	/// World z at which MakeRaceUI instantiates the GUI root.
	/// </summary>
	public const float RaceUIPosition = -100000f;

	private GameObject mGUIRoot;

	/// <summary>
	/// Spawn position for the GUI root: x and y zero, z at RaceUIPosition.
	/// </summary>
	private Vector3 UIPos = new Vector3(0f, 0f, RaceUIPosition);

	/// <summary>
	/// Object name to GameObject index of the GUI parts. A repeated name keeps the last object
	/// registered, so parts are only reachable by unique names.
	/// </summary>
	private Dictionary<string, GameObject> mGUIParts = new Dictionary<string, GameObject>();

	private void Start()
	{
	}

	private void Update()
	{
		// A touch while an interrupt sequence plays skips it, checked once per frame.
		if (SingletonBehaviour<cInterruptRace>.Instance.IsPlaying() && cUtl.CheckTouch())
		{
			SingletonBehaviour<cInterruptRace>.Instance.Skip();
		}
	}

	private void OnDestroy()
	{
		if (this.mGUIRoot != null)
		{
			UnityEngine.Object.Destroy(this.mGUIRoot);
		}
		// After the root is destroyed the part index is emptied and nulled, so GetPartUI returns
		// null from here on.
		this.mGUIRoot = null;
		this.mGUIParts.Clear();
		this.mGUIParts = null;
		UITexture dollUITexture = this.GetDollUITexture();
		if (dollUITexture != null)
		{
			dollUITexture.mainTexture = null;
		}
		// Releases the two atlas types that MakeRaceUI registered with SetRaceTexture.
		cAtlasManager manager = cAtlasManager.GetManager();
		if (manager != null)
		{
			manager.DeleteTexture(cAtlasManager.eAtlasType.Race);
			manager.DeleteTexture(cAtlasManager.eAtlasType.RaceEffTap04);
		}
	}

	/// <summary>
	/// Looks up the scene object named "Round" and returns its cRaceUI. Returns null when no active
	/// object has that name, or the component when present.
	/// </summary>
	public static cRaceUI GetManager()
	{
		GameObject x = GameObject.Find("Round");
		if (x == null)
		{
			return null;
		}
		return x.GetComponent<cRaceUI>();
	}

	/// <summary>
	/// Null-tolerant activation, so callers can pass GetPartUI results directly even when a part is
	/// missing.
	/// </summary>
	public void SetActive(GameObject target, bool active)
	{
		if (target == null)
		{
			return;
		}
		target.SetActive(active);
	}

	/// <summary>
	/// Resolves the part by name first; an unknown name does nothing.
	/// </summary>
	public void SetActive(string target, bool active)
	{
		this.SetActive(this.GetPartUI(target), active);
	}

	/// <summary>
	/// Turns a button's interaction on or off through both NGUI components, UIButton.isEnabled and
	/// UIButtonMessage.enabled. Either component may be absent.
	/// </summary>
	public void SetButtonActive(GameObject target, bool active)
	{
		if (target == null)
		{
			return;
		}
		UIButton component = target.GetComponent<UIButton>();
		if (component != null)
		{
			component.isEnabled = active;
		}
		UIButtonMessage component2 = target.GetComponent<UIButtonMessage>();
		if (component2 != null)
		{
			component2.enabled = active;
		}
	}

	/// <summary>
	/// Plays the object's default legacy Animation clip; objects without an Animation component are
	/// ignored.
	/// </summary>
	public void PlayAnimation(GameObject target)
	{
		if (target == null)
		{
			return;
		}
		if (target.animation == null)
		{
			return;
		}
		target.animation.Play();
	}

	/// <summary>
	/// Stops all clips on the object's legacy Animation; missing object or component is ignored.
	/// </summary>
	public void StopAnimation(GameObject target)
	{
		if (target == null)
		{
			return;
		}
		if (target.animation == null)
		{
			return;
		}
		target.animation.Stop();
	}

	/// <summary>
	/// Indexes every descendant of the race panel by name. GetComponentsInChildren without the
	/// inactive flag returns only active objects, so parts inactive at this moment are not
	/// registered. Any object whose name equals the panel's own name is skipped, which excludes the
	/// panel itself.
	/// </summary>
	private void RegisterUI()
	{
		Transform transform = this.mGUIRoot.transform.Find("Camera/Anchor/Panel/race(test)");
		if (transform == null)
		{
			return;
		}
		Transform[] componentsInChildren = transform.GetComponentsInChildren<Transform>();
		foreach (Transform transform2 in componentsInChildren)
		{
			if (!(transform2.name == transform.name))
			{
				this.RegisterUIParts(transform2.name, transform2.gameObject);
			}
		}
	}

	/// <summary>
	/// Adds or overwrites the entry for the name; null objects are not stored.
	/// </summary>
	private void RegisterUIParts(string name, GameObject parts)
	{
		if (parts == null)
		{
			return;
		}
		this.mGUIParts[name] = parts;
	}

	/// <summary>
	/// Order matters: the root must exist before RegisterUI can index it, and AddUIComponent looks
	/// parts up in that index. All explanation guides start hidden. If the prefab fails to load,
	/// nothing else runs and every GetPartUI returns null.
	/// </summary>
	public void Initialize()
	{
		if (!this.MakeRaceUI())
		{
			return;
		}
		this.RegisterUI();
		this.AddUIComponent();
		this.SetActiveGuideObject(this.GetPartUI("Explanation"), cRaceUI.GuideType.None);
	}

	public void SetActiveUIRoot(bool active)
	{
		this.SetActive(this.mGUIRoot, active);
	}

	/// <summary>
	/// Sets the render order of the GUI's "Camera" child; expects that child and its Camera
	/// component to exist.
	/// </summary>
	public void SetDepth(int depth)
	{
		Transform transform = this.mGUIRoot.transform.FindChild("Camera");
		Camera component = transform.GetComponent<Camera>();
		component.depth = (float)depth;
	}

	/// <summary>
	/// Forwards to the cVitalUI attached to the stamina gauge in AddUIComponent.
	/// </summary>
	public void ViewLastSpurt()
	{
		GameObject partUI = this.GetPartUI("Stamina_Gauge");
		if (partUI == null)
		{
			return;
		}
		cVitalUI component = partUI.GetComponent<cVitalUI>();
		component.ViewLastSpurt();
	}

	/// <summary>
	/// Attaches controller components to the indexed parts and wires their events. AddComponentOnce
	/// is used for the controllers, so a part keeps its existing controller. Parts missing from the
	/// index are skipped one by one.
	/// </summary>
	private void AddUIComponent()
	{
		GameObject partUI = this.GetPartUI("Speed");
		if (partUI != null)
		{
			cGameObjectUtl.AddComponentOnce<cSpeedMeterUI>(partUI);
		}
		partUI = this.GetPartUI("ENEMY");
		if (partUI != null)
		{
			cGameObjectUtl.AddComponentOnce<cDistanceMeterUI>(partUI);
		}
		partUI = this.GetPartUI("Guide");
		if (partUI != null)
		{
			cGameObjectUtl.AddComponentOnce<cRaceBarometerUI>(partUI);
		}
		partUI = this.GetPartUI("Stamina_Gauge");
		if (partUI != null)
		{
			cGameObjectUtl.AddComponentOnce<cVitalUI>(partUI);
		}
		partUI = this.GetPartUI("PassiveSkill");
		if (partUI != null)
		{
			cSkillEffectListUI cSkillEffectListUI = cGameObjectUtl.AddComponentOnce<cSkillEffectListUI>(partUI);
			// Loads panel resources into slots 1 to 4, named "PassiveSkillPanel1" through
			// "PassiveSkillPanel4".
			for (int i = 1; i <= 4; i++)
			{
				cSkillEffectListUI.LoadResource(i, string.Format("PassiveSkillPanel{0}", i));
			}
			// Sound-playing components inside the loaded panels are switched off.
			cPlaySeOneShot[] componentsInChildren = cSkillEffectListUI.GetComponentsInChildren<cPlaySeOneShot>();
			foreach (cPlaySeOneShot cPlaySeOneShot in componentsInChildren)
			{
				cPlaySeOneShot.enabled = false;
			}
			// The player's skill effects arrive through cSkillCheckBehaviour on this same object,
			// which must be present or this line throws.
			base.gameObject.GetComponent<cSkillCheckBehaviour>().SkillEffectsEventHandler += new Action<List<Skill.cSkill>, bool>(cSkillEffectListUI.AddSkillEffectList);
		}
		// The enemy skill panel is searched under the top-right anchor, then added to the index by
		// hand so later GetPartUI calls can resolve it.
		partUI = cGameObjectUtl.FindInChildren(this.GetPartUI("Anchor(TopRight)"), "PassiveSkill_Enemy");
		if (partUI != null)
		{
			this.RegisterUIParts("PassiveSkill_Enemy", partUI);
			cSkillEffectListUI cSkillEffectListUI2 = cGameObjectUtl.AddComponentOnce<cSkillEffectListUI>(partUI);
			// The enemy list uses a single slot, loaded with the "bad" panel.
			cSkillEffectListUI2.LoadResource(1, "PassiveSkillPanel_bad");
			cPlaySeOneShot[] componentsInChildren2 = cSkillEffectListUI2.GetComponentsInChildren<cPlaySeOneShot>();
			foreach (cPlaySeOneShot cPlaySeOneShot2 in componentsInChildren2)
			{
				cPlaySeOneShot2.enabled = false;
			}
			base.gameObject.GetComponent<cSkillCheckBehaviour>().SkillEffectsEnemyEventHandler += new Action<List<Skill.cSkill>, bool>(cSkillEffectListUI2.AddSkillEffectList);
		}
		partUI = this.GetPartUI("CutIn");
		if (partUI != null)
		{
			cGameObjectUtl.AddComponentOnce<cSkillCutInUI>(partUI);
			// The cut-in stays hidden until StartSkillCutIn activates it.
			partUI.SetActive(false);
		}
		this.SetActive("CutEND", false);
		partUI = this.GetPartUI("Anchor(TopLeft)");
		{
			// Stays null when the top-left anchor is missing; the pause, resume and exit button
			// events below are still registered with it.
			cRacePauseUI cRacePauseUI = null;
			if (partUI != null)
			{
				cRacePauseUI = cGameObjectUtl.AddComponentOnce<cRacePauseUI>(partUI);
			}
			partUI = this.GetPartUI("Slider_Player");
			if (partUI != null)
			{
				cRaceProgressUI cRaceProgressUI = cGameObjectUtl.AddComponentOnce<cRaceProgressUI>(partUI);
				// Progress slider for the player follows player 0; the enemy slider below follows
				// player 1.
				cRaceDoll player = cPlayerManager.GetManager().GetPlayer(0);
				if (player != null)
				{
					cRaceProgressUI.mDollGO = player.gameObject;
				}
			}
			partUI = this.GetPartUI("Slider_Enemy");
			if (partUI != null)
			{
				cRaceProgressUI cRaceProgressUI2 = cGameObjectUtl.AddComponentOnce<cRaceProgressUI>(partUI);
				cRaceDoll player2 = cPlayerManager.GetManager().GetPlayer(1);
				if (player2 != null)
				{
					cRaceProgressUI2.mDollGO = player2.gameObject;
				}
			}
			partUI = this.GetPartUI("Time");
			if (partUI != null)
			{
				cRaceTimeUI cRaceTimeUI = cGameObjectUtl.AddComponentOnce<cRaceTimeUI>(partUI);
				cRaceTimeUI.labelSecond = "TimeLabelA";
				cRaceTimeUI.labelMilliSecond = "TimeLabelB";
			}
			partUI = this.GetPartUI("RoundName");
			if (partUI != null)
			{
				cRoundCountUI cRoundCountUI = cGameObjectUtl.AddComponentOnce<cRoundCountUI>(partUI);
				cRoundCountUI.labelCurrentRound = "RoundLabelA";
				cRoundCountUI.labelMaxRound = "RoundLabelB";
				cRoundCountUI.ViewRoundCount();
			}
			partUI = this.GetPartUI("OverHeatGauge");
			if (partUI != null)
			{
				cGameObjectUtl.AddComponentOnce<cHeatGaugeUI>(partUI);
			}
			// The stop sprite opens the pause through cRacePauseUI.OnPause.
			cButtonUtl.AddButtonEvent("Sprite (stop)", cRacePauseUI, "OnPause");
			partUI = this.GetPartUI("RingGaugeUI");
			if (partUI != null)
			{
				// Object.Destroy is deferred to the end of the frame, so the children remain in
				// place and the index-based loop over the original count stays valid.
				int childCount = partUI.transform.childCount;
				for (int j = 0; j < childCount; j++)
				{
					UnityEngine.Object.Destroy(partUI.transform.GetChild(j).gameObject);
				}
				// Recreates the ring gauge as four empty children in a fixed order; only "Effect"
				// is indexed for later lookups.
				this.CreateUIObject(partUI, "Pointer");
				this.CreateUIObject(partUI, "Target");
				this.CreateUIObject(partUI, "Gauge");
				this.RegisterUIParts("Effect", this.CreateUIObject(partUI, "Effect"));
				UnityEngine.Object original = Resources.Load("Prefabs/Gui/Race/UIEffects/UI_Race_EFF");
				if (original != null)
				{
					// One effect instance goes under the center anchor and one under the "Effect"
					// child, since the inner loop runs once.
					GameObject gameObject = UnityEngine.Object.Instantiate(original) as GameObject;
					TransformUtl.Reset(gameObject.transform, this.GetPartUI("Anchor(Center)").transform);
					for (int k = 0; k < 1; k++)
					{
						GameObject gameObject2 = UnityEngine.Object.Instantiate(original) as GameObject;
						TransformUtl.Reset(gameObject2.transform, this.GetPartUI("Effect").transform);
					}
				}
				this.SetActiveUIRaceEffect(true);
			}
			partUI = this.GetPartUI("Combo");
			if (partUI != null)
			{
				// Hides the combo display through its "View" message; no receiver is required.
				partUI.SendMessage("View", false, SendMessageOptions.DontRequireReceiver);
			}
			partUI = this.GetPartUI("Sprite (race_bg04)");
			if (partUI != null)
			{
				// The tap area forwards presses to player 0's timing controller as "OnPress".
				// Player 0 must exist, or the component lookup throws.
				cRaceDoll player3 = cPlayerManager.GetManager().GetPlayer(0);
				TimingGauge.cTimingController componentInChildren = player3.GetComponentInChildren<TimingGauge.cTimingController>();
				if (componentInChildren != null)
				{
					UIButtonMessage uIButtonMessage = partUI.AddComponent<UIButtonMessage>();
					uIButtonMessage.target = componentInChildren.gameObject;
					uIButtonMessage.functionName = "OnPress";
					uIButtonMessage.trigger = UIButtonMessage.Trigger.OnPress;
				}
			}
			GameObject partUI2 = this.GetPartUI("cmn_window01");
			if (partUI2 != null)
			{
				// Inactive buttons are included. Index 0 is wired to resume and index 1 to exit,
				// so the window needs at least two UIButtons in that order. Both start disabled
				// until StandbyCountDown.
				UIButton[] componentsInChildren2 = partUI2.GetComponentsInChildren<UIButton>(true);
				cButtonUtl.AddButtonEvent(componentsInChildren2[0].gameObject, cRacePauseUI, "OnResume");
				cButtonUtl.AddButtonEvent(componentsInChildren2[1].gameObject, cRacePauseUI, "OnExit");
				this.SetButtonActive(componentsInChildren2[0].gameObject, false);
				this.SetButtonActive(componentsInChildren2[1].gameObject, false);
			}
		}
	}

	/// <summary>
	/// Toggles every child of the ring gauge's "Effect" object. The barometer is hidden in both
	/// cases. Returns before the barometer step when "Effect" is not indexed.
	/// </summary>
	public void SetActiveUIRaceEffect(bool active)
	{
		GameObject partUI = this.GetPartUI("Effect");
		if (partUI == null)
		{
			return;
		}
		TransformUtl.SetActiveChildren(partUI.transform, active);
		partUI = this.GetPartUI(cRaceUI.UIBarometerName);
		if (partUI != null)
		{
			partUI.GetComponent<cRaceBarometerUI>().ViewObject(false);
		}
	}

	private bool MakeRaceUI()
	{
		string text = "Prefabs/Gui/Race/RaceUI";
		UnityEngine.Object original = Resources.Load(text);
		if (original == null)
		{
			return false;
		}
		// Instantiated at UIPos and then parented; assigning transform.parent keeps the world
		// position, so the root stays at z RaceUIPosition.
		UnityEngine.Object obj = UnityEngine.Object.Instantiate(original, this.UIPos, Quaternion.identity);
		if (obj == null)
		{
			return false;
		}
		this.mGUIRoot = (obj as GameObject);
		this.mGUIRoot.name = "GUI";
		this.mGUIRoot.transform.parent = base.transform;
		// Registers both race atlas types; OnDestroy deletes the same two.
		cAtlasManager.GetManager().SetRaceTexture(cAtlasManager.eAtlasType.Race);
		cAtlasManager.GetManager().SetRaceTexture(cAtlasManager.eAtlasType.RaceEffTap04);
		return true;
	}

	/// <summary>
	/// Prepares a blank entry screen: the root, four anchors and the pre-race footer are made
	/// active with all of their children hidden. The Draw methods then turn on only what they fill.
	/// </summary>
	public void StartEntryDrama()
	{
		if (this.mGUIRoot == null)
		{
			return;
		}
		this.SetActive(this.mGUIRoot, true);
		GameObject partUI = this.GetPartUI("Anchor(Center)");
		this.SetActive(partUI, true);
		if (partUI != null)
		{
			TransformUtl.SetActiveChildren(partUI.transform, false);
		}
		partUI = this.GetPartUI("Anchor(Top)");
		this.SetActive(partUI, true);
		if (partUI != null)
		{
			TransformUtl.SetActiveChildren(partUI.transform, false);
		}
		partUI = this.GetPartUI("Anchor(TopRight)");
		this.SetActive(partUI, true);
		if (partUI != null)
		{
			TransformUtl.SetActiveChildren(partUI.transform, false);
		}
		partUI = this.GetPartUI("Anchor(BottomRight)");
		this.SetActive(partUI, true);
		if (partUI != null)
		{
			TransformUtl.SetActiveChildren(partUI.transform, false);
		}
		partUI = this.GetPartUI("RaceBefore_footer");
		this.SetActive(partUI, true);
		if (partUI != null)
		{
			TransformUtl.SetActiveChildren(partUI.transform, false);
		}
	}

	public void DrawEntryRoundInfo(RaceEntryView view)
	{
		view.DrawRoundInfo(this.GetPartUI("Anchor(TopLeft)"));
	}

	/// <summary>
	/// Fills one lane of the pre-race footer: side 0 uses "Lane1", any other value uses "Lane2".
	/// Both lanes are hidden first, so after each call only the requested lane is visible.
	/// </summary>
	public void DrawEntryDollInfo(RaceEntryView view, int side)
	{
		GameObject partUI = this.GetPartUI("RaceBefore_footer");
		if (partUI == null)
		{
			return;
		}
		Transform transform = partUI.transform.FindChild("Sprite(tace_bg08)");
		if (transform == null)
		{
			return;
		}
		TransformUtl.SetActive(transform, true);
		TransformUtl.SetActiveChild(transform, "Lane1", false);
		TransformUtl.SetActiveChild(transform, "Lane2", false);
		Transform transform2;
		if (side == 0)
		{
			transform2 = transform.transform.FindChild("Lane1");
		}
		else
		{
			transform2 = transform.transform.FindChild("Lane2");
		}
		if (transform2 != null)
		{
			view.DrawDollInfo(transform2.gameObject, side);
			TransformUtl.SetActive(transform2, true);
		}
	}

	/// <summary>
	/// Moves from the entry screen to the standby layout. The center anchor is cleared, top and
	/// top-right content is shown, and the entry and result panels are hidden. The "Ready" guide is
	/// started.
	/// </summary>
	public void StandbyCountDown()
	{
		if (this.mGUIRoot == null)
		{
			return;
		}
		this.SetActive(this.mGUIRoot, true);
		GameObject partUI = this.GetPartUI("Anchor(Center)");
		if (partUI != null)
		{
			TransformUtl.SetActiveChildren(partUI.transform, false);
		}
		partUI = this.GetPartUI("Anchor(Top)");
		if (partUI != null)
		{
			TransformUtl.SetActiveChildren(partUI.transform, true);
		}
		partUI = this.GetPartUI("Anchor(TopRight)");
		if (partUI != null)
		{
			TransformUtl.SetActiveChildren(partUI.transform, true);
		}
		this.SetActive("Combo", true);
		this.SetActive("PassiveSkill", true);
		this.SetActive("RaceAfter_top", false);
		this.SetActive("ProgressBar", false);
		// Weather is shown and drawn only when the current map's weather list yields something to
		// show.
		WeatherView weatherView = new WeatherView(cMapManager.GetMapMan().GetMapInfo().WeatherList);
		if (weatherView.Exists())
		{
			this.SetActive("Weather", true);
			weatherView.Draw(this.GetPartUI("Weather"));
		}
		else
		{
			this.SetActive("Weather", false);
		}
		this.SetActive("Hit", true);
		// The stop sprite is visible only once the tutorial has ended, and stays non-interactive
		// until StartRace enables it.
		this.SetActive(this.GetPartUI("Sprite (stop)"), SingletonBehaviour<cTutorial>.Instance.IsEnd());
		this.SetButtonActive(this.GetPartUI("Sprite (stop)"), false);
		base.StartCoroutine(this.ViewExplanation(cRaceUI.GuideType.Ready));
		this.SetActive("RaceBefore_top", false);
		this.SetActive("RaceBefore_footer", false);
		this.SetActive("RaceAfter_top", false);
		this.SetActive("RaceAfter_footer", false);
		GameObject partUI2 = this.GetPartUI("cmn_window01");
		if (partUI2 != null)
		{
			// Pause window buttons, by the same index order as in AddUIComponent. Resume is
			// enabled, and exit only after the tutorial has ended.
			UIButton[] componentsInChildren = partUI2.GetComponentsInChildren<UIButton>(true);
			this.SetButtonActive(componentsInChildren[0].gameObject, true);
			this.SetButtonActive(componentsInChildren[1].gameObject, SingletonBehaviour<cTutorial>.Instance.IsEnd());
		}
	}

	/// <summary>
	/// Draws both result lanes under the top-right anchor: record1 as entry 1 in Lane1 with
	/// userWin, record2 as entry 2 in Lane2 with the opposite flag. Uses the "Round" object's
	/// cRaceUI for activation and expects the anchor and the lane paths to exist.
	/// </summary>
	public void DrawResultView(cRoundRecord record1, cRoundRecord record2, bool userWin)
	{
		GameObject partUI = this.GetPartUI("Anchor(TopRight)");
		cRaceUI.GetManager().SetActive(partUI, true);
		TransformUtl.SetActiveChildren(partUI.transform, false);
		partUI = this.GetPartUI("RaceAfter_top");
		cRaceUI.GetManager().SetActive(partUI, true);
		GameObject partUI2 = this.GetPartUI("Anchor(TopRight)");
		RaceResultView raceResultView = new RaceResultView(1, record1.Name, record1.UserName, record1.RecordTime, userWin);
		raceResultView.Draw(partUI2.transform.FindChild("RaceAfter_top/Sprite(Round_BG)/Lane1").gameObject);
		RaceResultView raceResultView2 = new RaceResultView(2, record2.Name, record2.UserName, record2.RecordTime, !userWin);
		raceResultView2.Draw(partUI2.transform.FindChild("RaceAfter_top/Sprite(Round_BG)/Lane2").gameObject);
	}

	/// <summary>
	/// Clears the bottom-right anchor's children before anything else. A null or empty comment ends
	/// here and leaves the anchor empty. Otherwise the label is set and the doll image is loaded.
	/// </summary>
	public void SetEnemyComment(string dollId, string comment)
	{
		GameObject partUI = this.GetPartUI("Anchor(BottomRight)");
		if (partUI == null)
		{
			return;
		}
		this.SetActive(partUI, true);
		TransformUtl.SetActiveChildren(partUI.transform, false);
		if (string.IsNullOrEmpty(comment))
		{
			return;
		}
		partUI = this.GetPartUI("RaceAfter_footer");
		if (partUI == null)
		{
			return;
		}
		this.SetActive(partUI, true);
		string[][] array = new string[][]
		{
			new string[]
			{
				"Sprite(cmn_bg12)",
				"cmn_font(Doll1)"
			},
			new string[]
			{
				"Sprite(cmn_bg13)",
				"UIpanel/Texture"
			}
		};
		// Builds the label path "Sprite(cmn_bg12)/cmn_font(Doll1)" from the first pair.
		Transform transform = partUI.transform.FindChild(array[0][0] + "/" + array[0][1]);
		cNguiUtl.SetLabel(transform, comment);
		this.SetDollImage(dollId);
	}

	/// <summary>
	/// Returns the texture widget that shows the enemy doll, or null when the footer or its texture
	/// path is missing.
	/// </summary>
	private UITexture GetDollUITexture()
	{
		GameObject partUI = this.GetPartUI("RaceAfter_footer");
		if (partUI == null)
		{
			return null;
		}
		Transform transform = partUI.transform.FindChild("Sprite(cmn_bg13)/UIpanel/Texture");
		if (transform == null)
		{
			return null;
		}
		return transform.GetComponent<UITexture>();
	}

	private void SetDollImage(string dollId)
	{
		UITexture dollUITexture = this.GetDollUITexture();
		if (dollUITexture == null)
		{
			return;
		}
		// Loads the doll's 128-size icon into the footer texture.
		dollUITexture.mainTexture = cDollImageUtl.LoadTexture(dollId, eIconSize.Icon128);
	}

	/// <summary>
	/// Shows the countdown and speed meter, hides the progress bar and weather, and switches the
	/// guide to start timing.
	/// </summary>
	public void StartCountDown()
	{
		this.SetActive(this.GetPartUI("Count"), true);
		this.SetActive(this.GetPartUI("Speed"), true);
		this.SetActive("ProgressBar", false);
		this.SetActive("Weather", false);
		base.StartCoroutine(this.ViewExplanation(cRaceUI.GuideType.StartTiming));
	}

	public void StopCountDown()
	{
		this.SetActive(this.GetPartUI("Count"), false);
	}

	/// <summary>
	/// Shows the explanation root unless the guide is None. It then plays the exit animation of
	/// whichever guide is currently active and waits for it to finish. Only after that does it
	/// start the new guide's entry animation.
	/// </summary>
	public IEnumerator ViewExplanation(cRaceUI.GuideType guide)
	{
		GameObject guiSetumei = this.GetPartUI("Explanation");
		this.SetActive(guiSetumei, !guide.Equals(cRaceUI.GuideType.None));
		cRaceUI.GuideType currentGuide = this.FindActiveGuide(guiSetumei);
		yield return base.StartCoroutine(this.co_EndGuideAnimation(currentGuide));
		yield return base.StartCoroutine(this.co_StartGuideAnimation(guide));
		yield break;
	}

	/// <summary>
	/// Guide children are named by 1-based two-digit index: GuideType value i matches child
	/// "0{i+1}". For example, Ready (4) matches "05". None (-1) and values at or past the child
	/// count find nothing.
	/// </summary>
	private GameObject FindGuideObject(GameObject explanationRoot, cRaceUI.GuideType guide)
	{
		if (explanationRoot == null)
		{
			return null;
		}
		int childCount = explanationRoot.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			int num = i + 1;
			string name = num.ToString("00");
			Transform transform = explanationRoot.transform.Find(name);
			if (!(transform == null))
			{
				if (i == (int)guide)
				{
					return transform.gameObject;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first active guide child in index order as its GuideType, e.g. an active "02"
	/// gives StartTiming. Returns None when none is active or the root is null.
	/// </summary>
	private cRaceUI.GuideType FindActiveGuide(GameObject explanationRoot)
	{
		if (explanationRoot == null)
		{
			return cRaceUI.GuideType.None;
		}
		int childCount = explanationRoot.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			int num = i + 1;
			string name = num.ToString("00");
			Transform transform = explanationRoot.transform.Find(name);
			if (!(transform == null))
			{
				if (transform.gameObject.activeSelf)
				{
					return (cRaceUI.GuideType)i;
				}
			}
		}
		return cRaceUI.GuideType.None;
	}

	/// <summary>
	/// Activates only the child matching the guide and deactivates the others; None hides every
	/// numbered child.
	/// </summary>
	private void SetActiveGuideObject(GameObject explanationRoot, cRaceUI.GuideType guide)
	{
		if (explanationRoot == null)
		{
			return;
		}
		int childCount = explanationRoot.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			int num = i + 1;
			string name = num.ToString("00");
			Transform transform = explanationRoot.transform.Find(name);
			if (!(transform == null))
			{
				bool active = i == (int)guide;
				transform.gameObject.SetActive(active);
			}
		}
	}

	/// <summary>
	/// Keeps only the outgoing guide visible while the "race_Explanation2" clip plays, waits for it
	/// to stop, then hides it. With None no clip plays and all guides stay hidden. Expects an
	/// Animation on the explanation root.
	/// </summary>
	private IEnumerator co_EndGuideAnimation(cRaceUI.GuideType guide)
	{
		GameObject guiSetumei = this.GetPartUI("Explanation");
		this.SetActiveGuideObject(guiSetumei, guide);
		if (guiSetumei != null)
		{
			GameObject guideObj = this.FindGuideObject(guiSetumei, guide);
			if (guideObj != null)
			{
				guiSetumei.animation.Play("race_Explanation" + 2);
				yield return base.StartCoroutine(this.co_EndAnimation(guiSetumei.animation));
				guideObj.SetActive(false);
			}
		}
		yield return null;
	}

	/// <summary>
	/// Shows the new guide and starts the "race_Explanation1" clip without waiting for it.
	/// </summary>
	private IEnumerator co_StartGuideAnimation(cRaceUI.GuideType guide)
	{
		GameObject guiSetumei = this.GetPartUI("Explanation");
		this.SetActiveGuideObject(guiSetumei, guide);
		if (guiSetumei != null)
		{
			guiSetumei.animation.Play("race_Explanation" + 1);
		}
		yield return null;
	}

	/// <summary>
	/// Yields one frame at a time until the animation stops or its object is destroyed.
	/// </summary>
	private IEnumerator co_EndAnimation(Animation anim)
	{
		while (anim != null && anim.isPlaying)
		{
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Enters the running phase: the guide is cleared, the stop button becomes interactive, and the
	/// race meters and progress bar are shown.
	/// </summary>
	public void StartRace()
	{
		this.SetActive(this.mGUIRoot, true);
		base.StartCoroutine(this.ViewExplanation(cRaceUI.GuideType.None));
		GameObject partUI = this.GetPartUI("Sprite (stop)");
		this.SetButtonActive(partUI, true);
		this.SetActive(this.GetPartUI("ENEMY"), true);
		this.SetActive(this.GetPartUI("Guide"), true);
		this.SetActive(this.GetPartUI("Stamina_Gauge"), true);
		this.SetActive(this.GetPartUI("PassiveSkill"), true);
		this.SetActive("ProgressBar", true);
	}

	/// <summary>
	/// Hides everything under the race panel, then the center anchor's children. ActiveAllUI finds
	/// the panel by global path, so nothing is hidden when it is inactive.
	/// </summary>
	public void Goal()
	{
		this.ActiveAllUI(false);
		GameObject partUI = this.GetPartUI("Anchor(Center)");
		if (partUI != null)
		{
			TransformUtl.SetActiveChildren(partUI.transform, false);
		}
	}

	public void ViewGoalUI(bool visible)
	{
		GameObject partUI = this.GetPartUI("Result");
		this.SetActive(partUI, visible);
	}

	/// <summary>
	/// Shows the result banner: Win shows "Sprite (WIN)", Lose shows "Sprite (LOSE)", and any other
	/// result shows "Sprite (GOAL)". The other two are hidden. Stopping before playing restarts the
	/// Result animation from its beginning.
	/// </summary>
	public void GoalDrama(cRoundAchievement.Result result)
	{
		this.SetActive(this.mGUIRoot, true);
		GameObject partUI = this.GetPartUI("Anchor(Center)");
		this.SetActive(partUI, true);
		this.ViewGoalUI(true);
		if (result == cRoundAchievement.Result.Win)
		{
			GameObject partUI2 = this.GetPartUI("Sprite (GOAL)");
			this.SetActive(partUI2, false);
			partUI2 = this.GetPartUI("Sprite (WIN)");
			this.SetActive(partUI2, true);
			partUI2 = this.GetPartUI("Sprite (LOSE)");
			this.SetActive(partUI2, false);
		}
		else if (result == cRoundAchievement.Result.Lose)
		{
			GameObject partUI3 = this.GetPartUI("Sprite (GOAL)");
			this.SetActive(partUI3, false);
			partUI3 = this.GetPartUI("Sprite (WIN)");
			this.SetActive(partUI3, false);
			partUI3 = this.GetPartUI("Sprite (LOSE)");
			this.SetActive(partUI3, true);
		}
		else
		{
			GameObject partUI4 = this.GetPartUI("Sprite (GOAL)");
			this.SetActive(partUI4, true);
			partUI4 = this.GetPartUI("Sprite (WIN)");
			this.SetActive(partUI4, false);
			partUI4 = this.GetPartUI("Sprite (LOSE)");
			this.SetActive(partUI4, false);
		}
		GameObject partUI5 = this.GetPartUI("Result");
		this.StopAnimation(partUI5);
		this.PlayAnimation(partUI5);
	}

	/// <summary>
	/// Shows the speed bonus part and hides the "excellent" sprite inside it.
	/// </summary>
	private void ResetRibbonUI()
	{
		GameObject partUI = this.GetPartUI("SpeedBonus");
		this.SetActive(partUI, true);
		GameObject partUI2 = this.GetPartUI("Sprite (text23)");
		this.SetActive(partUI2, false);
	}

	/// <summary>
	/// GameObject.Find only finds active objects, so this does nothing while the panel or an
	/// ancestor is inactive.
	/// </summary>
	public void ActiveAllUI(bool active)
	{
		GameObject gameObject = GameObject.Find("Camera/Anchor/Panel/race(test)");
		if (gameObject == null)
		{
			return;
		}
		TransformUtl.SetActiveChildren(gameObject.transform, active);
	}

	/// <summary>
	/// Only buttons active in the hierarchy are found here. Their UIButton component is toggled
	/// with enabled, not isEnabled as SetButtonActive does.
	/// </summary>
	public void SetActivePauseButton(bool bActive)
	{
		GameObject partUI = this.GetPartUI("cmn_window01");
		if (partUI == null)
		{
			return;
		}
		UIButton[] componentsInChildren = partUI.GetComponentsInChildren<UIButton>();
		if (componentsInChildren == null)
		{
			return;
		}
		foreach (UIButton uIButton in componentsInChildren)
		{
			uIButton.enabled = bActive;
		}
	}

	/// <summary>
	/// Opens or closes the pause window under the center anchor and toggles its buttons. The stop
	/// button is made non-interactive in both cases, and the pause controller is reset each time.
	/// </summary>
	public void PauseUI(bool bPause)
	{
		GameObject partUI = this.GetPartUI("Anchor(Center)");
		this.SetActive(partUI, true);
		GameObject partUI2 = this.GetPartUI("window");
		this.SetActive(partUI2, bPause);
		this.ActiveRaceButtonUI(false);
		this.SetActivePauseButton(bPause);
		GameObject partUI3 = this.GetPartUI(cRaceUI.UIAnchorTopLeft);
		if (partUI3 != null)
		{
			cRacePauseUI component = partUI3.GetComponent<cRacePauseUI>();
			if (component != null)
			{
				component.Reset();
			}
		}
	}

	/// <summary>
	/// Marks a retire failure on cRound and disables every button, including inactive ones. It then
	/// closes the pause window and hides the tap area so no input reaches the race.
	/// </summary>
	public void RetireError()
	{
		cRound component = base.gameObject.GetComponent<cRound>();
		component.bRetireError = true;
		this.ChangeActiveAllButton(false);
		this.PauseUI(false);
		this.SetActive(this.GetPartUI("Hit"), false);
	}

	/// <summary>
	/// Reverses RetireError. Buttons are re-enabled last, after PauseUI has toggled the pause
	/// window's buttons.
	/// </summary>
	public void RetireResume()
	{
		cRound component = base.gameObject.GetComponent<cRound>();
		component.bRetireError = false;
		this.PauseUI(true);
		this.SetActive(this.GetPartUI("Hit"), true);
		this.ChangeActiveAllButton(true);
	}

	public void ActiveRaceButtonUI(bool bActive)
	{
		GameObject partUI = this.GetPartUI("Sprite (stop)");
		this.SetButtonActive(partUI, bActive);
	}

	/// <summary>
	/// Shows the countdown and restarts its animation from the start for resuming after a pause.
	/// </summary>
	public void StartResumeCountDown()
	{
		Debug.Log("cRaceUI.StartResumeCountDown");
		GameObject partUI = this.GetPartUI("Anchor(Center)");
		this.SetActive(partUI, true);
		GameObject partUI2 = this.GetPartUI("Count");
		this.SetActive(partUI2, true);
		if (partUI2 != null)
		{
			if (partUI2.animation != null)
			{
				partUI2.animation.Stop();
				partUI2.animation.Play();
			}
		}
	}

	/// <summary>
	/// Returns null for a missing index (after OnDestroy), a null name, or an unregistered name;
	/// never throws on lookup.
	/// </summary>
	public GameObject GetPartUI(string partUIName)
	{
		if (this.mGUIParts == null)
		{
			return null;
		}
		if (partUIName == null)
		{
			return null;
		}
		if (!this.mGUIParts.ContainsKey(partUIName))
		{
			return null;
		}
		return this.mGUIParts[partUIName];
	}

	/// <summary>
	/// Covers all buttons under the GUI root, inactive ones included; expects the root to exist.
	/// </summary>
	public void ChangeActiveAllButton(bool bActive)
	{
		UIButton[] componentsInChildren = this.mGUIRoot.GetComponentsInChildren<UIButton>(true);
		if (componentsInChildren == null)
		{
			return;
		}
		foreach (UIButton uIButton in componentsInChildren)
		{
			uIButton.enabled = bActive;
		}
	}

	public void DestroyTransformChild(GameObject root, string name)
	{
		if (root == null)
		{
			return;
		}
		Transform transform = root.transform.FindChild(name);
		if (transform == null)
		{
			return;
		}
		UnityEngine.Object.Destroy(transform.gameObject);
	}

	/// <summary>
	/// Destruction is deferred to the end of the frame, so indexing by the original child count
	/// stays valid.
	/// </summary>
	public void DestroyTransfromChildren(GameObject root)
	{
		if (root == null)
		{
			return;
		}
		int childCount = root.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			UnityEngine.Object.Destroy(root.transform.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Creates an empty child of root with identity local rotation, unit scale and zero local
	/// position. localPosition is set last, so it ends at the parent's origin. Returns null when
	/// root is null.
	/// </summary>
	public GameObject CreateUIObject(GameObject root, string uiName)
	{
		if (root == null)
		{
			return null;
		}
		return new GameObject(uiName)
		{
			transform = 
			{
				parent = root.transform,
				localRotation = Quaternion.identity,
				position = Vector3.zero,
				localScale = Vector3.one,
				localPosition = Vector3.zero
			}
		};
	}

	/// <summary>
	/// Shows the cut-in and all its children, then hands the skill id, level and completion
	/// callback to cSkillCutInUI. That component is attached in AddUIComponent, so Initialize must
	/// have run.
	/// </summary>
	public void StartSkillCutIn(string id, int level, Action finishedCallback)
	{
		GameObject partUI = this.GetPartUI("CutIn");
		if (partUI == null)
		{
			return;
		}
		partUI.SetActive(true);
		TransformUtl.SetActiveChildren(partUI.transform, true);
		cSkillCutInUI component = partUI.GetComponent<cSkillCutInUI>();
		component.CutIn(id, level, finishedCallback);
	}

	/// <summary>
	/// Hiding the gauge also deactivates the children of its "Effect" child, so they stay off until
	/// SetActiveUIRaceEffect turns them on again.
	/// </summary>
	public void ViewRingGauge(bool visible)
	{
		GameObject partUI = this.GetPartUI("RingGaugeUI");
		if (partUI == null)
		{
			return;
		}
		this.SetActive(partUI, visible);
		if (!visible)
		{
			Transform transform = partUI.transform.FindChild("Effect");
			if (transform != null)
			{
				TransformUtl.SetActiveChildren(transform, false);
			}
		}
	}

	/// <summary>
	/// Stops effects on the player's passive skill list only; the enemy list is not touched.
	/// </summary>
	public void StopSkillEffect()
	{
		GameObject partUI = this.GetPartUI("PassiveSkill");
		if (partUI == null)
		{
			return;
		}
		cSkillEffectListUI component = partUI.GetComponent<cSkillEffectListUI>();
		if (component == null)
		{
			return;
		}
		component.StopSkillEffect();
	}

	/// <summary>
	/// Values map to explanation children by position: value i is child "0{i+1}", so Accel is "01"
	/// and Ready2 is "06". None (-1) matches no child and hides every guide.
	/// </summary>
	public enum GuideType
	{
		None = -1,
		Accel,
		StartTiming,
		OverHeat,
		Tap,
		Ready,
		Ready2
	}
}
