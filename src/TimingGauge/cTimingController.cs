/*
 * Runs the ring-shaped timing gauge for one race character: it loads timing patterns, spawns
 * pointers and targets under this object, judges taps, and turns each judgement into combo, speed,
 * stamina, effect and sound changes. A pattern is picked from a weighted "id:percent" table,
 * loaded through a static cache, and used to build pointers and targets whose positions are stored
 * as laps (degrees divided by 360). Each frame, Update refreshes the pointers, scores any pointer
 * that passes a target without a tap as Poor, and moves to the next pattern once every target has
 * judged and passed every pointer. StartTimingGauge or ResetTimingGauge must be called, after
 * RoundData is set, for Update to do anything; EndTimingGauge stops it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TimingGauge;

namespace TimingGauge
{
	/// <summary>
	/// タイミング計算はコードを流用するのが好ましいので関数化する。
	/// 中身が短い関数でも、流用することを念頭に作っていく。
	/// 流用するときに変更するのは除く。
	/// </summary>
	public class cTimingController : MonoBehaviour
	{
		const string PointerObjectName = "Pointer";
		const string TargetObjectName = "Target";
		const string GaugeObjectName = "Gauge";
		/// <summary>
		/// AdjustValue divides by this, so 360 becomes 1.0 and a pattern id added as id * 360
		/// shifts every target by exactly id whole laps.
		/// </summary>
		public const float cAdjustRange = 360f;		// 調整用
		public const float cBaseAngle = 0f;			// 基準角度

		/// <summary>
		/// Current pattern; Update, the bonus getters and pattern switching all read it, and null
		/// means the gauge is idle.
		/// </summary>
		cTimingPatternData TimingPatternData;

		[SerializeField]
		public List<cTargetData> TargetList;
		[SerializeField]
		private cCombinationInfo[] CombinationInfoList;
		public List<cEvaluateBonusInfo> EvaluateBonusList;
		public List<cTapEffect> TapEffectList;
		public List<cTapEffectBase> TapSfxList;

		public cScreenInfo ScreenInfo;
		public cCombination Combination;
		public List<IconInfo> IconList;					// アイコンリスト
		/// <summary>
		/// Filled by LoadResources; CreateGauge instantiates only index 0.
		/// </summary>
		private List<UnityEngine.Object> GaugeResources;             // 岩盤のRingの動的ロード

		[SerializeField]
		private bool			 bVisibleUI;			// UIを表示するか
		[SerializeField]
		private bool			 bVisibleEffect;		// エフェクトを表示するか
		[SerializeField]
		private bool bMove;             // 動く？
		[SerializeField]
		private bool          bEnabledTap;      // タップ（デバイスの操作）可能か
		[SerializeField]
		private float         ComboSeIncreasePitch = 0.15f; // コンボ増刷音程
		[SerializeField]
		private float         ComboSeIncreaseVolume = 1.0f; // コンボ増刷音量
		[SerializeField]
		private int           ComboSeIncreaseLimitCount = 7; // コンボ音量制限数
		[SerializeField]
		private float         ComboSeDefaultVolume = 1f; // 初期音量
		[SerializeField]
		private float         ComboSeDefaultPitch = 1f; // 初期音程
		[SerializeField]
		private bool          bPlaySfx = true; // 効果音を再生するか

		public float          FeverStartWaitTime = 0.5f; // フィーバータイム開始待ち時間
		public float          AutoEvaluateIntervalTime = 0.2f; // 自動評価間隔時間

		/// <summary>
		/// Looping effects keyed by effect id; while an id is present, CreateParticle will not
		/// spawn that effect again.
		/// </summary>
		private Dictionary<int, GameObject> Effects = new Dictionary<int, GameObject>();// 登録エフェクト
		/// <summary>
		/// Defaults to StartDash until ResetTimingGauge(eSituation) sets it; LastSpurt makes
		/// EvaluatePassedTiming add pointers.
		/// </summary>
		private eSituation            Situation;  // タイミング状態

		// ----------------
		// プロパティ
		public cRoundData RoundData { get; set; }	// ラウンドデータ
		/// <summary>
		/// Picks an id from a "id:percent/id:percent" table by adding up the percents until they
		/// exceed a roll of 0 to 99. With "3:30/5:70" and a roll of 45, the first sum is 30 (not
		/// above 45) and the next is 100, so 5 is returned. A null or empty text gives -1, and so
		/// does a roll that is not below the total when the percents add up to less than 100.
		/// </summary>
		int SearchTimingPatternId(string timingPatternText)
		{
			if (string.IsNullOrEmpty(timingPatternText) == true)
			{
				return -1;
			}
			string[] partList = timingPatternText.Split(new char[] { '/' });
			int percents = 0;
			int rand = UnityEngine.Random.Range(0, 100);

			foreach (string part in partList)
			{
				string[] parameter = part.Split(new char[] { ':' });
				percents += int.Parse(parameter[1]);
				if (rand < percents)
				{
					return int.Parse(parameter[0]);
				}
			}

			return -1;
		}

		static Dictionary<string, cTimingPatternData> timingPatternCacheDictionary = new Dictionary<string, cTimingPatternData>();
		/// <summary>
		/// The cache key is the id written as a string. A failed load is not stored, so a missing
		/// id is loaded again on every call. The dictionary is static, so all controllers share it.
		/// </summary>
		public static cTimingPatternData GetTimingPatternFromCache(int patternId)
		{
			string path = string.Format("{0}{1}", string.Empty, patternId);
			if (timingPatternCacheDictionary.ContainsKey(path))
			{
				return timingPatternCacheDictionary[path];
			}

			cTimingPatternData data = cDataContainerUtl.LoadData<cTimingPatternData>(patternId);
			if (data != null)
			{
				AddTimingPatternCache(data, path);
				return data;
			}

			// ロード失敗&キャッシュもなければnull
			return null;
		}
		private static void AddTimingPatternCache(cTimingPatternData data, string path)
		{
			timingPatternCacheDictionary[path] = data;
		}

		/// <summary>
		/// StartDash and any other value use the normal table; only LastSpurt uses the last-spurt
		/// table.
		/// </summary>
		private cTimingPatternData LoadPatternData(eSituation situation)
		{
			int patternId = -1;

			switch (situation)
			{
				case eSituation.StartDash:
				default:
					patternId = SearchTimingPatternId(RoundData.NormalTimingPattern);
					break;
				case eSituation.LastSpurt:
					patternId = SearchTimingPatternId(RoundData.LastSpurtTimingPattern);
					break;
			}

			return LoadPatternData(patternId);
		}
		private cTimingPatternData LoadPatternData(int patternId)
		{
			cTimingPatternData data = GetTimingPatternFromCache(patternId);
			return data;
		}
		/// <summary>
		/// Turns "pos:targetId/..." into target info, taking the type and partitions from the
		/// TargetList entry whose Id matches. For example, "90:1/270:2" gives two targets at base
		/// positions 90 and 270. The position is parsed as an int, so it cannot have a fraction.
		/// Empty text gives an empty list.
		/// </summary>
		private List<cTargetInfo> MakeTargetList(string targetSettings)
		{
			List<cTargetInfo> targetInfoList = new List<cTargetInfo>();
			if (string.IsNullOrEmpty(targetSettings) == true)
			{
				return targetInfoList;
			}

			string[] settingsList = targetSettings.Split(new char[] { '/' });
			foreach (string settings in settingsList)
			{
				string[] parameter = settings.Split(new char[] { ':' });
				float pos = int.Parse(parameter[0]);
				int targetId = int.Parse(parameter[1]);
				cTargetData targetData = TargetList.Find(delegate(cTargetData target) {
					return targetId == target.Id;
				});

				// 回収できるターゲット情報の生成
				cTargetInfo targetInfo = new cTargetInfo();
				targetInfo.TargetType = targetData.TargetType;
				targetInfo.BasePos = pos;
				targetInfo.Partitions = targetData.Partitions;

				targetInfoList.Add(targetInfo);
			}

			return targetInfoList;
		}

		public bool VisibleUI
		{
			get { return bVisibleUI; }
			set { bVisibleUI = value; }
		}
		public bool VisibleEffect
		{
			get { return bVisibleEffect; }
			set { bVisibleEffect = value; }
		}
		public bool PlayableSfx
		{
			get { return bPlaySfx; }
			set { bPlaySfx = value; }
		}
		public bool Movable
		{
			get { return bMove; }
			set { bMove = value; }
		}
		public bool EnabledTap
		{
			// A tap also needs the component itself to be enabled.
			get { return enabled && bEnabledTap; }
			set { bEnabledTap = value; }
		}
		public cEvaluateRegister EvaluateCounter { get; private set; }
		// ----------------
		// UnityEngine.MonoBehaviourの継承メソッド
		void Awake()
		{
			// 制御情報
			Combination = new cCombination();

			// 内部計算用クラス
			EvaluateCounter = new cEvaluateRegister();

			// 現在進行中リソース
			LoadResources();
		}

		// Use this for initialization
		void Start()
		{
            // Runs after Awake, so RoundData must be assigned between instantiation and the first
            // frame.
            ScreenInfo = new cScreenInfo(RoundData.PointerDefaultSpeed, RoundData.PointerMinSpeed, RoundData.PointerMaxSpeed, RoundData.SpeedUpMaxNum);
		}

		// 破棄される時
		void OnDestroy()
		{
			if (timingPatternCacheDictionary != null)
			{
				// The cache is static, so clearing it here empties it for every other controller
				// as well.
				timingPatternCacheDictionary.Clear();
			}

			// 表示系
			ScreenInfo = null;

			// 制御情報
			Combination = null;	// 破棄はGarbageCollectorにお任せ

			// 内部計算用クラス
			EvaluateCounter = null;	// 破棄はGarbageCollectorにお任せ

			// ステータスボーナスデータ
			if (EvaluateBonusList != null)
			{
				EvaluateBonusList.Clear();
				EvaluateBonusList = null;
			}

			// 岩盤
			if (GaugeResources != null)
			{
				GaugeResources.Clear();
				GaugeResources = null;
			}

			// キャッシュを破棄
			RoundData = null;
			TimingPatternData = null;
		}
		// ----------------
		void LoadResources()
		{
			// IconList must be set before Awake; each icon's resource is loaded once here.
			foreach (IconInfo serchIcon in IconList)
			{
				serchIcon.ResourceObj = Resources.Load(serchIcon.ResourcePath);
			}

			// 岩盤
			GaugeResources = new List<UnityEngine.Object>();
      UnityEngine.Object resource = Resources.Load("Prefabs/Gui/Race/Gauge/Ring_C");
			GaugeResources.Add(resource);
		}
		// Update is called once per frame
		void Update()
		{
			// No pattern means StartTimingGauge or ResetTimingGauge has not run yet, or
			// EndTimingGauge has cleared it.
			if (TimingPatternData == null)
			{
				return;
			}

			cTimingPointer[] pointerList = GetComponentsInChildren<cTimingPointer>();
			// 有効状態を更新
			foreach (cTimingPointer pointer in pointerList)
			{
				bool isEnabled = CheckEnabledPointer(pointer);
				pointer.EnabledUI(isEnabled);
			}

			// 表示状態を更新
      cTimingPointer lastPointer = System.Linq.Enumerable.LastOrDefault(pointerList);
			foreach (cTimingPointer pointer in pointerList)
			{
        bool isVisible = CheckVisiblePointer(pointer, int.Parse(lastPointer.name));
				pointer.ViewPointerUI(isVisible);
			}

			// タイミング評価終了の挙動
			EvaluatePassedTiming();

			// 現在の段階のパターンが終わったら、次を発生させる
			if (IsFinishedCurrentPattern())
			{
				int nextPatternId = SelectNextPatternId(RoundData, TimingPatternData);
				SetNextPattern(nextPatternId);
			}
		}
		void FixedUpdate()
		{
			// Speed changes from UpdateScrollSpeed only move the gauge while Movable is true.
			if (Movable)
			{
				// ゲージ状態の更新
				ScreenInfo.UpdatePosition();
			}
		}

		/// <summary>
		/// True only when every target has both judged and passed every live pointer. Empty arrays
		/// skip the loops and count as finished.
		/// </summary>
		bool IsFinishedCurrentPattern()
		{
			cTimingTarget[] targetList = GetComponentsInChildren<cTimingTarget>();
			if (targetList == null)
			{
				return false;
			}

			cTimingPointer[] pointerList = GetComponentsInChildren<cTimingPointer>();
			if (pointerList == null)
			{
				return false;
			}

			foreach (cTimingTarget target in targetList)
			{
				foreach (cTimingPointer pointer in pointerList)
				{
					// 判定されているか
					if (!target.IsEvaluated(pointer))
					{
						return false;
					}

					// ゲージから出ているか
					if (!target.IsPassed(pointer))
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// The branch follows the current pattern's type and falls back to a roll on the normal
		/// table. A Normal pattern may enter fever entry: FeverEntryPattern is
		/// "patternId:baseRate", and a roll of 0 to 99 at or below CalcEnterIntoFeverTime picks
		/// patternId, which a -1 result never allows. A FeverEntry pattern goes on to
		/// FeverPatternId if any target scored Good or better. A FeverTime pattern stops auto
		/// evaluation and returns to normal.
		/// </summary>
		int SelectNextPatternId(cRoundData roundData, cTimingPatternData patternData)
		{
			eTimingPatternType type = TimingPatternData.PatternType;
			cRaceDoll user = transform.parent.GetComponent<cRaceDoll>();

			switch (type)
			{
				case eTimingPatternType.Normal:
					{
						// フィーバーに入ることができるか判定
						string feverEntryPattern = roundData.FeverEntryPattern;
						string[] settings = feverEntryPattern.Split(new char[] { ':' });
						// 進捗状態
						int progress = cMapManager.GetMapMan().GetProgressPercentageRate(user.GetMileage());
						// フィーバーエントリーできる確率
						int feverEnterPercentage = CalcEnterIntoFeverTime(progress, Combination.Count, int.Parse(settings[1]));
						int rand = UnityEngine.Random.Range(0, 100);
						if (rand <= feverEnterPercentage)
						{
							// フィーバーエントリーパターンを選択
							return int.Parse(settings[0]);
						}
					}
					break;
				case eTimingPatternType.FeverEntry:
					if (CheckTargetEvaluate(eEvaluateType.Good))
					{
						return roundData.FeverPatternId;
					}
					break;
				case eTimingPatternType.FeverTime:
					// 自動評価を停止する
					gameObject.SendMessage("StopAutoEvaluate", null, SendMessageOptions.DontRequireReceiver);
					break;
			}

			// 通常パターンを選択
			return SearchTimingPatternId(roundData.NormalTimingPattern);
		}
		void SetNextPattern(int patternId)
		{
			// If the id fails to load, the current pattern and its pointers stay as they are.
			cTimingPatternData data = LoadPatternData(patternId);
			if (data == null)
			{
				return;
			}

			TimingPatternData = data;
			switch (TimingPatternData.PatternType)
			{
				case eTimingPatternType.None:
					// 処理しない
					break;
				case eTimingPatternType.Normal:
					// 処理しない
					break;
				case eTimingPatternType.FeverEntry:
					break;
				case eTimingPatternType.FeverTime:
					StartCoroutine(co_StandbyFever());
					break;
			}

			// ポインタの破棄
			gameObject.BroadcastMessage("DestroyExcludeLastPointer", null, SendMessageOptions.DontRequireReceiver);
			AddPointer(TimingPatternData.PointerType, TimingPatternData.PointerNum - 1, TimingPatternData.PointerInterval);
			// The percent becomes a multiplier; 150 becomes 1.5.
			ScreenInfo.SetTimesTargetSpeed(TimingPatternData.PointerSpeedRatePercent * 0.01f);
			SetTarget(TimingPatternData.Id, MakeTargetList(TimingPatternData.TargetSettings));
			SetGauge(TimingPatternData.PatternType);
		}

		/// <summary>
		/// Looks for any judgement at or above the given level on any target. The comparison treats
		/// a larger eEvaluateType value as a better result.
		/// </summary>
		public bool CheckTargetEvaluate(eEvaluateType evaluateType)
		{
			cTimingTarget[] targetList = GetComponentsInChildren<cTimingTarget>();
			if (targetList == null)
			{
				return false;
			}

			foreach (cTimingTarget target in targetList)
			{
				bool isEvaluated = target.EvaluateList.Exists(delegate(cEvaluateInfo evaluate) {
					return (evaluate.Evaluation >= evaluateType);
				});

				if (isEvaluated)
				{
					return true;
				}
			}

			return false;
		}
        
		/// <summary>
		/// With a positive wait, the character is paused and the gauge is reset to the fever
		/// pattern's lap for that long. Either way, it then unpauses and starts auto evaluation at
		/// AutoEvaluateIntervalTime.
		/// </summary>
		IEnumerator co_StandbyFever()
		{
			if (FeverStartWaitTime > 0f)
			{
				// キャラを停止
				gameObject.SendMessage("RequestPause", true, SendMessageOptions.DontRequireReceiver);
				gameObject.BroadcastMessage("EnabledUI", true, SendMessageOptions.DontRequireReceiver);
				ScreenInfo.ResetPos(TimingPatternData.Id);

				// 待ち時間
				yield return new WaitForSeconds(FeverStartWaitTime);
			}

			gameObject.SendMessage("RequestPause", false, SendMessageOptions.DontRequireReceiver);
			gameObject.SendMessage("StartAutoEvaluate", AutoEvaluateIntervalTime, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// A pointer shows as enabled while it is not disabled and its nearest target, evaluated or
		/// not, has no judgement for it under the true flag.
		/// </summary>
		bool CheckEnabledPointer(cTimingPointer pointer)
		{
			if (pointer == null)
			{
				return false;
			}

			if (pointer.IsDisabled())
			{
				return false;
			}

			// ポインターがターゲットの評価中か
			cTimingTarget searchTarget = SearchNearestTarget(pointer, false, true);
			if (searchTarget == null)
			{
				return false;
			}

			bool isEvaluated = searchTarget.IsEvaluated(pointer, true);
			return (!isEvaluated);
		}
		/// <summary>
		/// The position relative to the current lap is Pos - id + Value; a negative result means
		/// the pointer has not reached the gauge yet. The newest pointer is always shown after
		/// that. Others are hidden when the last target lies beyond one lap or when they are at or
		/// past it.
		/// </summary>
		bool CheckVisiblePointer(cTimingPointer pointer, int lastIndex)
		{
			cTimingTargetManager targetManager = gameObject.GetComponentInChildren<cTimingTargetManager>();
			float endTargetPos = targetManager.GetEndTargetPosition();
			float targetPos = ScreenInfo.Pos - TimingPatternData.Id + pointer.Value;
			if (targetPos < 0)
			{
				return false;
			}

			// 一番最後のポインタは表示する
			if (int.Parse(pointer.name) == lastIndex)
			{
				return true;
			}

			if (endTargetPos > 1.0f)
			{
				return false;
			}
			if (pointer.Value >= endTargetPos)
			{
				return false;
			}

			return true;
		}
		/// <summary>
		/// A pointer that passes a target without being judged gets Poor through the same save,
		/// effect and pointer-effect path as a tap. Any pointer that has passed is then destroyed.
		/// remainCount counts pairs of target and pointer that have not passed yet. In LastSpurt,
		/// one more pointer is added on every frame that count is 10 or less.
		/// </summary>
		void EvaluatePassedTiming()
		{
			cTimingPointer[] pointerList = GetComponentsInChildren<cTimingPointer>();
			if (pointerList == null || pointerList.Length <= 0)
			{
				return;
			}

			cTimingTarget[] targetList = GetComponentsInChildren<cTimingTarget>();
			if (targetList == null || targetList.Length <= 0)
			{
				return;
			}

			int remainCount = 0;
			foreach (cTimingTarget target in targetList)
			{
				foreach (cTimingPointer pointer in pointerList)
				{
					bool isPassed = target.IsPassed(pointer);
					if (!isPassed)
					{
						++remainCount;
					}

					// ターゲットエリアを通過したか
					if (isPassed && !target.IsEvaluated(pointer))
					{
						// 通過したら不可
						eEvaluateType evaluationType = eEvaluateType.Poor;
						SaveEvaluation(pointer, target, evaluationType);
						ExecuteEvaluateEffect(pointer, target, evaluationType);
						CreatePointerEffect(pointer, evaluationType);
					}

					if (isPassed)
					{
						// 判定外
						Destroy(pointer.gameObject);
					}
				}
			}

			if (Situation.Equals(eSituation.LastSpurt))
			{
				if (remainCount <= 10)
				{
					// interval.xlsx:IntervalTableより、ラストスパートにポイントを追加
					AddPointer(TimingPatternData.PointerType, 1, TimingPatternData.PointerInterval);
				}
			}
		}

		/// <summary>
		/// Returns the fever-entry percent only for the user character while progress is in [25,
		/// 75); otherwise it returns -1. For example, progress 50, combo 10 and base 5 give 0.25 +
		/// 2 + 5 = 7.25, which rounds up to 8.
		/// </summary>
		public int CalcEnterIntoFeverTime(int progress, int comboCount, float baseRate)
		{
			cRaceDoll user = transform.parent.GetComponent<cRaceDoll>();
			if (user == null)
			{
				return -1;
			}
			if (!cPlayerManager.GetManager().IsUser(user))
			{
				// ユーザーキャラでない。
				return -1;
			}
			if ((progress < 25) || (progress >= 75))
			{
				return -1;
			}

			float result = progress * 0.005f + comboCount * 0.2f + baseRate;
			return Mathf.CeilToInt(result);
		}

		public bool EnabledEnterFeverTime(cTimingTarget target)
		{
			if (target == null)
			{
				return false;
			}

			if (!target.TargetType.Equals(eTargetType.Fever))
			{
				return false;
			}

			// 良以上の評価か
			bool isCorrect = target.EvaluateList.Exists(delegate(cEvaluateInfo evaluate) {
				return (evaluate.Evaluation >= eEvaluateType.Good);
			});

			return isCorrect;
		}

		// ターゲットを設定する
		void SetTarget(int id, List<cTargetInfo> targetList)
		{
			cTimingTargetManager targetManager = GetComponentInChildren<cTimingTargetManager>();

			targetManager.DestroyTarget();

			ScreenInfo.SetPos(id);

			foreach (cTargetInfo targetInfo in targetList)
			{
				targetManager.CreateTarget(
					AdjustValue(targetInfo.BasePos + cAdjustRange * id),
					targetInfo.TargetType,
					targetInfo.Partitions);
			}
		}

		// タイミングが終了したか
		bool IsFinished(eFinishType type)
		{
			cTimingTarget[] targetList = GetComponentsInChildren<cTimingTarget>();
			if (targetList == null)
			{
				return false;
			}

			cTimingPointer[] pointerList = GetComponentsInChildren<cTimingPointer>();
			if (pointerList == null)
			{
				return false;
			}

			foreach (cTimingTarget target in targetList)
			{
				if (target == null)
				{
					continue;
				}

				foreach (cTimingPointer pointer in pointerList)
				{
					// 判定されているか
					if (!target.IsEvaluated(pointer))
					{
						return false;
					}

					// ゲージから出ているか
					if (!target.IsPassed(pointer))
					{
						return false;
					}
				}
			}

			return true;
		}

		// タイミングゲージを開始する
		public void StartTimingGauge(int id)
		{
			cTimingPatternData data = LoadPatternData(id);
			if (data == null)
			{
				return;
			}

			TimingPatternData = data;
			cTimingPointerManager pointerManager = GetComponentInChildren<cTimingPointerManager>();
			// ポインターの登録
			// 指定した数、ポインターを生成する
			int pointers = TimingPatternData.PointerNum;
			float startPos = 0f;
			float intervalPos = TimingPatternData.PointerInterval;
			for (int i = 0; i < pointers; ++i)
			{
				pointerManager.CreatePointer(TimingPatternData.PointerType, AdjustValue(startPos - intervalPos * i), AdjustValue(cBaseAngle));
			}

			// ターゲットの登録
			SetTarget(TimingPatternData.Id, MakeTargetList(TimingPatternData.TargetSettings));

			// ゲージの生成・登録
			if (VisibleUI)
			{
				CreateGauge();
				SetGauge(TimingPatternData.PatternType);
			}
		}
		// タイミングゲージをリセットする
		public void ResetTimingGauge(eSituation situation)
		{
			// The pattern is chosen by a weighted roll for the situation. Situation changes only
			// if that pattern loads, and the reset then loads it again by id through the cache.
			cTimingPatternData data = LoadPatternData(situation);
			if (data == null)
			{
				return;
			}

			Situation = situation;
			ResetTimingGauge(data.Id);
		}
		// タイミングゲージをリセットする
		public void ResetTimingGauge(int id)
		{
            // ScreenInfo is rebuilt, so speed gained from earlier combos is lost. Unlike
            // StartTimingGauge, this does not create the gauge ring, and the first pointer shows
            // an Excellent effect.
            ScreenInfo = new cScreenInfo(RoundData.PointerDefaultSpeed, RoundData.PointerMinSpeed, RoundData.PointerMaxSpeed, RoundData.SpeedUpMaxNum);
			ScreenInfo.ResetPos(id);

			cTimingPatternData data = LoadPatternData(id);
			if (data == null)
			{
				return;
			}

			TimingPatternData = data;
			cTimingPointerManager pointerManager = GetComponentInChildren<cTimingPointerManager>();
			// ポインターの登録
			// 指定した数、ポインターを生成する
			int pointers = TimingPatternData.PointerNum;
			float startPos = 0f;
			float intervalPos = TimingPatternData.PointerInterval;
			for (int i = 0; i < pointers; ++i)
			{
				cTimingPointer pointer = pointerManager.CreatePointer(
					TimingPatternData.PointerType,
					AdjustValue(startPos - intervalPos * i),
					AdjustValue(cBaseAngle));
				if (pointer != null && (i == 0))
				{
					pointer.CreateEvaluateEffect(eEvaluateType.Excellent);
				}
			}

			// ターゲットの登録
			SetTarget(TimingPatternData.Id, MakeTargetList(TimingPatternData.TargetSettings));
		}

		/// <summary>
		/// New pointers go num intervals behind the current last pointer's Degree(), or behind 0
		/// when there is none. The old last pointer then takes the new pointer type.
		/// </summary>
		void AddPointer(ePointerType pointerType, int num, float intervalPos)
		{
			cTimingPointerManager pointerManager = GetComponentInChildren<cTimingPointerManager>();
      cTimingPointer lastPointer = pointerManager.SearchLastPointer();

			// 指定した数、ポインターを生成する
			float prevLastPos = 0;
			if (lastPointer != null)
			{
				prevLastPos = lastPointer.Degree();
			}
			for (int i = 1; i <= num; ++i)
			{
				pointerManager.CreatePointer(pointerType, AdjustValue(prevLastPos - intervalPos * i), AdjustValue(cBaseAngle));
			}

			if (lastPointer != null)
			{
				lastPointer.SetPointerType(pointerType);
			}
		}

		/// <summary>
		/// Removes pointers, targets and the ring through broadcasts. When the UI is visible, it
		/// also clears every child under RingGaugeUI's Pointer, Target and Gauge roots. It then
		/// drops registered effects, stops auto evaluation, and clears the pattern so Update goes
		/// idle.
		/// </summary>
		public void EndTimingGauge()
		{
			cRaceUI raceUI = GameObject.Find("Round").GetComponent<cRaceUI>();
			GameObject ringGaugeUI = raceUI.GetPartUI("RingGaugeUI");
			// ポインター削除
			gameObject.BroadcastMessage("DestroyPointer", null, SendMessageOptions.DontRequireReceiver);
			Transform pointerRootObj;
			if (bVisibleUI) {
				pointerRootObj = ringGaugeUI.transform.FindChild(PointerObjectName);
				DestroyChildObject(pointerRootObj);
			}

			// ターゲット削除
			gameObject.BroadcastMessage("DestroyTarget", null, SendMessageOptions.DontRequireReceiver);
			Transform targetRootObj;
			if (bVisibleUI) {
				targetRootObj = ringGaugeUI.transform.FindChild(TargetObjectName);
				DestroyChildObject(targetRootObj);
			}

			// ゲージ
			if (bVisibleUI)
			{
				DestroyGauge();
				Transform gaugeRootObj;
				gaugeRootObj = ringGaugeUI.transform.FindChild(GaugeObjectName);
				DestroyChildObject(gaugeRootObj);
			}

			// 登録エフェクトの削除
			DestroyRegisterEffects();

			{
				// フィーバータイムの自動評価を停止する
				gameObject.SendMessage("StopAutoEvaluate", null, SendMessageOptions.DontRequireReceiver);
			}

			TimingPatternData = null;
		}

		public void OnPress()
		{
			OnEvaluateTiming();
		}

		/// <summary>
		/// A tap judges the best-placed pointer against its nearest target not yet judged, then
		/// applies the gameplay effects and pointer effects. Particles and sound follow only when
		/// bVisibleEffect is set.
		/// </summary>
		void OnEvaluateTiming()
		{
			if (!IsActive())
			{
				return;
			}

			// 評価ポインター
			cTimingPointer pointer = FindActivePointer();
			if (pointer == null)
			{
				return;
			}
			if (pointer.IsDisabled())
			{
				return;
			}

			cTimingTarget target = SearchNearestTarget(pointer, true, true);
			if (target == null)
			{
				return;
			}

			eEvaluateType evaluationType = EvaluateTiming(pointer, target);
			ExecuteEvaluateEffect(pointer, target, evaluationType);
			CreatePointerEffect(pointer, evaluationType);
			if (bVisibleEffect)
			{
				CreateParticle(transform.parent.gameObject, evaluationType);
			}
		}
		// タイミング制御が可能な状態か
		bool IsActive()
		{
			if (!EnabledTap)
			{
				return false;
			}

			return true;
		}

		// 評価結果に合わせた挙動
		void ExecuteEvaluateEffect(cTimingPointer pointer, cTimingTarget target, eEvaluateType evaluationType)
		{
			if (target == null)
			{
				return;
			}

			if (!target.EnabledEvaluation)
			{
				return;
			}

			// 不可の場合は連続して判定できなくする
			if (evaluationType.Equals(eEvaluateType.Bad))
			{
				// 認識不可にする処理
				pointer.SetDisabledTime();
			}

			switch (target.TargetType)
			{
				case eTargetType.Normal:
					UpdateCombination(evaluationType);
					EffectDoll(Combination.Count, evaluationType);
					UpdateScrollSpeed(evaluationType);
					break;
				case eTargetType.Fever:
					break;
				case eTargetType.Coin:
					break;
			}
		}

		// 評価結果に合わせた自動評価の挙動
		void ExecuteAutoEvaluateEffect(eEvaluateType evaluationType)
		{
			UpdateCombination(evaluationType);
			EffectDoll(Combination.Count, evaluationType);
			UpdateScrollSpeed(evaluationType);
		}

		/// <summary>
		/// Judges without saving anything. It gives None when the pointer or target is missing or
		/// the pointer is disabled, Bad when the position falls in no partition, and otherwise the
		/// type of the partition that contains it.
		/// </summary>
		public eEvaluateType CalcEvaluateTiming(cTimingPointer pointer, cTimingTarget target)
		{
			if (pointer == null)
			{
				// ポインターがない
				return eEvaluateType.None;
			}

			if (!pointer.Enabled)
			{
				// 無効状態なので判定しない
				return eEvaluateType.None;
			}

			if (target == null)
			{
				// 対象のターゲットがない
				return eEvaluateType.None;
			}

			cPartition partition = target.InRange(pointer.Value);
			if (partition == null)
			{
				// 判定エリア外
				return eEvaluateType.Bad;
			}

			// エリアから評価を取得
			return partition.TimingType;
		}

		// 外部から呼び出して用（結果に反映するのは好ましくないが簡易的に呼び出せるようにこの形にした）
		public eEvaluateType EvaluateTiming(cTimingPointer pointer)
		{
			if (pointer == null)
			{
				// ポインターがない
				return eEvaluateType.None;
			}

			if (!pointer.Enabled)
			{
				// 無効状態なので判定しない
				return eEvaluateType.None;
			}

			// ポインターに一番近いターゲットエリアを検出
			cTimingTarget target = SearchNearestTarget(pointer, true, false); // ターゲットの未評価かどうかは判めない
			if (target == null)
			{
				// 対象ターゲットがない
				return eEvaluateType.None;
			}

			return EvaluateTiming(pointer, target);
		}

		// タイミング評価
		public eEvaluateType EvaluateTiming(cTimingPointer pointer, cTimingTarget target)
		{
			eEvaluateType evaluationType = CalcEvaluateTiming(pointer, target);
			if (evaluationType.Equals(eEvaluateType.None))
			{
				// ターゲットやポインターが無いor無効なので評価しない
				return evaluationType;
			}

			// 判定を登録
			SaveEvaluation(pointer, target, evaluationType);

			return evaluationType;
		}

		public void SaveEvaluation(cTimingPointer pointer, cTimingTarget target, eEvaluateType evaluationType)
		{
			if (pointer == null)
			{
				return;
			}

			if (target == null)
			{
				return;
			}

			// 判定を登録
			target.SaveEvaluation(pointer, evaluationType);
			target.CreateEvaluateUI(evaluationType);
		}

		/// <summary>
		/// The combo number is shown only for evaluations whose bonus adds to the combo; otherwise
		/// it is 0.
		/// </summary>
		void CreatePointerEffect(cTimingPointer pointer, eEvaluateType evaluationType)
		{
			// コンボ数値が加算されるか
			int currentCombo = 0;
			cEvaluateBonusInfo bonus = FindEvaluateBonusInfo(evaluationType);
			if (bonus != null && bonus.EnabledAddComboCount)
			{
				currentCombo = Combination.Count;
			}
			pointer.CreateEvaluateEffect(evaluationType, currentCombo);
		}

		// 指定の評価のみ可能としているか
		public bool IsJustTiming(eEvaluateType evaluate)
		{
			if (EnabledTap == false)
			{
				return false;
			}
			// 評価ポインター
			cTimingPointer pointer = FindActivePointer();
			if (pointer == null)
			{
				return false;
			}

			if (!pointer.Enabled)
			{
				return false;
			}

			cTimingTarget target = SearchNearestTarget(pointer, true, true);
			if (target == null)
			{
				return false;
			}

			cPartition partition = target.InRange(pointer.Value);
			if (partition == null)
			{
				return false;
			}

			// 評価が同じか
			return partition.TimingType.Equals(evaluate);
		}

		// コンボ数値からコンボ情報を取得
		public cCombinationInfo GetCombinationInfo(int count)
		{
			if (CombinationInfoList == null || CombinationInfoList.Length <= 0)
			{
				return new cCombinationInfo();
			}

			for (int i = (CombinationInfoList.Length - 1); i >= 0; --i)
			{
				if (count >= CombinationInfoList[i].Level)
				{
					return CombinationInfoList[i];
				}
			}

			return new cCombinationInfo();
		}
		// コンボ数値から最高速度ステータスのパーセンテージ値（ベース計算を込みで）を取得
		public float GetCombinationMaxSpeedPercent()
		{
			return (float)GetCombinationInfo(Combination.Count).AddMaxSpeedPercent;
		}
		// 評価情報取得
		public cEvaluateBonusInfo FindEvaluateBonusInfo(eEvaluateType evaluation)
		{
			if (EvaluateBonusList == null)
			{
				return null;
			}

			cEvaluateBonusInfo typeInfo = EvaluateBonusList.Find(delegate(cEvaluateBonusInfo type) {
				return type.EvaluateType.Equals(evaluation);
			});

			return typeInfo;
		}

		void DestroyRegisterEffects()
		{
			foreach (KeyValuePair<int, GameObject> particle in Effects)
			{
				Destroy(particle.Value);
			}
			Effects.Clear();
		}

		/// <summary>
		/// When a bonus both resets and adds, the reset runs first, so the combo starts again from
		/// the added value. The combo SE uses the entry for MaxCount and plays only when the count
		/// has reached MaxCount.
		/// </summary>
		public void UpdateCombination(eEvaluateType timingType)
		{
			cEvaluateBonusInfo bonus = FindEvaluateBonusInfo(timingType);
			if (bonus == null)
			{
				return;
			}

			cRaceDoll user = transform.parent.GetComponent<cRaceDoll>();

			// コンボブースト解除
			if (bonus.EnabledResetComboCount)
			{
				Combination = Combination.Reset();
				user.RemoveBoost(eBoostType.Combination);
				DestroyRegisterEffects();
			}

			// コンボ数値加算
			if (bonus.EnabledAddComboCount)
			{
				Combination = Combination.Add();
			}
			// 体力回復
			if (bonus.EnabledAddComboCount)
			{
				cCombinationInfo comboInfo = GetCombinationInfo(Combination.Count);
				user.RecoverVital(comboInfo.RecoverStamina.AddingPercentage, comboInfo.RecoverStamina.Value);
			}

			// コンボ最大時にSE再生
			if (bonus.EnabledAddComboCount)
			{
				cCombinationInfo comboInfo = GetCombinationInfo(Combination.MaxCount);
				if ((PlayableSfx == true)
					&& (comboInfo.SeId >= 0)
					&& (Combination.Count >= Combination.MaxCount))
				{
					SoundController.Instance.PlaySfx(SoundController.SfxSituation.Combo, comboInfo.SeId);
				}
			}
		}

		/// <summary>
		/// The tap acceleration bonus is the evaluation's percent, plus the combo entry's percent
		/// when the flag is set. Stamina recovery is skipped while the character is overheated.
		/// </summary>
		public void EffectDoll(int comboCount, eEvaluateType timingType)
		{
			cEvaluateBonusInfo bonus = FindEvaluateBonusInfo(timingType);
			if (bonus == null)
			{
				return;
			}

			cRaceDoll user = transform.parent.GetComponent<cRaceDoll>();

			float tapAccelPercent = bonus.AddAccelBonusPercent;
			if (bonus.EnabledAddComboAccelBonus)
			{
				cCombinationInfo comboInfo = GetCombinationInfo(comboCount);
				tapAccelPercent += (float)comboInfo.AddAccelBonusPercent;
			}
			user.SetTapAccelBonus(tapAccelPercent, user.GetTapAccelLimitedTime());

			// スタミナ回復
			if (bonus.RecoverStaminaPercent != 0 && !user.IsOverHeat())
			{
				user.RecoverVital(bonus.RecoverStaminaPercent);
			}

			// カウント加算
			EvaluateCounter.AddCount(timingType, 1);
		}

		/// <summary>
		/// For example, a speed range of 200 with status 50, 4 speed-ups and a bonus of 0 gives 200
		/// * 50 / 100 / 4 = 25, times (100 + 0) / 100 = 1. With no speed-ups, 0 is added.
		/// </summary>
		public void UpdateScrollSpeed(eEvaluateType timingType)
		{
			int gaugeSpeedStatus = CalcGaugeSpeedStatus();

			cEvaluateBonusInfo bonus = FindEvaluateBonusInfo(timingType);
			if (bonus == null)
			{
				return;
			}

			// ゼロ除算回避と初期値とする
			float val = 0;

			if (ScreenInfo.MaxSpeedUpNum > 0)
			{
				// item28.xlsx 追加スピード計算式
				// ((画面の理論最大速度 - 画面の理論最低速度) × Timing ゲージ加速度(%)) ÷ 100 ÷ 最高速度アップ回数 × (100 + タイミングリズムボーナス(%)) ÷ 100 として計算する。
				val = (ScreenInfo.SpeedMax - ScreenInfo.SpeedMin) * gaugeSpeedStatus / 100 / ScreenInfo.MaxSpeedUpNum;
				val *= (100 + bonus.AddTimingSpeedPercent) / 100;
			}

			ScreenInfo.AddSpeed(val);
		}

		int CalcGaugeSpeedStatus()
		{
			cRaceDoll user = transform.parent.GetComponent<cRaceDoll>();
			int status = user.CalcTotalStatus(eStatusEffectType.TimingGaugeSpeed);
			// The status is clamped to 0–100, so it acts as a percent of the speed range.
			return Mathf.Clamp(status, 0, 100);
		}

		// タップ・エフェクト生成
		public void CreateParticle(GameObject doll, eEvaluateType timingType)
		{
			// An effect is picked when its evaluation matches and the combo is at least
			// geComboCount. Only effects that loop forever (LimitedTime -1 with Loop) are
			// registered, so DestroyRegisterEffects can remove them later.
			if (TapEffectList != null)
			{
				List<cTapEffect> tapEffectList = TapEffectList.FindAll(delegate(cTapEffect effect) {
					return effect.Evaluate.Equals(timingType)
						&& !((Combination.Count < effect.geComboCount));
				});
				// エフェクト生成
				if (tapEffectList != null && tapEffectList.Count > 0)
				{
					foreach (cTapEffect tapEffect in tapEffectList)
					{
						// 無期限ループの場合はリストに登録するコールバックを渡し
						// 無期限ループでない場合は、リストに登録しないようにコールバックはnullにする
						if (tapEffect.LimitedTime == -1 && tapEffect.Loop)
						{
							StartCoroutine(CreateParticle(doll, tapEffect.Id, tapEffect.OfsPos, tapEffect.LimitedTime, tapEffect.Loop, tapEffect.DelayFrame, RegisterEffect));
						}
						else
						{
							StartCoroutine(CreateParticle(doll, tapEffect.Id, tapEffect.OfsPos, tapEffect.LimitedTime, tapEffect.Loop, tapEffect.DelayFrame, null));
						}
					}
				}
			}

			// 効果音
			PlaySfx(timingType);
		}

		// エフェクトの生成は非同期であるためコールバックの中から登録する
		private void RegisterEffect(int effectId, GameObject obj)
		{
			// The first object for an id is kept, and null objects are ignored.
			if (Effects.ContainsKey(effectId))
			{
				return;
			}

			if (obj == null)
			{
				return;
			}

			Effects[effectId] = obj;
		}

		// エフェクトプレハブ経由で生成
		System.Collections.IEnumerator CreateParticle(GameObject doll, int effectId, Vector3 ofsPos, float limitedTime, bool loop, float delay, Action<int, GameObject> registerEffectCallback = null)
		{
			// A registered id blocks a duplicate. The delay is DelayFrame times the current
			// frame's deltaTime, which is roughly that many frames at the current rate.
			if (Effects.ContainsKey(effectId))
			{
				yield break;
			}

			float dt = Time.deltaTime;
			if (delay > 0f)
			{
				yield return new WaitForSeconds(delay * dt);
			}

			cRaceEffect effect = cRaceEffect.GetEffectManager();

			// エフェクト生成
			GameObject obj = effect.CreateEffectTrace(effectId, doll, ofsPos, limitedTime, true);

			// ループ
			obj.GetComponent<cEffectSource>().SetLoop(loop);

			// コールバック
			if (registerEffectCallback != null)
			{
				registerEffectCallback(effectId, obj);
			}
		}

		public void PlaySfx(eEvaluateType timingType)
		{
			if (!PlayableSfx)
			{
				return;
			}

			if (TapSfxList == null)
			{
				return;
			}

			// エクセレント評価の特定コンボピッチのみ追加
			float pitch = timingType.Equals(eEvaluateType.Excellent) ? CalcComboPitch(Combination.Count) : 1.0f;
			float volume = timingType.Equals(eEvaluateType.Excellent) ? CalcComboVolume(Combination.Count) : 1.0f;

			List<cTapEffectBase> tapEffectList = TapSfxList.FindAll(delegate(cTapEffectBase effect) {
				return effect.Evaluate.Equals(timingType)
					&& !((Combination.Count < effect.geComboCount));
			});
			//エフェクト生成
			if (tapEffectList != null && tapEffectList.Count > 0)
			{
				foreach (cTapEffectBase tapEffect in tapEffectList)
				{
					StartCoroutine(PlaySfx(tapEffect.Id, pitch, volume, tapEffect.DelayFrame));
				}
			}
		}
		// コンボ数からピッチを計算して返す
		private float CalcComboPitch(int combo)
		{
			int currentCombo = Mathf.Clamp(combo, 0, ComboSeIncreaseLimitCount);
			return ComboSeDefaultPitch + ComboSeIncreasePitch * currentCombo;
		}
		// コンボ数から音量を計算して返す
		private float CalcComboVolume(int combo)
		{
			int currentCombo = Mathf.Clamp(combo, 0, ComboSeIncreaseLimitCount);
			return ComboSeDefaultVolume + ComboSeIncreaseVolume * currentCombo;
		}
		private System.Collections.IEnumerator PlaySfx(int id, float pitch, float volume, float delay)
		{
			float dt = Time.deltaTime;
			if (delay > 0f)
			{
				yield return new WaitForSeconds(delay * dt);
			}

			// The SE is stopped and started again so fast taps restart it, and pitch and volume
			// are set after it starts playing.
			SoundController.Instance.StopSe(id);
			SoundController.Instance.PlaySe(id);
			SoundController.Instance.SetPitchSe(id, pitch);
			SoundController.Instance.SetVolumeSe(id, volume);
		}

		// 評価可能なポインターを発見
		public cTimingPointer FindActivePointer()
		{
			// Picks the pointer with the best judgement against any target that has not judged it
			// yet. A strictly greater check means the first pointer found wins a tie. It returns
			// null when every result is None.
			cTimingPointer[] pointerList = transform.GetComponentsInChildren<cTimingPointer>();
			cTimingTarget[] targetList = transform.GetComponentsInChildren<cTimingTarget>();
			if (pointerList == null || pointerList.Length <= 0)
			{
				return null;
			}

			if (targetList == null || targetList.Length <= 0)
			{
				return null;
			}

			cTimingPointer ret = null;
			eEvaluateType maxEvaluation = eEvaluateType.None;
			foreach (cTimingPointer pointer in pointerList)
			{
				foreach (cTimingTarget target in targetList)
				{
					if (target.IsEvaluated(pointer, true))
					{
						continue;
					}

					// 判定実行
					eEvaluateType eval = CalcEvaluateTiming(pointer, target);
					// 判定の記録
					if (eval > maxEvaluation)
					{
						maxEvaluation = eval;
						ret = pointer;
					}
				}
			}

			return ret;
		}
		// ------------------------------------------------------------------------
		//!     子要素削除
		// ------------------------------------------------------------------------
		public static void DestroyChildObject(Transform root)
		{
			if (root == null)
			{
				return;
			}

			// すべての子オブジェクトを削除
			// 中で子オブジェクトが増える可能性があるので代入しておく
			int childCount = root.childCount;
			for (int i = 0; i < childCount; ++i)
			{
				Transform childObj = root.GetChild(i);
				if (childObj != null)
				{
					Destroy(childObj.gameObject);
				}
			}
		}

		/// <summary>
		/// Returns the target whose adjusted BasePos is closest to the pointer, searching only
		/// under the Target child. When conditionEvaluate is set, targets that have already judged
		/// this pointer are skipped. Because the check is &gt;=, a tie goes to the later target,
		/// and a distance of 10000 or more is never matched.
		/// </summary>
		public cTimingTarget SearchNearestTarget(cTimingPointer pointer, bool conditionEvaluate, bool excludeBadEvaluation)
		{
			if (pointer == null)
			{
				return null;
			}

			Transform rootObj = base.transform.FindChild(TargetObjectName);
			if (rootObj == null)
			{
				return null;
			}
			cTimingTarget[] targetList = rootObj.GetComponentsInChildren<cTimingTarget>();

			float minValue = 10000;
			cTimingTarget nearestTarget = null;
			foreach (cTimingTarget target in targetList)
			{
				// 判定済みはチェックしない
				if (conditionEvaluate && target.IsEvaluated(pointer, excludeBadEvaluation))
				{
					continue;
				}

				float val = Mathf.Abs(pointer.Value - ScreenInfo.AdjustPos(target.BasePos));
				if (minValue >= val)
				{
					minValue = val;
					nearestTarget = target;
				}
			}

			return nearestTarget;
		}

		/// <summary>
		/// ゲージの動的生成
		/// </summary>
		public void CreateGauge()
		{
			if (!VisibleUI)
			{
				return;
			}

			GameObject anchorCenter = GameObject.Find("race(test)/Anchor(Center)");
			if (anchorCenter == null)
			{
				return;
			}

			Transform gaugeParent = anchorCenter.transform.FindChild("RingGaugeUI/Gauge");
			GameObject gauge = Instantiate(GaugeResources[0]) as GameObject;
			if (gauge == null)
			{
				return;
			}

			TransformUtl.Reset(gauge.transform, gaugeParent);

			// 角度を初期化しておく
			Vector3 vector = Vector3.zero;
			vector.z = 0;
			gauge.transform.localEulerAngles = vector;

			// 名前を修正
			gauge.name = gauge.name.Replace("(Clone)", string.Empty);
		}
		public void DestroyGauge()
		{
			if (!VisibleUI)
			{
				return;
			}

			DestroyChildObject(transform.FindChild(GaugeObjectName));
		}
		public void SetGauge(eTimingPatternType type)
		{
			if (!VisibleUI)
			{
				return;
			}

			GameObject anchorCenter = GameObject.Find("race(test)/Anchor(Center)");
			if (anchorCenter == null)
			{
				return;
			}

			Transform ringGauge = anchorCenter.transform.FindChild("RingGaugeUI/Gauge/Ring_C");
			if (ringGauge == null)
			{
				return;
			}

			// 全部非表示にする
			TransformUtl.SetActiveChildren(ringGauge, false);

			// Normal, FeverEntry and any other type show Ring1–3; only FeverTime shows RingFever
			// together with the FEVER UI.
			int index = 0;
			switch (type)
			{
				case eTimingPatternType.Normal:
				case eTimingPatternType.FeverEntry:
					{
						index = 0;
					}
					break;
				case eTimingPatternType.FeverTime:
					{
						index = 1;
					}
					break;
			}

			string[][] activeGameObject = { new string[] { "Ring1", "Ring2", "Ring3" }
										, new string[] { "RingFever" } };

			string[] targetGaugeArray = activeGameObject[index];
			foreach (string targetGAuge in targetGaugeArray)
			{
				TransformUtl.SetActiveChild(ringGauge, targetGAuge, true);
			}

			{
				GameObject FeverGaugeUI = cRaceUI.GetManager().GetPartUI("FEVER");
				if (FeverGaugeUI != null)
				{
					// Feverタイム中のみ表示
					FeverGaugeUI.SetActive((index == 1));
				}
			}
		}

		/// <summary>
		/// 現在のアニメーションスピードの調整して画像に表わしやすくする
		/// </summary>
		/// <returns>画像修正値</returns>
		/// <param name="val">計算値</param>
		public static float AdjustValue(float val)
		{
			return (val / cAdjustRange);
		}
		// BGMを再生したり、SEを変更したりする
		private void ChangeBGM(eTimingPatternType type)
		{
			// プレイヤー
			cRaceDoll user = transform.parent.GetComponent<cRaceDoll>();
			if (!cPlayerManager.GetManager().IsUser(user))
			{
				return;
			}

			switch (type)
			{
				case eTimingPatternType.FeverEntry:
					SoundController.Instance.PlayJingle(SoundController.JingleSituation.LoginBonus);
					break;

				case eTimingPatternType.FeverTime:
					break;
			}
		}

		// 現時点の最高速度のボーナス値を取得する
		public float GetMaxSpeedBonusPercent()
		{
			// Returns 0 while idle.
			if (TimingPatternData == null)
			{
				return 0f;
			}

			return TimingPatternData.MaxSpeedBonusPercent;
		}

		// 現時点の加速度のボーナス値を取得する
		public float GetAccelerationBonusPercent()
		{
			if (TimingPatternData == null)
			{
				return 0f;
			}

			return TimingPatternData.AccelerationBonusPercent;
		}

		// ----------------------------------------------------------------------------

		//----------------------------------------------------------------------
		//!     型
		//----------------------------------------------------------------------
		// 状態タイプ
		public enum eSituation
		{
			StartDash,
			LastSpurt,
		}
	}
}
