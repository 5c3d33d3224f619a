/*
 * Builds and drives one animated character. A static factory loads a doll prefab and its
 * definition from asset bundles. BuildDoll, or the coroutine BuildMannequinAsync after
 * PrepareCreate, then swaps the doll's materials for shared per-character instances, bakes a
 * combined dress texture, moves part UVs into halves of that texture, merges part and doll meshes
 * into one SkinnedMeshRenderer on this object, and loads motion, facial, voice and camera data by
 * personality. Once m_boolBuild is set, Update runs blinking, lip flapping while a voice plays and
 * a first-in-first-out motion queue, and LateUpdate steers the eyes by scrolling the eye texture
 * offset and turns the head for the angle the eyes cannot cover. Facial state lives in per-region
 * arrays indexed 1 to 5, region 5 being the mouth, and SaveDollState and RestoreDollState snapshot
 * and reapply transform, motions, facial state and look target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Component added to a fresh GameObject by Create or PrepareCreate; it owns the instanced
/// materials, the built textures, the merged renderer, the look target and all facial and motion
/// state for one character, and its Update does nothing until a build sets m_boolBuild.
/// </summary>
public class cCharacter : MonoBehaviour
{
	// fields -------------------------------------------------------
	protected const int	cMatMetal		=  0;
	protected const int	cMatCloth		=  1;
	protected const int	cMatGold		=  2;
	protected const int	cMatSilver		=  3;
	protected const int cMatSkin		=  4;
	protected const int cMatFace		=  5;
	protected const int cMatEyes		=  6;
	protected const int cMatHair		=  7;
	protected const int	cMatShadow		=  8;

	protected const int	cMatMSkin		=  9;	// マネキン用の肌
	protected const int	cMatMAX			= 10;

	/// <summary>
	/// Slot indices into m_textures. Inner, hair, skin, face, eyes and Face2 to Face8 are filled
	/// from the doll's original materials by SetCommonMaterial; Dress, Wet and Shadow are built or
	/// loaded during the build.
	/// </summary>
	protected const int	cTexInner		=  0;
	protected const int	cTexHair		=  1;
	protected const int	cTexSkin		=  2;
	protected const int	cTexFace		=  3;
	protected const int	cTexFace2		=  4;
	protected const int	cTexFace3		=  5;
	protected const int	cTexFace4		=  6;
	protected const int	cTexFace5		=  7;
	protected const int	cTexFace6		=  8;
	protected const int	cTexFace7		=  9;
	protected const int	cTexFace8		= 10;
	protected const int	cTexEyes		= 11;
	protected const int	cTexShadow		= 12;
	protected const int	cTexDress		= 13;
	protected const int	cTexWet			= 14;
	protected const int	cTexMAX			= 15;

	/// <summary>
	/// Capacity of the fixed motion queue arrays; PlayQueued refuses entries beyond it.
	/// </summary>
	private     const int   cMotQueueMAX    = 20;
	
	/// <summary>
	/// Per-character material instances that every renderer of the doll shares after
	/// SetCommonMaterial, so changing a texture here retextures all parts using that slot at once.
	/// </summary>
	protected Material[]			m_materials;
	
	/// <summary>
	/// Instantiated doll prefab used as the source of meshes, bones and textures during a build;
	/// both build paths destroy it and set it to null once the merged mesh exists.
	/// </summary>
	protected GameObject			m_doll;
	protected cDollInfo				m_dollinfo;

	/// <summary>
	/// Zero builds a full character; any other value is mannequin mode, which isMannequinMode
	/// reports and which skips voice, camera, face motions and gaze.
	/// </summary>
	private int						m_nBuildMode;				// 生成モード

	// 服や肌のルックス情報
	protected cAppear				m_appear;

	// 共通カメラのキーフレームを持つ
	private cCameraMan				m_camera;
	/// <summary>
	/// Set only at the end of a build; Update returns early until then, so blinking, speaking and
	/// the motion queue never run on a half-built character.
	/// </summary>
	private bool					m_boolBuild;
	private bool					m_boolUnbreakable;

	// 結合したテクスチャリソース
	protected Texture2D[]			m_textures;

	// ボイス
	private int						m_nVoiceId;
	
	// 人格
	protected int					m_nPersonality;

	// テクスチャ管理
	private cChrTexMan				m_texman;

	/// <summary>
	/// Both arrays are indexed by region id and sized 10 in InitCpms. m_cpms0 receives meshes
	/// pulled from the doll prefab by SortDollObjects; m_cpms1 receives part meshes loaded from
	/// bundles, and a filled m_cpms1 slot makes SortDollObjects drop the doll's own mesh for that
	/// region.
	/// </summary>
	private oCharaPartsMeshContainer[]	m_cpms0;				// リソースから得たメッシュ
	private oCharaPartsMeshContainer[]	m_cpms1;				// プレハブとして配置してあったメッシュ

	// ------ デバッグ用 ---------
	protected static cDbgLog		_df = null;

	// accessors ----------------------------------------------------
	public cDollInfo	DollInfo {
		get { return m_dollinfo; }
		set { m_dollinfo = value;	}
	}

	// ---- 処理モード ----
	private bool isMannequinMode() { return m_nBuildMode != 0; }

	public cAppear		Appear	{ get { return m_appear; } }
	public bool			isUnbreakable { get { return m_boolUnbreakable; } set { m_boolUnbreakable = value; } }

	public int			VoiceId { get { return m_nVoiceId; } }
	public int			Personality { get { return m_nPersonality; } }

	/// <summary>
	/// Registers the voice set with SoundController and remembers its id; in mannequin mode or for
	/// ids at or below zero it does nothing, leaving m_nVoiceId at its previous value, zero on a
	/// fresh component, which OnDestroy later passes to DeleteVoice.
	/// </summary>
	void PrepareVoice(int nVoiceId)
	{
		if (isMannequinMode()) return;
		if (nVoiceId <= 0) return;

		SoundController.Instance.CreateVoice(nVoiceId);
		m_nVoiceId = nVoiceId;
	}

	/// <summary>
	/// Looks the clip up under the voice id stored by PrepareVoice, so lines resolve against
	/// whatever voice set was registered there.
	/// </summary>
	public AudioClip GetVoice(int nLineId)
	{
		AudioClip clip0 = null;
		SoundController sc = SoundController.Instance;
		clip0 = sc.GetVoice(m_nVoiceId, nLineId);
		return clip0;
	}


	// 話している
	private AudioSource m_speaksource = null;
	/// <summary>
	/// Lip-flap state used by Speak: m_speaking marks that the mouth was saved and is being
	/// animated, m_speakswitch counts toggles with even values opening and odd closing,
	/// m_speaktimer holds seconds since the source was set, and m_saveMouthReq asks
	/// ChangeExpression to snapshot the mouth on its next region 5 change.
	/// </summary>
	private bool		m_speaking;
	private int			m_speakswitch;
	private float		m_speaktimer;
	private bool		m_saveMouthReq;
	/// <summary>
	/// Runs every Update after the build. While the AudioSource from SetSpeakSource is playing, it
	/// opens and closes the mouth with a random expression every 0.2 seconds; once playback stops
	/// it restores the saved mouth and clears the source, so later frames skip all work.
	/// </summary>
	void Speak()
	{
		if (m_speaksource != null) {
			if (SoundController.Instance.IsPlayingVoice(m_speaksource)) {
				// On the first playing frame the current mouth is captured once, so
				// RestoreMouthState can return to it when the voice ends.
				if (!m_speaking) {
					SaveMouthState();
					m_speaking = true;
				}
				m_speaktimer += Time.deltaTime;
			
				// Toggle times are multiples of 0.2 s: switch 0 fires on the first frame because
				// the timer is already at or above 0, switch 1 at 0.2 s, switch 2 at 0.4 s. At
				// most one toggle happens per frame, so long frames make the mouth fall behind the
				// timer.
				if (m_speaktimer >= (m_speakswitch * 0.2f)) {
					// The int overload of Random.Range excludes the upper bound, so nIndex is 0 to
					// 5, one per case below; the shape may differ at every toggle, for example
					// opening with Angry and closing with Sadness.
					int nIndex = Random.Range(0, 6);
					bool bOpen = (m_speakswitch%2) == 0;
					switch (nIndex) {
						case 0:		if (bOpen) exMouthNormalOpen(0.2f);	else exMouthNormalClose(0.2f);	break;
						case 1:		if (bOpen) exMouthDelightOpen(0.2f);	else exMouthDelightClose(0.2f);	break;
						case 2:		if (bOpen) exMouthAngryOpen(0.2f);	else exMouthAngryClose(0.2f);		break;
						case 3:		if (bOpen) exMouthSadnessOpen(0.2f);	else exMouthSadnessClose(0.2f);	break;
						case 4:		if (bOpen) exMouthRunningOpen(0.2f);	else exMouthRunningClose(0.2f);	break;
						case 5:		if (bOpen) exMouthOverheatOpen(0.2f);	else exMouthOverheatClose(0.2f);	break;
					}
					++m_speakswitch;
				}
			}
			else {
				// Voice finished: the mouth captured when speaking began is put back, then the
				// counters reset so the next SetSpeakSource starts from switch 0.
				if (m_speaking) {
					RestoreMouthState();
					m_speaking = false;
				}
			
				m_speaksource = null;
				m_speakswitch = 0;
				m_speaktimer  = 0.0f;
			}
		}
	}
	/// <summary>
	/// Starts lip flapping for the given source, which Speak checks on the next Update; if the
	/// source is not playing by then, Speak clears it without moving the mouth. The save request
	/// makes the next mouth change through ChangeExpression become the state to restore.
	/// </summary>
	public void SetSpeakSource(AudioSource source)
	{
		m_saveMouthReq = true;

		m_speaksource = source;
		m_speakswitch = 0;
		m_speaktimer  = 0.0f;
	}
	/// <summary>
	/// Returns null when no camera manager exists, which is the case in mannequin mode because
	/// BuildDoll creates one only for full characters.
	/// </summary>
	public AnimationClip GetCamera(int nMotId, int nVarNum, int nTarget)
	{
		if (m_camera == null) return null;
		return m_camera.GetCamera(nMotId, nVarNum, nTarget);
	}

	public AnimationClip GetExCamera(int nSituId, int nVarNum, int nTarget)
	{
		return cCameraMan.GetExCamera(nSituId, nVarNum, nTarget);
	}

	// static	-----------------------------------------------------
	// 定義ロード
	public static cDollInfo LoadDollInfo(int nDollId)
	{
		// Loads the definition asset named info_ plus the doll id padded to five digits from the
		// doll's bundle, e.g. id 42 gives info_00042.
		cDollInfo				inst0 = null;
		string					strFile, strKey, strBundle;
		FactoryAssetFromAssetBundle<cDollInfo>	fa = new FactoryAssetFromAssetBundle<cDollInfo>();

		strKey		= (string.Empty + nDollId).PadLeft(5, '0');
		strBundle	= cFilename.MakeBundleName_Doll(nDollId);
		strFile		= "info_" + strKey;
		inst0 = fa.load(strBundle, strFile);
		// Returns an instance of the bundle asset, so per-character use works on its own object
		// rather than the loaded template.
		return Instantiate(inst0) as cDollInfo;
	}

	// mesh	+ texure

	public static GameObject LoadDoll(int nDollId)
	{
		// Same naming scheme as LoadDollInfo with a doll_ prefix, so id 42 gives doll_00042; the
		// prefab is instantiated into the scene and the caller holds the instance.
		GameObject				rsrc0 = null;
		GameObject				inst0 = null;
		string					strKey, strBundle, strName;
		FactoryAssetFromAssetBundle<GameObject>	f0;

		f0 = new FactoryAssetFromAssetBundle<GameObject>();

		strKey    = (string.Empty + nDollId).PadLeft(5, '0');
		strBundle = cFilename.MakeBundleName_Doll(nDollId);
		strName = "doll_" + strKey;
		rsrc0 = f0.load(strBundle, strName);
		inst0 = Instantiate(rsrc0) as GameObject;

		return inst0;
	}

	/// <summary>
	/// Removes the three named hair bones from the given doll when they exist; bones that are not
	/// found are skipped.
	/// </summary>
	void RemoveHairBones(GameObject doll0)
	{
		GameObject go0;
		string[]	aBoneName = new string[] {
			"B_hair0_pj", 
			"FL_hair0_pj", 
			"FR_hair0_pj", 
		};

		foreach (string strBone in aBoneName) {
			go0 = cUtl.FindBone(doll0, strBone);
			if (go0 != null) {
				// Unparenting takes the bone out of the hierarchy at once, since Destroy only
				// takes effect at the end of the frame.
				go0.transform.parent = null;
				Destroy(go0);
			}
		}
	}

	// instance	-----------------------------------
	// 管理構築
	protected void InitMaterials()
	{
		// Creates one fresh material instance per slot from Resources and clears every texture
		// slot; must run before SetCommonMaterial, which reads and fills both arrays.
		string	strName, strPath;
		Object	rsrc0;
		string[] aMatName = {
			"metal",
			"cloth",
			"gold",
			"silver",
			"skin",
			"face",
			"eyes",
			"hair",
			"shadow",
			"mskin",
		};

		strPath = "Materials/Character/";

		m_materials = new Material[cMatMAX];
		for (int i = 0; i < cMatMAX; ++i ) {
			strName = strPath + aMatName[i];
			rsrc0 = Resources.Load(strName);
			m_materials[i] = Instantiate(rsrc0) as Material;
			// 材料名の(Instance)を取る
			strName = m_materials[i].name.Split(new char[] { '(' })[0];
			m_materials[i].name = strName;
		}

		m_textures = new Texture2D[cTexMAX];
		for (int i = 0; i < cTexMAX; ++i) {
			m_textures[i] = null;
		}
	}

	/// <summary>
	/// Walks every renderer under the doll and replaces each material with the shared slot instance
	/// chosen by the material name's prefix, while stashing that material's main texture in the
	/// matching texture slot, so SetTextures later only has to fill the instances.
	/// </summary>
	protected void SetCommonMaterial(GameObject doll0)
	{
		int			idx, nMat, nTex;
		Renderer[]	aRen0 = null;
		Material[]	aMat0;
		
		aRen0 = doll0.GetComponentsInChildren<Renderer>();
		foreach (Renderer ren0 in aRen0) {
			// sharedMaterials hands back a new array, so changes go into aMat0 and take effect
			// only through the assignment after the loop.
			aMat0 = ren0.sharedMaterials;
			for (int j = aMat0.Length, i = 0; i < j; ++i ) {
				// 材料が与えられてない
				if (aMat0[i] == null) {Debug.LogError("no-material@doll. ");continue;}

				// The slot comes from the text before the first underscore, lowercased: Cloth_02
				// maps to the cloth slot and inner texture, and an unknown prefix falls back to
				// the metal slot with the inner texture.
				string[]	aStr0 = aMat0[i].name.Split(new char[]{'_'});
				string		strType = aStr0[0].ToLower();
				switch (strType) {
					case "metal":	nMat = cMatMetal;	nTex = cTexInner;	break;	// metal us cloth texture, same uv
					case "gold":	nMat = cMatGold;	nTex = cTexInner;	break;	// metal us cloth texture, same uv
					case "silver":	nMat = cMatSilver;	nTex = cTexInner;	break;	// metal us cloth texture, same uv
					case "cloth":	nMat = cMatCloth;	nTex = cTexInner;	break;
					case "mskin":	nMat = cMatMSkin;	nTex = cTexSkin;	break;
					case "skin":	nMat = cMatSkin;	nTex = cTexSkin;	break;
					case "face":	// 表情テクスチャは予め取得して置く
									// The face material also carries seven extra expression
									// textures in _SubTex to _SubTex7; they are kept in Face2 to
									// Face8 for ChangeFaceTex.
									m_textures[cTexFace2] = aMat0[i].GetTexture("_SubTex") as Texture2D;
									m_textures[cTexFace3] = aMat0[i].GetTexture("_SubTex2") as Texture2D;
									m_textures[cTexFace4] = aMat0[i].GetTexture("_SubTex3") as Texture2D;
									m_textures[cTexFace5] = aMat0[i].GetTexture("_SubTex4") as Texture2D;
									m_textures[cTexFace6] = aMat0[i].GetTexture("_SubTex5") as Texture2D;
									m_textures[cTexFace7] = aMat0[i].GetTexture("_SubTex6") as Texture2D;
									m_textures[cTexFace8] = aMat0[i].GetTexture("_SubTex7") as Texture2D;
									nMat = cMatFace;	nTex = cTexFace;	break;
					case "eyes":	nMat = cMatEyes;	nTex = cTexEyes;	break;
					case "hair":	nMat = cMatHair;	nTex = cTexHair;	break;
					default:		nMat = cMatMetal;	nTex = cTexInner;	break;	// metal us cloth texture, same uv
				}

				// Several renderers can map to the same texture slot; the one visited last wins.
				m_textures[nTex] = aMat0[i].mainTexture as Texture2D;
				// Replacing the material here makes every part of the same kind share one
				// instance.
				aMat0[i] = m_materials[nMat];
			}

			ren0.sharedMaterials = aMat0;
		}
	}

	/// <summary>
	/// Pushes the built textures into the shared instances. Metal, cloth and hair all receive the
	/// combined dress texture, and ShiftUvByRegion moves each of their submeshes into the left or
	/// right half of it.
	/// </summary>
	protected virtual void SetTextures()
	{
		m_materials[cMatMetal].mainTexture = m_textures[cTexDress];		// anisotropic material

		m_materials[cMatCloth].mainTexture = m_textures[cTexDress];
		m_materials[cMatMSkin].mainTexture = m_textures[cTexSkin];
		m_materials[cMatSkin].mainTexture  = m_textures[cTexSkin];
		m_materials[cMatFace].mainTexture  = m_textures[cTexFace];
		m_materials[cMatEyes].mainTexture  = m_textures[cTexEyes];
		m_materials[cMatHair].mainTexture  = m_textures[cTexDress];
	}


	// CharaPartsMeshContainer	-----------------------

	// パーツマップから、パーツフォルダを求める
	static string MakeCpmPath(int nPartsId)
	{
		// Builds a folder-style path from pieces of the part id supplied by cChrId and cFilename,
		// ending with cpm_ plus the variation key.
		string	strFolder		= cChrId.GetTopIdStr(nPartsId);
		string	strVariation	= cChrId.GetDirKey(nPartsId);
		string	strHeadKey		= cChrId.GetHeadKey(nPartsId);
		string	strPartsDir		= cChrId.GetPartsDir(nPartsId);
		string	strBundle		= cFilename.MakeBundleName_Dress(nPartsId);
		string	strCpm1			= strHeadKey + "_" + strFolder;
		string	strCpm2			= strHeadKey + "_" + strVariation;
		string	strResName		= "cpm_" + strVariation;
		string	strPath			= strPartsDir + "/" + strBundle + "/" + strCpm1 + "/"+ strCpm2 +"/" + strResName;

		return strPath;
	}
	/// <summary>
	/// Loads the part-mesh container for one part id from the dress bundle and returns a duplicate
	/// tagged with that id; id 0 means no part and yields null, and a failed load also yields null.
	/// </summary>
	protected oCharaPartsMeshContainer LoadCpm1(int nPartsId)
	{
		if (nPartsId == 0) return null;

		oCharaPartsMeshContainer	cpm0 = null;
		string						strHeadKey, strKey, strFile, strDir, strBundle;
		FactoryAssetFromAssetBundle<oCharaPartsMeshContainer> fa = new FactoryAssetFromAssetBundle<oCharaPartsMeshContainer>();

		strHeadKey	=  cChrId.GetHeadKey(nPartsId);
		// The id is zero-padded to six digits and its first four digits name the file: id 12345
		// becomes 012345 and the file cpm_0123.
		strKey		= (string.Empty + nPartsId).PadLeft(6, '0');
		strHeadKey	= strKey.Substring(0, 3);
		strDir		= strKey.Substring(0, 4);
		strBundle	= cFilename.MakeBundleName_Dress(nPartsId);
		strFile		= "cpm_" + strDir;
		cpm0 = fa.load(strBundle, strFile);
		// The bundle asset is a template, so a duplicate is taken before _partsID is set and
		// before UVs are shifted on it.
		if (cpm0 != null) cpm0 = cCharaPartsMeshContainer.Duplicate(cpm0);	// 実体で取れるのはテンプレート

		if (cpm0 != null) cpm0._partsID = nPartsId;

		return cpm0;
	}

	// 服の場合メッシュが複数に分かれて格納されているので、それらをリストに追加して返す
	private List<oCharaPartsMeshContainer> LoadPartsMeshes(int[] aPartsIds)
	{
		// Loads a container per part id, collecting the non-null ones and recording every result,
		// null included, in m_cpms1 at the part's region; that array later decides which doll
		// meshes SortDollObjects discards, so InitCpms must have run first.
		int							i, j, nCnt, nRegId, nPartsId;
		oCharaPartsMeshContainer	cpm0;
		List<oCharaPartsMeshContainer>		list_cpm = new List<oCharaPartsMeshContainer>();

		nCnt = aPartsIds.Length;
		for (i = 0; i < nCnt; i = ++i) {
			nPartsId = aPartsIds[i];
			cpm0 = LoadCpm1(nPartsId);
			if (cpm0 != null) list_cpm.Add(cpm0);

			nRegId = cChrId.GetRegId(nPartsId);
			_df.Log(" - LoadPartsMeshes() partsId:" + nPartsId + " reg:" + nRegId);

			// A null result still overwrites the slot, and the region id from cChrId has to be
			// below the array length of 10.
			m_cpms1[nRegId] = cpm0;
		}

		return list_cpm;
	}

	/// <summary>
	/// Creates the two ten-slot region arrays when they are missing; Create and PrepareCreate call
	/// it before any build because both builds write into them.
	/// </summary>
	private void InitCpms()
	{
		int Length;
		if (m_cpms1 == null) {
			m_cpms1 = new oCharaPartsMeshContainer[10];
			Length = m_cpms1.Length;
			for (int i = 0; i < Length; ++i) {
				m_cpms1[i] = null;
			}
		}
		if (m_cpms0 == null) {
			m_cpms0 = new oCharaPartsMeshContainer[10];
			Length = m_cpms0.Length;
			for (int i = 0; i < Length; ++i) {
				m_cpms0[i] = null;
			}
		}
	}

	/// <summary>
	/// Destroys every container in both arrays and nulls the arrays; the builds call it after
	/// BuildMeshes, and InitCpms has to run again before any further build.
	/// </summary>
	private void DropCpms()
	{
		int i = 0;
		var Length = m_cpms1.Length;
		while (i < Length) {
			Destroy(m_cpms1[i]);
			m_cpms1[i] = null;
			i++;
		}
		m_cpms1 = null;
		i = 0;
		Length = m_cpms0.Length;
		while (i < Length) {
			Destroy(m_cpms0[i]);
			m_cpms0[i] = null;
			i++;
		}
		m_cpms0 = null;
	}

	/// <summary>
	/// Maps the last underscore-separated token of an object name to a region id 1 to 9, ignoring
	/// case: body_AC1 gives 5 and body_o gives 9. Any other final token, including a whole name
	/// without underscores that is not itself a suffix, gives 0.
	/// </summary>
	protected int GetRegionNumByObjName(string strName)
	{
		int		nRegId = 0;
		string[] aStr0 = strName.Split(new char[] { '_' });
		string	strRegId = aStr0[aStr0.Length - 1].ToLower();
		switch (strRegId) {
			case "h":		nRegId = 1;	break;
			case "b":		nRegId = 2;	break;
			case "a":		nRegId = 3; break;
			case "l":		nRegId = 4;	break;
			case "ac1":		nRegId = 5; break;
			case "ac2":		nRegId = 6; break;
			case "e":		nRegId = 7; break;
			case "f":		nRegId = 8; break;
			case "o":		nRegId = 9; break;
		}
		return nRegId;
	}

	// doll0はコンバータが各リソースを組み込んだ形式に変換したモノ
	// 形状とテクスチャの対応付けを行う
	private void SortDollObjects(GameObject doll0)
	{
		// Collects doll meshes per region into m_cpms0 for each region that has no loaded part; a
		// null doll leaves m_cpms0 unchanged.
		if (doll0 == null) return;

		_df.Log("--- SortDollObjects start.");

		int							nRegId;		// 所属部位
		oCharaPartsMeshContainer	cpm0;		// to push
		SkinnedMeshRenderer[]		smrs0;

		smrs0 = doll0.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach (SkinnedMeshRenderer smr0 in smrs0) {
			// The region comes from the renderer's object name; if several renderers share a
			// region, each later one overwrites the slot.
			nRegId = GetRegionNumByObjName(smr0.name);
			
			// 既に構築されているパーツは捨てる
			if (m_cpms1[nRegId] != null) {
				_df.Log(" doll-reg:" + nRegId);
				continue;
			}

			// StoreFromGO wraps the renderer's object in a container; a null result leaves the
			// region empty.
			cpm0 = cCharaPartsMeshContainer.StoreFromGO(smr0.gameObject);
			if (cpm0 != null) {
				// Part id for doll meshes: doll id times 1000 plus region times 100, so doll 7 in
				// region 2 gives 7200; ShiftUvByCpm passes this id to cChrId.GetRegId to choose
				// the UV direction.
				cpm0._partsID = m_appear.m_doll * 1000 + nRegId * 100;		// 名前から部位番号を検出する
				m_cpms0[nRegId] = cpm0;
				_df.Log(" doll-reg:" + nRegId + " : " + smr0.name); 
			}
		}

		_df.Log("--- SortDollObjects done.");
	}
  
	// uvが１つのみを参照し、かつそれが書き換え済みであるかを調べ
	// 他から参照されていた場合は、頂点の複製を作らないといけない
	private void ShiftUv(Vector2[] uvbuff, int[] idxbuf, int nDir0, bool[] pSftFlg)
	{
		// Rewrites u for every vertex referenced by one submesh's index buffer: direction 1
		// squeezes u into 0 to 0.5, direction 2 into 0.5 to 1, other values leave it. pSftFlg is
		// shared across the submeshes of one mesh so a vertex used by two submeshes moves once.
		float	fU;

		_df.Log(" dir:" + nDir0);
		for (int j = idxbuf.Length, i = 0; i < j; ++i) {
			int nIndex = idxbuf[i];
			// Vertices already moved by this or an earlier submesh are skipped; triangles list a
			// vertex several times, so without the flag u would be halved again on each visit.
			if (pSftFlg[nIndex]) continue;

			fU  = uvbuff[nIndex].x;
			switch (nDir0) {
				// Example: u = 0.6 becomes 0.3 with direction 1 and 0.8 with direction 2.
				case 1:	fU  = (fU) /2f;			break;	// 左半分を使う
				case 2:	fU  = (fU) /2f + 0.5f;		break;	// 右半分を使う
			}
			// The flag is set only when the value actually changes, so u = 0 under direction 1
			// stays 0 and stays unflagged.
			if (uvbuff[nIndex].x != fU) pSftFlg[nIndex] = true;

			uvbuff[nIndex].x = fU;
		}
	}

	// テクスチャの左側 or 右側を使用する
	private void ShiftUvByRegion(int nRegId, Mesh mesh0, string[] matNames)
	{
		// Shifts the UVs of one mesh according to its region and the material of each submesh,
		// then writes the array back to the mesh.
		int		subMesh;
		int[]	idxBuff;
		string	strKey, strMat;
		// One flag per vertex, shared by all submeshes of this mesh for ShiftUv's move-once rule.
		bool[]	aShifted = new bool[mesh0.vertexCount];

		for (int i = 0; i < mesh0.vertexCount; ++i) aShifted[i] = false;

		int		nDir = 0;
		// Regions 2, 3 and 4 use the left half and 1, 5 and 6 the right half; every other region
		// gets 0, which leaves cloth and metal UVs unchanged.
		switch (nRegId) { 
			case 2:		nDir = 1;		break;
			case 3:		nDir = 1;		break;
			case 4:		nDir = 1;		break;
			case 1:		nDir = 2;		break;
			case 5:		nDir = 2;		break;
			case 6:		nDir = 2;		break;
		}
		
		// mesh.uv hands back a copy, so edits take effect only through the assignment at the end.
		Vector2[] uv	   = mesh0.uv;
		int		  nMats	   = matNames.Length;
		int		  nSubMesh = mesh0.subMeshCount;
		// Only submeshes that have a material name are processed; surplus submeshes or surplus
		// names are ignored.
		int		  nCount = Mathf.Min(nMats, nSubMesh);
		_df.Log("  submesh:" + nCount);
		for (int i = 0; i < nCount; ++i) {
			strMat	= matNames[i];
			strKey  = strMat.Split(new char[] { '_' })[0].ToLower();
			subMesh = 0;
			// The material name prefix decides: metal and cloth follow the region's direction,
			// hair goes to the right half in every region, and anything else is skipped.
			switch (strKey) {
				case "metal":
				case "cloth":	_df.Log(" metal");	subMesh = nDir;		break;
				case "hair":	_df.Log(" hair");	subMesh = 2;		break;
			}
			if (subMesh == 0) continue;
			
			idxBuff	= mesh0.GetTriangles(i);
			_df.Log("   before:" + uv[idxBuff[2]].x);

			ShiftUv(uv, idxBuff, subMesh, aShifted);
			 
			_df.Log("   after :" + uv[idxBuff[2]].x);
		}
		
		mesh0.uv = uv;
	}

	// CharaPartsMeshContainer	
	private void ShiftUvByCpm(oCharaPartsMeshContainer cpm0)
	{
		// Applies ShiftUvByRegion to each mesh element of a container, using the region derived
		// from its part id and the element's ordered material names.
		int		nRegId;
		oCharaPartsMeshElement	cpe0 = null;

		nRegId = cChrId.GetRegId(cpm0._partsID);
		_df.Log("uv:reg:" + nRegId + " partsId:" + cpm0._partsID);
		foreach (oCharaPartsMeshElement mess in cpm0._meshElements) {
			cpe0 = mess;
			_df.Log(" --cpe.name [reg:" + nRegId + "] " + cpe0._name);
			foreach (string strMat in cpe0._indexOrderedMaterials) {
				_df.Log(" mat:" + strMat);
			}
			ShiftUvByRegion(nRegId, cpe0._skinnedMesh, cpe0._indexOrderedMaterials);
		}
		
	}

	// ターゲットにボーンから作られたメッシュを設定する
	private void BuildMeshes(GameObject doll0, List<oCharaPartsMeshContainer> list_cpm, Material[] mats)
	{
		// Merges all containers into one skinned mesh: their bone hierarchies are grafted onto the
		// doll's skeleton, the submeshes are combined against the shared materials, and the result
		// is attached as a new SkinnedMeshRenderer on this character.
		SkinnedMeshCombiner	smc = new SkinnedMeshCombiner ();
		List<Transform>		list_trans = new List<Transform> ();
		List<CombinSourceContainer> source_container = new List<CombinSourceContainer> ();

		// 結合するCpmからSourceContainerと、スキンのTransform構造をリストに加算する。
		foreach (oCharaPartsMeshContainer cpm0 in list_cpm) {
			if (cpm0._boneHierarchyObjects == null) _df.Log("hie:null");

			// Each container contributes both its bone hierarchy root and its combine sources.
			list_trans.Add (cpm0._boneHierarchyObjects);
			_df.Log("build: " + cpm0._partsID);
			cCharaPartsMeshContainer.AppendForCombinSourceContainerList (cpm0, source_container);
		}

		// マージ先のSMRを構築
		smc.isCreateMergeResultExBone = true;
		// The base skeleton is the root bone and bone list of the first SkinnedMeshRenderer found
		// under the doll.
		SkinnedMeshRenderer	smr0 = doll0.GetComponentInChildren<SkinnedMeshRenderer>();
		Transform rootBone = smr0.rootBone;
		if (rootBone == null) _df.Log("rootNone:null");
		Transform[] baseBone = smr0.bones;
		if (baseBone == null) _df.Log("bones:null");
		Transform mergedBoneRootBone = smc.GenerateMergedBoneHierarchy (rootBone, baseBone, list_trans);

		_df.Log("-------------------------------------");
		_df.Log("MergedBones");
		_df.DumpTree(mergedBoneRootBone, 1);

		// メッシュの結合を実行
		smc.availableSharedMaterials = mats;
		smc.GenerateCombinedMesh (source_container);

		// Parenting the merged skeleton under this object keeps it in the character when the build
		// later destroys the doll prefab.
		mergedBoneRootBone.parent = gameObject.transform;
		SkinnedMeshRenderer smr1 = gameObject.AddComponent<SkinnedMeshRenderer>();
		smr1.sharedMesh	 = smc.resultMesh;
		smr1.sharedMaterials = smc.resultMaterials;
		smr1.bones		 = smc.resultBones;
		smr1.localBounds = smc.resultMesh.bounds;
		smr1.rootBone	 = mergedBoneRootBone;
		// The merged renderer keeps updating while off screen and neither casts nor receives
		// shadows.
		smr1.updateWhenOffscreen = true;
		smr1.castShadows	= false;
		smr1.receiveShadows = false;
	}

	/// <summary>
	/// Synchronous full build for a component whose m_appear, m_doll and m_dollinfo are set and
	/// whose region arrays exist. Order matters: materials before textures, textures before UV
	/// shifting and merging, the merge before the doll is destroyed, and personality before motion,
	/// facial and camera setup.
	/// </summary>
	public void BuildDoll()
	{
		int						nCnt, nPers, nMotID, nVarNum;
		cDollInfo				inf0 = m_dollinfo;
		cAppear					apr0 = m_appear;
		
		// マテリアルのコピーの保持者となる
		InitMaterials();

		// パーツの名称を見てマテリアルを充当するよう変更
		SetCommonMaterial(m_doll);
		// マネキンのとき皮マテリアルを変える
		if (isMannequinMode()) {
			// From here on the skin slot refers to the same instance as the mannequin-skin slot,
			// renamed skin; SetTextures then gives it the skin texture, and BuildMeshes receives
			// this array as its available materials.
			m_materials[cMatSkin] = m_materials[cMatMSkin];
			m_materials[cMatSkin].name = "skin";
		}

		int[]			aPartsIds;
		// Part ids come from the appearance; every id drives both the dress texture build and a
		// mesh load below.
		aPartsIds = apr0.GetPartsIdArray();
		nCnt = aPartsIds.Length;

		// テクスチャを後で構築することにした
		cChrTexMan.Init();
		m_texman = new cChrTexMan();

		// 服などで変化するので、切り出してから作る
		Texture2D	texInner = m_textures[cTexInner];
		Texture2D	texHair  = m_textures[cTexHair];

		// Dress and wet textures are built from the part ids plus the inner and hair textures
		// collected by SetCommonMaterial; those two originals are unloaded right after and must
		// not be used past this point.
		m_textures[cTexDress] = m_texman.BuildTexture(aPartsIds, texInner, texHair);
		m_textures[cTexWet]   = m_texman.BuildWetTexture(aPartsIds, texInner, texHair);

		Resources.UnloadAsset(m_textures[cTexInner]);
		Resources.UnloadAsset(m_textures[cTexHair]);
		m_textures[cTexInner]=null;
		m_textures[cTexHair] =null;

		m_textures[cTexShadow] = cChrTexMan.LoadResTex("Textures/Character/shadow");

		m_texman.RemoveOriginals();

		// Must follow the texture build so the instances receive the finished dress texture rather
		// than an empty slot.
		SetTextures();

		// リソースのロードと再生成		----------------------------

		// パーツ
		List<oCharaPartsMeshContainer> list_cpm = null;
		
		// Loads the part meshes and records them per region in m_cpms1 before SortDollObjects
		// reads that array.
		list_cpm = LoadPartsMeshes(aPartsIds);  // 服を持ってくる
		
		// ドール
		SortDollObjects(m_doll);			// ドールの分も服リストに加える

		nCnt = m_cpms0.Length;
		// Region 0 is skipped, so doll meshes whose names carry no known region suffix are not
		// merged; DropCpms still destroys them.
		for (int i = 1; i < nCnt; ++i) {
			if (m_cpms0[i] != null) 
			{
				list_cpm.Add(m_cpms0[i]);
			}
		}

		// UVs are shifted on every container before merging, so the combined mesh inherits the
		// shifted coordinates.
		foreach (oCharaPartsMeshContainer cpm0 in list_cpm) {
			ShiftUvByCpm (cpm0);
		}
		
		// マージメッシュを取得

		BuildMeshes(m_doll, list_cpm, m_materials);

		// After the merge the containers and the doll prefab are no longer used by the build.
		DropCpms();

		Destroy(m_doll);
		m_doll = null;

		// 人格を取得
		nPers = inf0.personality;
		m_nPersonality = nPers;
		// カメラ
		if (!isMannequinMode()) {
			// Only full characters get a camera manager; GetCamera returns null otherwise.
			m_camera = cCameraMan.Create(nPers);
		}
		// AI
		cChrMot.Init();
		// InitMotionManage must precede LoadMotionByGroup, which needs m_motGroups and m_motTable
		// set there.
		InitMotionManage(nPers);
		InitFacialManage(nPers);

		// 初期モーション・シチュエーションに対応するリストをロード
		LoadMotionByGroup(new eMotionGroup[] { eMotionGroup.Default });

		// The queue is set up before the build flag lets Update start reading it.
		InitMotionQueue();

		if (isMannequinMode()) {
			LoadMotionByGroup(new eMotionGroup[] { eMotionGroup.Gacha });
		}
		if (!isMannequinMode()) {
			// The face id falls back from the appearance to the doll definition and then to 1;
			// appearance 0 with definition 0 loads face_001.
			int nFaceId = (apr0.m_face != 0)?apr0.m_face : inf0.face;
			if (nFaceId == 0) nFaceId =1;
			LoadFaceMotion(nFaceId);
			InitFacial();
		}
		// The voice id is the appearance value when non-zero, otherwise the definition's;
		// PrepareVoice ignores ids at or below zero.
		int nVoiceId = (apr0.m_voice != 0) ? apr0.m_voice : inf0.voice;
		PrepareVoice(nVoiceId);

		// 視線・首まわり系
		InitSight();
		// Default look target named target, placed straight ahead on the z axis;
		// IsDefaultEyeTarget recognises it by that name, and its final position is z = 2000.
		this.m_target = new GameObject("target");
		m_target.transform.position = new Vector3(0.0f, 0.0f, 800.0f);

		// Mannequins start with gaze, eye movement and head movement off.
		var bLook = !isMannequinMode();
		m_enableEye  = bLook;
		m_moveEye    = bLook;
		m_moveHead   = bLook;
		m_target.transform.position = new Vector3(0.0f, 0.0f, 2000.0f);

		// The trail effect is added only when the appearance asks for it.
		if (apr0.m_trail) {
			cEffectTrail.CreateTrail(this.gameObject);
		}

		// Activation and the build flag come last, so Update's gate opens only on a finished
		// character.
		this.gameObject.SetActive(true);
		m_boolBuild = true;
	}

	/// <summary>
	/// Coroutine build for mannequins, run after PrepareCreate. It uses the mannequin skin
	/// regardless of the build mode, yields between stages to spread the work over frames, skips
	/// face motions, voice, camera and gaze setup, and loads only the Gacha motions.
	/// </summary>
	public IEnumerator BuildMannequinAsync()
	{
		cDollInfo				inf0 = m_dollinfo;
		cAppear					apr0 = m_appear;
		
		// マテリアルのコピーの保持者となる
		InitMaterials();

		// パーツの名称を見てマテリアルを充当するよう変更
		SetCommonMaterial(m_doll);

		yield return null;

		// マネキンのとき皮マテリアルを変える
		m_materials[cMatSkin] = m_materials[cMatMSkin];
		m_materials[cMatSkin].name = "skin";

		yield return null;

		int[]			aPartsIds;
		aPartsIds = apr0.GetPartsIdArray();
		int nCnt = aPartsIds.Length;

		// テクスチャを後で構築することにした
		cChrTexMan.Init();
		m_texman = new cChrTexMan();

		// 服などで変化するので、切り出してから作る
		Texture2D	texInner = m_textures[cTexInner];
		Texture2D	texHair  = m_textures[cTexHair];

		IEnumerator		texRoutine;
		// The nested coroutine's last yielded value is the dress texture, read from Current once
		// it finishes; no wet texture is built on this path.
		texRoutine = m_texman.BuildTextureAsync(aPartsIds, texInner, texHair);
		yield return StartCoroutine(texRoutine);
		m_textures[cTexDress] = (Texture2D)texRoutine.Current;
		
		yield return null;

		Resources.UnloadAsset(m_textures[cTexInner]);
		Resources.UnloadAsset(m_textures[cTexHair]);
		m_textures[cTexInner]=null;
		m_textures[cTexHair] =null;

		m_textures[cTexShadow] = cChrTexMan.LoadResTex("Textures/Character/shadow");

		m_texman.RemoveOriginals();

		yield return null;

		SetTextures();

		// リソースのロードと再生成		----------------------------

		// パーツ
		List<oCharaPartsMeshContainer> list_cpm = null;
		
		list_cpm = new List<oCharaPartsMeshContainer>();
		int		nRegId;
		// Same work as LoadPartsMeshes, one part per frame.
		foreach (int nPartsId in aPartsIds) {
			var	cpm0 = LoadCpm1(nPartsId);
			if (cpm0 != null) list_cpm.Add(cpm0);

			nRegId = cChrId.GetRegId(nPartsId);
			_df.Log(" - LoadPartsMeshes() partsId:" + nPartsId + " reg:" + nRegId);

			m_cpms1[nRegId] = cpm0;

			yield return null;
		}
		yield return null;
		
		// ドール
		SortDollObjects(m_doll);			// ドールの分も服リストに加える

		nCnt = m_cpms0.Length;
		for (int i = 1; i < nCnt; ++i) {
			if (m_cpms0[i] != null) 
			{
				list_cpm.Add(m_cpms0[i]);
			}
		}

		yield return null;
		foreach (oCharaPartsMeshContainer cpm0 in list_cpm) {
			ShiftUvByCpm (cpm0);
		}
		
		// マージメッシュを取得

		BuildMeshes(m_doll, list_cpm, m_materials);

		yield return null;

		DropCpms();

		Destroy(m_doll);
		m_doll = null;

		yield return null;

		// 人格を取得
		int nPers = inf0.personality;
		m_nPersonality = nPers;

		// AI
		cChrMot.Init();
		InitMotionManage(nPers);
		// InitFacialManage and InitFacial are not called here, so facial changes stay disabled on
		// this path.
		InitMotionQueue();

		// 初期モーション・シチュエーションに対応するリストをロード
		yield return StartCoroutine(LoadMotionByGroupAsync(new eMotionGroup[] { eMotionGroup.Gacha}));
		
		this.gameObject.SetActive(true);
		m_boolBuild = true;
	}

	// --- 固定チップに後から着せる
	public static Texture2D LoadFixedPict(int nDollId)
	{
		// Loads the snapshot texture snap_ plus the five-digit doll id from the doll bundle;
		// unlike LoadDoll it returns the bundle asset itself, not an instance.
		Texture2D				txr0 = null;
		string					strKey, strBundle, strFile;
		FactoryAssetFromAssetBundle<Texture2D>	fa = new FactoryAssetFromAssetBundle<Texture2D>();

		strKey    = (string.Empty + nDollId).PadLeft(5, '0');
		strBundle = cFilename.MakeBundleName_Doll(nDollId);
		strFile = "snap_" + strKey;
		txr0 =  fa.load(strBundle, strFile);

		return txr0;
	}

	/// <summary>
	/// True only when the current target is an object named target, such as the one BuildDoll
	/// creates.
	/// </summary>
	public bool IsDefaultEyeTarget()
	{
		GameObject	eyeTargetGameObject = GetEyeTarget();
		if (eyeTargetGameObject != null && eyeTargetGameObject.name == "target") {
			return true;
		}
		return false;
	}

	// obj0は配置済み、アタッチ対象
	public static cCharacter Create(cAppear apr0, int nMode = 0)
	{
		// Full synchronous creation: a new GameObject named doll_ plus the unique id receives this
		// component, the region arrays, the doll instance and definition, then BuildDoll runs,
		// followed by physics and a Pausable component; the static log opened here is closed
		// before returning.
		GameObject		doll0;
		GameObject		inst0;
		cDollInfo		inf0;

		// debug ---
		_df	 = cDbgLog.Create("c:\\temp\\dbg_doll_150715_uni_"+apr0.m_unique_id+"_" + Time.time + ".txt");
		_df.Log("----- appear");
		_df.Dump(1, apr0);
		_df.Log(string.Empty);
		// debug ---

		inst0		= new GameObject("doll_" + apr0.m_unique_id);	// クローンの関連付け名
		if (inst0 == null) Debug.LogError("no-character");
		
		// コンポーネントを付ける
		cCharacter	chara0 = inst0.AddComponent<cCharacter>();
		// The mode has to be set before BuildDoll, which branches on it in many places.
		chara0.m_nBuildMode = nMode;
		chara0.InitCpms();

		// ドール本体
		doll0= LoadDoll(apr0.m_doll);

		// 定義
		inf0 = LoadDollInfo(apr0.m_doll);
		// debug ---
		_df.Log("----- cDollInfo");
		_df.Dump(1, inf0);
		// debug ---

		// debug ---
		_df.Log("DollTree");
		_df.DumpTree(doll0.transform, 1);
		// debug ---

		chara0.m_appear    = apr0;
		chara0.m_doll      = doll0;
		chara0.m_dollinfo  = inf0;

		// BuildDoll depends on the three fields assigned just above.
		chara0.BuildDoll();

		// 物理
		cPhysicsExpression pe0 = chara0.gameObject.AddComponent<cPhysicsExpression>();
		if (pe0 != null) pe0.Build(chara0);

		// debug ---
		cGameObjectUtl.AddComponentOnce<Pausable>(chara0.gameObject);
		_df.Close();
		_df = null;
		// debug ---

		return chara0;
	}

	// obj0は配置済み、アタッチ対象
	public static cCharacter PrepareCreate(cAppear apr0, int nMode = 0)
	{
		// Same setup as Create up to the build itself; the caller then runs BuildMannequinAsync
		// and afterwards calls CloseDf to close the log this method leaves open.
		GameObject doll0;
		GameObject	inst0;
		cDollInfo		inf0;

		// debug ---
		_df	 = cDbgLog.Create("c:\\temp\\dbg_doll_150715_uni_"+apr0.m_unique_id+"_" + Time.time + ".txt");
		_df.Log("----- appear");
		_df.Dump(1, apr0);
		_df.Log(string.Empty);
		// debug ---

		inst0		= new GameObject("doll_" + apr0.m_unique_id);	// クローンの関連付け名
		if (inst0 == null) Debug.LogError("no-character");
		
		// コンポーネントを付ける
		cCharacter	chara0 = inst0.AddComponent<cCharacter>();
		chara0.m_nBuildMode = nMode;
		chara0.InitCpms();

		// ドール本体
		doll0= LoadDoll(apr0.m_doll);

		// 定義
		inf0 = LoadDollInfo(apr0.m_doll);
		// debug ---
		_df.Log("----- cDollInfo");
		_df.Dump(1, inf0);
		// debug ---

		// debug ---
		_df.Log("DollTree");
		_df.DumpTree(doll0.transform, 1);
		// debug ---

		chara0.m_appear    = apr0;
		chara0.m_doll      = doll0;
		chara0.m_dollinfo  = inf0;

		return chara0;
	}
	/// <summary>
	/// Closes the shared static log opened by PrepareCreate; it belongs after the asynchronous
	/// build has finished, since that build writes to the log.
	/// </summary>
	public static void CloseDf()
	{
		_df.Close();
		_df = null;	
	}

	/// <summary>
	/// Forwards to the physics component added by Create, doing nothing when there is none.
	/// </summary>
	public void SettingDynamicBoneEnabled(bool on)
	{
		cPhysicsExpression pe0 = this.gameObject.GetComponent<cPhysicsExpression>();
		if(pe0 != null) pe0.SettingDynamicBoneEnabled(on);
	}

	// instance	-----------------------------------
	void Start()
	{
	}
	
	/// <summary>
	/// Per-frame work starts only after a build; blinking additionally needs face motions to have
	/// been loaded.
	/// </summary>
	void Update()
	{
		if (!m_boolBuild) return;

		if (m_boolEnableFacial) Blink();
		Speak();

		MotionQueue();
	}
	
	/// <summary>
	/// Runs after animation each frame so the eye offset and head rotation override the animated
	/// pose. Eye handling needs m_enableEye; head easing runs in the direction given by m_moveHead.
	/// </summary>
	void LateUpdate()
	{
		if (m_enableEye) {
			if (m_moveEye) {
				UpdateEye();
			}
			else {
				ResetEye();
			}
		}

		// Each easing call returns at once unless its own start method armed it.
		if (!m_moveHead) {
			MoveHeadSlowlyOff();
		}
		else {
			MoveHeadSlowlyOn();
		}
	}

	/// <summary>
	/// Releases the camera, drops the material and texture references, frees the voice set,
	/// destroys the look target and then asks Unity to unload assets that are no longer referenced.
	/// </summary>
	void OnDestroy()
	{
		if (m_camera != null) m_camera.RemoveCamera();

		// 材料
		if (m_materials != null) {
			for (int i = 0; i < cMatMAX; ++i) {
				m_materials[i] = null;
			}
			m_materials = null;
		}
		if (m_textures != null) {
			for (int i = 0; i < cTexMAX; ++i) {
				m_textures[i] = null;
			}
			m_textures = null;
		}

		if (SoundController.Instance != null) {
			SoundController.Instance.DeleteVoice(m_nVoiceId);
		}

		if(m_target!=null){
			UnityEngine.Object.Destroy(m_target);
			m_target = null;
		}

		Resources.UnloadUnusedAssets();
	}

	// updates	------------------------------------
	public void ChangeWetTex(bool bWet)
	{
		// Swaps metal and cloth between the wet and dry dress textures; hair keeps the dry dress
		// texture in both cases.
		if (bWet) {
			m_materials[cMatMetal].mainTexture = m_textures[cTexWet];		// anisotropic material
			m_materials[cMatCloth].mainTexture = m_textures[cTexWet];
		}
		else {
			m_materials[cMatMetal].mainTexture = m_textures[cTexDress];		// anisotropic material
			m_materials[cMatCloth].mainTexture = m_textures[cTexDress];
		}
	}

	// enable
	public void EnableTargetParent(bool enabled)
	{
		// Parents the look target to the character so it moves along, or detaches it; does nothing
		// without a target.
		if (this.m_target == null) return;
		if (enabled) {
			m_target.transform.parent = this.transform;
		}
		else {
			m_target.transform.parent = null;
		}
	}
	/// <summary>
	/// The true argument includes colliders on inactive children.
	/// </summary>
	private void EnableCollision(bool bEnable)
	{
		var	aCols = this.gameObject.GetComponentsInChildren<Collider>(true);
		foreach (Collider c0 in aCols) {
			c0.enabled = bEnable;
		}
	}
	/// <summary>
	/// Toggles this object's renderer, which is the merged SkinnedMeshRenderer added by
	/// BuildMeshes, together with every collider.
	/// </summary>
	public virtual void EnableRenderer(bool bEnabled)
	{
		this.renderer.enabled = bEnabled;
		EnableCollision(bEnabled);
	}

	/// <summary>
	/// Sets pausing on the Pausable component added by Create; without one it does nothing.
	/// </summary>
	public void PausePhysics(bool pause)
	{
		Pausable pausable = this.gameObject.GetComponent<Pausable> ();
		if (pausable == null) return;
		pausable.pausing = pause;
	}
	// facial

	public void evFaceNormal(float fTime)				    { Facial(1, fTime); }
	/// <summary>
	/// Event handlers come in threes per expression number 1 to 25: the plain form sets regions 1
	/// to 4, every region except the mouth, to the expression while keeping each region's state,
	/// Open passes state 1 and Close state 2.
	/// </summary>
	public void evFaceNormalOpen(float fTime)			    { Facial(1,   1, fTime); }
	public void evFaceNormalClose(float fTime)			    { Facial(1,   2, fTime); }
	public void evFaceDelight(float fTime)				    { Facial(2, fTime); }
	public void evFaceDelightOpen(float fTime)			    { Facial(2,   1, fTime); }
	public void evFaceDelightClose(float fTime)			    { Facial(2,   2, fTime); }
	public void evFaceAngry(float fTime)				    { Facial(3, fTime); }
	public void evFaceAngryOpen(float fTime)			    { Facial(3,   1, fTime); }
	public void evFaceAngryClose(float fTime)			    { Facial(3,   2, fTime); }
	public void evFaceSadness(float fTime)				    { Facial(4, fTime); }
	public void evFaceSadnessOpen(float fTime)			    { Facial(4,   1, fTime); }
	public void evFaceSadnessClose(float fTime)			    { Facial(4,   2, fTime); }
	public void evFaceRunning(float fTime)				    { Facial(5, fTime); }
	public void evFaceRunningOpen(float fTime)			    { Facial(5,   1, fTime); }
	public void evFaceRunningClose(float fTime)			    { Facial(5,   2, fTime); }
	public void evFaceOverheat(float fTime)				    { Facial(6, fTime); }
	public void evFaceOverheatOpen(float fTime)			    { Facial(6,   1, fTime); }
	public void evFaceOverheatClose(float fTime)		    { Facial(6,   2, fTime); }
	public void evFaceSurprise(float fTime)				    { Facial(7, fTime); }
	public void evFaceSurpriseOpen(float fTime)			    { Facial(7,   1, fTime); }
	public void evFaceSurpriseClose(float fTime)		    { Facial(7,   2, fTime); }
	public void evFaceJito(float fTime)					    { Facial(8, fTime); }
	public void evFaceJitoOpen(float fTime)				    { Facial(8,   1, fTime); }
	public void evFaceJitoClose(float fTime)			    { Facial(8,   2, fTime); }
	public void evFaceDelight2(float fTime)				    { Facial(9, fTime); }
	public void evFaceDelight2Open(float fTime)			    { Facial(9,   1, fTime); }
	public void evFaceDelight2Close(float fTime)		    { Facial(9,   2, fTime); }
	public void evFaceFrustration(float fTime)			    { Facial(10, fTime); }
	public void evFaceFrustrationOpen(float fTime)		    { Facial(10,  1, fTime); }
	public void evFaceFrustrationClose(float fTime)		    { Facial(10,  2, fTime); }
	public void evFaceSurprise2(float fTime)			    { Facial(11, fTime); }
	public void evFaceSurprise2Open(float fTime)		    { Facial(11,  1, fTime); }
	public void evFaceSurprise2Close(float fTime)		    { Facial(11,  2, fTime); }
	public void evFaceAngry2(float fTime)				    { Facial(12, fTime); }
	public void evFaceAngry2Open(float fTime)			    { Facial(12,  1, fTime); }
	public void evFaceAngry2Close(float fTime)			    { Facial(12,  2, fTime); }
	public void evFaceBitter(float fTime)				    { Facial(13, fTime); }
	public void evFaceBitterOpen(float fTime)			    { Facial(13,  1, fTime); }
	public void evFaceBitterClose(float fTime)			    { Facial(13,  2, fTime); }
	public void evFaceTear(float fTime)					    { Facial(14, fTime); }
	public void evFaceTearOpen(float fTime)				    { Facial(14,  1, fTime); }
	public void evFaceTearClose(float fTime)			    { Facial(14,  2, fTime); }
	public void evFaceShock(float fTime)				    { Facial(15, fTime); }
	public void evFaceShockOpen(float fTime)			    { Facial(15,  1, fTime); }
	public void evFaceShockClose(float fTime)			    { Facial(15,  2, fTime); }
	public void evFacePinch(float fTime)				    { Facial(16, fTime); }
	public void evFacePinchOpen(float fTime)			    { Facial(16,  1, fTime); }
	public void evFacePinchClose(float fTime)			    { Facial(16,  2, fTime); }
	public void evFaceProudly(float fTime)				    { Facial(17, fTime); }
	public void evFaceProudlyOpen(float fTime)			    { Facial(17,  1, fTime); }
	public void evFaceProudlyClose(float fTime)			    { Facial(17,  2, fTime); }
	public void evFaceGleeful(float fTime)				    { Facial(18, fTime); }
	public void evFaceGleefulOpen(float fTime)			    { Facial(18,  1, fTime); }
	public void evFaceGleefulClose(float fTime)			    { Facial(18,  2, fTime); }
	public void evFaceDrain(float fTime)				    { Facial(19, fTime); }
	public void evFaceDrainOpen(float fTime)			    { Facial(19,  1, fTime); }
	public void evFaceDrainClose(float fTime)			    { Facial(19,  2, fTime); }
	public void evFaceDazed(float fTime)				    { Facial(20, fTime); }
	public void evFaceDazedOpen(float fTime)			    { Facial(20,  1, fTime); }
	public void evFaceDazedClose(float fTime)			    { Facial(20,  2, fTime); }
	public void evFaceExt01(float fTime)				    { Facial(21, fTime); }
	public void evFaceExt01Open(float fTime)			    { Facial(21,  1, fTime); }
	public void evFaceExt01Close(float fTime)			    { Facial(21,  2, fTime); }
	public void evFaceExt02(float fTime)				    { Facial(22, fTime); }
	public void evFaceExt02Open(float fTime)			    { Facial(22,  1, fTime); }
	public void evFaceExt02Close(float fTime)			    { Facial(22,  2, fTime); }
	public void evFaceExt03(float fTime)				    { Facial(23, fTime); }
	public void evFaceExt03Open(float fTime)			    { Facial(23,  1, fTime); }
	public void evFaceExt03Close(float fTime)			    { Facial(23,  2, fTime); }
	public void evFaceExt04(float fTime)				    { Facial(24, fTime); }
	public void evFaceExt04Open(float fTime)			    { Facial(24,  1, fTime); }
	public void evFaceExt04Close(float fTime)			    { Facial(24,  2, fTime); }
	public void evFaceExt05(float fTime)				    { Facial(25, fTime); }
	public void evFaceExt05Open(float fTime)			    { Facial(25,  1, fTime); }
	public void evFaceExt05Close(float fTime)			    { Facial(25,  2, fTime); }

	/// <summary>
	/// R variants apply the same change to regions 1 and 3 only.
	/// </summary>
	public void evFaceRNormal(float fTime)				    { FacialR(1, fTime); }
	public void evFaceRNormalOpen(float fTime)			    { FacialR(1,   1, fTime); }
	public void evFaceRNormalClose(float fTime)			    { FacialR(1,   2, fTime); }
	public void evFaceRDelight(float fTime)				    { FacialR(2, fTime); }
	public void evFaceRDelightOpen(float fTime)			    { FacialR(2,   1, fTime); }
	public void evFaceRDelightClose(float fTime)		    { FacialR(2,   2, fTime); }
	public void evFaceRAngry(float fTime)				    { FacialR(3, fTime); }
	public void evFaceRAngryOpen(float fTime)			    { FacialR(3,   1, fTime); }
	public void evFaceRAngryClose(float fTime)			    { FacialR(3,   2, fTime); }
	public void evFaceRSadness(float fTime)				    { FacialR(4, fTime); }
	public void evFaceRSadnessOpen(float fTime)			    { FacialR(4,   1, fTime); }
	public void evFaceRSadnessClose(float fTime)		    { FacialR(4,   2, fTime); }
	public void evFaceRRunning(float fTime)				    { FacialR(5, fTime); }
	public void evFaceRRunningOpen(float fTime)			    { FacialR(5,   1, fTime); }
	public void evFaceRRunningClose(float fTime)		    { FacialR(5,   2, fTime); }
	public void evFaceROverheat(float fTime)			    { FacialR(6, fTime); }
	public void evFaceROverheatOpen(float fTime)		    { FacialR(6,   1, fTime); }
	public void evFaceROverheatClose(float fTime)		    { FacialR(6,   2, fTime); }
	public void evFaceRSurprise(float fTime)			    { FacialR(7, fTime); }
	public void evFaceRSurpriseOpen(float fTime)		    { FacialR(7,   1, fTime); }
	public void evFaceRSurpriseClose(float fTime)		    { FacialR(7,   2, fTime); }
	public void evFaceRJito(float fTime)				    { FacialR(8, fTime); }
	public void evFaceRJitoOpen(float fTime)			    { FacialR(8,   1, fTime); }
	public void evFaceRJitoClose(float fTime)			    { FacialR(8,   2, fTime); }
	public void evFaceRDelight2(float fTime)			    { FacialR(9, fTime); }
	public void evFaceRDelight2Open(float fTime)		    { FacialR(9,   1, fTime); }
	public void evFaceRDelight2Close(float fTime)		    { FacialR(9,   2, fTime); }
	public void evFaceRFrustration(float fTime)			    { FacialR(10, fTime); }
	public void evFaceRFrustrationOpen(float fTime)		    { FacialR(10,  1, fTime); }
	public void evFaceRFrustrationClose(float fTime)	    { FacialR(10,  2, fTime); }
	public void evFaceRSurprise2(float fTime)			    { FacialR(11, fTime); }
	public void evFaceRSurprise2Open(float fTime)		    { FacialR(11,  1, fTime); }
	public void evFaceRSurprise2Close(float fTime)		    { FacialR(11,  2, fTime); }
	public void evFaceRAngry2(float fTime)				    { FacialR(12, fTime); }
	public void evFaceRAngry2Open(float fTime)			    { FacialR(12,  1, fTime); }
	public void evFaceRAngry2Close(float fTime)			    { FacialR(12,  2, fTime); }
	public void evFaceRBitter(float fTime)				    { FacialR(13, fTime); }
	public void evFaceRBitterOpen(float fTime)			    { FacialR(13,  1, fTime); }
	public void evFaceRBitterClose(float fTime)			    { FacialR(13,  2, fTime); }
	public void evFaceRTear(float fTime)				    { FacialR(14, fTime); }
	public void evFaceRTearOpen(float fTime)			    { FacialR(14,  1, fTime); }
	public void evFaceRTearClose(float fTime)			    { FacialR(14,  2, fTime); }
	public void evFaceRShock(float fTime)				    { FacialR(15, fTime); }
	public void evFaceRShockOpen(float fTime)			    { FacialR(15,  1, fTime); }
	public void evFaceRShockClose(float fTime)			    { FacialR(15,  2, fTime); }
	public void evFaceRPinch(float fTime)				    { FacialR(16, fTime); }
	public void evFaceRPinchOpen(float fTime)			    { FacialR(16,  1, fTime); }
	public void evFaceRPinchClose(float fTime)			    { FacialR(16,  2, fTime); }
	public void evFaceRProudly(float fTime)				    { FacialR(17, fTime); }
	public void evFaceRProudlyOpen(float fTime)			    { FacialR(17,  1, fTime); }
	public void evFaceRProudlyClose(float fTime)		    { FacialR(17,  2, fTime); }
	public void evFaceRGleeful(float fTime)				    { FacialR(18, fTime); }
	public void evFaceRGleefulOpen(float fTime)			    { FacialR(18,  1, fTime); }
	public void evFaceRGleefulClose(float fTime)		    { FacialR(18,  2, fTime); }
	public void evFaceRDrain(float fTime)				    { FacialR(19, fTime); }
	public void evFaceRDrainOpen(float fTime)			    { FacialR(19,  1, fTime); }
	public void evFaceRDrainClose(float fTime)			    { FacialR(19,  2, fTime); }
	public void evFaceRDazed(float fTime)				    { FacialR(20, fTime); }
	public void evFaceRDazedOpen(float fTime)			    { FacialR(20,  1, fTime); }
	public void evFaceRDazedClose(float fTime)			    { FacialR(20,  2, fTime); }
	public void evFaceRExt01(float fTime)				    { FacialR(21, fTime); }
	public void evFaceRExt01Open(float fTime)			    { FacialR(21,  1, fTime); }
	public void evFaceRExt01Close(float fTime)			    { FacialR(21,  2, fTime); }
	public void evFaceRExt02(float fTime)				    { FacialR(22, fTime); }
	public void evFaceRExt02Open(float fTime)			    { FacialR(22,  1, fTime); }
	public void evFaceRExt02Close(float fTime)			    { FacialR(22,  2, fTime); }
	public void evFaceRExt03(float fTime)				    { FacialR(23, fTime); }
	public void evFaceRExt03Open(float fTime)			    { FacialR(23,  1, fTime); }
	public void evFaceRExt03Close(float fTime)			    { FacialR(23,  2, fTime); }
	public void evFaceRExt04(float fTime)				    { FacialR(24, fTime); }
	public void evFaceRExt04Open(float fTime)			    { FacialR(24,  1, fTime); }
	public void evFaceRExt04Close(float fTime)			    { FacialR(24,  2, fTime); }
	public void evFaceRExt05(float fTime)				    { FacialR(25, fTime); }
	public void evFaceRExt05Open(float fTime)			    { FacialR(25,  1, fTime); }
	public void evFaceRExt05Close(float fTime)			    { FacialR(25,  2, fTime); }

	/// <summary>
	/// L variants apply the same change to regions 2 and 4 only.
	/// </summary>
	public void evFaceLNormal(float fTime)				    { FacialL(1, fTime); }
	public void evFaceLNormalOpen(float fTime)			    { FacialL(1,   1, fTime); }
	public void evFaceLNormalClose(float fTime)			    { FacialL(1,   2, fTime); }
	public void evFaceLDelight(float fTime)				    { FacialL(2, fTime); }
	public void evFaceLDelightOpen(float fTime)			    { FacialL(2,   1, fTime); }
	public void evFaceLDelightClose(float fTime)		    { FacialL(2,   2, fTime); }
	public void evFaceLAngry(float fTime)				    { FacialL(3, fTime); }
	public void evFaceLAngryOpen(float fTime)			    { FacialL(3,   1, fTime); }
	public void evFaceLAngryClose(float fTime)			    { FacialL(3,   2, fTime); }
	public void evFaceLSadness(float fTime)				    { FacialL(4, fTime); }
	public void evFaceLSadnessOpen(float fTime)			    { FacialL(4,   1, fTime); }
	public void evFaceLSadnessClose(float fTime)		    { FacialL(4,   2, fTime); }
	public void evFaceLRunning(float fTime)				    { FacialL(5, fTime); }
	public void evFaceLRunningOpen(float fTime)			    { FacialL(5,   1, fTime); }
	public void evFaceLRunningClose(float fTime)		    { FacialL(5,   2, fTime); }
	public void evFaceLOverheat(float fTime)			    { FacialL(6, fTime); }
	public void evFaceLOverheatOpen(float fTime)		    { FacialL(6,   1, fTime); }
	public void evFaceLOverheatClose(float fTime)		    { FacialL(6,   2, fTime); }
	public void evFaceLSurprise(float fTime)			    { FacialL(7, fTime); }
	public void evFaceLSurpriseOpen(float fTime)		    { FacialL(7,   1, fTime); }
	public void evFaceLSurpriseClose(float fTime)		    { FacialL(7,   2, fTime); }
	public void evFaceLJito(float fTime)				    { FacialL(8, fTime); }
	public void evFaceLJitoOpen(float fTime)			    { FacialL(8,   1, fTime); }
	public void evFaceLJitoClose(float fTime)			    { FacialL(8,   2, fTime); }
	public void evFaceLDelight2(float fTime)			    { FacialL(9, fTime); }
	public void evFaceLDelight2Open(float fTime)		    { FacialL(9,   1, fTime); }
	public void evFaceLDelight2Close(float fTime)		    { FacialL(9,   2, fTime); }
	public void evFaceLFrustration(float fTime)			    { FacialL(10, fTime); }
	public void evFaceLFrustrationOpen(float fTime)		    { FacialL(10,  1, fTime); }
	public void evFaceLFrustrationClose(float fTime)	    { FacialL(10,  2, fTime); }
	public void evFaceLSurprise2(float fTime)			    { FacialL(11, fTime); }
	public void evFaceLSurprise2Open(float fTime)		    { FacialL(11,  1, fTime); }
	public void evFaceLSurprise2Close(float fTime)		    { FacialL(11,  2, fTime); }
	public void evFaceLAngry2(float fTime)				    { FacialL(12, fTime); }
	public void evFaceLAngry2Open(float fTime)			    { FacialL(12,  1, fTime); }
	public void evFaceLAngry2Close(float fTime)			    { FacialL(12,  2, fTime); }
	public void evFaceLBitter(float fTime)				    { FacialL(13, fTime); }
	public void evFaceLBitterOpen(float fTime)			    { FacialL(13,  1, fTime); }
	public void evFaceLBitterClose(float fTime)			    { FacialL(13,  2, fTime); }
	public void evFaceLTear(float fTime)				    { FacialL(14, fTime); }
	public void evFaceLTearOpen(float fTime)			    { FacialL(14,  1, fTime); }
	public void evFaceLTearClose(float fTime)			    { FacialL(14,  2, fTime); }
	public void evFaceLShock(float fTime)				    { FacialL(15, fTime); }
	public void evFaceLShockOpen(float fTime)			    { FacialL(15,  1, fTime); }
	public void evFaceLShockClose(float fTime)			    { FacialL(15,  2, fTime); }
	public void evFaceLPinch(float fTime)				    { FacialL(16, fTime); }
	public void evFaceLPinchOpen(float fTime)			    { FacialL(16,  1, fTime); }
	public void evFaceLPinchClose(float fTime)			    { FacialL(16,  2, fTime); }
	public void evFaceLProudly(float fTime)				    { FacialL(17, fTime); }
	public void evFaceLProudlyOpen(float fTime)			    { FacialL(17,  1, fTime); }
	public void evFaceLProudlyClose(float fTime)		    { FacialL(17,  2, fTime); }
	public void evFaceLGleeful(float fTime)				    { FacialL(18, fTime); }
	public void evFaceLGleefulOpen(float fTime)			    { FacialL(18,  1, fTime); }
	public void evFaceLGleefulClose(float fTime)		    { FacialL(18,  2, fTime); }
	public void evFaceLDrain(float fTime)				    { FacialL(19, fTime); }
	public void evFaceLDrainOpen(float fTime)			    { FacialL(19,  1, fTime); }
	public void evFaceLDrainClose(float fTime)			    { FacialL(19,  2, fTime); }
	public void evFaceLDazed(float fTime)				    { FacialL(20, fTime); }
	public void evFaceLDazedOpen(float fTime)			    { FacialL(20,  1, fTime); }
	public void evFaceLDazedClose(float fTime)			    { FacialL(20,  2, fTime); }
	public void evFaceLExt01(float fTime)				    { FacialL(21, fTime); }
	public void evFaceLExt01Open(float fTime)			    { FacialL(21,  1, fTime); }
	public void evFaceLExt01Close(float fTime)			    { FacialL(21,  2, fTime); }
	public void evFaceLExt02(float fTime)				    { FacialL(22, fTime); }
	public void evFaceLExt02Open(float fTime)			    { FacialL(22,  1, fTime); }
	public void evFaceLExt02Close(float fTime)			    { FacialL(22,  2, fTime); }
	public void evFaceLExt03(float fTime)				    { FacialL(23, fTime); }
	public void evFaceLExt03Open(float fTime)			    { FacialL(23,  1, fTime); }
	public void evFaceLExt03Close(float fTime)			    { FacialL(23,  2, fTime); }
	public void evFaceLExt04(float fTime)				    { FacialL(24, fTime); }
	public void evFaceLExt04Open(float fTime)			    { FacialL(24,  1, fTime); }
	public void evFaceLExt04Close(float fTime)			    { FacialL(24,  2, fTime); }
	public void evFaceLExt05(float fTime)				    { FacialL(25, fTime); }
	public void evFaceLExt05Open(float fTime)			    { FacialL(25,  1, fTime); }
	public void evFaceLExt05Close(float fTime)			    { FacialL(25,  2, fTime); }

	/// <summary>
	/// Mouth handlers address region 5: state 0 keeps the current mouth state, 1 opens, 2 closes,
	/// and the expression numbers match the face handlers.
	/// </summary>
	public void evMouthNormal(float fTime)				    { Facial(5, 1, 0, fTime, false); }
	public void evMouthNormalOpen(float fTime)			    { Facial(5, 1, 1, fTime, false); }
	public void evMouthNormalClose(float fTime)			    { Facial(5, 1, 2, fTime, false); }
	public void evMouthDelight(float fTime)				{ Facial(5, 2, 0, fTime, false); }
	public void evMouthDelightOpen(float fTime)			    { Facial(5, 2, 1, fTime, false); }
	public void evMouthDelightClose(float fTime)		    { Facial(5, 2, 2, fTime, false); }
	public void evMouthAngry(float fTime)				    { Facial(5, 3, 0, fTime, false); }
	public void evMouthAngryOpen(float fTime)			    { Facial(5, 3, 1, fTime, false); }
	public void evMouthAngryClose(float fTime)			    { Facial(5, 3, 2, fTime, false); }
	public void evMouthSadness(float fTime)				    { Facial(5, 4, 0, fTime, false); }
	public void evMouthSadnessOpen(float fTime)			    { Facial(5, 4, 1, fTime, false); }
	public void evMouthSadnessClose(float fTime)		    { Facial(5, 4, 2, fTime, false); }
	public void evMouthRunning(float fTime)				    { Facial(5, 5, 0, fTime, false); }
	public void evMouthRunningOpen(float fTime)			    { Facial(5, 5, 1, fTime, false); }
	public void evMouthRunningClose(float fTime)		    { Facial(5, 5, 2, fTime, false); }
	public void evMouthOverheat(float fTime)			    { Facial(5, 6, 0, fTime, false); }
	public void evMouthOverheatOpen(float fTime)		    { Facial(5, 6, 1, fTime, false); }
	public void evMouthOverheatClose(float fTime)		    { Facial(5, 6, 2, fTime, false); }
	public void evMouthSurprise(float fTime)			    { Facial(5, 7, 0, fTime, false); }
	public void evMouthSurpriseOpen(float fTime)		    { Facial(5, 7, 1, fTime, false); }
	public void evMouthSurpriseClose(float fTime)		    { Facial(5, 7, 2, fTime, false); }
	public void evMouthJito(float fTime)				    { Facial(5, 8, 0, fTime, false); }
	public void evMouthJitoOpen(float fTime)			    { Facial(5, 8, 1, fTime, false); }
	public void evMouthJitoClose(float fTime)			    { Facial(5, 8, 2, fTime, false); }
	public void evMouthDelight2(float fTime)			    { Facial(5, 9, 0, fTime, false); }
	public void evMouthDelight2Open(float fTime)		    { Facial(5, 9, 1, fTime, false); }
	public void evMouthDelight2Close(float fTime)		    { Facial(5, 9, 2, fTime, false); }
	public void evMouthFrustration(float fTime)			    { Facial(5, 10, 0, fTime, false); }
	public void evMouthFrustrationOpen(float fTime)		    { Facial(5, 10, 1, fTime, false); }
	public void evMouthFrustrationClose(float fTime)	    { Facial(5, 10, 2, fTime, false); }
	public void evMouthSurprise2(float fTime)			    { Facial(5, 11, 0, fTime, false); }
	public void evMouthSurprise2Open(float fTime)		    { Facial(5, 11, 1, fTime, false); }
	public void evMouthSurprise2Close(float fTime)		    { Facial(5, 11, 2, fTime, false); }
	public void evMouthAngry2(float fTime)				    { Facial(5, 12, 0, fTime, false); }
	public void evMouthAngry2Open(float fTime)			    { Facial(5, 12, 1, fTime, false); }
	public void evMouthAngry2Close(float fTime)			    { Facial(5, 12, 2, fTime, false); }
	public void evMouthBitter(float fTime)				    { Facial(5, 13, 0, fTime, false); }
	public void evMouthBitterOpen(float fTime)			    { Facial(5, 13, 1, fTime, false); }
	public void evMouthBitterClose(float fTime)			    { Facial(5, 13, 2, fTime, false); }
	public void evMouthTear(float fTime)				    { Facial(5, 14, 0, fTime, false); }
	public void evMouthTearOpen(float fTime)			    { Facial(5, 14, 1, fTime, false); }
	public void evMouthTearClose(float fTime)			    { Facial(5, 14, 2, fTime, false); }
	public void evMouthShock(float fTime)				    { Facial(5, 15, 0, fTime, false); }
	public void evMouthShockOpen(float fTime)			    { Facial(5, 15, 1, fTime, false); }
	public void evMouthShockClose(float fTime)			    { Facial(5, 15, 2, fTime, false); }
	public void evMouthPinch(float fTime)				    { Facial(5, 16, 0, fTime, false); }
	public void evMouthPinchOpen(float fTime)			    { Facial(5, 16, 1, fTime, false); }
	public void evMouthPinchClose(float fTime)			    { Facial(5, 16, 2, fTime, false); }
	public void evMouthProudly(float fTime)				    { Facial(5, 17, 0, fTime, false); }
	public void evMouthProudlyOpen(float fTime)			    { Facial(5, 17, 1, fTime, false); }
	public void evMouthProudlyClose(float fTime)		    { Facial(5, 17, 2, fTime, false); }
	public void evMouthGleeful(float fTime)				    { Facial(5, 18, 0, fTime, false); }
	public void evMouthGleefulOpen(float fTime)			    { Facial(5, 18, 1, fTime, false); }
	public void evMouthGleefulClose(float fTime)		    { Facial(5, 18, 2, fTime, false); }
	public void evMouthDrain(float fTime)				    { Facial(5, 19, 0, fTime, false); }
	public void evMouthDrainOpen(float fTime)			    { Facial(5, 19, 1, fTime, false); }
	public void evMouthDrainClose(float fTime)			    { Facial(5, 19, 2, fTime, false); }
	public void evMouthDazed(float fTime)				    { Facial(5, 20, 0, fTime, false); }
	public void evMouthDazedOpen(float fTime)			    { Facial(5, 20, 1, fTime, false); }
	public void evMouthDazedClose(float fTime)			    { Facial(5, 20, 2, fTime, false); }
	public void evMouthExt01(float fTime)				    { Facial(5, 21, 0, fTime, false); }
	public void evMouthExt01Open(float fTime)			    { Facial(5, 21, 1, fTime, false); }
	public void evMouthExt01Close(float fTime)			    { Facial(5, 21, 2, fTime, false); }
	public void evMouthExt02(float fTime)				    { Facial(5, 22, 0, fTime, false); }
	public void evMouthExt02Open(float fTime)			    { Facial(5, 22, 1, fTime, false); }
	public void evMouthExt02Close(float fTime)			    { Facial(5, 22, 2, fTime, false); }
	public void evMouthExt03(float fTime)				    { Facial(5, 23, 0, fTime, false); }
	public void evMouthExt03Open(float fTime)			    { Facial(5, 23, 1, fTime, false); }
	public void evMouthExt03Close(float fTime)			    { Facial(5, 23, 2, fTime, false); }
	public void evMouthExt04(float fTime)				    { Facial(5, 24, 0, fTime, false); }
	public void evMouthExt04Open(float fTime)			    { Facial(5, 24, 1, fTime, false); }
	public void evMouthExt04Close(float fTime)			    { Facial(5, 24, 2, fTime, false); }
	public void evMouthExt05(float fTime)				    { Facial(5, 25, 0, fTime, false); }
	public void evMouthExt05Open(float fTime)			    { Facial(5, 25, 1, fTime, false); }
	public void evMouthExt05Close(float fTime)			    { Facial(5, 25, 2, fTime, false); }

	/// <summary>
	/// Plays a facial clip for a region without touching the stored expression arrays, so Speak's
	/// lip flapping leaves the state that RestoreMouthState and SaveFacialMotion rely on; does
	/// nothing until face motions are loaded.
	/// </summary>
	private void exChangeExpression(int nRegId, int nExpId, int nStat, float fTime)
	{
		if (!m_boolEnableFacial) return;

		string		strName;
		
		strName = MakeFacialName(nRegId, nExpId, nStat);
		// A positive time cross-fades over that many seconds; zero or negative switches instantly.
		if (fTime > 0.0f) {
			this.gameObject.animation.CrossFade(strName, fTime);
		}
		else {
			this.gameObject.animation.Play(strName);
		}
	}

	private void exChangeMouth(int nExpId, int nStat, float fTime)
	{
		exChangeExpression(5, nExpId, nStat, fTime);
	}
	/// <summary>
	/// Private mouth open and close pairs for expressions 1 to 19; Speak chooses among the first
	/// six.
	/// </summary>
	private void exMouthNormalOpen(float fTime)		    { exChangeMouth(1, 1, fTime); }
	private void exMouthNormalClose(float fTime)		{ exChangeMouth(1, 2, fTime); }
	private void exMouthDelightOpen(float fTime)		{ exChangeMouth(2, 1, fTime); }
	private void exMouthDelightClose(float fTime)		{ exChangeMouth(2, 2, fTime); }
	private void exMouthAngryOpen(float fTime)			{ exChangeMouth(3, 1, fTime); }
	private void exMouthAngryClose(float fTime)			{ exChangeMouth(3, 2, fTime); }
	private void exMouthSadnessOpen(float fTime)		{ exChangeMouth(4, 1, fTime); }
	private void exMouthSadnessClose(float fTime)		{ exChangeMouth(4, 2, fTime); }
	private void exMouthRunningOpen(float fTime)		{ exChangeMouth(5, 1, fTime); }
	private void exMouthRunningClose(float fTime)		{ exChangeMouth(5, 2, fTime); }
	private void exMouthOverheatOpen(float fTime)		{ exChangeMouth(6, 1, fTime); }
	private void exMouthOverheatClose(float fTime)		{ exChangeMouth(6, 2, fTime); }
	private void exMouthSurpriseOpen(float fTime)		{ exChangeMouth(7, 1, fTime); }
	private void exMouthSurpriseClose(float fTime)		{ exChangeMouth(7, 2, fTime); }
	private void exMouthJitoOpen(float fTime)			{ exChangeMouth(8, 1, fTime); }
	private void exMouthJitoClose(float fTime)			{ exChangeMouth(8, 2, fTime); }
	private void exMouthDelight2Open(float fTime)		{ exChangeMouth(9, 1, fTime); }
	private void exMouthDelight2Close(float fTime)		{ exChangeMouth(9, 2, fTime); }
	private void exMouthFrustrationOpen(float fTime)	{ exChangeMouth(10, 1, fTime); }
	private void exMouthFrustrationClose(float fTime)	{ exChangeMouth(10, 2, fTime); }
	private void exMouthSurprise2Open(float fTime)		{ exChangeMouth(11, 1, fTime); }
	private void exMouthSurprise2Close(float fTime)		{ exChangeMouth(11, 2, fTime); }
	private void exMouthAngry2Open(float fTime)			{ exChangeMouth(12, 1, fTime); }
	private void exMouthAngry2Close(float fTime)		{ exChangeMouth(12, 2, fTime); }
	private void exMouthBitterOpen(float fTime)			{ exChangeMouth(13, 1, fTime); }
	private void exMouthBitterClose(float fTime)		{ exChangeMouth(13, 2, fTime); }
	private void exMouthTearOpen(float fTime)			{ exChangeMouth(14, 1, fTime); }
	private void exMouthTearClose(float fTime)			{ exChangeMouth(14, 2, fTime); }
	private void exMouthShockOpen(float fTime)			{ exChangeMouth(15, 1, fTime); }
	private void exMouthShockClose(float fTime)			{ exChangeMouth(15, 2, fTime); }
	private void exMouthPinchOpen(float fTime)			{ exChangeMouth(16, 1, fTime); }
	private void exMouthPinchClose(float fTime)			{ exChangeMouth(16, 2, fTime); }
	private void exMouthProudlyOpen(float fTime)		{ exChangeMouth(17, 1, fTime); }
	private void exMouthProudlyClose(float fTime)		{ exChangeMouth(17, 2, fTime); }
	private void exMouthGleefulOpen(float fTime)		{ exChangeMouth(18, 1, fTime); }
	private void exMouthGleefulClose(float fTime)		{ exChangeMouth(18, 2, fTime); }
	private void exMouthDrainOpen(float fTime)			{ exChangeMouth(19, 1, fTime); }
	private void exMouthDrainClose(float fTime)			{ exChangeMouth(19, 2, fTime); }
	public void evFaceExpression(string strParam)
	{
	}

	/// <summary>
	/// Payload for an animation event's object parameter, carrying region, expression, state and
	/// fade length for evFaceExpression.
	/// </summary>
	public class cFacialData1 : ScriptableObject
	{
		public int		m_nRegId;
		public int		m_nFaceExpr;
		public int		m_nFaceStat;
		public int		m_nWeight;
		public float	m_fLength;
	}

	/// <summary>
	/// Animation event handler; objects of any other type are ignored, and the change is not
	/// forced, so an identical state is skipped.
	/// </summary>
	public void evFaceExpression(Object obj0)
	{
		cFacialData1	pSv0;

		pSv0 = obj0 as cFacialData1;
		if (pSv0 == null) return;

		Facial(pSv0.m_nRegId, pSv0.m_nFaceExpr, pSv0.m_nFaceStat, pSv0.m_fLength, false);
	}

	// 顔テクスチャ
	public void evFaceTex(int nTexId)
	{
		ChangeFaceTex(nTexId);
	}

	/// <summary>
	/// Face texture ids 1 to 5 select Face to Face5 on the shared face material; any other id
	/// returns before anything changes, including the remembered id that SaveFacialMotion stores.
	/// </summary>
	private void ChangeFaceTex(int nTexId)
	{
		int		nMatType = 0;
		switch (nTexId) {
			case 1:		nMatType = cTexFace;		break;
			case 2:		nMatType = cTexFace2;		break;
			case 3:		nMatType = cTexFace3;		break;
			case 4:		nMatType = cTexFace4;		break;
			case 5:		nMatType = cTexFace5;		break;
			default:	return;
		}
		m_materials[cMatFace].mainTexture = m_textures[nMatType];

		m_nCurrFaceTexId = nTexId;
	}

	// 発声
	public void evVoice(int nVoiceId)
	{
		// Plays the clip through a temporary one-shot source at the character's position; unlike
		// SetSpeakSource this does not move the mouth.
		AudioClip	clip0 = GetVoice(nVoiceId);
		AudioSource.PlayClipAtPoint(clip0, this.transform.position);
	}

	// ON/OFF系
	public void evMoveEye(int nMov)
	{
		// Zero turns eye movement off, any other value on.
		bool flag = (nMov != 0);
		EnableMoveEye(flag);
	} 
	/// <summary>
	/// Besides switching head movement with easing, records a pending head event for
	/// CheckMoveHeadEvent.
	/// </summary>
	public void evMoveHead(int nMov)
	{
		bool flag = (nMov != 0);
		EnableMoveHead(flag);
		SetMoveHeadEvent(flag);
	}

	/// <summary>
	/// Object payload for evMoveSwitch: region 7 switches eye movement, 8 head movement, and the
	/// motion id and variation limit the switch to one playing motion.
	/// </summary>
	public class cFacialData2 : Object
	{
		public int		m_nRegId;
		public int		m_nMotId;
		public int		m_nVarNum;
		public int		m_nMoveOn;
	}
	public void evMoveSwitch(Object obj0)
	{
		cFacialData2	pSv0;
		bool 			flag;

		pSv0 = obj0 as cFacialData2;
		if (pSv0 == null) return;

		// Events sent for any motion and variation other than the current pair are ignored.
		if (pSv0.m_nMotId != m_nCurrMotion || pSv0.m_nVarNum != m_nCurrVariation) return;

		flag = (pSv0.m_nMoveOn != 0);
		switch (pSv0.m_nRegId) {
			case 7:		EnableMoveEye(flag);		break;
			case 8:		EnableMoveHead(flag);		SetMoveHeadEvent(flag);		break;
		}

	}
	// AnimationEventから直接呼ぶ場合
	// strParam: regId/onoff/motId/varNum
	public void evMoveSwitch2(string strParam)
	{
		// Parses a slash-separated string, e.g. 8/1/120/0 turns head movement on if motion 120
		// variation 0 is current; text with fewer than four numeric parts throws.
		string[]	aStr0 = strParam.Split(new char[] { '/' });

		int			nReg  = int.Parse(aStr0[0]);
		int			nMoveOn= int.Parse(aStr0[1]);
		int			nMotId= int.Parse(aStr0[2]);
		int			nVarNum = int.Parse(aStr0[3]);
		bool		bMoveOn;

		if (nMotId != m_nCurrMotion || nVarNum != m_nCurrVariation) return;

		bMoveOn = (nMoveOn!= 0);
		switch (nReg) {
			case 7:		EnableMoveEye(bMoveOn);		break;
			case 8:		EnableMoveHead(bMoveOn);	SetMoveHeadEvent(bMoveOn);		break;
		}
	}

	private void SetAnimationEvents(int nPerson)
	{
	}

	// facial	------------------------------------
	private oMotionPath				m_facialPaths;
	/// <summary>
	/// m_boolEnableFacial becomes true only after LoadFaceMotion registered the face clips, and
	/// every expression change checks it; m_fNextBlinkTime counts down to the next blink and
	/// m_boolBlinkClosed marks a blink in progress.
	/// </summary>
	private bool					m_boolEnableFacial;
	private float					m_fNextBlinkTime;
	private bool					m_boolBlinkClosed;
	/// <summary>
	/// Current expression, state and weight per region, indexed by region 1 to 5 with slot 0 not
	/// used by the code here; allocated by InitFacial.
	/// </summary>
	private int[]					m_aFacialExpr;
	private int[]					m_aFacialStat;
	private int[]					m_aFacialWght;
	private int						m_nCurrFaceTexId;
	/// <summary>
	/// Last facial motion and variation played by PlayFacial, -1 before any.
	/// </summary>
	private int						m_nCurrFacialMotion    = -1;
	private int						m_nCurrfacialVariation = -1;

	/// <summary>
	/// Allocates the per-region arrays and instantly sets regions 1 to 4 to expression 1 state 1
	/// and the mouth to expression 1 state 2; must run after LoadFaceMotion, because
	/// ChangeExpression refuses to work before that.
	/// </summary>
	protected void	InitFacial()
	{
		m_aFacialExpr = new int[6];
		m_aFacialStat = new int[6];
		m_aFacialWght = new int[6];

		for (int i = 0; i < 6; ++i) {
			m_aFacialExpr[i] = 0;
			m_aFacialStat[i] = 0;
			m_aFacialWght[i] = 100;
		}

		m_fNextBlinkTime = 0.0f;
		int		nOpenEye = 1;

		// Going through ChangeExpression both plays the clips and records the states in the
		// arrays.
		ChangeExpression(1, nOpenEye, 1, 0.0f);
		ChangeExpression(2, nOpenEye, 1, 0.0f);
		ChangeExpression(3, nOpenEye, 1, 0.0f);
		ChangeExpression(4, nOpenEye, 1, 0.0f);
		ChangeExpression(5, 1, 2, 0.0f);
	}

	int	GetFacialExpr(int nRegId)
	{
		return m_aFacialExpr[nRegId];
	}
	int	GetFacialStat(int nRegId)
	{
		return m_aFacialStat[nRegId];
	}

	/// <summary>
	/// Clip name from expression, region and state, with the expression padded to two digits:
	/// expression 3, region 5, state 1 gives face_03_5_1.
	/// </summary>
	string MakeFacialName(int nRegId, int nExpId, int nStat)
	{
		string		strExpId;
		strExpId = (string.Empty + nExpId).PadLeft(2, '0');
		return "face_" + strExpId + "_" + nRegId + "_" + nStat;
	}
	/// <summary>
	/// Plays the clip for one region and records the new expression and state; unlike Facial it
	/// never skips an unchanged state.
	/// </summary>
	public void ChangeExpression(int nRegId, int nExpId, int nStat, float fTime)
	{
		if (!m_boolEnableFacial) {Debug.LogError("--- not prepared facial.");return;}

		string		strName;
		
		strName = MakeFacialName(nRegId, nExpId, nStat);
		if (fTime > 0.0f) {
			this.gameObject.animation.CrossFade(strName, fTime);
		}
		else {
			this.gameObject.animation.Play(strName);
		}

		m_aFacialExpr[nRegId] = nExpId;
		m_aFacialStat[nRegId] = nStat;
		
		// If speaking started since the last snapshot, the first mouth change afterwards becomes
		// the state to restore when the voice ends.
		if (m_saveMouthReq && nRegId == 5) {
			SaveMouthState();
			m_saveMouthReq = false;
		}
	}
	/// <summary>
	/// Changes one region's expression, with zeros meaning keep: expression 0 keeps the current
	/// expression and state 0 keeps the current state for regions 1 to 5. Nothing happens when the
	/// result equals the current state, unless bForced is true.
	/// </summary>
	public void Facial(int nRegId, int nExpId, int nStat, float fTime, bool bForced = false)
	{
		// Both zero would change nothing, so even forced calls stop here.
		if (nExpId == 0 && nStat == 0) return;
		
		int		nNewExpr = nExpId;
		int		nNewStat = nStat;

		switch (nRegId) {
			case 1:
			case 2:
			case 3:
			case 4:	if (nStat == 0) nNewStat = GetFacialStat(nRegId);	break;
			case 5:	if (nStat == 0) nNewStat = GetFacialStat(nRegId);	break;
		}
		
		// Example: mouth on expression 4 state 2, called with expression 0 and state 1, becomes
		// expression 4 state 1.
		if (nExpId == 0) nNewExpr = GetFacialExpr(nRegId);

		// Forced calls replay the clip even for an unchanged state, which the restore paths need
		// because they overwrite the arrays first.
		if (m_aFacialExpr[nRegId] == nNewExpr && m_aFacialStat[nRegId] == nNewStat &&!bForced) return;
		
		ChangeExpression(nRegId, nNewExpr, nNewStat, fTime);
	}

	// 全部位に同じ表情 -----------------

	// 口以外すべての表情を、指定したものへ
	public void Facial(int nExpId, float fTime)
	{
		// State 0 keeps each region's current state.
		Facial(1, nExpId, 0, fTime);
		Facial(2, nExpId, 0, fTime);
		Facial(3, nExpId, 0, fTime);
		Facial(4, nExpId, 0, fTime);
	}
	// 口以外すべての表情を、指定したものへ「開」
	public void Facial(int nExpId, int nStat, float fTime)
	{
		Facial(1, nExpId, nStat, fTime);
		Facial(2, nExpId, nStat, fTime);
		Facial(3, nExpId, nStat, fTime);
		Facial(4, nExpId, nStat, fTime);
	}

	// 基本表情 -----------------

	public void FacialR(int nExpId, float fTime)
	{
		Facial(1, nExpId, 0, fTime);
		Facial(3, nExpId, 0, fTime);
	}
	public void FacialR(int nExpId, int nStat, float fTime)
	{
		Facial(1, nExpId, nStat, fTime);
		Facial(3, nExpId, nStat, fTime);
	}
	public void FacialL(int nExpId, float fTime)
	{
		Facial(2, nExpId, 0, fTime);
		Facial(4, nExpId, 0, fTime);
	}
	public void FacialL(int nExpId, int nStat, float fTime)
	{
		Facial(2, nExpId, nStat, fTime);
		Facial(4, nExpId, nStat, fTime);
	}

	/// <summary>
	/// Blink step run each Update: a closed blink reopens on the next frame with a 0.1 s
	/// cross-fade; otherwise a timer counts down, both eyes close instantly, and a new interval
	/// between 3 and 10 s is drawn.
	/// </summary>
	private void Blink()
	{
		int nExpR= GetFacialExpr(3);
		int nExpL= GetFacialExpr(4);
		if (m_boolBlinkClosed) {
			ChangeExpression(3, nExpR, 1, 0.1f);
			ChangeExpression(4, nExpL, 1, 0.1f);

			m_boolBlinkClosed = false;
			return;
		}

		// The first call after InitFacial closes the eyes immediately because the timer starts at
		// 0.
		m_fNextBlinkTime -= Time.deltaTime;
		if(m_fNextBlinkTime > 0.0f) return;

		float		fTimeMin = 3.0f;
		float		fTimeMax = 10.0f;

		m_fNextBlinkTime = Random.Range(fTimeMin, fTimeMax);

		// If either eye is already in state 2, the blink is skipped but the timer has still been
		// reset.
		if (GetFacialStat (3) == 2 || GetFacialStat (4) == 2)
			return;

		// Closing keeps each eye's current expression and changes only the state to 2.
		ChangeExpression(3, nExpR, 2, 0.0f);
		ChangeExpression(4, nExpL, 2, 0.0f);
		m_boolBlinkClosed = true;

	}

	/// <summary>
	/// Regions not listed fall back to layer 0.
	/// </summary>
	private int GetFaceLayer(int nRegId)
	{
		int		nLayer = 0; 
		switch (nRegId) {
			case D.faceRegEyebrowR:	nLayer = cLayer.anm_R_Eyebrow;	break;
			case D.faceRegEyebrowL:	nLayer = cLayer.anm_L_Eyebrow;	break;
			case D.faceRegEyeR:		nLayer = cLayer.anm_R_Eye;		break;
			case D.faceRegEyeL:		nLayer = cLayer.anm_L_Eye;		break;
			case D.faceRegMouth:	nLayer = cLayer.anm_Mouth;		break;
		}
		return nLayer;
	}
	/// <summary>
	/// Copies every clip from a loaded face object onto this object's Animation, renaming it to the
	/// face_ scheme and putting it on its region's layer so regions animate independently.
	/// </summary>
	private void AddFaceMotions(GameObject ani0)
	{
		int			nLayer;
		string		strName;

		string[]	aStr0;
		Animation	ani1 = base.gameObject.animation;
		Animation	ani2 = ani0.animation;

		if (ani2 == null) return;

		// The Animation component is created on demand.
		if (ani1 == null) ani1 = base.gameObject.AddComponent<Animation>();
		if (ani1 == null) return;

		foreach (AnimationState ae in ani2) {
			if (ae == null) { continue; }

			aStr0 = ae.clip.name.Split(new char[] { '_' });

			// The name keeps tokens 2 to 4 of the clip name: a clip named p_q_03_5_1 becomes
			// face_03_5_1, and token 3, here 5, picks the layer.
			strName = "face_" + string.Join("_", aStr0, 2, 3);
			nLayer = GetFaceLayer(int.Parse(aStr0[3]));

			ani1.AddClip(ae.clip, strName);
			ani1[strName].layer = nLayer;
		}
	}

	// mesh or texture
	public bool	LoadFaceMotion(int nFaceId)
	{
		// Loads face_ plus the three-digit face id, e.g. face_001, and registers its clips;
		// returns false in mannequin mode or when the load fails, leaving facial changes disabled.
		if (isMannequinMode()) return false;

		string					strBundle, strKey, strName;
		GameObject				ani0 = null;
		FactoryAssetFromAssetBundle<GameObject>	f0;

		f0 = new FactoryAssetFromAssetBundle<GameObject>();
		
		strKey    = (string.Empty + nFaceId).PadLeft(3, '0');
		strBundle = cFilename.MakeBundleName_FaceShape(nFaceId);
		strName   = "face_" + strKey;
		ani0	  = f0.load(strBundle, strName);
		if (ani0 == null) {
			Debug.LogError("cannot load facial-motion : " + nFaceId);
			return false;
		}

		// Only a successful registration enables facial changes, which also unlocks blinking in
		// Update.
		AddFaceMotions(ani0);

		// 読み込んで登録できたのでイネーブル
		m_boolEnableFacial = true;
		return true;
	}

	// 視線関係	------------------------------------

	// 視線系
	private GameObject	m_head;
	/// <summary>
	/// Gaze helpers: m_head is the head bone, m_head3 a child of it with world rotation reset at
	/// setup, m_head2 a sibling that copies m_head3's pose each frame, and m_eye0 a point on
	/// m_head2 whose position and forward axis are the gaze origin.
	/// </summary>
	private GameObject	m_head2;
	private GameObject	m_head3;
	private GameObject	m_eye0;
	// 首の動に影響を与えるオプション
	public  bool		zCalc;

	// 視線系
	private Material	m_eyeMat;
	/// <summary>
	/// m_headRot is the rest rotation the gaze overflow is applied to, m_ofsRot the angle to the
	/// target, m_eyeUv the eye texture offset, and m_eyeOver the part of the angle beyond the eye
	/// limits that goes to the head.
	/// </summary>
	private Vector3		m_headRot;
	private Vector3		m_ofsRot;
	private Vector2		m_eyeUv;
	private Vector2		m_eyeOver;
	// 目の可動範囲を求めるパラメータ
	private float	m_eye_u_min			= -0.05f;
	/// <summary>
	/// Eye texture offset limits; InitSight overwrites these and the angle and head limits below
	/// with values from the appearance.
	/// </summary>
	private float	m_eye_u_max			=  0.05f;
	private float	m_eye_v_min			= -0.03f;
	private float	m_eye_v_max			=  0.02f;	// 目が上へ行かない

	/// <summary>
	/// Angles at which the eye offset reaches its limits.
	/// </summary>
	private float	m_eye_u_min_angle	=  -25.0f;
	private float	m_eye_u_max_angle	=  25.0f;
	private float	m_eye_v_min_angle	=   -5.0f;
	// 目の可動範囲を求めるパラメータ
	private float	m_eye_v_max_angle	=  12.0f;	// ※顔を下げられませんので下限を－５度、上限１２度に変更致しました。

	// 頭の可動範囲を求めるパラメータ
	private float	m_head_h_min		= -70f;
	/// <summary>
	/// Clamp range in degrees for the overflow handed to the head.
	/// </summary>
	private float	m_head_h_max		=  70f;
	private float	m_head_v_min		= -70f;
	private float	m_head_v_max		=  25f; 	// 見上げるのはだめ

	// みる対象
	public GameObject	m_target;

	// 各動作のオン・オフ
	public bool		m_enableEye;
	/// <summary>
	/// Eye handling needs m_enableEye; m_moveEye chooses between tracking and centred eyes, and
	/// m_moveHead lets overflow turn the head.
	/// </summary>
	public bool		m_moveEye;
	public bool		m_moveHead;

	/// <summary>
	/// m_moveHeadEvent makes head events switch head movement on; m_moveHeadEventActive and
	/// m_moveHeadEventFlag hold one pending event until CheckMoveHeadEvent reads it.
	/// </summary>
	private bool	m_moveHeadEvent;
	private bool	m_moveHeadEventActive;
	private bool	m_moveHeadEventFlag;

	/// <summary>
	/// Sets up the gaze helpers on the built character and copies the limits from the appearance.
	/// It reads m_materials, so it runs after InitMaterials; without a head bone it logs and
	/// returns, leaving the helpers null.
	/// </summary>
	public  void	InitSight()
	{
		GameObject	doll0 = this.gameObject;

		// 頭
		m_head = cUtl.FindBone(doll0, "head");
		if (m_head == null) {Debug.LogError("no-head2.");return;}
		m_headRot  = m_head.transform.localRotation.eulerAngles;

		// head2 starts as a copy of the head's local pose under the same parent.
		m_head2 = new GameObject("head2");
		m_head2.transform.parent		= m_head.transform.parent;
		m_head2.transform.localPosition = m_head.transform.localPosition;
		m_head2.transform.localRotation = m_head.transform.localRotation;
		m_head2.transform.localScale	= Vector3.one;

		// head3 follows the head with its world rotation reset at setup, giving a frame with a
		// fixed offset from the head bone.
		m_head3 = new GameObject("head3");
		m_head3.transform.parent		= m_head.transform;
		m_head3.transform.localPosition = Vector3.zero;
		m_head3.transform.rotation		= Quaternion.identity;
		m_head3.transform.localScale	= Vector3.one;

		// 目元
		m_eye0 = new GameObject("EyePoint");
		// Eye point 0.05 units above head2 with no extra rotation.
		m_eye0.transform.parent			= m_head2.transform;
		m_eye0.transform.localRotation	= Quaternion.identity;
		m_eye0.transform.localPosition	= new Vector3(0.0f, 0.05f, 0.0f);
		// Gaze scrolls the main texture offset of the shared eye material.
		m_eyeMat = m_materials[cMatEyes];

		// json-loadedパラメータの取得
 		cAppear		ap = m_appear;
		m_eye_u_min			= ap.m_eye_u_min;
		m_eye_u_max			= ap.m_eye_u_max;
		m_eye_v_min			= ap.m_eye_v_min;
		m_eye_v_max			= ap.m_eye_v_max;
		m_eye_u_min_angle	= ap.m_eye_u_min_angle;
		m_eye_u_max_angle	= ap.m_eye_u_max_angle;
		m_eye_v_min_angle	= ap.m_eye_v_min_angle;
		m_eye_v_max_angle	= ap.m_eye_v_max_angle;
		m_head_h_min		= ap.m_head_h_min;
		m_head_h_max		= ap.m_head_h_max;
		m_head_v_min		= ap.m_head_v_min;
		m_head_v_max		= ap.m_head_v_max;
	}

	/// <summary>
	/// Converts m_ofsRot into an eye texture offset and a leftover angle; angles above 180 read as
	/// negative, so 350 means -10. With the default limits, yaw -10 gives u = -0.05 / -25 * -10 =
	/// -0.02, while yaw -30 pins u at -0.05 and leaves -5 in m_eyeOver.
	/// </summary>
	private void	UpdateUv()
	{
		float	fUx, fUy;
		float	fAx, fAy;
		float	fOx, fOy;

		fUx = fUy = 0f;
		fOx = fOy = 0f;

		// 横
		if (m_ofsRot.y == 0f) {
			fUx = 0f;
		}
		else if (m_ofsRot.y > 180f) {
			fAx = m_ofsRot.y - 360f;
			if (fAx < m_eye_u_min_angle) {
				fOx = fAx - m_eye_u_min_angle;
				fUx = m_eye_u_min;
			}
			else {
				fUx = m_eye_u_min / m_eye_u_min_angle * fAx;
			}
		} 
		else
		{
			fAx = m_ofsRot.y;
			
			if (fAx > m_eye_u_max_angle) {
				fOx = fAx - m_eye_u_max_angle;
				fUx = m_eye_u_max;
			}
			else {
				fUx = m_eye_u_max / m_eye_u_max_angle * fAx;
			}
		}

		// 縦
		if (m_ofsRot.x == 0f) {
			fUy = 0f;
		}
		else if (m_ofsRot.x > 180f) {
			// Pitch follows the same rule with the v limits; a target above the eye arrives here
			// above 180, because UpdateEye stores it as 360 minus the angle.
			fAy = m_ofsRot.x - 360f;
			if (fAy < m_eye_v_min_angle) {
				fOy = fAy - m_eye_v_min_angle;
				fUy = m_eye_v_min;
			}
			else {
				fUy = m_eye_v_min / m_eye_v_min_angle * fAy;
			}
		}
		else 
		{
			fAy = m_ofsRot.x;

			if (fAy > m_eye_v_max_angle) {
				fOy = fAy - m_eye_v_max_angle;
				fUy = m_eye_v_max;
			}
			else {
				fUy = m_eye_v_max / m_eye_v_max_angle * fAy;
			}
		}

		// m_eyeOver is read by CalcTargetHeadDirection in the same frame.
		m_eyeUv	= new Vector2(fUx, fUy);
		m_eyeOver= new Vector2(fOx, fOy);
		m_eyeMat.mainTextureOffset = m_eyeUv;
	}
	/// <summary>
	/// Clamps the overflow to the head limits and applies it to the rest rotation as rotations of
	/// -x about y and -y about z. With zCalc set, the z change is measured from the current head
	/// rotation, wrapped to the -180 to 180 range and clamped to the vertical head limits before
	/// being added back.
	/// </summary>
	private Quaternion	CalcTargetHeadDirection()
	{
		if (m_eyeOver.x != 0f) {
			if (m_eyeOver.x < m_head_h_min) {
				m_eyeOver.x = m_head_h_min;
			}
			if (m_eyeOver.x > m_head_h_max) {
				m_eyeOver.x = m_head_h_max;
			}
		}

		if (m_eyeOver.y != 0f) {
			if (m_eyeOver.y < m_head_v_min) {
				m_eyeOver.y = m_head_v_min;
			}
			if (m_eyeOver.y > m_head_v_max) {
				m_eyeOver.y = m_head_v_max;
			}
		}

		// 目標地点
		Quaternion	qHead0 = Quaternion.Euler(m_headRot);
		Quaternion	qOver  = Quaternion.Euler(0.0f, -m_eyeOver.x, -m_eyeOver.y);
		qHead0 *= qOver;
		
		if (zCalc) {
			float		fZlat, fZofs;
			Vector3		vCurr;
			Quaternion	qCurr;

			qCurr		= m_head.transform.localRotation;
			vCurr		= qCurr.eulerAngles;
			fZlat		= vCurr.z;
			fZofs		= qHead0.eulerAngles.z - fZlat;
			// Wrap examples: a difference of -30 becomes 330 and then -30 again; 200 becomes -160.
			if (fZofs < 0) fZofs += 360f;
			if (fZofs > 180) fZofs -= 360f;
			if (fZofs < m_head_v_min) fZofs = m_head_v_min; 
			if (fZofs > m_head_v_max) fZofs = m_head_v_max; 
			vCurr		= qHead0.eulerAngles;
			vCurr.z		= fZlat + fZofs;
			qHead0.eulerAngles = vCurr;
		}

		return qHead0;
	}

	private void	UpdateHead()
	{
		m_head.transform.localRotation = CalcTargetHeadDirection();
	}

	/// <summary>
	/// Per-frame gaze: measures the angle from the eye point's forward axis to the target, turns it
	/// into an eye texture offset and an overflow, and turns the head by the overflow when head
	/// movement is on; without a target nothing changes.
	/// </summary>
	public void	UpdateEye()
	{
		if (m_target == null) return;

		// 視点制御だけ、はみ出た部分は首へ
		if (isPlaying()) {
			// While a body motion plays, the rest rotation follows the animated head, so the
			// overflow is applied on top of the current pose.
			m_headRot = m_head.transform.localRotation.eulerAngles;
		}

		// Re-syncing head2 to head3 each frame keeps the eye point riding on the animated head.
		m_head2.transform.position = m_head3.transform.position;
		m_head2.transform.rotation = m_head3.transform.rotation;

		Quaternion	qEye0 = m_eye0.transform.rotation;
		Matrix4x4	mat0 = Matrix4x4.TRS(Vector3.zero, qEye0, Vector3.one);
		// vToEnd is the eye point's forward direction in world space, a unit vector.
		Vector3		vToEnd = mat0.MultiplyPoint(Vector3.forward);
		Vector3		vFrom;
		Vector3 	vTo, vToCut;
		Quaternion	rot0;
		
		vFrom = m_eye0.transform.position;
		vTo = this.m_target.transform.position - vFrom;
		// Yaw is taken from the full rotation between forward and the target direction.
		rot0 = Quaternion.FromToRotation(vToEnd, vTo);
		m_ofsRot = rot0.eulerAngles;
		
		// 上下角度
		vToCut = vTo * (vToEnd.magnitude/vTo.magnitude);
		// Pitch is recomputed separately: the target direction is scaled to the length of forward,
		// which is 1, and the angle is measured between forward and forward with its y replaced,
		// so only the vertical difference counts.
		m_ofsRot.x = Vector3.Angle(vToEnd, new Vector3(vToEnd.x, vToCut.y, vToEnd.z));
		// Targets above forward are stored as 360 minus the angle, which UpdateUv reads as a
		// negative pitch.
		if (vToEnd.y < vToCut.y) m_ofsRot.x = 360f - m_ofsRot.x;

		UpdateUv();

		// 顔の向きを変える
		if (m_moveHead) UpdateHead();
	}

	/// <summary>
	/// Centres the eyes by clearing the texture offset; does nothing before InitSight set the eye
	/// material.
	/// </summary>
	private void	ResetEye()
	{
		if (m_eyeMat == null) return;
		m_eyeMat.mainTextureOffset = Vector2.zero;
	}

	/// <summary>
	/// Depends on InitSight having created the eye point.
	/// </summary>
	public Vector3	GetEyePoint()
	{
		return m_eye0.transform.position;
	}

	/// <summary>
	/// Switches the look target; with a non-null target and a positive time the head eases from its
	/// current rotation toward the new gaze direction over fSec seconds.
	/// </summary>
	public void SetEyeTarget(GameObject obj0, float fSec = 0f)
	{
		if (obj0 != null && fSec > 0f) {
			StartMoveHeadSlowlyOn(fSec, GetHeadRot());
		}
		m_target = obj0;
	}

	public GameObject GetEyeTarget()
	{
		return m_target;
	}

	public void EnableMoveEye(bool onoff)
	{
		m_moveEye = onoff;
	}

	public bool GetEnableMoveEye()
	{
		return m_moveEye;
	}

	/// <summary>
	/// Only an actual change starts an easing: off eases from the current rotation back to the
	/// animated pose, on eases toward the gaze direction, both over fSec seconds.
	/// </summary>
	public void EnableMoveHead(bool onoff, float fSec = 0.3f)
	{
		if (m_moveHead != onoff) {
			if (!onoff) {
				StartMoveHeadSlowlyOff(fSec, GetHeadRot ());
			}else {
				StartMoveHeadSlowlyOn(fSec, GetHeadRot ());
			}
		}
		m_moveHead = onoff;
	}

	public bool GetEnableMoveHead()
	{
		return m_moveHead;
	}

	public void EnableMoveHeadEvent(bool onoff)
	{
		m_moveHeadEvent = onoff;
	}

	/// <summary>
	/// Stores a pending head event for polling; when m_moveHeadEvent is set it also turns head
	/// movement on directly, without easing.
	/// </summary>
	void SetMoveHeadEvent(bool flag)
	{
		m_moveHeadEventActive = true;
		m_moveHeadEventFlag = flag;
		if (m_moveHeadEvent) {
			m_moveHead = true;
		}
	}

	/// <summary>
	/// Reports and consumes the pending head event: true once with its flag, then false until the
	/// next event.
	/// </summary>
	public bool CheckMoveHeadEvent(ref bool flag)
	{
		if (m_moveHeadEventActive) {
			flag = m_moveHeadEventFlag;
			m_moveHeadEventActive = false;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Turning gaze off also centres the eyes immediately.
	/// </summary>
	public void EnableEye(bool onoff)
	{
		if (!onoff) {
			ResetEye();
		}

		m_enableEye = onoff;
	}

	public bool GetEnableEye()
	{
		return m_enableEye;
	}

	// 表情定義	------------------------------------
	protected void InitFacialManage(int nPersonality)
	{
		// Loads the personality's facial clip table used by PlayFacial and LoadFacialMotion.
		oMotionPath		opath0 = cMotionPath.LoadFacialTable(nPersonality);
		
		m_facialPaths = opath0;
	}

	// 音声再生（表情も同時に行う)
	public void PlayFacial(int nMotId, int nVarNum)
	{
		// Plays the facial clip paired with a body motion when the table has one; missing entries
		// simply return. Play calls this unless bNoFacial is set.
		if (m_facialPaths == null) {Debug.LogError("no-path.");return;}

		// しゃべっているなら、状態を保存する
		if (m_speaking) {
			// A facial clip may move the mouth while speaking, so the next mouth change is
			// captured as the state to restore.
			m_saveMouthReq = true;
		}

		string	strName = cFilename.MakeFacialName(nMotId, nVarNum);
		// 見つからないことはよくある
		if (!m_facialPaths.hasData(strName)) return;

		base.animation.Play(strName);

		// Remembered for SaveFacialMotion.
		m_nCurrFacialMotion  = nMotId;
		m_nCurrfacialVariation = nVarNum;
	}
	/// <summary>
	/// Resolves a facial clip name through the table and loads it from a bundle derived from the
	/// path: the path is split on '/' and '.', the second-to-last token is the asset and the one
	/// before it, with facial replaced by mot, the bundle; a/facial_01/f_1.anim gives bundle mot_01
	/// and asset f_1.
	/// </summary>
	private AnimationClip LoadFacialMotion(string strName)
	{
		string strPath;
		AnimationClip clip0 = null;

		if (m_facialPaths == null) return null;

		strPath = m_facialPaths.GetPath(strName);
		if (strPath == null) return null;		// 登録してなければ 読み込まない

		string			strFile0, strFile1, strBundle;
		string[]		aStr0;
		
		aStr0	= strPath.Split(new char[] { '/', '.' });
		strFile1= aStr0[aStr0.Length - 2];
		strFile0= aStr0[aStr0.Length - 3];
		strBundle = strFile0.Replace("facial", "mot");

		FactoryAssetFromAssetBundle<AnimationClip>	fa = new FactoryAssetFromAssetBundle<AnimationClip>();
		clip0 = fa.load(strBundle, strFile1);
		
		return clip0;
	}

	/// <summary>
	/// Public entry that registers the facial clip for one motion and variation.
	/// </summary>
	public void LoadFacialMotion(int nMotId, int nVarNum)
	{
		RegistFacialMotion(nMotId, nVarNum);
	}

	/// <summary>
	/// Adds the facial clip under its facial name on the facial layer; returns without change when
	/// the table has no entry, the load fails or no Animation exists.
	/// </summary>
	private void RegistFacialMotion(int nMotId, int nVarNum)
	{
		AnimationClip	clip0;
		Animation		anim0 = base.animation;
		string			strName;

		strName = cFilename.MakeFacialName(nMotId, nVarNum);
		clip0 = LoadFacialMotion(strName);
		if (clip0 == null || anim0 == null) return;

		anim0.AddClip(clip0, strName);
		anim0[strName].layer = cLayer.anm_Facial;
	}

	/// <summary>
	/// Returns identity before InitSight found a head bone.
	/// </summary>
	private Quaternion GetHeadRot()
	{
		if (m_head == null) return Quaternion.identity;
		return m_head.transform.localRotation;
	}

	private void	SetHeadRot(Quaternion rot0)
	{
		m_head.transform.localRotation = rot0;
	}
	// 寄せタイマー軸体
	private Quaternion 	m_lastHeadDir;
	/// <summary>
	/// Easing state shared by both directions: the rotation captured at start, the two active
	/// flags, and elapsed and total time.
	/// </summary>
	private bool   		m_slowMoveHeadOff;
	private bool   		m_slowMoveHeadOn;
	private float		m_fSpendTime;
	private float		m_fTotalTime;

	/// <summary>
	/// Captures the rotation to ease from and resets the timer; both directions share the timer
	/// fields, so starting one restarts the clock of the other if it is running.
	/// </summary>
	private void StartMoveHeadSlowlyOff(float fSec, Quaternion qLast)
	{
		m_lastHeadDir     = qLast;
		m_slowMoveHeadOff = true;
		m_fSpendTime = 0f;
		m_fTotalTime = fSec;
	}
	/// <summary>
	/// Each LateUpdate blends from the captured rotation toward the head's current animated
	/// rotation by the elapsed fraction; with 0.3 s total, 0.15 s in gives a 0.5 blend. When the
	/// fraction reaches 1 it stops without setting the rotation, leaving the animated pose.
	/// </summary>
	private void MoveHeadSlowlyOff()
	{
		if (!m_slowMoveHeadOff) return;

		float	phase = 0f;
		m_fSpendTime += Time.deltaTime;
		phase = m_fSpendTime / m_fTotalTime;
		if (phase >= 1.0f) phase = 1.0f;

		if (phase >= 1f) {
			m_slowMoveHeadOff = false;
			return ;
		}
		
		Quaternion		qCurrHead;
		Quaternion		qStep;

		qCurrHead = GetHeadRot();
		qStep	  = Quaternion.Lerp(m_lastHeadDir, qCurrHead, phase);
		SetHeadRot(qStep);

		return;
	}
	private void StartMoveHeadSlowlyOn(float fSec, Quaternion qLast)
	{
		m_lastHeadDir    = qLast;
		m_slowMoveHeadOn = true;
		m_fSpendTime = 0f;
		m_fTotalTime = fSec;
	}
	/// <summary>
	/// Same easing toward the gaze direction from CalcTargetHeadDirection; when the fraction
	/// reaches 1 it stops blending.
	/// </summary>
	private void MoveHeadSlowlyOn()
	{
		if (!m_slowMoveHeadOn) return;

		float	phase = 0f;
		m_fSpendTime += Time.deltaTime;
		phase = m_fSpendTime / m_fTotalTime;
		if (phase >= 1.0f) phase = 1.0f;

		if (phase >= 1f) {
			m_slowMoveHeadOn = false;
			return ;
		}
		
		Quaternion		qCurrHead;
		Quaternion		qStep;

		qCurrHead = CalcTargetHeadDirection();
		qStep	  = Quaternion.Lerp(m_lastHeadDir, qCurrHead, phase);
		SetHeadRot(qStep);

		return;
	}

	// モーション管理	--------------------------------
	private int								m_nCurrMotion    = -1;
	/// <summary>
	/// Together with m_nCurrMotion these name the current body motion, -1 when stopped; Play
	/// ignores requests for exactly this pair.
	/// </summary>
	private int								m_nCurrVariation = -1;
	/// <summary>
	/// Groups already loaded; LoadMotionByGroup skips them and RemoveMotionByGroup takes them out.
	/// </summary>
	private List<eMotionGroup>				m_motGroups;
	/// <summary>
	/// Motion id to the list of variations found in the personality's motion table.
	/// </summary>
	private Dictionary<int, List<int>>		m_motTable;
	private cDbgLog							_df0;

	/// <summary>
	/// Fixed-size first-in-first-out queue of motion id and variation pairs with m_nMotQueueIndex
	/// as the entry count; m_boolMotLoopEnd and m_fMotPrevTime track loop wrap of the current
	/// motion for MotionQueue.
	/// </summary>
	private int[]							m_aMotionQueue;
	private int[]							m_aMotVarQueue;
	private int								m_nMotQueueIndex;
	private bool							m_boolMotLoopEnd;
	private float							m_fMotPrevTime;

	// 再生中か
	public bool isOnce(int nMotId)
	{
		// A motion is treated as one-shot when cChrMot.GetNext is non-zero and as looping when it
		// is zero.
		return cChrMot.GetNext(nMotId) != 0;
	}
	public bool isLoop(int nMotId)
	{
		return (cChrMot.GetNext(nMotId) == 0);
	}
	/// <summary>
	/// Counts loaded variations from 0 and stops at the first gap: with variations 0, 1 and 3
	/// loaded the result is 2.
	/// </summary>
	public int GetVariationMax(int nMotId)
	{
		string	strName;
		int		nVar, nRes;

		nRes = 0;
		nVar = 0;
		for (;;) {
			strName = cFilename.MakeMotionName(nMotId, nVar);
			if (base.animation[strName] == null) break;

			++nRes;
			++nVar;
		}
		return nRes;
	}
	
	/// <summary>
	/// For looping clips asks Animation whether the clip is playing; for others, true while the
	/// state's time is below its length.
	/// </summary>
	public bool isPlaying()
	{
		string			strName;
		AnimationState	state0;
	
		strName    = cChrMot.MakeName(m_nCurrMotion, m_nCurrVariation);
		state0 = base.animation[strName];

		if (state0 == null) return false;

		if (state0.wrapMode == WrapMode.Loop) {
			return base.animation.IsPlaying(strName);
		}

		return state0.time < state0.length;
	}

	/// <summary>
	/// True when the current clip's state is missing or its time has reached its length.
	/// </summary>
	public bool isPlayEnd()
	{
		string			strName;
		AnimationState	state0;
	
		strName    = cChrMot.MakeName(m_nCurrMotion, m_nCurrVariation);
		state0	   = base.animation[strName];

		// 停止してしまってる場合
		if (state0 == null) return true;

		return state0.time >= state0.length;
	}

	/// <summary>
	/// Reads the wrap mode of the current clip's state, unlike isLoop, which asks cChrMot about a
	/// motion id.
	/// </summary>
	public bool IsLoop()
	{
		string			strName;
		AnimationState	state0;

		strName = cChrMot.MakeName(m_nCurrMotion, m_nCurrVariation);
		state0  = base.animation[strName];

		if (state0 == null) return false;
		return state0.wrapMode == WrapMode.Loop;
	}

	// queue	-------------------------

	private void InitMotionQueue()
	{
		// Empties the queue and clears the loop-wrap tracking.
		m_aMotionQueue    = new int[cMotQueueMAX];
		m_aMotVarQueue 	  = new int[cMotQueueMAX];

		for (var i = 0; i < cMotQueueMAX; ++i) {
			m_aMotionQueue[i]	 = 0;
			m_aMotVarQueue[i]= 0;
		}

		m_nMotQueueIndex = 0;
		m_boolMotLoopEnd = false;
		m_fMotPrevTime	 = 0.0f;
	}
	/// <summary>
	/// Decides whether the current motion may be replaced: non-looping motions at once, looping
	/// ones only after a wrap has been seen, which stays latched until MotionQueue clears it.
	/// </summary>
	private bool isLooped()
	{
		if (!isLoop(m_nCurrMotion)) return true;		// ループじゃないので、切り替えタイミングと置き換える
		if (m_boolMotLoopEnd) return true;				// 終了フラグが経ってる

		string	strName;

		strName	= cChrMot.MakeName(m_nCurrMotion, m_nCurrVariation);
		
		float fLen = base.animation[strName].length;
		float fTime= base.animation[strName].time;

		// Time keeps growing on a looping state, so it is wrapped into one cycle and a drop marks
		// a wrap: length 2, previous 1.9, raw time 2.1 wraps to 0.1, which is below 1.9.
		fTime = Mathf.Repeat(fTime, fLen);
		if (fTime < m_fMotPrevTime) {
			m_boolMotLoopEnd = true;
		}
		else {
			m_fMotPrevTime = fTime;
		}

		return m_boolMotLoopEnd;
	}
	/// <summary>
	/// Appends a request at the end; with 20 entries already waiting it logs and drops the new one.
	/// </summary>
	public void PlayQueued(int nMotId, int nVarNum)
	{
		if (m_nMotQueueIndex >= cMotQueueMAX) {
			Debug.LogError("motion-queue overflow. mot:" + nMotId + " var:" + nVarNum);
			return;
		}

		m_aMotionQueue[m_nMotQueueIndex]  = nMotId;
		m_aMotVarQueue[m_nMotQueueIndex]  = nVarNum;

		++m_nMotQueueIndex;
	}
	private bool isQueued()
	{
		return m_nMotQueueIndex > 0;
	} 
	/// <summary>
	/// Plays the front entry with the default fade and its facial clip, then shifts every slot one
	/// place forward; the entry is removed even when Play ignores it for being the current motion.
	/// </summary>
	private void PlayFromQueue()
	{
		int nMotId, nVarNum;
		nMotId = m_aMotionQueue[0];
		nVarNum= m_aMotVarQueue[0];

		Play(nMotId, nVarNum, -1.0f, false);

		for (int i = 1; i < cMotQueueMAX; ++i) {
			m_aMotionQueue[i-1]= m_aMotionQueue[i];
			m_aMotVarQueue[i-1]= m_aMotVarQueue[i];
		}

		--m_nMotQueueIndex;
	}

	/// <summary>
	/// Each Update, starts the next queued motion once the current looping motion has wrapped; a
	/// non-looping current motion is replaced at once.
	/// </summary>
	private void MotionQueue()
	{
		if (!isQueued()) return;

		// ループ中は次が指定してあれば、繰り返しが終わったとき変える
		if (isLoop(m_nCurrMotion) && !isLooped()) return;

		PlayFromQueue();
		
		// 終了フラグを下ろす
		m_fMotPrevTime	 = 0.0f;
		// Clearing the wrap state lets the newly started motion be measured from zero.
		m_boolMotLoopEnd = false;
	}

	// play	-------------------------------------
	public void Play(int nMotId, int nVar, float fTime = -1.0f, bool bNoFacial = false)
	{
		// Plays a body motion with optional cross-fade and its paired facial clip. A negative
		// variation picks a random loaded one; a negative fade time takes the fade time configured
		// for the current motion.
		if (this.gameObject.animation == null) return;

		int				nVarMax;
		// バリエーションマックス
		if (nVar < 0) {
			// With no loaded variations, Random.Range(0, 0) returns 0.
			nVarMax = GetVariationMax(nMotId);
			nVar    = Random.Range(0, nVarMax);
		}
		
		// 同じモーション再生のオーダは無視する
		if (m_nCurrMotion == nMotId && m_nCurrVariation == nVar) return;

		string			strName;
		
		strName = cChrMot.MakeName(nMotId, nVar);
		
		// フェード時間
		if (fTime < 0.0f) fTime = cChrMot.GetFadeTime(m_nCurrMotion);

		// Cross-fade when the fade time is positive or when the current motion is a looping one
		// (GetNext at or below zero), so leaving a loop blends even with a zero fade.
		bool	blend = fTime > 0.0f;                                                   
		if (m_nCurrMotion >= 0 && cChrMot.GetNext(m_nCurrMotion) <= 0) blend = true;

		// Motion ids from 20000 to 29999 cut instantly, overriding both rules above.
		if (20000 <= nMotId && nMotId <= 29999) blend = false;
		
		if (blend) {
			// A blend forced by the looping rule with a still negative time uses 0.3 s.
			if (fTime < 0f) fTime = 0.3f;
			this.gameObject.animation.CrossFade(strName, fTime);
		}
		else 
		{
			this.gameObject.animation.Play(strName);
		}
		if (!bNoFacial) PlayFacial(nMotId, nVar);

		// Stored after playing so the checks above compared against the previous motion.
		m_nCurrMotion    = nMotId;
		m_nCurrVariation = nVar;
	}

	public void Play(int nMotId)
	{
		// Variation 0 with the default fade and facial clip.
		Play(nMotId, 0);
	}

	// 停止
	public void Stop()
	{
		// Stops every clip on the Animation, facial ones included, and marks no motion current so
		// the next Play request is accepted.
		this.gameObject.animation.Stop();
		m_nCurrMotion    = -1;
		m_nCurrVariation = -1;
	}

	// posing	-----------------------------------
	public string OneShotPose(int nMotId, int nMotVar, float fTime = 0.0f)
	{
		// Poses the character at one frame of a clip without leaving it playing: the state is
		// enabled at full weight, sampled once and disabled again. Returns the clip name, or empty
		// when there is no Animation or no such clip.
		string			strName = string.Empty;
		if (this.gameObject.animation == null) return strName;

		strName = cChrMot.MakeName(nMotId, nMotVar);
		
		Animation		anim0 = this.gameObject.animation;
		AnimationState	stat0 = anim0[strName];
		if (stat0 == null) return string.Empty;

		stat0.time    = fTime;
		stat0.enabled = true;
		stat0.weight  = 1.0f;
		anim0.Sample();
		stat0.enabled = false;
	
		return strName;
	}

	// 再生位置を知る ------------------------------------
	private float GetBodyMotionTime()
	{
		string			strName;

		if (this.gameObject.animation == null) return 0.0f;

		strName = cChrMot.MakeName(m_nCurrMotion, m_nCurrVariation);
		
		Animation		anim0  = this.gameObject.animation;
		AnimationState	stat0 = anim0[strName];
		
		if (stat0 == null) return 0.0f;
		return stat0.time;
	}
	private float GetFacialMotionTime()
	{
		string			strName;

		if (this.gameObject.animation == null) return 0.0f;

		// Uses the facial clip name built from the current body motion and variation.
		strName = cFilename.MakeFacialName(m_nCurrMotion, m_nCurrVariation);
		
		Animation		anim0  = this.gameObject.animation;
		AnimationState	stat0 = anim0[strName];
		if (stat0 == null) return 0.0f;
		return stat0.time;
	}
	public float GetMotionTime(int nType)
	{
		// Type 0 is the body clip and 1 the facial clip; any other value falls back to the body.
		switch (nType) {
			case 0:		return GetBodyMotionTime();
			case 1:		return GetFacialMotionTime();
		}
		return GetBodyMotionTime();
	}

	/// <summary>
	/// Destroys the clip of every state on the given Animation.
	/// </summary>
	private void RemoveAllClip(Animation ani0)
	{
		int nCount = 0;
		foreach (AnimationState state0 in ani0) {
			if (state0 == null) continue;

			UnityEngine.Object.Destroy(state0.clip);
			++nCount;
		}
	}

	private void InitAnimation()
	{
		// Ensures this object has an Animation component.
		Animation anim0 = null;

		anim0 = this.gameObject.animation;
		if (anim0 == null)	anim0 = base.gameObject.AddComponent<Animation> ();
	}

	/// <summary>
	/// The personality's motion table, used by LoadMotion to resolve clip paths.
	/// </summary>
	private oMotionPath	m_motPaths;

	protected void InitMotionManage(int nPersonality)
	{
		// Builds m_motTable from the personality's motion table and resets the loaded-group list;
		// must run before LoadMotionByGroup, which returns early without m_motGroups.
		int				i, j, nCnt, nMotId, nMotVar;
		string			strFile;
		string[]		aParam = null;
		oMotionPath		opath0;
		Dictionary<int, List<int>>	dic0 = null;

		InitAnimation();

		List<int>		list0 = null;
		
		opath0 = cMotionPath.LoadMotionTable(nPersonality);

		dic0 = new Dictionary<int, List<int>>();

		dic0.Clear();
		nCnt = opath0.Count;
		for (i = 0; i < nCnt; ++i) {
			strFile = opath0.GetName(i);
			// Entry names split on underscores give id and variation in tokens 1 and 2, e.g.
			// x_120_3 is motion 120 variation 3; a repeated variation is added once.
			aParam  = strFile.Split('_');

			nMotId  = int.Parse(aParam[1]);
			nMotVar = int.Parse(aParam[2]);

			if (dic0.ContainsKey(nMotId)) {
				list0 = dic0[nMotId];
				if (!list0.Contains(nMotVar)) {
					list0.Add(nMotVar);
				}			
			}
			else {
				list0 = new List<int>();
				list0.Clear();
				list0.Add(nMotVar);
				dic0.Add(nMotId, list0);
			}
			list0 = null;
		}

		m_motPaths	= opath0;
		m_motTable  = dic0;

		m_motGroups = new List<eMotionGroup>();
		m_motGroups.Clear();
	}

	private oMotionGroup GetMotionGroup()
	{
		return oMotionGroup.GetInstance(this.Personality);
	}


	// load	-----------------

	private AnimationClip LoadMotion(string strMot)
	{
		// Resolves a motion name to a bundle path and loads the clip: after splitting on '/' and
		// '.', the second-to-last token is the asset and the one before it the bundle. Returns
		// null without a table or matching entry.
		string strPath;
		AnimationClip clip0 = null;

		// モーション指定なしの場合もありうる
		if (m_motPaths == null) return null;

		// 対応する定義なし
		strPath = m_motPaths.GetPath(strMot);
		if (strPath == null) return null;

		string			strFile0, strFile1;
		string[]		aStr0;
		
		aStr0	= strPath.Split(new char[] { '/', '.' });
		strFile1= aStr0[aStr0.Length - 2];
		strFile0= aStr0[aStr0.Length - 3];
		
		FactoryAssetFromAssetBundle<AnimationClip>	fa = new FactoryAssetFromAssetBundle<AnimationClip>();
		clip0 = fa.load(strFile0, strFile1);

		if (clip0 == null) Debug.LogError("clip:null");
		return clip0;
	}

	private IEnumerator LoadMotionAsync(string strMot)
	{
		// Coroutine form of LoadMotion; its last yielded value is the clip or null, which callers
		// read from Current after the nested coroutine.
		AnimationClip	clip0 = null;
		string 			strPath;

		// モーション指定なしの場合もありうる
		if (m_motPaths == null) yield break;

		// 対応する定義なし
		strPath = m_motPaths.GetPath(strMot);
		if (strPath == null) yield break;

		string			strFile0, strFile1;
		string[]		aStr0;
		
		aStr0	= strPath.Split(new char[] { '/', '.' });
		strFile1= aStr0[aStr0.Length - 2];
		strFile0= aStr0[aStr0.Length - 3];
		
		FactoryAssetFromAssetBundle<AnimationClip>	fa = new FactoryAssetFromAssetBundle<AnimationClip>();
		var work = fa.LoadAsync(strFile0, strFile1);
		yield return StartCoroutine(work);

		// The factory coroutine's last yielded value is the AssetBundleRequest.
		AssetBundleRequest req = (AssetBundleRequest)work.Current;
		if (req.asset != null) {
			clip0 = (AnimationClip)req.asset;
		}

		if (clip0 == null) Debug.LogError("clip:null");
		yield return clip0;
	}

	// モーション ----------------------
	public void LoadMotion(int nMotId, int nVarNum)
	{
		// Loads one motion variation unless a clip with that name is already registered, then
		// registers the matching facial clip.
		string					strName;
		Animation				anim0     = base.animation;
		AnimationState			stat0	  = null;
		AnimationClip			clip0	  = null;

		strName = cFilename.MakeMotionName(nMotId, nVarNum);		// 読み込み用ファイル名
		stat0   = anim0[strName];
		if (null != stat0) return;

		clip0	= LoadMotion(strName);										// 存在していなければ、定義ファイルからロード
		if (clip0 == null) Debug.LogError("load motion error id:{0} var:{1}", nMotId, nVarNum);
		anim0.AddClip(clip0, strName);
		RegistFacialMotion(nMotId, nVarNum);
	}

	// モーションをIDでロードします
	public void LoadMotions(int nMotId)
	{
		// Loads every listed variation of a motion id that is not yet on the Animation, each with
		// its facial clip; ids absent from the table are ignored.
		if (m_motTable == null) return;
		if (!m_motTable.ContainsKey(nMotId)) return;

		string					strName;
		Animation				anim0     = base.animation;
		AnimationState			stat0	  = null;
		AnimationClip			clip0	  = null;

		List<int>				listVars = m_motTable[nMotId];

		foreach (int nVarNum in listVars) {
			strName = cFilename.MakeMotionName(nMotId, nVarNum);		// 読み込み用ファイル名
			stat0   = anim0[strName];
			if (null != stat0) continue;

			clip0	= LoadMotion(strName);										// 存在していなければ、定義ファイルからロード
			if (clip0 != null) anim0.AddClip(clip0, strName);
			else Debug.LogError(" - clip:null name:" + strName);

			// Facial registration runs even when the body clip failed to load.
			RegistFacialMotion(nMotId, nVarNum);
		}
	}

	public IEnumerator LoadMotionsAsync(int nMotId)
	{
		if (m_motTable == null) yield break;
		if (!m_motTable.ContainsKey(nMotId)) yield break;

		string					strName;
		Animation				anim0     = base.animation;
		AnimationState			stat0	  = null;
		AnimationClip			clip0	  = null;
		
		List<int>				listVars = m_motTable[nMotId];

		foreach (int nVarNum in listVars) {
			strName = cFilename.MakeMotionName(nMotId, nVarNum);		// 読み込み用ファイル名
			stat0   = anim0[strName];
			if (null != stat0) continue;

			IEnumerator work = LoadMotionAsync(strName);
			yield return StartCoroutine(work);
			// Current holds the clip because LoadMotionAsync yields it last.
			clip0 = (AnimationClip)work.Current;
			
			if (clip0 != null) anim0.AddClip(clip0, strName);
			else Debug.LogError(" - clip:null name:" + strName);

			RegistFacialMotion(nMotId, nVarNum);
		}
	}

	// モーションをIDで削除します
	private void RemoveMotions(int nMotId)
	{
		// Removes the registered body clips for every variation of the motion listed in
		// m_motTable; facial clips stay.
		string					strName;
		Animation				anim0     = base.animation;
		AnimationState			stat0	  = null;

		List<int>				listVars = m_motTable[nMotId];

		foreach (int nVarNum in listVars) {
			strName = cFilename.MakeMotionName(nMotId, nVarNum);		// 読み込み用ファイル名
			stat0   = anim0[strName];
			if (null == stat0) continue;

			anim0.RemoveClip(strName);
		}
	}

	public void LoadMotionByGroup(eMotionGroup[] groups)
	{
		// Loads motions for the given groups, skipping groups already loaded and motion ids
		// repeated across the new groups; each group is marked loaded before its motions load.
		oMotionGroup	mg = GetMotionGroup();
		if (mg == null) return;
		if (m_motGroups == null) return;
		
		int	i, j, x, y, nPos, nCnt, nCntX, nCntY, nMotId;
		int[] motions = null;
		eMotionGroup	grp0 = new eMotionGroup();
		List<int > listMot = new List<int>();

		_df0 = cDbgLog.Create("c:\\temp\\dbg_motion_150715_001.txt");
		listMot.Clear ();
		for (nCntY = groups.Length, x = 0; x < nCntY; ++x) {
			grp0 = groups[x];
			if (m_motGroups.Contains(grp0)) continue;
			
			_df0.Log("motion-group : " + grp0.ToString());
			motions = mg.GetMotions(grp0);
			nCntX = motions.Length;
			_df0.Log(" number of motions : " + nCntX);
			cDbgLog _df1 = cDbgLog.Create("c:\\temp\\dbg_motion_150715_002_" + x + "_" + grp0.ToString() + ".txt");

			for (y = 0; y < nCntX; ++y) {
				j = motions[y];	// motion-id
				_df0.Log(1, "mot-id : " + j);
				if (listMot.Contains(j)) {
					_df1.Log(1, "no-add : " + j);
					continue;
				}
				_df1.Log(1, "add : " + j);
				listMot.Add(j);
			}
			_df1.Close();
			_df1 = null;

			m_motGroups.Add(grp0);
		}
		_df0.Log("");

		foreach (int nMotId0 in listMot) {
			_df0.Log("mot : " + nMotId0);
			LoadMotions(nMotId0);
		}

		_df0.Close();
		_df0 = null;
	}

	public IEnumerator LoadMotionByGroupAsync(eMotionGroup[] groups)
	{
		// Coroutine form that yields once after collecting the ids and then loads each motion's
		// variations in turn.
		oMotionGroup	mg = GetMotionGroup();
		if (mg == null) yield break;
		if (m_motGroups == null) yield break;
		
		int[] 			aMotIds = null;

		List<int>		listMot = new List<int>();

		_df0 = cDbgLog.Create("c:\\temp\\dbg_motion_150715_001.txt");

		listMot.Clear ();
		for (int nCnt0 = groups.Length, i = 0; i < nCnt0; ++i) {
			eMotionGroup grp0 = groups[i];
			if (m_motGroups.Contains(grp0)) continue;
			
			_df0.Log("motion-group : " + grp0.ToString());
			aMotIds = mg.GetMotions(grp0);

			int nCnt1 = aMotIds.Length;

			_df0.Log(" number of motions : " + nCnt1);
			cDbgLog _df1 = cDbgLog.Create("c:\\temp\\dbg_motion_150715_002_" + i + "_" + grp0.ToString() + ".txt");

			for (int j = 0; j < nCnt1; ++j) {
				int nMotId = aMotIds[j];	// motion-id
				_df0.Log(1, "mot-id : " + nMotId);

				if (listMot.Contains(nMotId)) {
					_df1.Log(1, "no-add : " + nMotId);
					continue;
				}
				_df1.Log(1, "add : " + nMotId);
				listMot.Add(nMotId);
			}
			_df1.Close();
			_df1 = null;

			m_motGroups.Add(grp0);
		}
		_df0.Log("");

		yield return null;

		foreach (int nMotId0 in listMot) {
			_df0.Log("mot : " + nMotId0);
			yield return StartCoroutine(LoadMotionsAsync(nMotId0));
		}

		_df0.Close();
		_df0 = null;
	}
	

	public void LoadEmotion(int nLevel)
	{
		// Loads the group whose enum name is Emotion plus the two-digit level, so level 3 gives
		// Emotion03; Enum.Parse throws when no such name exists.
		eMotionGroup	grp0 = (eMotionGroup)0;
		string		strKey = "Emotion" + (string.Empty + nLevel).PadLeft(2, '0');

		grp0 = (eMotionGroup)System.Enum.Parse(System.Type.GetType("eMotionGroup"), strKey);
		LoadMotionByGroup(new eMotionGroup[] { grp0 });
	}
	// 現在のモーションリストから指定したグループのモーションを含まないものをアンロードする
	protected void RemoveMotionByGroup(eMotionGroup grp0)
	{
		// Unloads a group's motions except those also in any other loaded group, then forgets the
		// group; a group that was never loaded returns at once.
		int				i, j, nCnt, nMotId;
		int[]			aMotIds = null;

		if (!m_motGroups.Contains(grp0)) return;

		oMotionGroup	mg = GetMotionGroup();
		if (mg == null) return;

		List<int>	listMotIds = new List<int>();
		foreach (eMotionGroup grp1 in m_motGroups) {
			if (grp1 == grp0) continue;

			aMotIds = mg.GetMotions(grp1);
			nCnt = aMotIds.Length;

			for (i = 0; i < nCnt; ++i) {
				j = aMotIds[i];
				if (listMotIds.Contains(j)) continue;
				listMotIds.Add(j);
			}
		}

		aMotIds = mg.GetMotions(grp0);
		nCnt = aMotIds.Length;

		// Example: group A has motions 10 and 11 and another loaded group has 11, so only motion
		// 10 is removed.
		for (i = 0; i < nCnt; ++i) {
			nMotId = aMotIds[i];
			if (listMotIds.Contains(nMotId)) continue;
			RemoveMotions(nMotId);
		}

		m_motGroups.Remove(grp0);
	}
	protected void RemoveMotionByGroup(eMotionGroup[] groups)
	{
		// Removes each listed group in order.
		for (int i = groups.Length, j = 0; j < i; ++j) RemoveMotionByGroup(groups[j]);
	}

	// save	-----------------

	// モーションの保存
	private oChrMotionState SaveBodyMotion()
	{
		// Captures the current body motion, variation and playback time.
		oChrMotionState		cms0 = new oChrMotionState();
		cms0.MotId  = m_nCurrMotion;
		cms0.VarNum = m_nCurrVariation;
		cms0.Time   = GetBodyMotionTime();

		return cms0;
	}
	// モーションの復元
	private void RestoreBodyMotion(oChrMotionState cms0, bool bPlay = false)
	{
		// Plays the saved body motion again, tells a cPlayerAnimation on the parent about it, and
		// seeks to the saved time; with bPlay false the state is left disabled after seeking.
		string			strName;
		bool 			bRes;
		Animation		anim0 = base.gameObject.animation;
		AnimationState	stat0;
	
		if (anim0 == null) {Debug.LogError("no Animation.");return;}

		strName = cChrMot.MakeName(cms0.MotId, cms0.VarNum);
		
		// 親のPlayerAnimationに通知
		Transform parent = base.gameObject.transform.parent;
		if (parent != null) {
			var	playerAnimation = parent.GetComponent<cPlayerAnimation> ();
			if (playerAnimation != null) {
				playerAnimation.PlayAnimation(cms0.MotId, cms0.VarNum); 
			}
		}

		bRes = anim0.Play(strName);
		if (!bRes) {Debug.LogError("err : cannot PlayMotion. " + strName);return;}

		stat0 = anim0[strName];
		if (stat0 == null) {Debug.LogError("no AnimationStat. " + strName);return;}

		// The state is enabled while the time is set, then stays enabled only if bPlay asks for
		// it.
		stat0.enabled = true;
		stat0.time   = cms0.Time;
		stat0.enabled = bPlay;

		m_nCurrMotion    = cms0.MotId;
		m_nCurrVariation = cms0.VarNum;
	}

	// 表情モーションの保存
	private oChrFacialState		SaveFacialMotion()
	{
		// Captures the facial motion and its time, copies of the per-region arrays, the gaze
		// switches and target, and the face texture id; the copies keep later facial changes out
		// of the snapshot.
		oChrFacialState		face0 = new oChrFacialState();

		face0.MotId  = m_nCurrFacialMotion;
		face0.VarNum = m_nCurrfacialVariation;
		face0.Time   = GetFacialMotionTime();
		face0.Expr	 = (int[])m_aFacialExpr.Clone();
		face0.Stat   = (int[])m_aFacialStat.Clone();
		face0.Wght   = (int[])m_aFacialWght.Clone();
		
		face0.EnableEye = m_enableEye;
		face0.MoveEye	= m_moveEye;
		face0.MoveHead	= m_moveHead;
		face0.EyeTarget = m_target;
		face0.FaceTex = m_nCurrFaceTexId;

		return face0;
	}
	// 表情モーションの復元
	private void			RestoreFacialMotion(oChrFacialState face0, bool bPlay = false)
	{
		// Replays the saved facial clip at its time, then reapplies each region's saved expression
		// and state, the gaze settings and the face texture; if the clip cannot be played it
		// returns before changing anything else.
		int				i, x, nCnt, nExpr, nStat;
		string			strName = string.Empty;
		Animation		anim0 = base.gameObject.animation;
		bool 			bRes;

		if (anim0 == null) return;

		strName = cFilename.MakeFacialName(face0.MotId, face0.VarNum);

		bRes = anim0.Play(strName);
		if (!bRes) return;
		anim0[strName].time  = face0.Time;

		m_aFacialExpr = (int[])face0.Expr.Clone();
		m_aFacialStat = (int[])face0.Stat.Clone();
		m_aFacialWght = (int[])face0.Wght.Clone();
		
		nCnt = c_aFaceRegions.Length;
		for (i = 0; i < nCnt; ++i) {
			x     = c_aFaceRegions[i];
			nExpr = m_aFacialExpr[x];
			nStat = m_aFacialStat[x];
			// Forced, because the arrays already hold the saved values and an unforced Facial
			// would skip every region.
			Facial(x, nExpr, nStat, 0, true);
		}

		m_enableEye = face0.EnableEye;
		m_moveEye	= face0.MoveEye;
		m_moveHead	= face0.MoveHead;
		m_target	= face0.EyeTarget;
		ChangeFaceTex(face0.FaceTex);
	}

	/// <summary>
	/// Regions reapplied by RestoreFacialMotion, mouth included.
	/// </summary>
	private static int[]	c_aFaceRegions = new int[] { 1, 2, 3, 4, 5 };

	public oDollState SaveDollState(bool bSaveEye = false)
	{
		// Snapshots transform, body and facial motion and, with bSaveEye, the eye target, which is
		// then cleared; finally the character is detached from its parent, and RestoreDollState
		// uses the saved local values.
		oDollState		ds0 = new oDollState();

		ds0.Parent   = (transform.parent != null)? transform.parent.gameObject : null;
		ds0.Position = transform.localPosition;
		ds0.Rotation = transform.localRotation;
		ds0.Scale    = transform.localScale;

		ds0.MotBody  = SaveBodyMotion();
		ds0.MotFacial= SaveFacialMotion();

		ds0.Chr		 = this;

		// 見る対象
		if (bSaveEye) {
			ds0.EyeTarget = GetEyeTarget();
			SetEyeTarget(null);
		}

		// Unparenting keeps the world pose, so the local values from here on differ from the saved
		// ones.
		transform.parent = null;
		return ds0;
	}

	// 一時生成したドールの状態を復元
	public void RestoreDollState(oDollState ds0, bool bPlay = false)
	{
		// Reverses SaveDollState: re-parents, restores the local transform, then body and facial
		// motion; the eye target is set again only if one was saved.
		if (ds0 == null) return;
		transform.parent = (ds0.Parent != null)? ds0.Parent.transform : null;
		transform.localPosition = ds0.Position;
		transform.localRotation = ds0.Rotation;
		transform.localScale    = ds0.Scale;

		RestoreBodyMotion(ds0.MotBody, bPlay);
		RestoreFacialMotion(ds0.MotFacial, bPlay);

		// 見る対象
		if (ds0.EyeTarget != null) {
			SetEyeTarget(ds0.EyeTarget);
		}
	}

	// 話してるとき
	private int		m_mouthExpr;
	/// <summary>
	/// Mouth expression and state captured by SaveMouthState for restoring after speech.
	/// </summary>
	private int		m_mouthStat;

	/// <summary>
	/// Copies region 5 from the arrays; ChangeExpression updates those arrays while Speak's
	/// exChangeMouth does not, so the capture reflects the mouth set by expressions, not by lip
	/// flapping.
	/// </summary>
	private void SaveMouthState()
	{
		int		nRegId = 5;
		m_mouthExpr = m_aFacialExpr[nRegId];
		m_mouthStat = m_aFacialStat[nRegId];
	}
	private void RestoreMouthState()
	{
		int		nRegId = 5;

		// Forced, so the clip is replayed even though the arrays still match the saved values.
		Facial(nRegId, m_mouthExpr, m_mouthStat, 0, true);
	}
}
