/*
 * Runs one item reveal in a gacha presentation by switching on and off named children under a UI
 * root that Init0 looks up once and every later lookup depends on. StartDemo sets the cost
 * visuals. StartNext then works out the item category from the item id, resets tweens and
 * animations, rebuilds the detail panel, and turns on the effects for the rarity, the material
 * sprite and the keyword. Callback2 stops the keyword animations and then hands control on through
 * m_callback2. Separately, StartJemsSE arms a frame-counted sound loop that Update advances on
 * every frame.
 */
using UnityEngine;

public class cControlGachaDemo_1 : cControlGachaBase
{
	/// <summary>
	/// Category taken from the first letter of the item id: 0 for material (prefix M), otherwise 1
	/// to 4 for dress prefixes; isDress and isMaterial only test it against 0.
	/// </summary>
	private int m_region;

	private GameObject m_root;															// 入出力ルートオブジェクト

	private GameObject[] m_spr_materials;												// マテリアルスプライト（イベント以外用）
	private GameObject m_spr_material_ex;												// マテリアルスプライト（イベント用）

	private GameObject m_panel_detail;													// 詳細パネルのGo側
	private GameObject m_detail_dress;													// 詳細パネルの性能側
	private GameObject m_detail_material;												// 詳細パネルのアイテム側
	
	/// <summary>
	/// StartJemsSE sets these and PlayJemsSE advances them: a running flag, a frame counter that
	/// wraps every third frame, the sounds played so far and the target count clamped to 1..10.
	/// </summary>
	private bool m_se_flag = false;														// true:宝石SE再生中
	private int m_se_frame = 0;															// SEカウンタ
	private int m_se_count = 0;															// SE発声回数
	private int m_se_total = 0;															// SE発声回数

	/// <summary>
	/// A UI type of 1 selects the free (EP) cost path; any other value uses the paid (Jem) path, in
	/// both the cost roots and the item background.
	/// </summary>
	private bool isFree()
	{
		return(mUiType == 1);
	}

	// ////////////////////////////////////////////////////////
	// ガチャ演出２に委譲

	public override void Callback2()
	{
		// The keyword roots are set back to unit scale before their animations are stopped and
		// hidden, so the next reveal starts from full size.
		Transform tr = null;
		
		// キーワードのスケール戻し
		tr = m_root.transform.Find("gacha09(Finish)/String");
		tr.localScale = Vector3.one;
		tr = m_root.transform.Find("gacha09(Finish)/String_");
		tr.localScale = Vector3.one;
		
		//==============================================================================
		// キーワード演出停止
		//==============================================================================
		StopAnimation("gacha09(Finish)/String/gekirea",false);
		StopAnimation("gacha09(Finish)/String/rea" ,false);
		StopAnimation("gacha09(Finish)/String/tyougekirea" , false);
		StopAnimation("gacha09(Finish)/String_/itemGet" , false);
		
		m_callback2(); // 制御にガチャ演出２に移行したことを通知
	}

	// ////////////////////////////////////////////////////////

	public override void Init0()
	{
		// Must run before any other call, because every SetObj, Find and tweener helper resolves
		// its path relative to m_root.
		Init_Root();
	}

	public override void StartDemo()
	{
		// Both cost roots are always toggled, but the per-count EP sprites are only picked in the
		// free case.
		SetCostRoot(isFree());
		
		if (isFree()) {
			SetCostObjects(mUiEPNum);
		}
		
		SetObj("gacha03",true);
	}
	
	public override void StartNext()
	{
		// The order matters: the region must be known before the camera, the panel and the
		// material branches read isDress or isMaterial, and the sprite array and m_panel_detail
		// must be filled in before they are used below.
		Init_GachaRegion(mUiItemId);													// リージョン設定
		Init_Camera(mUiItemId);															// カメラ反映
		
		cMenuBg.Display(false);
		
		ResetItemDemo();																// 演出のリセット
		
		Init_MaterialSprite();															// マテリアルスプライト切替え用初期化
		Init_DetailPanel();																// 詳細パネル（アイテム）
		SetDetailPanel();																// 詳細パネルのセットアップ
		
		// The front camera runs only for dress items; the back camera runs for every category.
		m_cam_front.SetActive(isDress());												// 衣装用機能性カメラを切替え
		m_cam_back.SetActive(true);														// 演出用機能性カメラ
		
		SetNewMark(mUiNew);																// NEWマーク（演出内）
		SetRarityDemo(mUiRarity);														// 演出種類
		SetItemBg(isFree());															// 表示内容
		
		//==============================================================================
		// スキップボタン
		//==============================================================================
		SetObj("gacha07",m_skip_button);
		
		//==============================================================================
		// 演出開始
		//==============================================================================
		UndispMaterials();																// マテリアル全非表示
		
		// A material item uses its per-type sprite only when the reveal is free and that slot
		// exists; in every other case it falls back to m_spr_material_ex.
		if (isMaterial()) {
			// カテゴリ：マテリアル
			if (isFree()) {
				if (m_spr_materials[m_material_type] != null) {
					m_spr_materials[m_material_type].SetActive(true);
					}
				else {
					m_spr_material_ex.SetActive(true);
					}
			}
			else {
				m_spr_material_ex.SetActive(true);
			}
		}
		
		//==============================================================================
		// 詳細パネル（内容物）
		//==============================================================================
		m_panel_detail.SetActive(true);
		
		// キーワード演出
		if (mUiRarity == 0) {
			// Rarity 0 shows the String_ root that holds itemGet, and higher rarities show the
			// String root; SetRarityDemo has already chosen which child under each root is active.
			SetObj("gacha09(Finish)/String_",true);
		}
		else {
			SetObj("gacha09(Finish)/String",true);
		}
		
		SetObj("GachaEffCamera(Test)" ,true);
		
		//==============================================================================
		// 宝石4つ演出
		//==============================================================================
		SE_Flash();																		// キーワードの時にSEを出したいので、キーワード出現タイミングで開始

	}
	
	public override void PostProc()
	{
		RemoveCamera();																	// 機能性が終わったら、カメラの片付け
	}

	// //////////////////////////////////////////////////
	// 演出ルート取得

	private void Init_Root()
	{
		// GameObject.Find only returns active objects, so this lookup has to happen while gacha03
		// is shown; Transform.Find on the stored root still reaches inactive children later.
		string path = "/UI_2D/Camera/Anchor/Panel/Gacha/gacha03";						// 再試行ページで非表示になるため
		
		m_root = GameObject.Find(path);
	}

	// //////////////////////////////////////////////////
	// リージョン設定

	private bool isDress()
	{
		return (m_region != 0);
	}
	
	private bool isMaterial()
	{
		return (m_region == 0);
	}

	/// <summary>
	/// An unlisted prefix leaves m_region at its previous value; for example, an id starting with
	/// "D" gives 4, the same as "T" and "H".
	/// </summary>
	private void Init_GachaRegion(string strItemId)
	{
		// Only the first character counts and case is ignored; an empty id makes Substring throw.
		string prefix = strItemId.Substring(0,1).ToUpper();
		
		switch (prefix)
		{
		case "M": m_region = 0; break;
		case "B": m_region = 1; break;
		case "A": m_region = 2; break;
		case "L": m_region = 3; break;
		case "T": m_region = 4; break;
		case "D": m_region = 4; break;
		case "H": m_region = 4; break;
		}
	}

	// //////////////////////////////////////////////////
	// 演出ルート配下のオブジェクト表示切替え
	// 演出ルート直下の名前指定の配列構成

	private void SetDispObjs(string[] aNames,bool bDisp)
	{
		// Each name is looked up with Transform.Find, so a missing child gives a null Transform
		// and the .gameObject access throws.
		int i, n = aNames.Length;
		GameObject child = null;
		
		for (i=0; i<n; i++) {
			child = m_root.transform.Find(aNames[i]).gameObject;
			child.SetActive(bDisp);
		}
	}

	// //////////////////////////////////////////////////
	// コストの初期化
	// 宝石

	private void SetCostRoot(bool bFree)
	{
		// The two lists name the same five screens, so each screen ends up with exactly one of its
		// EP or Jem cost branches visible.
		string[] _paths_free = new string[]{
			"gacha03/Anchor(center)/EP",
			"gacha04/Anchor(center)/EP",
			"gacha05/Anchor(center)/EP",
			"gacha05_02/Anchor(center)/EP",
			"gacha06/Anchor(center)/EP",
		};
		
		string[] _paths_paid = new string[]{
			"gacha03/Anchor(center)/Jem",
			"gacha04/Anchor(center)/Jem",
			"gacha05/Anchor(center)/Jem",
			"gacha05_02/Anchor(center)/Jem",
			"gacha06/Anchor(center)/Jem",
		};
		

		SetDispObjs(_paths_free,bFree);
		SetDispObjs(_paths_paid,!bFree);
		
	}

	// コストの初期化
	// 個数

	private void SetCostObjects(int nCost)
	{
		int i,j,n;
		
		// パスは数字除く
		string[] _paths_sub = new string[]{
			"gacha03/Anchor(center)/EP/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_",
			"gacha04/Anchor(center)/EP/Oven_prefab_Close/Plate_03Triger(Oven_prefab)/EP_",
			"gacha04/Anchor(center)/EP/Plate_03Triger(Oven_prefab)/EP_",
			"gacha05/Anchor(center)/EP/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_",
			"gacha06/Anchor(center)/EP/Oven/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_",
			"gacha06/Anchor(center)/EP/Oven/Oven_prefab(shake)/Plate_03Triger(Oven_prefab)/EP_",
		};
		
		// Each of the six bases has ten numbered children; every one is hidden before the one
		// matching the cost is shown on all six.
		int len1 = _paths_sub.Length;
		int len2 = 10;
		
		string path;
		GameObject[][] objs = new GameObject[len1][];
		
		for (i=0; i<len1; i++) {
			
			objs[i] = new GameObject[len2];
			
			for (j=0; j<len2; j++) {
				// 使われるのは、２桁まで
				path = _paths_sub[i] + ((j+1).ToString()).PadLeft(2,'0');
				
				// The suffix is padded to two digits, so j = 0 gives EP_01 and j = 9 gives EP_10.
				objs[i][j] = m_root.transform.Find(path).gameObject;
				objs[i][j].SetActive(false);											// まずは安全策として全非表示に
			}
			
		}
		
		// The cost maps to an index, and anything outside 1..10 shows EP_01; for example, a cost
		// of 3 gives n = 2 and shows EP_03, while a cost of 0 or 11 gives n = 0.
		n = nCost - 1;
		if (0 > n || 9 < n) {															// 安全策
			n = 0;
		}
		
		for (i=0; i<len1; i++) {
			objs[i][n].SetActive(true);
		}
		
	}

	
	// //////////////////////////////////////////////////////////
	// マテリアルの初期化

	private void Init_MaterialSprite()
	{
		int i, n;
		
		string[] _material_types = new string[]{
			"A", "B", "C", "D", "E"
		};
		
		string path;
		
		// 0 -> sprite(gacha_material_A) 銅
		// 1 -> sprite(gacha_material_B) 銀
		// 2 -> sprite(gacha_material_C) 金
		// 3 -> sprite(gacha_material_D) アルバム
		// 4 -> sprite(gacha_material_E) NENGA

		string prefix = "gacha08(Effect)/Anchor/Camera_Housha/Camera_Housha(EP)/BG/Sprite(gacha_material)_";
		
		// The order of the array is the index that StartNext reads through m_material_type, from A
		// at 0 to E at 4.
		n = _material_types.Length;
		m_spr_materials = new GameObject[n];
		
		for (i=0; i<n; i++) {
			path = prefix + _material_types[i];
			m_spr_materials[i] = m_root.transform.Find(path).gameObject;
			
			if (m_spr_materials[i] == null) {
				Debug.LogError("no-material-sprite : " + path);
			}
		}
		
		path = "gacha08(Effect)/Anchor/Camera_Housha/Camera_Housha(Jem)/BG/Sprite(gacha_material)";
		// The sprite under the Jem camera branch, used for paid reveals and as the fallback when a
		// free slot is empty.
		m_spr_material_ex = m_root.transform.Find(path).gameObject;

	}

	// マテリアル全非表示

	private void UndispMaterials()
	{
		int i, n;
		
		// Depends on Init_MaterialSprite having filled the array first, because the length read
		// here fails on a null array.
		n = m_spr_materials.Length;
		for (i=0;i<n; i++) {
			if (m_spr_materials[i] != null) {
				m_spr_materials[i].SetActive(false);
			}
		}
		
		if (m_spr_material_ex != null) {
			m_spr_material_ex.SetActive(false);
		}
		
	}

	// ///////////////////////////////////////////////////////////////////

	private void RemovePanel(ref GameObject panel0)
	{
		// Takes the field by ref so that the caller's field is cleared too, which lets the next
		// call see null and skip.
		if (panel0 == null) {
			return;
		}
		
		// Destroy takes effect later in the frame, so detaching first takes the old panel out from
		// under the background at once, before the new panel is created there.
		panel0.transform.parent = null;
		Destroy(panel0);
		panel0 = null;
	}

	// //////////////////////////////////////////////////////////////
	// 詳細パネル（アイテム）の初期化（生成）

	private void Init_DetailPanel()
	{
	}

	// 詳細パネルの生成とセット

	private void SetDetailPanel()
	{
		// Since m_region is either 0 or not, exactly one of the two branches below builds a panel,
		// and m_panel_detail ends up as that branch's background object.
		cInfoViewPanelCreator creator = cInfoViewPanelCreator.GetCreator();				// 詳細パネル生成機能

		GameObject go = null;															// 詳細パネルのGo側

		Transform tr = null;
		
		Debug.Log("gacha - ItemId : " + this.mUiItemId);
		
		// -- アイテムの時 --

		// 削除
		RemovePanel(ref m_detail_dress);
		// Both old panels are cleared on every reveal, so a dress panel from an earlier pull
		// cannot remain under a material reveal.
		RemovePanel(ref m_detail_material);

		// 有効・無効
		tr = m_root.transform.Find("gacha09(Finish)/Panel/Sprite (cmn_bg07)01_dress");
		// The background is toggled before the check, so the dress background stays hidden for
		// material items.
		tr.gameObject.SetActive(isDress());

		// 個別設定
		if (isDress()) {
			cPartsInfo info = new cPartsInfo(mUiItemId);
			
			// 生成
			go = creator.CreatePanel(info,tr);
			
			// 微調整
			go.transform.localPosition = new Vector3(0.0f, -11.0f, 0.0f);
			
			// 個別に保持する
			m_detail_dress = go;
			// StartNext reads this only to switch the chosen background on after the effects are
			// reset.
			m_panel_detail = tr.gameObject;												// 表示・非表示切り替え用
		}

		tr = m_root.transform.Find("gacha09(Finish)/Panel/Sprite (cmn_bg07)01_material");
		tr.gameObject.SetActive(isMaterial());
		
		if (isMaterial()) {
			cMaterialInfo info = new cMaterialInfo(mUiItemId);
			
			// 生成
			go = creator.CreatePanel(info,tr);
			
			// 微調整
			go.transform.localPosition = new Vector3(0.0f, -11.0f, 0.0f);
			
			// 個別に保持する
			m_detail_material = go;
			m_panel_detail = tr.gameObject;												// 表示・非表示切り替え用
		}
	}

	// ////////////////////////////////////////////////////////////
	
	private void Start()
	{
	}

	// ////////////////////////////////////////////////////////////

	private void SetNewMark(bool bDisp)
	{
		// Must run after SetDetailPanel so that m_detail_dress refers to the current panel, or is
		// null for materials.
		cDressInfoViewDetail detail;
		
		// -- 演出パネル内 --
		// OFF : cDressInfoViewDetail.SetNewMark(false)
		// ON  : Sprite(New:gacha03/panel/Sprite(New))
		//           panelのcDressInfoViewDetail.SetNewMark(true)は、panel生成側(cDressInfoManager)の値で上書きされるから効果がない
		
		// 非表示の場合のみ、panel側に作用させる
		if (m_detail_dress != null) {
			detail = m_detail_dress.GetComponent<cDressInfoViewDetail>();
			
			if (detail != null) {
				detail.SetNewMark(false);
			}
		}
		
		// panel内の表示・非表示
		Transform tr = m_root.transform.Find("gacha09(Finish)/Panel/Sprite(New)");
		
		tr.gameObject.SetActive(bDisp);
		
	}
	
	// ////////////////////////////////////////////////////////////

	private void SetRarityDemo(int nRarity)
	{
		string[] _paths = new string[]{
			"GachaEffCamera(Test)/Flash/eff_ga_0001_00",							// 0
			"GachaEffCamera(Test)/Flash/eff_ga_0002_00",							// 1
			"GachaEffCamera(Test)/Flash/eff_ga_0003_00",							// 2
			"GachaEffCamera(Test)/Flash/eff_ga_0004_00",							// 3
			"gacha09(Finish)/String_/itemGet",
			"gacha09(Finish)/String/rea",
			"gacha09(Finish)/String/gekirea",
			"gacha09(Finish)/String/tyougekirea",
			"gacha06/Anchor(center)/Raritiy123_Toriger",							// 8
			"gacha06/Anchor(center)/Raritiy456_Toriger",							// 9
		};
		
		int i;
		int[] actives = null;
		// The paths are grouped by index: 0–3 are the flash effects, 4–7 the keyword animations
		// and 8–9 the screen triggers, and every rarity turns on one from each group.
		int num = _paths.Length;
		
		// foreachで走査すると、selectでインスタンス化が起こるためパス指定のまま操作
		Transform[] objs = new Transform[num];
		bool[] disp = new bool[num];
		
		for (i=0; i<num; i++) {
			objs[i] = m_root.transform.Find(_paths[i]);
			disp[i] = false;													// 非表示を初期値にしておく
		}
		
		// -- 表示状態を決める --

		switch (nRarity) {
		case 0:
			// 通常
			actives = new int[]{ 0, 4, 8 };
			break;

		case 1:
			// レア
			actives = new int[]{ 1, 5, 9 };
			break;
		
		case 2:
			// SRレア
			actives = new int[]{ 2, 6, 9 };
			break;

		case 3:
			// HRレア
			actives = new int[]{ 3, 7, 9 };
			break;
		}
		
		// Only rarities 0 to 3 set actives; for example, rarity 2 turns on indices 2, 6 and 9 and
		// leaves the other seven off.
		foreach (int act in actives) {
			disp[act] = true;
		}
		
		for (i=0; i<num; i++) {
			objs[i].gameObject.SetActive(disp[i]);
		}
		
		// -- 演出開始は、演出スタートで制御 --

	}

	// ////////////////////////////////////////////////////////

	private void SetTweener(string strName,bool bObjOn, bool bComOn)
	{
		string path = null;
		Transform tr = null;

		path = strName;
		// Unlike SetObj, a missing path here only logs an error and returns, instead of throwing.
		tr = m_root.transform.Find(path);
		if (tr == null) {
			Debug.LogError("not found. " + path);
			return;
		}
		
		GameObject go = tr.gameObject;

		go.SetActive(bObjOn);
		
		// ２つ以上ついている時の 複数 判別
		UITweener[] arr = go.GetComponents<UITweener>();
		// Every tweener on the object is rewound, not just the first, so stacked tweens restart
		// together.
		foreach (UITweener a in arr) {
			if (a == null) {
				continue;
			}
			
			a.ResetToBeginning();
			a.enabled = bComOn;
		}
	}

	// ////////////////////////////////////////////////////////

	private void SetObj(string strName,bool bObjOn)
	{
		GameObject go = null;
		
		// A missing path makes Transform.Find return null, and the .gameObject access then throws.
		go = m_root.transform.Find(strName).gameObject;
		go.SetActive(bObjOn);
	
	}

	// ////////////////////////////////////////////////////////
	
	private GameObject GetObj(string strPath)
	{
		Transform tr = m_root.transform.Find(strPath);
		
		return (tr.gameObject);
	}

	// ////////////////////////////////////////////////////////

	private void StopAnimation(string strPath,bool bObjOn)
	{
		GameObject go = GetObj(strPath);
		// GetComponentsInChildren skips inactive objects by default, so the object is turned on
		// first to make its Animation components reachable.
		go.SetActive(true);												// 一旦ONにする
		
		// ２つ以上ついている時のための 複数 判別
		Animation[] ary = go.GetComponentsInChildren<Animation>();							// AnimationCurveと混同しないため、型指定を厳密にした方が良い
		
		foreach (Animation anim in ary) {
			anim.Stop();
		}
		
		// The final state comes from bObjOn, whatever state the object was in before.
		go.SetActive(bObjOn);
	}

	// ////////////////////////////////////////////////////////
	
	private void StartAnimation(string strPath ,bool bObjOn)
	{
		GameObject go = GetObj(strPath);
		go.SetActive(true);												// 一旦ONにする
		
		// ２つ以上ついている時のための 複数 判別
		Animation[] ary = go.GetComponentsInChildren<Animation>();							// AnimationCurveと混同しないため、型指定を厳密にした方が良い
		
		foreach (Animation anim in ary) {
			anim.Play();
		}
		
		go.SetActive(bObjOn);
	}
	
	// ////////////////////////////////////////////////////////

	private void ResetItemDemo()
	{
		
		// -- Tweenスケール変更 --
		// Localそのままで作業して欲しいとのこと
		

		//==============================================================================
		// アイテム画像
		//==============================================================================
		SetObj("gacha08(Effect)",false);
		// The parent gacha08(Effect) is hidden, while its Anchor child is left on for the tweeners
		// below.
		SetObj("gacha08(Effect)/Anchor",true);
		SetObj("gacha08(Effect)/Anchor/Camera_Housha",false);
		
		// 受け下がり演出の設定
		SetTweener("gacha08(Effect)/Anchor/Sprite(IN)" ,true ,true);
		SetTweener("gacha08(Effect)/Anchor/Sprite(Out)",false,true);
		
		//==============================================================================
		// 3D詳細 1:タブ無し。ひたすら画面を埋めるだけ
		//==============================================================================
		SetObj("gacha09(Finish)",false);

		// タブ文字or星
		SetTweener("gacha09(Finish)/String" ,false,true);
		SetTweener("gacha09(Finish)/String_",false,true);
		
		// タブ文字or星の演出
		// ★気をつけるのは、ItemDemoから始まり、ItemDemoに戻って来ること
		StopAnimation("gacha09(Finish)/String/gekirea",false);
		StopAnimation("gacha09(Finish)/String/rea" ,false);
		StopAnimation("gacha09(Finish)/String/tyougekirea" , false);
		
		StopAnimation("gacha09(Finish)/String_/itemGet" , false);
		
		
		SetObj("gacha09(Finish)/String"  ,false);
		SetObj("gacha09(Finish)/String_" ,false);
		
		// パネル
		
		Transform tr = m_root.transform.Find("gacha09(Finish)/Panel");
		
		// Y and Z are set to zero so the panel stays flat until something gives it back its scale.
		tr.transform.localScale = new Vector3(1.0f,0.0f,0.0f);
		
		SetTweener("gacha09(Finish)/Panel" ,false,true);
	
	
		//==============================================================================
		// アイテムエフェクト
		//==============================================================================
		SetObj("GachaEffCamera(Test)" ,false);											// 保険

		// The flash starts hidden and the smoke starts shown, and both tweeners are rewound and
		// enabled.
		SetTweener("GachaEffCamera(Test)/Flash",false,true);							// 宝石4つ演出、光
		SetTweener("GachaEffCamera(Test)/Smoke",true,true);								// 宝石4つ演出、煙
	}
	
	// //////////////////////////////////////////////////////
	// 背景画像

	private void SetItemBg(bool bFree)
	{
		// Only one of the EP or Jem background branches stays on, matching the cost branch that
		// SetCostRoot chose.
		SetObj("gacha08(Effect)/Anchor/Camera_Housha/Camera_Housha(EP)" ,bFree);
		SetObj("gacha08(Effect)/Anchor/Camera_Housha/Camera_Housha(Jem)",!bFree);
	}

	// /////////////////////////////////////////////////
	
	public void DummyFunc()
	{
	}
	
	// ////////////////////////////////////////////////
	// 宝石連打音
	
	private void Update()
	{
		PlayJemsSE();
	}
	
	
	/// <summary>
	/// The count is copied from the UI EP number and clamped to 1..10, so a value of 0 still plays
	/// the loop.
	/// </summary>
	public void StartJemsSE()
	{
		m_se_flag = true;
		
		m_se_frame = 0;
		
		m_se_count = 0;
		m_se_total = mUiEPNum;
		if (m_se_total < 1) { m_se_total = 1; }
		if (m_se_total > 10) { m_se_total = 10; }
	}
	
	private void PlayJemsSE()
	{
		// Runs on every frame through Update, but does nothing until StartJemsSE has set the flag.
		if ( !m_se_flag) { return; }
		
		m_se_frame ++;
		
		// A sound plays on every third frame; for example, with a total of 3 the sound plays on
		// frames 3, 6, 9 and 12.
		if (m_se_frame < 3) { return; }
		
		m_se_frame = 0;
		// The call that clears the flag still plays its sound, so a total of 3 gives four sounds
		// in all.
		if (m_se_count >= m_se_total) { m_se_flag = false; }
		
		SE_Jem1();
		
		m_se_count ++;
	}
	
}
