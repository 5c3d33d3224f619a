/*
 * Runs the shared setup for one gacha result demo and feeds the item data into its control object.
 * SetData stores the result, builds the demo and atlas names and swaps that atlas onto the first
 * child sprite. Subclasses then step through the result by index: GetItemInfo caches the current
 * item's type, id and new flag, and the SetItemParam overloads push rarity, spark, material type
 * and the new flag into m_control. The character helpers build a posed, inactive character on
 * layer 12. LoadHydeCharacter is a coroutine whose result appears in m_doll only after it
 * finishes. OnDestroy ends the control, releases the demo atlas and destroys the demo object.
 */
using System.Collections;
using UnityEngine;

[DisallowMultipleComponent]
public class cGachaDemoBase : MonoBehaviour
{
	// === フィールド ===
	[SerializeField]
	cAtlasInfo[] m_atlasInitialize;

	protected cGachaResultInfo m_result = null;
	protected cControlGachaBase m_control = null;
	protected GameObject m_demo_1 = null;
	protected string m_strDemo_1 = string.Empty;
	/// <summary>
	/// Set by SetData from LoadDemoAtlas and handed back to the atlas manager in OnDestroy.
	/// </summary>
	private UIAtlas m_atlas_1 = null;

	protected string m_strAtlas_1 = string.Empty;

	/// <summary>
	/// Not changed in this class; cGachaDemo_1 uses it as the index of the next result item and
	/// advances it on each StartNext.
	/// </summary>
	protected int m_count = 0;

	protected System.Action m_callback;
	protected System.Action m_callback3;

	protected cCharacter m_doll = null;

	/// <summary>
	/// These four fields describe the item most recently read by GetItemInfo, and currItemType,
	/// currItemId and isNew return them.
	/// </summary>
	private EvviNix.Game.Const.eItemType m_itemType = EvviNix.Game.Const.eItemType.invalid;
	private int m_nItemId = 0;
	private string m_strItemId = string.Empty;
	private bool m_boolNew = false;
	protected cItemInfo m_current = null;


	// === プロパティ ===
	public EvviNix.Game.Const.eItemType currItemType
	{
		get { return m_itemType; }
	}

	public int currItemId
	{
		get { return m_nItemId; }
	}
	public bool isNew()
	{
		return m_boolNew;
	}

	// === メソッド ===
	public int DebugRarity
	{
		get;
		set;
	}

	public virtual void StartDemo()
	{
		cIconUtl.InitGeneralIconAtlas();
		cAtlasUtl.InitAtlas(m_atlasInitialize);
	}

	public virtual void StartNext()
	{
	}

	public virtual void StopDemo()
	{
	}

	/// <summary>
	/// Calls PostProc on the control first, then deletes the demo atlas texture, then destroys the
	/// demo object.
	/// </summary>
	public void OnDestroy()
	{
		if (m_control != null)
		{
			m_control.PostProc();
		}

		// デモアトラスの解放
		cAtlasManager atlasManager = cAtlasManager.GetManager();
		atlasManager.DeleteTexture(m_atlas_1);

		Destroy(m_demo_1);
		m_demo_1 = null;
	}

	public void SetCallback(System.Action cb0)
	{
		m_callback = cb0;
	}
	public void Callback()
	{
		// The delegate is invoked without a null check, so SetCallback must be called first; the
		// same holds for Callback3 and SetCallback3.
		m_callback();
	}

	public void SetCallback3(System.Action cb0)
	{
		m_callback3 = cb0;
	}
	public void Callback3()
	{
		m_callback3();
	}

	// === ユーティリティ ===
	protected int GetItemNum()
	{
		return m_result.CountItems(false);
	}

	/// <summary>
	/// An index outside gachaResult returns null and leaves the cached fields from the previous
	/// call unchanged. A valid index overwrites all of them. A non-numeric item id leaves m_nItemId
	/// at 0, because TryParse writes 0 when it fails. The item info is created with a count of 1.
	/// </summary>
	protected cItemInfo GetItemInfo(int nIdx)
	{
		var gr = m_result.GachaResult;
		if (nIdx < 0 || gr.gachaResult.Length <= nIdx)
		{
			return null;
		}
		var val = gr.gachaResult[nIdx];

		m_itemType = val.itemType;
		m_strItemId = val.itemId;
		int.TryParse(m_strItemId, out m_nItemId);
		m_boolNew = val.newFlag;

		m_current = cItemInfoFactory.Create(m_itemType, m_strItemId, 1);
		return m_current;
	}

	/// <summary>
	/// A PART extra prize gets a parts info object. For any other type the id string is read as the
	/// quantity, so "50" gives Num 50. A non-numeric id is logged and Num keeps its default.
	/// </summary>
	protected cGeneralIconInfo GetOmakeInfo(int nIdx)
	{
		GachaMain.GachaResult mag = m_result.GachaResult;
		if (nIdx < 0 || mag.extraResult.Length <= nIdx)
		{
			return null;
		}
		GachaMain.ExtraPrize gxp = mag.extraResult[nIdx];

		var gii = new cGeneralIconInfo();
		gii.Type = gxp.itemType;
		string strItemId = gxp.itemId;
		if (gii.Type == EvviNix.Game.Const.eItemType.PART)
		{
			gii.PartsInfo = cItemInfoFactory.Create(gii.Type, strItemId, 1) as cPartsInfo;
		}
		else
		{
			int nItemId = 0;
			if (int.TryParse(strItemId, out nItemId))
			{
				gii.Num = nItemId;
			}
			else
			{
				Debug.LogError("numbers-of-items was not numeral. itemId:" + strItemId);
			}
		}
		return gii;
	}

	/// <summary>
	/// Without a control this does nothing. The cast applies to Cost before the integer division in
	/// type 1, so a cost of 600 gives 3 and 450 gives 2. Types 2 and 3 both end at 1. Any other
	/// type leaves mUiEPNum as it was. The item count is set for every type.
	/// </summary>
	protected void SetDemoParam(int nType)
	{
		if (m_control == null)
		{
			return;
		}
		cControlGachaBase ctrl = m_control;

		// 種類
		ctrl.mUiType = nType;
		// エナジー
		switch (nType)
		{
		case 1:
			ctrl.mUiEPNum = (int)m_result.Cost / 200;
			break;

		case 2:
			ctrl.mUiEPNum = (int)m_result.Cost;
			ctrl.mUiEPNum = 1;
			break;

		case 3:
			ctrl.mUiEPNum = 1;
			break;
		}

		// ガシャ回数
		ctrl.SetItemsCount(m_result.CountItems(false));
	}

	/// <summary>
	/// Collapses the item rarity into four UI tiers; any tier above 0 turns the single spark on in
	/// SetItemParam and SetMatParam. For example, rarity 7 gives 3 and rarity 12 gives 0.
	/// </summary>
	private int CalcRarity(uint nItemRarity)
	{
		int nRarity = 0;

		if( nItemRarity == 3 )                     // 3
		{
			nRarity = 1;                           // レア
		}
		else if( nItemRarity == 4 )                // 4
		{
			nRarity = 2;                           // スペシャルレア
		}
		else if( 5 <= nItemRarity && nItemRarity <= 10 )          // 5～10
		{
			nRarity = 3;                           // ネオレア
		}
		else                                       // 0,1,2,11～
		{
			nRarity = 0;                           // コモン
		}

		return nRarity;
	}

	// パーツパラメーター
	protected void SetItemParam(cPartsInfo pi0)
	{
		if (pi0 == null)
		{
			return;
		}
		if (m_control == null)
		{
			return;
		}
		cControlGachaBase ctrl = m_control;
		ctrl.mUiItemId = pi0.ItemId;
		ctrl.mUiRarity = CalcRarity(pi0.Rarity);
		int singleSpark = 0;
		if (ctrl.mUiRarity == 0)
		{
			singleSpark = 0;
		}
		else
		{
			singleSpark = 1;                           // シングル集中線オン
		}
		ctrl.SetSparkType(singleSpark);
		ctrl.mUiDebug = 1;
	}

	// マテリアルパラメーター
	protected void SetMatParam(cMaterialInfo mi0)
	{
		if (mi0 == null)
		{
			return;
		}
		if (m_control == null)
		{
			return;
		}
		cControlGachaBase ctrl = m_control;
		ctrl.mUiItemId = mi0.ItemId;
		ctrl.mUiRarity = CalcRarity(mi0.Rarity);
		int isingle = 0;
		if (ctrl.mUiRarity == 0)
		{
			isingle = 0;
		}
		else
		{
			isingle = 1;                           // シングル集中線オン
		}
		ctrl.SetSparkType(isingle);
		int matType = 0;
		switch (mi0.MatType)
		{
		case EvviNix.Game.Const.eMaterialAbsorbedType.DKEY:
			matType = 1;
			break;
		case EvviNix.Game.Const.eMaterialAbsorbedType.DEXP:
			matType = 2;
			break;
		case EvviNix.Game.Const.eMaterialAbsorbedType.DPRM:
			matType = 3;
			break;
		case EvviNix.Game.Const.eMaterialAbsorbedType.PPRM:
			matType = 4;
			break;
		}

		ctrl.m_material_type = (matType - 1);
	}

	/// <summary>
	/// The item is cast to both info types, and each setter ignores a null argument, so only the
	/// one that matches the item's class writes to the control. If the index is out of range,
	/// mUiNew still receives the previous item's flag.
	/// </summary>
	protected void SetItemParam(int nIdx)
	{
		cItemInfo item = GetItemInfo(nIdx);
		cPartsInfo pi0 = item as cPartsInfo;
		cMaterialInfo mi0 = item as cMaterialInfo;
		SetItemParam(pi0);
		SetMatParam(mi0);
		cControlGachaBase ctrl = m_control;
		if (ctrl != null)
		{
			ctrl.mUiNew = m_boolNew;
		}
	}

	/// <summary>
	/// With ActType 5 and DemoAtlas 0, the names become "demo_5" and "demo_5_atlas_001"; DemoAtlas
	/// 12 gives "demo_5_atlas_012". PadLeft never truncates, so values above 999 keep all their
	/// digits.
	/// </summary>
	public void SetData(cGachaResultInfo res0)
	{
		m_result = res0;
		// Registers the skip button refresh on the result object, so the result can trigger it.
		m_result.ResponseResultCallback = UpdateSkipButtonActive;

		StopDemo();

		// 実行するデモ名
		m_strDemo_1 = "demo_" + res0.ActType;
		int nIdx = res0.DemoAtlas;
		if (nIdx <= 0)
		{
			nIdx = 1;
		}
		string strIdx = string.Empty + nIdx;
		string strPad = strIdx.PadLeft(3, '0'); // 001 ～ 999
		m_strAtlas_1 = m_strDemo_1 + "_atlas_" + strPad;

		// テクスチャを貼り替えてる
		var go = this.gameObject;
		// Includes inactive children. The loaded atlas is set as the replacement on the atlas of
		// the first sprite found.
		var li = go.GetComponentsInChildren<UISprite>(true);
		m_atlas_1 = LoadDemoAtlas(m_strAtlas_1);

		if (li[0] != null && m_atlas_1 != null)
		{
			li[0].atlas.replacement = m_atlas_1;
		}
	}

	public virtual void UpdateSkipButtonActive()
	{
		if (m_control == null)
		{
			return;
		}

		// The skip button is enabled only when the result holds more than one item.
		m_control.m_skip_button = (m_result.CountItems(false) > 1);
	}

	/// <summary>
	/// Loads the prefab from the "GachaDemo" bundle and returns an instantiated copy, or null after
	/// logging if the load fails.
	/// </summary>
	protected GameObject LoadDemoPrefab(string strFile)
	{
		GameObject oj_0 = null;
		GameObject oj_1;

		var strBundle = "gacha-bundle : " + strFile;
		var asset0 = new FactoryAssetFromAssetBundle<GameObject>();
		oj_0 = asset0.load("GachaDemo", strFile);

		Debug.Log("----- Gacha-Demo : " + strBundle);
		if (oj_0 == null)
		{
			Debug.LogError("Gacha-Demo Load failed. " + strBundle);
			return null;
		}

		oj_1 = Instantiate(oj_0) as GameObject;
		return oj_1;
	}

	/// <summary>
	/// If the atlas material arrives without a main texture, a Texture with the same name is loaded
	/// from the same bundle and assigned before the atlas is returned.
	/// </summary>
	protected UIAtlas LoadDemoAtlas(string strFile)
	{
		UIAtlas oj_0 = null;

		var strBundle = "gacha-atlas-bundle : " + strFile;
		var asset0 = new FactoryAssetFromAssetBundle<UIAtlas>();
		oj_0 = asset0.load("GachaDemo", strFile);

		if (oj_0 == null)
		{
			Debug.LogError("no-atlas. name:" + strFile);
			return null;
		}

		// texture が無いので使えない！
		if (oj_0.spriteMaterial.mainTexture == null)
		{
			var tex = asset0.load<Texture>("GachaDemo", strFile);
			oj_0.spriteMaterial.mainTexture = tex;
		}

		Debug.Log("----- Gacha-DemoAtlas : " + strBundle);
		if (oj_0 == null)
		{
			Debug.LogError("Gacha-DemoAtlas Load failed. " + strBundle);
			return null;
		}

		return oj_0;
	}

	/// <summary>
	/// Builds a doll 10001 wearing the given part and resets its transform. It adds the effect
	/// prefab as a child and sets the layer to 12 recursively. The motion comes from the part's
	/// slot through cChrId.GetRegId, and unlisted slots keep 10200. The character is returned
	/// inactive.
	/// </summary>
	protected cCharacter LoadCharacter(uint nPartsId)
	{
		cAppear apr = new cAppear();
		apr.m_doll = 10001;
		apr.SetParts(nPartsId);

		cCharacter chr = null;

		chr = cCharacter.Create(apr, 1);

		chr.transform.position = Vector3.zero;
		chr.transform.rotation = Quaternion.identity;
		chr.transform.localScale = Vector3.one;

		GameObject oj = cGameObjectUtl.CreateGameObject("Prefabs/Effects/Cmn/eff_cmn_kage01", chr.transform);
		cUtl.SetLayerRec(chr.gameObject, 12);

		int nParts = cChrId.GetRegId((int)nPartsId);
		int motId = 10200;
		switch (nParts)
		{
		case 2:    // 服
			motId = 10200;
			break;

		case 3:    // ストッキング
			motId = 10201;
			break;

		case 4:    // 靴
			motId = 10202;
			break;

		case 1:    // アンダーウエア
			motId = 10203;
			break;
		}

		chr.OneShotPose(motId, 0);
		chr.gameObject.SetActive(false);

		return chr;
	}

	/// <summary>
	/// The result is written to m_doll only when this coroutine ends, so callers must yield on it
	/// before reading m_doll. CreateMannequin fills mannequinChara, and the extra frame passes
	/// before the pose is applied.
	/// </summary>
	protected IEnumerator LoadHydeCharacter(uint nPartsId)
	{
		cAppear apr0 = new cAppear();
		apr0.m_doll = 10001;
		apr0.SetParts(nPartsId);

		mannequinChara = null;

		// ダミーキャラ生成
		yield return StartCoroutine( CreateMannequin(apr0) );

		mannequinChara.transform.position = Vector3.zero;
		mannequinChara.transform.rotation = Quaternion.identity;
		mannequinChara.transform.localScale = Vector3.one;
		
		cUtl.SetLayerRec(mannequinChara.gameObject, 12);

		yield return null;

		int nRegId = cChrId.GetRegId((int)nPartsId);
		int nMotId = 10200;
		switch( nRegId )
		{
		case 2 :   // 服
			nMotId = 10200;
			break;

		case 3 :   // ストッキング
			nMotId = 10201;
			break;

		case 4 :   // 靴
			nMotId = 10200;
			break;

		case 1 :   // アンダーウエア
			nMotId = 10203;
			break;
		}
		mannequinChara.OneShotPose(nMotId, 0, 0);
		mannequinChara.gameObject.SetActive(false);

		// Materials whose names start with face or skin get the built-in Transparent/Diffuse
		// shader with a zero-alpha colour, which makes them transparent. The outline shader
		// materials get fixed shininess and outline values.
		var shifter = Shader.Find( "Transparent/Diffuse" );
		SkinnedMeshRenderer smr = mannequinChara.GetComponent<SkinnedMeshRenderer>();
		if (shifter != null) {
			foreach( Material mat in smr.materials ) {
				if (mat.name.StartsWith("face") || mat.name.StartsWith("skin") ) {
					mat.shader = shifter;
					mat.color = new Color(0,0,0,0);
				}
			}
		}

		foreach (Material mat in smr.materials)
		{
			if (mat.shader.name == "8ing/toon/Outline_Diffuse_Rim") {
				mat.SetFloat("_Shininess", 0.12f);
				mat.SetFloat("_Outline", 0.006f);
			}
		}
		// The mannequin is given a cAutoRotate component with mVec.y set to 2.
		var rot = mannequinChara.gameObject.AddComponent<cAutoRotate>();
		rot.mVec.y = 2;

		// マネキンを返却
		m_doll = mannequinChara;
		yield break;
	}

	/// <summary>
	/// Instantiates the camera prefab on layer 12 with a fixed rotation. Only slot 4 gets a lower,
	/// farther position; every other slot, including unknown ones, uses the same position.
	/// </summary>
	protected Camera LoadHydeCharacterCamera(uint nPartsId)
	{
		Object prefab = Resources.Load("Prefabs/Gui/Menu/Gacha/HydeCharacterCamera");
		GameObject cmObj = cGameObjectUtl.CreateGameObject(prefab, null);

		cUtl.SetLayerRec(cmObj.gameObject, 12);

		int nParts = cChrId.GetRegId((int)nPartsId);

		cmObj.transform.localRotation = Quaternion.Euler(20f, 180f, 0);
		switch( nParts )
		{
		case 2 :   // 服
			cmObj.transform.localPosition = new Vector3(0.27f, 1.15f, 2f);
			break;

		case 3 :   // ストッキング
			cmObj.transform.localPosition = new Vector3(0.27f, 1.15f, 2f);
			break;

		case 4 :   // 靴
			cmObj.transform.localPosition = new Vector3(0.35f, 0.36f, 2.2f);
			break;

		case 1 :   // アンダーウエア
			cmObj.transform.localPosition = new Vector3(0.27f, 1.15f, 2f);
			break;

		case 5 :   // スカート
			cmObj.transform.localPosition = new Vector3(0.27f, 1.15f, 2f);
			break;

		default:
			cmObj.transform.localPosition = new Vector3(0.27f, 1.15f, 2f);
			break;
		}

		return cmObj.GetComponent<Camera>();
	}

	protected int GetPartsKinds(uint nPartsId)
	{
		return cChrId.GetRegId((int)nPartsId);
	}

	/* ドール強制消去 */
	public void ForceDestroyCharacter()
	{
		var go = GameObject.Find(mGachaDollName);
		if (go != null) Destroy(go);
		var d = GameObject.Find("doll_10001(Clone)");
		if (d != null) Destroy(d);
	}

	// マネキン作成
	protected IEnumerator CreateMannequin(cAppear apr0)
	{
		cCharacter _chr0 = cCharacter.PrepareCreate(apr0, 1);

		// ガチャマネキン
		_chr0.gameObject.name = mGachaDollName;

		yield return null;
		yield return StartCoroutine( _chr0.BuildMannequinAsync() );

		cCharacter.CloseDf();

		mannequinChara = _chr0;
	}

	// メンバ
	protected string mGachaDollName = "gachaMannequin";
	/// <summary>
	/// Written only by CreateMannequin and read by LoadHydeCharacter after it yields on that
	/// coroutine.
	/// </summary>
	private cCharacter mannequinChara;
}
