/*
 * Runs three scenes that are driven by scene-loader lifecycle messages. cScrCommonRewards builds a
 * reward result screen from a cRewardData that Boot hands over through a static field. The screen
 * has an item and part list, skill panels revealed one click at a time, an animated status change,
 * and click-through messages with effects and sounds. The result sequence plays every stage that
 * was requested, and WaitFinish then ends the scene. cScrCostDialogBase runs agree or cancel
 * callbacks, ends the dialog scene, and then runs the matching end callback when the scene-end
 * notice arrives. cScrCycleLoad gives static start and end calls that do nothing when the scene is
 * already in the requested state.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// 共通報酬.
/// </summary>
public class cScrCommonRewards : cScene
{
	/// <summary>
	/// Passed to InitRoot in Init0, which runs before any of the FindObj lookups below.
	/// </summary>
	private const string				c_strUiRootPath		= "Event/event04";
	/// <summary>
	/// Number of consecutive messages that SetMessageText joins into one display; with 1, each
	/// click shows exactly one entry of m_messages.
	/// </summary>
	private const int					c_nLinesForScr		= 1;	// 1セリフに表示する行数
	/// <summary>
	/// Static hand-off: Boot fills it, and the boot-phase handler moves it into m_rewards and nulls
	/// it. It must be set before each boot, because Init0 dereferences m_rewards without a null
	/// check.
	/// </summary>
	public	static cRewardData			s_rewards;					// 報酬情報(外から設定用)
	private	cRewardData					m_rewards;					// 報酬情報
	/// <summary>
	/// Same hand-off as s_rewards; it is reset to false once read, so it affects only one scene
	/// start.
	/// </summary>
	public static bool s_bg2d_disable;			// 背景非表示フラグ
	private bool m_bg2d_disable;

	//...................................................................................
	public		cRewardData	Rewards {
		// Setter only. The boot-phase handler overwrites m_rewards from s_rewards, so a value set
		// here before boot is replaced.
		set {
			m_rewards = value;
		}
	}

	//...................................................................................

	private void ClearItemList() {
		// Also caches the grid object in m_uiGrid; AddItems, AddParts and the Reposition call in
		// Init0 depend on it, so this must run first.
		GameObject grid = FindObj("Anchor(center)/right_slide/Result/Item");
		m_uiGrid = cGameObjectUtl.FindInChildren(grid, "UIGrid");
		// Empties the scroll list and resets its position so panels from an earlier run do not
		// remain.
		cScrollInfoView view = GetItemScrollInfoView();
		if (view != null) {
			view.DeleteScrollObjectAll(false);
			view.InitScrollViewPosion();
		}
	}

	/// <summary>
	/// Loads the panel prefab from Resources on first use and caches it; a failed load returns
	/// null, which callers treat as "add nothing".
	/// </summary>
	private GameObject GetPanelPrefab() {
		if (m_prefabItemPanel != null) {
			return m_prefabItemPanel;
		}

		string path = "Prefabs/Gui/Menu/Panel/other_panel";
		m_prefabItemPanel = Resources.Load(path, typeof(GameObject)) as GameObject;
		return m_prefabItemPanel;
	}

	/// <summary>
	/// 入手したアイテムを列挙.
	/// </summary>
	private void AddItems(List<cItemInfo> items0) {
		// Each guard returns silently, so a missing grid, prefab or scroll view leaves the list
		// empty without logging.
		if (m_uiGrid == null) return;
		GameObject prefab = GetPanelPrefab();
		if (prefab           == null) return;
		cScrollInfoView view = GetItemScrollInfoView();
		if (view             == null) return;
		foreach (cItemInfo info in items0) {
			// Only entries that are cGeneralPanelInfo get a panel; other cItemInfo types are
			// skipped.
			cGeneralPanelInfo panelInfo = info as cGeneralPanelInfo;
			if (panelInfo == null) continue;
			GameObject go = Instantiate(prefab) as GameObject;
			cGeneralPanelInfoView statusInfoView = go.GetComponent<cGeneralPanelInfoView>();
			statusInfoView.SetPanelInfo(panelInfo);

			// 報酬情報一覧画面の際は並び順を維持させたいので、addbackではなくaddを使用する
			view.AddScrollObject(go, true);
		}
		// Layout is recalculated once after all panels are added rather than per panel.
		view.RePositionExe();
	}

	/// <summary>
	/// 入手した部品を列挙.
	/// </summary>
	/// <param name="parts0">パーツ名称リスト.</param>
	private void AddParts(List<cPartsInfo> parts0) {
		if (m_uiGrid == null) return;
		GameObject prefab = GetPanelPrefab();
		if (prefab           == null) return;
		cScrollInfoView view = GetItemScrollInfoView();
		if (view             == null) return;

		// Unlike AddItems, every entry gets a panel with no type filter.
		foreach (cPartsInfo info in parts0) {
			GameObject go = Instantiate(prefab) as GameObject;
			cGeneralPanelInfoView statusInfoView = go.GetComponent<cGeneralPanelInfoView>();
			statusInfoView.SetPartsPanel(info);

			// 報酬情報一覧画面の際は並び順を維持させたいので、addbackではなくaddを使用する
			view.AddScrollObject(go, true);
		}

		view.RePositionExe();
	}

	/// <summary>
	/// Looked up again on each call; AddComponentOnce attaches cScrollInfoView to the "Scroll View"
	/// child only if it is missing, so repeated calls share one component.
	/// </summary>
	private cScrollInfoView GetItemScrollInfoView() {
		GameObject grid = FindObj("Anchor(center)/right_slide/Result/Item");
		GameObject go = cGameObjectUtl.FindInChildren(grid, "Scroll View");
		if (go == null) return null;
		return cGameObjectUtl.AddComponentOnce<cScrollInfoView>(go);
	}

	/// <summary>
	/// 追加したスキルを列挙.
	/// </summary>
	/// <param name="skills0">スキル名称リスト.</param>
	private void AddSkills(List<cSkillData> skills0) 
	{
		// Restarts click counting so the first OnClickSkill advances panel 01.
		m_nSkillIdx = 1;

		//----------------
		// プレファブ
		GameObject prefab = GetPanelPrefab();
		// Returns before any skill sequence keys are set, so the result sequence gets no "Skill"
		// key.
		if(prefab == null)return;

		//----------------
		// スキル
		GameObject aTgSk = FindObj("Anchor(center)/right_slide/Result/Skill");
		CompSequenceManager skillSeqMan = cUtl.GetComponent<CompSequenceManager>(aTgSk);
		skillSeqMan.Reset();

		// Holds the numbered SkillPanelNN_Start children; all of them are hidden here, and the
		// loop re-shows only the first.
		Transform aTgSkPnl = aTgSk.transform.FindChild("Skill_/Skill_anim/SkillPanel");
		CompSequenceManager seqMan = aTgSkPnl.gameObject.GetComponent<CompSequenceManager>();	// シーケンスマネージャ
		seqMan.Reset();
		TransformUtl.SetActiveChildren(aTgSkPnl, false);
		// Clears every wait flag; the loop then sets is_wait again only on the steps whose NextNN
		// variable matches a skill that is shown.
		seqMan.sos_list.ForEach((sos) => { sos.is_wait = false; });

		//---------------------
		// カウンタを持ったフラグをオンにする処理
		CompSequenceManager.SOS sosStart = skillSeqMan.sos_list.Find((s) =>
		{
			// Attaches a sound to run just before the "01_start" step begins.
			return s.variable_list.Exists(v => v.name.Equals("01_start"));	// カウンタを持っているフラグの名称
		});
		if(sosStart != null){
			sosStart.beforeAction = () =>
			{
				SoundController.Instance.Play(SoundController.eGroup.Se, 132);
			};
		}

		//----------------
		// スキル追加ループ
		int count = 0;
		// count is 1-based and formatted with two digits, so the third skill looks for
		// "SkillPanel03_Start". A skill with no matching child is skipped but still counted.
		foreach (cSkillData info in skills0) 
		{
			// アニメーション設定
			count ++;
			Transform skillStart = aTgSkPnl.FindChild(string.Format("SkillPanel{0:00}_Start", count));
			if(skillStart == null)continue;

			// 説明文
			GameObject aDscript = cGameObjectUtl.FindInChildren(skillStart.gameObject, "cmn_font(Description)");
			cNguiUtl.SetLabel(aDscript, info.Description);

			// スキンセット
			GameObject aSkPnl = cGameObjectUtl.FindInChildren(skillStart.gameObject, "SkillPanel");
			cSkillInfoView sw = cUtl.GetComponent<cSkillInfoView>(aSkPnl);
			if(sw != null){
				sw.SetSkillInfo(info);
			}

			// 最初の1個時
			if(count <= 1){
				seqMan.SetString(string.Format("SkillPanel{0:00}", count), "1");	// 表示シーケンス実行
			}
			TransformUtl.SetActive(skillStart, (count <= 1));

			// シーケンス
			GameObject aSeqSnd = cGameObjectUtl.FindInChildren(skillStart.gameObject, "Sprite (cmn_bg11)");
			// The background sprite becomes the click target that calls OnClickSkill by name; the
			// handler disables this collider again so each panel advances only once.
			aSeqSnd.collider.enabled = true;
			cButtonUtl.AddButtonEvent(aSeqSnd, this, "OnClickSkill");
			CompSequenceManager.SOS sos0 = seqMan.sos_list.Find((CompSequenceManager.SOS s) => 
			{
				return s.variable_list.Exists(v => v.name.Equals(string.Format("Next{0:00}", count)));
			});
			if(sos0 != null){
				sos0.is_wait = true;
			}
		}

		// ■変数設定
		if(skills0.Count > 0){
			skillSeqMan.SetString("01_start", "1");		// ■カウンタをON
			skillSeqMan.SetString("Next", "1");			// 最後に次へを実行
			ResultSequenceManager.SetString("Skill", "1");		// リザルトシーケンスの実行キー
		}
	}

	/// <summary>
	/// クリックされた時の処理
	/// </summary>
	private void OnClickSkill(){
		// Stops a second tap on the same panel from advancing twice.
		UIButton.current.collider.enabled = false;
		GameObject aTgSk = FindObj("Anchor(center)/right_slide/Result/Skill");
		CompSequenceManager skillSeqMan = cUtl.GetComponent<CompSequenceManager>(aTgSk);
		Transform aTgSkPnl = aTgSk.transform.FindChild("Skill_/Skill_anim/SkillPanel");
		CompSequenceManager seqMan = cUtl.GetComponent<CompSequenceManager>(aTgSkPnl.gameObject);	// シーケンスマネージャ
		// Trace with 3 skills: click 1 sets Next01 and starts SkillPanel02 (index becomes 2);
		// click 2 sets Next02 and starts SkillPanel03; click 3 sets Next03, and because 3 >= Count
		// it fires "Next" on the outer skill sequence.
		seqMan.SetString(string.Format("Next{0:00}", m_nSkillIdx), 1);
		if (m_nSkillIdx >= m_rewards.Skills.Count) {
			skillSeqMan.SetString("Next", 1);		// 最後に次へを実行
		}else{
			seqMan.SetString(string.Format("SkillPanel{0:00}", m_nSkillIdx+1), 1);
		}
		m_nSkillIdx ++;
	}

	/// <summary>
	/// 能力値の設定.
	/// </summary>
	/// <param name="base0"></param>
	/// <param name="stats0"></param>
	private void SetParams(cStatusInfo base0, List<cStatusInfo> stats0) {
		// If the status window is missing, the method logs and returns before the "Para" key is
		// set, so the status stage is skipped.
		GameObject gameObject = FindObj("Anchor(center)/right_slide/Result/Para/Para_/Sprite(cmn_bg09)/status");
		if (gameObject == null) {
			Debug.LogError("no status-window.");
			return;
		}
		cTrainingStatusInfoView view = gameObject.GetComponent<cTrainingStatusInfoView>();
		if (view == null) {
			view = gameObject.AddComponent<cTrainingStatusInfoView>();
		}
		view.StatusParent = gameObject.transform;	// 前回データが残ってしまうので、ウインドウを初期化
		view.InitStatusInfoView(string.Empty);

		// Sums every entry of stats0 into add. AdjustAddPoint must see cur before SubStatus
		// changes it, which is why the two calls come in this order. SetStatusAnimation then
		// receives both results.
		cStatusInfo cur = new cStatusInfo(base0);
		cStatusInfo add = new cStatusInfo();
		foreach (cStatusInfo stat in stats0) {
			add.AddStatus(stat);
		}
		add.AdjustAddPoint(cur);
		cur.SubStatus(add);
		
		GameObject statusanim      = FindObj("Anchor(center)/right_slide/Result/Para");
		CompSequenceManager seqMan = cUtl.GetComponent<CompSequenceManager>(statusanim);
		seqMan.Reset();
		// Gives the view the freshly reset Para sequence so its animation plays as part of that
		// stage.
		view.sequenceManager = seqMan;

		view.SetStatusAnimation(cur, add);
		ResultSequenceManager.SetString("Para", 1);	// 能力値画面に遷移

		// 効果音をなしに変更する
		GameObject detailSkinObject = FindObj("Anchor(center)/right_slide/Result/Para/Para_/Sprite(cmn_bg09)");
		if(detailSkinObject != null){
			cButtonExpand disSeButtonExpand = detailSkinObject.GetComponent<cButtonExpand>();
			if(disSeButtonExpand != null){
				disSeButtonExpand.EnableSE = false;
			}
		}
	}

	/// <summary>
	/// メッセージスタートとメッセージ終了の間にセットする文字列.
	/// </summary>
	private void SetMessageText() {
		// Joins up to c_nLinesForScr messages starting at m_nMsgIdx with newlines, stopping at
		// m_nMsgCnt. With a limit of 2 and index 0 the result is "m0\nm1"; with the limit of 1 and
		// index 2 of 3 it is just m2.
		int i, idx;
		string text = string.Empty;
		for (i = 0; i < c_nLinesForScr; i++) {
			idx = m_nMsgIdx + i;
			if (idx >= m_nMsgCnt) {
				break;
			}
			string lf = (text != string.Empty ? "\n" : string.Empty);
			text += lf + m_messages[idx];
		}

		m_comText.text = text;
	}

	/// <summary>
	/// メッセージに合わせたエフェクト生成
	/// </summary>
	private void CreateEffect(int msgIdx){

		// エフェクトデータ取得
		cDollStatInfo1 stat = m_rewards.DollPara[msgIdx];
		// DollPara and m_messages are built in the same order, so the message index selects the
		// matching stat entry.
		if (stat == null) return;
		cDollStaging.cEffectInfo[] effs = GetEffects(stat);
		if (effs == null) return;

		// エフェクト生成
		foreach(cDollStaging.cEffectInfo eff in effs) {
			GameObject go = cEffectMan.Instance.GetEffect(eff.resourcePath);
			cEffectSource src = cGameObjectUtl.AddComponentOnce<cEffectSource>(go);
			if(!string.IsNullOrEmpty(eff.TargetObjectName)){
				src.SetTarget(GameObject.Find(eff.TargetObjectName));
			}
			src.SetLimitedTime(eff.limitedTime);
			src.SetSyncRotate(eff.syncRotate);
			src.SetOfsPos(eff.offsetPosition);
			src.SetOfsRotate(eff.offsetAngle);
			src.Play();
			m_effObjList.Add(src.gameObject);
		}
	}
	/// <summary>
	/// メッセージに合わせた音を生成
	/// </summary>
	private void CreateSound(int msgIdx){

		// 音データ取得
		cDollStatInfo1 stat = m_rewards.DollPara[msgIdx];
		if (stat == null) return;
		SoundInfo[] sounds = GetSounds(stat);
		if (sounds == null) return;

		// 音を鳴らす
		foreach(SoundInfo sound in sounds) {
			SoundController.Instance.Play(sound);
		}
	}

	/// <summary>
	/// Picks the table from the first nonzero field in the order Physical, Tension, Affection whose
	/// table is loaded. Later fields are ignored even when nonzero; for example, Physical 0 and
	/// Tension 3 uses the tension table with 3. GetSounds and GetText follow the same order, so
	/// text, effect and sound come from the same table.
	/// </summary>
	private cDollStaging.cEffectInfo[] GetEffects(cDollStatInfo1 stat0) {
		if (stat0 == null) return null;
		if (stat0.Physical != 0 && m_physicalTxt != null) {
			return m_physicalTxt.GetEffects(stat0.Physical);
		} else if (stat0.Tension != 0 && m_tensionTxt != null) {
			return m_tensionTxt.GetEffects(stat0.Tension);
		} else if (stat0.Affection != 0 && m_affectionTxt != null) {
			return m_affectionTxt.GetEffects(stat0.Affection);
		}
		return null;
	}
	private SoundInfo[] GetSounds(cDollStatInfo1 stat0) {
		if (stat0 == null) return null;
		if (stat0.Physical != 0 && m_physicalTxt != null) {
			return m_physicalTxt.GetSounds(stat0.Physical);
		} else if (stat0.Tension != 0 && m_tensionTxt != null) {
			return m_tensionTxt.GetSounds(stat0.Tension);
		} else if (stat0.Affection != 0 && m_affectionTxt != null) {
			return m_affectionTxt.GetSounds(stat0.Affection);
		}
		return null;
	}
	/// <summary>
	/// テキスト取得
	/// </summary>
	/// <returns>The text.</returns>
	/// <param name="stat0">Stat0.</param>
	public string GetText(cDollStatInfo1 stat0){
		// The table's text id is parsed with int.Parse, which throws on a non-numeric id, and is
		// then resolved through cText.get. When no field qualifies, a fixed placeholder string is
		// returned.
		if (stat0.Physical != 0 && m_physicalTxt != null) {
			string textId = m_physicalTxt.GetTextId(stat0.Physical);
			int id = int.Parse(textId);
			string text = cText.get( id );
			return text;
		} else if (stat0.Tension != 0 && m_tensionTxt != null) {
			string textId = m_tensionTxt.GetTextId(stat0.Tension);
			int id = int.Parse(textId);
			string text = cText.get( id );
			return text;
		} else if (stat0.Affection != 0 && m_affectionTxt != null) {
			string textId = m_affectionTxt.GetTextId(stat0.Affection);
			int id = int.Parse(textId);
			string text = cText.get( id );
			return text;
		}

		return "errorrrrrrrrrr";
	}

	/// <summary>
	/// メッセージウインドウを初期化する.
	/// </summary>
	private void InitMessageWindow() {
		// Each failed lookup logs and returns before the messages and sequence keys are built, so
		// the message stage is never requested and no click handler is registered.
		GameObject gameObject = FindObj("Anchor(center)/right_slide/Result/Message/Message_Start/Message_End/cmn_window01");
		if (gameObject == null) {
			Debug.LogError("no message-window.");
			return;
		}
		m_uiText = FindObj(gameObject, "cmn_font(speak)");
		if (m_uiText == null) {
			Debug.LogError("no message-window");
			return;
		}
		m_comText = m_uiText != null ? m_uiText.GetComponent<UILabel>() : null;
		if (m_comText == null) {
			Debug.LogError("no text-component.");
			return;
		}
		// クリックにイベント登録
		cButtonUtl.AddButtonEvent(gameObject, this, "OnClick");

		// セリフリストを作る
		string text;
		// One text per DollPara entry, in the same order, so m_nMsgIdx indexes both lists.
		List<string> texts = new List<string>();
		List<cDollStatInfo1> paras = m_rewards.DollPara;
		foreach (cDollStatInfo1 stat in paras) {
			text = GetText(stat);
			texts.Add(text);
		}

		m_messages = texts.ToArray();
		m_nMsgCnt = m_messages.Length;
		// The result sequence runs the message stage only when there is at least one message.
		if(m_nMsgCnt > 0){
			ResultSequenceManager.SetString("Message", 1);
		}

		m_nMsgIdx = 0;

		// SeqMan取得
		GameObject aTgSk = FindObj("Anchor(center)/right_slide/Result/Message");
		MessageSequenceManager = cUtl.GetComponent<CompSequenceManager>(aTgSk);
		MessageSequenceManager.Reset();
		MessageSequenceManager.SetString("Message", "1");		// SeqMan

		// 実行直前に呼ばれるオブジェクト
		CompSequenceManager.SOS sos = MessageSequenceManager.sos_list.Find((s) =>
		{
			return s.variable_list.Exists(v => v.name.Equals("Message"));	// カウンタを持っているフラグの名称
		});
		if(sos != null){
			sos.beforeAction = () =>
			{
				SetMessageText();
				CreateEffect(m_nMsgIdx);
				CreateSound(m_nMsgIdx);
			};
		}
	}

	/// <summary>
	/// クリックされた時に呼ばれるオブジェクトの処理.
	/// </summary>
	private void OnClick() {
		// Trace with 3 messages: clicks 1 and 2 show messages 1 and 2; click 3 makes the index 3,
		// which equals the count, so "Next" ends the message stage.
		m_nMsgIdx ++;
		if (m_nMsgIdx >= m_nMsgCnt) {
			MessageSequenceManager.SetString("Next", "1");		// 最後に次へを実行
		}else{
			SetMessageText();
			CreateEffect(m_nMsgIdx);
			CreateSound(m_nMsgIdx);
		}
	}
	/// <summary>
	/// 最終テキストかどうか判定する
	/// </summary>
	/// <returns><c>true</c>, if final text was ised, <c>false</c> otherwise.</returns>
	private bool IsFinalText(){
		// With 3 messages, index 1 gives 2 >= 2, so this returns true while the second message is
		// shown.
		return (m_nMsgIdx + 1) >= (m_nMsgCnt - 1);
	}

	// ----------------
	// アイテム
	private void OnClickItem(){
		// A click on the item window advances the item sequence to its next step.
		ItemSequenceManager.SetString("Next", "1");
	}

	/// <summary>
	/// 背景2D画像非表示制御.
	/// </summary>
	private void InitBg2d() {
		// Hides the 2D background when s_bg2d_disable was set for this boot.
		GameObject gameObject = FindObj("Sprite(cmn_DateBg01)");
		if (gameObject == null) return;
		gameObject.SetActive(!m_bg2d_disable);
	}

	//...................................................................................

	private void AdjustWindow() {
		// The item window counts items, parts and skills; the status window needs params; the
		// message window needs doll stats.
		int i0 = m_rewards.Items.Count;
		int i1 = m_rewards.Parts.Count;
		int i2 = m_rewards.Skills.Count;
		int i3 = m_rewards.Params.Count;
		int i4 = m_rewards.DollPara.Count;

		m_boolItemWindow = (i0 + i1 + i2 > 0);
		m_boolStatWindow = (i3 > 0);
		m_boolMsgWindow  = (i4 > 0);

		// Packs the flags as bits (message 4, status 2, item 1); for example, items plus messages
		// gives 5.
		int cnt = (!m_boolMsgWindow ? 0 : 4) + (!m_boolStatWindow ? 0 : 2) + (!m_boolItemWindow ? 0 : 1);
		if (cnt == 0) {
			return;
		}

	}

	/// <summary>
	/// The tables are static, so the null checks load each one once and later scene instances reuse
	/// it.
	/// </summary>
	private void InitTextTable() {
		if (m_physicalTxt == null) {
			m_physicalTxt = cTensionBehaviourText.Load("PhysicalBehaviourTextTable");
		}
		if (m_tensionTxt == null) {
			m_tensionTxt = cTensionBehaviourText.Load("TensionBehaviourTextTable");
		}
		if (m_affectionTxt == null) {
			m_affectionTxt = cTensionBehaviourText.Load("AffectionBehaviourTextTable");
		}
	}

	/// <summary>
	/// Order matters: tables before GetText, InitRoot before FindObj, and AdjustWindow before the
	/// flag checks. The result sequence is reset before the stages add keys and played only after
	/// all of them have done so.
	/// </summary>
	private void Init0() {
		InitTextTable();
		InitRoot(c_strUiRootPath);
		AdjustWindow();

		GameObject aTgRs = FindObj("Anchor(center)/right_slide/Result");
		ResultSequenceManager = cUtl.GetComponent<CompSequenceManager>(aTgRs);
		ResultSequenceManager.Reset();

		// 内容 : [アイテム], [パラ]
		int cntItem = m_rewards.Items.Count + m_rewards.Parts.Count;

		// 共通部分変数設定
		GameObject aTgIt = FindObj("Anchor(center)/right_slide/Result/Item");
		ItemSequenceManager= cUtl.GetComponent<CompSequenceManager>(aTgIt);
		ItemSequenceManager.Reset();
		if(cntItem > 0){
			ItemSequenceManager.SetString("Item", 1);	// 大きさ0から大きくなるアニメーション開始
			ResultSequenceManager.SetString("Item", 1);	// アイテム画面ウィンドウのアニメーション開始
		}

		// アイテムウインドウのクリックイベント登録
		GameObject itemWindow = FindObj("Anchor(center)/right_slide/Result/Item/cmn_window01");
		cButtonUtl.AddButtonEvent(itemWindow, this, "OnClickItem");


		// ClearItemList sets m_uiGrid, which the Reposition call at the end of this block needs.
		if (m_boolItemWindow) {
			 ClearItemList();
			 AddItems(m_rewards.Items);
			 AddParts(m_rewards.Parts);

			 // スキル
			 AddSkills(m_rewards.Skills);

			// アイテムリスト 位置調整
			UIGrid grid = m_uiGrid.GetComponent<UIGrid>();
			grid.Reposition();
		}

		if (m_boolStatWindow) {
			// The main doll's total params are the base for the status animation; with no main
			// doll, the status stage is skipped.
			cMenuDoll info = cMenuDollManager.GetManager().GetMainDoll();
			if (info != null) {
				cPartsParam pp = info.ParamInfo.TotalParam;
				cStatusInfo cstatus = new cStatusInfo(pp);
				SetParams(cstatus, m_rewards.Params);
			}
		}

		// メッセージ設定
		InitMessageWindow();

		// 背景２D画像設定
		InitBg2d();

		ResultSequenceManager.Play();	// このタイミングで一括開始

		// WaitFinish ends the scene once the result sequence is done.
		StartCoroutine("WaitFinish");
	}

	private System.Collections.IEnumerator	WaitFinish()
	{
		// Polls once per frame; afterwards it runs any pending tutorial routine, then ends the
		// scene under the same group and name that Boot starts.
		while(!ResultSequenceManager.all_done){ yield return null; }

		// チュートリアルがまだ実行されていない場合は実行する
		var tutorial_routine = SingletonBehaviour<cTutorial>.Instance.CheckRoutine();
		if(tutorial_routine != null) {
			yield return StartCoroutine(tutorial_routine);
		}

		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Common, "CommonRewards");
		yield return null;
	}

	//...................................................................................

	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener) {
		// Moves both static hand-offs into instance fields and resets them, so a later boot does
		// not reuse stale values.
		m_rewards = s_rewards;
		s_rewards = null;
		m_bg2d_disable = s_bg2d_disable;
		s_bg2d_disable = false;
		base.ListenSceneBootPhaseWaitMessage(listener);
	}

	public override void ListenSceneStartingWaitMessage(IWaitListener listener) {
		base.ListenSceneStartingWaitMessage(listener);

		Init0();
	}

	/// <summary>
	/// Destroys the effects spawned by CreateEffect; the null check skips objects that are already
	/// destroyed.
	/// </summary>
	public override void SceneEndNortifyMessage(IWaitListener listener) {
		// エフェクトが残っていたら削除する
		m_effObjList.ForEach((x)=>{
			if(x != null){
				Destroy(x);
			}
		});
		m_effObjList.Clear();
	}

	//...................................................................................

	/// <summary>
	/// 報酬シーンを起動.
	/// </summary>
	public static void Boot(List<cRewardDetail> rewards) {
		// Entry point: wraps the details for the boot-phase hand-off, then asks the loader to
		// start the scene.
		s_rewards = new cRewardData(rewards);
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Common, "CommonRewards");
	}

	//...................................................................................
	//...................................................................................
	//...................................................................................

	// 獲得物
	private GameObject m_prefabItemPanel;
	/// <summary>
	/// Set by ClearItemList; AddItems and AddParts return early while it is null.
	/// </summary>
	private GameObject m_uiGrid;

	// セリフ
	private				string[]					m_messages;					// メッセージ リスト
	private				int							m_nMsgCnt;					// メッセージ 数
	/// <summary>
	/// Index of the message currently shown; OnClick advances it, and CreateEffect and CreateSound
	/// use it as the DollPara index.
	/// </summary>
	private				int							m_nMsgIdx;					// メッセージ 表示インデックス
	private 			GameObject 					m_uiText;					// メッセージ 領域
	private 			UILabel						m_comText;					// TextUI
	private			bool						m_boolItemWindow;			// アイテムウインドウ
	private			bool						m_boolStatWindow;			// ステータスウインドウ
	private			bool						m_boolMsgWindow;			// メッセージウインドウ

	/// <summary>
	/// 1-based number of the skill panel that the next OnClickSkill completes.
	/// </summary>
	private			int							m_nSkillIdx = 1;			// スキル数 エフェクト表示用変数
	/// <summary>
	/// Static, so these tables are shared by every instance after InitTextTable first loads them.
	/// </summary>
	private			static oTensionBehaviourText m_physicalTxt;
	private			static oTensionBehaviourText m_tensionTxt;
	private			static oTensionBehaviourText m_affectionTxt;

	// 個別
	private		CompSequenceManager sequenceManager;
	private		CompSequenceManager ResultSequenceManager;
	private		CompSequenceManager MessageSequenceManager;	// 会話用SEQ
	private		CompSequenceManager ItemSequenceManager;	// アイテム画面

	// エフェクトオブジェクトリスト(エフェクトを消す用に使用)
	private		List<GameObject>	m_effObjList = new List<GameObject>();
}


/// <summary>
/// Agree and Cancel are private and are reached through SendMessage or name-based button events.
/// Each one runs its immediate callback and ends the scene; SceneEndNortifyMessage later runs the
/// matching end callback.
/// </summary>
public class cScrCostDialogBase : cScene
{
	/// <summary>
	/// Scene name passed to EndScene; it can be replaced through DialogName.
	/// </summary>
	protected string				m_dialogName			= "CostDialog";
	protected	cCostDialogInfo		m_info;
	protected	bool				m_bDecide;
	protected	cSceneGroup.Group	m_sceneGroup;

	private		Action				m_agreeCallback;
	private		Action				m_agreeEndCallback;
	private		Action				m_cancelCallback;
	private		Action				m_cancelEndCallback;

	/// <summary>
	/// Setters only; each callback is checked for null before it is invoked.
	/// </summary>
	public Action					CBAgree
	{
		set { m_agreeCallback		= value; }
	}
	public Action					CBAgreeEnd
	{
		set { m_agreeEndCallback	= value; }
	}
	public Action					CBCancel
	{
		set { m_cancelCallback		= value; }
	}
	public Action					CBCancelEnd
	{
		set { m_cancelEndCallback	= value; }
	}

	public string	DialogName
	{
		set { m_dialogName = value; }
	}

	public override void ListenPreloadSceneWaitMessage(IWaitListener listener) {
		base.ListenPreloadSceneWaitMessage(listener);
	}

	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener) {
		base.ListenSceneBootPhaseWaitMessage(listener);
	}

	public override void ListenSceneStartingWaitMessage(IWaitListener listener) {
		base.ListenSceneStartingWaitMessage(listener);
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.OpenDialog);
	}

	public override void SceneStartNortifyMessage(IWaitListener listener) {
		base.SceneStartNortifyMessage(listener);
	}

	public override void ListenSceneEndingWaitMessage(IWaitListener listener) {
		base.ListenSceneEndingWaitMessage(listener);
	}

	public override void ListenSceneShutdownWaitMessage(IWaitListener listener) {
		base.ListenSceneShutdownWaitMessage(listener);
	}

	public override void SceneEndNortifyMessage(IWaitListener listener) {
		base.SceneEndNortifyMessage(listener);

		// Exactly one end callback runs, chosen by m_bDecide; if neither Agree nor Cancel ran, it
		// keeps its default of false and the cancel one runs.
		if (m_bDecide  && m_agreeEndCallback  != null) m_agreeEndCallback();
		if (!m_bDecide && m_cancelEndCallback != null) m_cancelEndCallback();

		m_info = null;
	}

	// 情報設定
	public virtual void SetInfo(cCostDialogInfo info0){
		m_info = info0;
	}

	/// <summary>
	/// The cancel path passes "OnEndScene" and an empty string to EndScene; the agree path uses the
	/// two-argument form.
	/// </summary>
	private void Close(bool agree) {
		if (agree) {
			cSceneLoader.GetMan().EndScene(m_sceneGroup, m_dialogName);
		} else {
			cSceneLoader.GetMan().EndScene(m_sceneGroup, m_dialogName, "OnEndScene", string.Empty);
		}
	}

	/// <summary>
	/// The callback runs before Close, while the dialog scene is still active.
	/// </summary>
	private void Agree() {
		m_bDecide = true;
		// call-function
		if (m_agreeCallback != null) {
			m_agreeCallback();
		}
		Close(true);
	}

	private void Cancel() {
		m_bDecide = false;
		// call-function
		if (m_cancelCallback != null) {
			m_cancelCallback();
		}
		Close(false);
	}

	//...................................................................................

	protected override void OnBackButton() {
		// Back works only in Main state and is ignored while any TweenScale under the root is
		// enabled.
		if(eState.Main == m_state){	// 実行可能状態の時のみ有効
			if(null != m_root){
				TweenScale[] scales = m_root.GetComponentsInChildren<TweenScale>();
				if(null != scales){
					foreach(TweenScale scl in scales){
						if(scl.enabled == true){
							return;
						}
					}
				}

				// 決定以外のボタンの効果音を鳴らす
				cButtonExpand[] bes = m_root.GetComponentsInChildren<cButtonExpand>();
				if(null != bes){
					foreach(cButtonExpand be in bes){
						if(be.Situation != SoundController.SfxSituation.Decide){
							be.SendMessage("PlaySE");
							break;
						}
					}
				}

				this.SendMessage("Cancel");
			}
		}
	}
}



/// <summary>
/// The static calls start or end the "CycleLoad" scene in the Common group.
/// </summary>
public class cScrCycleLoad : cScene
{
	// ------------------------------------------------------------
	// static
	public const string			mAttachObjectName = "CycleLoad";

	// ------------------------------------------------------------
	// method static
	public static void			StartScene(){
		// Returns when the scene is already active, so repeated calls do not start it twice.
		if(IsActiveScene()){
			return;
		}

		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Common, mAttachObjectName);
	}
	public static void			EndScene(){
		// Returns when the scene is not active, so ending it twice does nothing.
		if(!IsActiveScene()){
			return;
		}

		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Common, mAttachObjectName);
	}

	public static bool			IsActiveScene(){
		return cSceneLoader.GetMan().IsActiveScene(cSceneGroup.Group.Common, mAttachObjectName);
	}

	//...................................................................................

	public override void	ListenSceneStartingWaitMessage(IWaitListener listener) {
		base.ListenSceneStartingWaitMessage(listener);
		// Uses the first entry of mGUIObjectNames as the UI root.
		InitRoot(mGUIObjectNames[0]);
	}

	//...................................................................................

	public override void SceneStartNortifyMessage(IWaitListener listener) {
		base.SceneStartNortifyMessage(listener);
	}

	public override void ListenSceneEndingWaitMessage(IWaitListener listener) {
		base.ListenSceneEndingWaitMessage(listener);
	}

	public override void ListenSceneShutdownWaitMessage(IWaitListener listener) {
		base.ListenSceneShutdownWaitMessage(listener);
	}

	public override void SceneEndNortifyMessage(IWaitListener listener) {
		base.SceneEndNortifyMessage(listener);

		return;
	}
}
