/*
 * Builds a dress-up mannequin on top of a loaded doll and controls which equipment object is shown
 * in each of ten sockets. All state sits in m_parts, a table of five rows with ten sockets each.
 * The rows hold the doll's own pieces, a Parts row that points to whichever object is the current
 * fallback, parts built from the parameter appearance, parts built from the visual appearance, and
 * trial parts. Create must run first to fill the table, textures and motion. After that, the
 * public equip, test, fix and remove methods move objects between rows, work out what each socket
 * shows and, in most of them, rebuild physics from the active parts.
 */
using UnityEngine;

public class cMannequin : cCharacter
{
	// ------------------------------------------------------------ //
	// 定数.

	const int cPartsTypeDoll = 0;
	/// <summary>
	/// Entries in this row point to objects owned by the Doll, Param or Visual rows and are never
	/// separate objects. DestroyParts clears an entry here when the object it points to is
	/// destroyed.
	/// </summary>
	const int cPartsTypeParts = 1;			// メインの装備一覧.
	const int cPartsTypeParam = 2;
	const int cPartsTypeVisual = 3;
	const int cPartsTypeTest = 4;
	/// <summary>
	/// This is the number of rows in m_parts. Every row has ten sockets, indexed by region number.
	/// </summary>
	const int cPartsTypeMAX = 5;



	// ------------------------------------------------------------ //
	// 変数.

	cAppear m_apr_param;
	/// <summary>
	/// These are the bones of the doll's skinned mesh. CopyBone looks them up by name to pose each
	/// new part's skeleton.
	/// </summary>
	Transform[] m_dollBones = null;

	GameObject[][] m_parts = null;			// 装備一覧.



	// ------------------------------------------------------------ //
	// メソッド.

	// ボーン検索(doll).

	GameObject SearchDollBone( string strName )
	{
		// This is a linear search. When two bones share a name, the first in the renderer's bone
		// order wins, and null is returned when no bone matches.
		foreach( Transform bone0 in m_dollBones ){
			if( bone0.name == strName ){
				return bone0.gameObject;
			}
		}

		return null;
	}



	// ボーン転写.
	// @param[in]		node0				合成するターゲット.

	void CopyBone( GameObject node0 )
	{
		GameObject dollbone0 = SearchDollBone( node0.name );
		// When a node has no doll bone of the same name, its whole subtree is left as it is. The
		// copy therefore stops at the first name that does not match.
		if( dollbone0 == null ){
			return;
		}
		node0.transform.localPosition = dollbone0.transform.localPosition;
		node0.transform.localRotation = dollbone0.transform.localRotation;
		node0.transform.localScale = dollbone0.transform.localScale;

		foreach( Transform child0 in node0.transform ){
			CopyBone( child0.gameObject );
		}
	}



	// メッシュロード.

	Mesh LoadMesh1( int nPartsId )
	{
		string strName;
		string strBunName;
		FactoryAssetFromAssetBundle<UnityEngine.Mesh> Mesh_KV = new FactoryAssetFromAssetBundle<UnityEngine.Mesh>();

		strBunName = cFilename.MakeBundleName_Dress( nPartsId );
		strName = "mesh_" + cChrId.GetDirKey( nPartsId );

		// The bundle name is built from the part id, and the asset is "mesh_" followed by the id's
		// directory key.
		return Mesh_KV.load( strBunName, strName );
	}



	// マテリアルのテクスチャ設定.

	void SetTex( Material mat0, Texture2D tex0 )
	{
		// Materials named metal, cloth, hair, gold or silver get the part's own texture. Shadow,
		// skin, face and eyes take the doll-wide textures gathered by RetrieveDollTex and Create.
		// Any other name keeps the texture it was loaded with.
		switch( mat0.name ){
			case "metal":		mat0.mainTexture = tex0; break;
			case "cloth":		mat0.mainTexture = tex0; break;
			case "hair":		mat0.mainTexture = tex0; break;

			case "gold":		mat0.mainTexture = tex0; break;
			case "silver":		mat0.mainTexture = tex0; break;

			case "shadow":		mat0.mainTexture = m_textures[cTexShadow]; break;

			case "skin":		mat0.mainTexture = m_textures[cTexSkin]; break;
			case "face":		mat0.mainTexture = m_textures[cTexFace]; break;

			case "eyes":		mat0.mainTexture = m_textures[cTexEyes]; break;
		}
	}



	// マテリアルロード.

	Material LoadMaterial1( string strName )
	{
		string strFilePath;
		UnityEngine.Object asset;
		Material mat0;

		strFilePath = "Materials/Character/" + strName;
		asset = Resources.Load( strFilePath ) as UnityEngine.Object;
		// Instantiating gives every part its own material copy, so SetTex can change the texture
		// without touching the shared resource. The name is set again because the copy gets a
		// "(Clone)" suffix, and SetTex switches on the name.
		mat0 = UnityEngine.Object.Instantiate( asset ) as Material;
		mat0.name = strName;

		return mat0;
	}



	// 指定したボーン名がボーン名リストの何番目に対応しているかを調べる.

	int SearchNameIndex( string[] aNames, string strBone )
	{
		int n;
		int nLim;

		// Returns the first matching index, so with duplicate names only the earliest slot can be
		// filled. Returns -1 when the name is absent.
		nLim = aNames.Length;
		for( n = 0; n < nLim; n ++ ){
			if( aNames[n] == strBone ){
				return n;
			}
		}

		return -1;
	}



	// ボーン情報の関連付け.
	// @param[out]		_bones				関連付け済みのパーツボーン情報.
	// @param[in]		_names				関連付け対象のボーン名リスト.
	// @param[in]		bone0				ターゲットのボーンインスタンス.
	// @note	パーツが持つボーンツリーデータとパーツElements内のボーン名リストを関連付ける.

	void ParseBones( Transform[] _bones, string[] _names, GameObject bone0 )
	{
		// Each transform in the tree goes into the slot that matches its name. Names not in the
		// list are skipped, and slots never matched stay null. When two transforms share a name,
		// the one visited later overwrites the earlier one.
		int nPnt = SearchNameIndex( _names, bone0.name );
		if( 0 <= nPnt ){
			_bones[nPnt] = bone0.transform;
		}

		foreach( Transform child0 in bone0.transform ){
			ParseBones( _bones, _names, child0.gameObject );
		}
	}



	// パーツの組み立て.

	GameObject BuildParts1( int nPartsId )
	{
		int nCnt;
		int n;
		Transform[] bones = null;
		oCharaPartsMeshContainer cpm0 = null;
		Mesh mesh0;
		Material mat0;
		string[] names;
		int nLim;
		Material[] mats;
		Texture2D tex0;

		GameObject node0;
		GameObject boneHierachy0;			//モデルプレハブに保存されているボーン情報
		SkinnedMeshRenderer smr0;

		//	パーツの情報の取得
		cpm0 = LoadCpm1( nPartsId );

		// When the container is missing, this logs an error and returns null. LoadParts stores
		// that null straight into the socket.
		if( cpm0 == null ){
			Debug.LogError( "parts " + nPartsId + " load failed." );
			return null;
		}

		// The work is done on a clone, so the loaded hierarchy itself is never reparented or
		// posed.
		cpm0._boneHierarchyObjects = Instantiate( cpm0._boneHierarchyObjects ) as Transform;

		//	メッシュの取得
		mesh0 = LoadMesh1( nPartsId );

		//	パーツオブジェクトの生成
		node0 = new GameObject( "parts_" + nPartsId );

		//	スキンメッシュの生成
		smr0 = node0.AddComponent<SkinnedMeshRenderer>();

		smr0.sharedMesh = mesh0;

		//	コンポーネントの初期化
		smr0.castShadows = false;						//ライトによるこのオブジェクトの影は生成しない
		smr0.receiveShadows = false;					//他のオブジェクトによってこのオブジェクトに生成された影を受け取らない
		cpm0._boneHierarchyObjects.parent = node0.transform;
		// The root is named Y before ParseBones and CopyBone run, so it matches an entry named Y
		// in the bone list and a doll bone of that name. If the doll has no bone named Y, CopyBone
		// stops at the root and copies nothing.
		cpm0._boneHierarchyObjects.name = "Y";

		nCnt = cpm0._indexOrderedBoneNames.Length;
		bones = new Transform[nCnt];
		for( n = 0; n < nCnt; n ++ ){
			bones[n] = null;
		}

		boneHierachy0 = cpm0._boneHierarchyObjects.gameObject;
		string strBackup = boneHierachy0.name;
		boneHierachy0.name = "Y";
		ParseBones( bones, cpm0._indexOrderedBoneNames, boneHierachy0 );

		CopyBone( boneHierachy0 );

		// strBackup was read after the root was renamed, so the root keeps the name Y.
		boneHierachy0.name = strBackup;

		//	アニメーションクリップの追加
		Animation anim0 = node0.AddComponent<Animation>();

		string strMotionNameOld = cChrMot.MakeName( cMenuDollManager.mMotId, 0 );
		// The part takes the clip for the menu doll's current motion, variant 0, from the
		// mannequin's own Animation. Play later restarts it by clip name.
		anim0.AddClip( base.gameObject.animation[strMotionNameOld].clip, strMotionNameOld );
		anim0.clip = base.gameObject.animation[strMotionNameOld].clip;

		//	テクスチャの取得
		tex0 = cChrTexMan.LoadTexture( nPartsId );

		// Without mesh elements there is no material list. The method then returns null, and the
		// new node has not yet been parented or given physics.
		if( cpm0._meshElements == null ){
			return null;
		}
		names = cpm0._meshElements[0]._indexOrderedMaterials;
		nLim = names.Length;
		mats = new Material[nLim];

		for( n = 0; n < nLim; n ++ ){
			// The key is the text before the first underscore, lowercased. For example, "Cloth_02"
			// gives "cloth", which is loaded from Materials/Character/cloth.
			string strKey = names[n].Split( '_' )[0].ToLower();
			mat0 = LoadMaterial1( strKey );

			SetTex( mat0, tex0 );

			mats[n] = mat0;
		}

		smr0.sharedMaterials = mats;
		// The bones array follows the order of _indexOrderedBoneNames, which is why ParseBones
		// filled it by index.
		smr0.bones = bones;
		smr0.rootBone = boneHierachy0.transform;

		// 作ったオブジェクトの位置を合わせる
		node0.transform.parent = base.gameObject.transform;
		// Zero offset with identity rotation and scale puts the part's skeleton on the mannequin's
		// origin.
		node0.transform.localPosition = Vector3.zero;
		node0.transform.localRotation = Quaternion.identity;
		node0.transform.localScale = Vector3.one;

		cPhysicsExpression phx0 = node0.AddComponent<cPhysicsExpression>();
		if( phx0 != null ){
			phx0.Build( nPartsId );
		}

		return node0;
	}



	// 着脱用の変数が使われているかどうかの取得.

	bool isEquip( int nMode, int nRegId )
	{
		// True when row nMode has an object at socket nRegId. Both indexes must be in range.
		return ( m_parts[nMode][nRegId] != null );
	}



	// 脱色用状態変更.
	// @param[in]		bVisualMode			外観モードのときにtrue.

	public void InitTakeOffParts( bool bVisualMode )
	{
		int n;

		GameObject[] nodes = new GameObject[10];

		// Visual mode falls back to the Param row, and parameter mode falls back to the Visual
		// row. Where that socket is empty, the doll's own piece is used instead.
		int nEqType = ( ! bVisualMode ) ? cPartsTypeVisual : cPartsTypeParam;

		for( n = 0; n < 10; n ++ ){
			int nType0 = ( isEquip( nEqType, n ) ) ? nEqType : cPartsTypeDoll;
			nodes[n] = m_parts[nType0][n];
		}

		// The Parts row is swapped for a new array rather than edited in place.
		m_parts[cPartsTypeParts] = nodes;
	}



	//'nType0' パーツ種、'nRegId' 表示対象ソケット番号、'onoff' 表示状態.
	// @param[in]		nType0			パーツ種.
	// @param[in]		nRegId			表示対象ソケット番号.
	// @param[in]		onoff			表示状態.
	// @note	指定したソケットパーツの表示オン、オフ.

	bool SetDisp( int nType0, int nRegId, bool onoff )
	{
		// The return value tells whether the socket holds an object. Equip and EquipBack use it to
		// choose the first row that can be shown.
		if( m_parts[nType0][nRegId] != null ){
			m_parts[nType0][nRegId].SetActive( onoff );
			return true;
		}
		return false;
	}



	// 着脱状態を確認して、各モードの表示状態を確定させる.

	void SetPartsDisp( int nRegId, bool bVisualMode )
	{
		bool bVisual;
		bool bParam;
		bool bTest;
		bool bDoll;

		bool bHasTest = isEquip( cPartsTypeTest, nRegId );
		bool bHasVisual = isEquip( cPartsTypeVisual, nRegId );
		bool bHasParam = isEquip( cPartsTypeParam, nRegId );

		// In visual mode the priority is Test, then Visual, then Param. In parameter mode it is
		// Visual, then Test, then Param. The doll fallback shows only when none of them applies.
		// For example, in parameter mode with both Visual and Test filled, only Visual is shown.
		if( bVisualMode ){		// 外観確認モードにする
			bTest = bHasTest;		// テストを先に見る
			bVisual = ( bHasVisual && ! bTest );
			bParam = ( bHasParam && ! bTest && ! bVisual );
		} else {				// パラメータモードにする
			bVisual = bHasVisual;	// 外観を先に見る
			bTest = ( bHasTest && ! bVisual );
			bParam = ( bHasParam && ! bTest && ! bVisual );
		}
		bDoll = ( ! bTest ) && ( ! bVisual ) && ( ! bParam );


		// The Parts entry can be the same object as a Param or Visual entry, so the calls that
		// come after it win. For example, a Visual object held in Parts is first hidden and then
		// shown again.
		SetDisp( cPartsTypeParts	, nRegId, bDoll		);
		SetDisp( cPartsTypeVisual	, nRegId, bVisual	);
		SetDisp( cPartsTypeParam	, nRegId, bParam	);
		SetDisp( cPartsTypeTest		, nRegId, bTest		);
	}




	void ResetPartsWhenTakeOff( int nRegId, bool bVisualMode )
	{
		// This is the same fallback choice as InitTakeOffParts, made for a single socket.
		int nMode = ( ! bVisualMode ) ? cPartsTypeVisual : cPartsTypeParam;

		int nType0 = ( isEquip( nMode, nRegId ) ) ? nMode : cPartsTypeDoll;
		m_parts[cPartsTypeParts][nRegId] = m_parts[nType0][nRegId];
	}



	// テスト用パーツセット.

	public void LoadTestEquip( int nPartsId, bool bVisualMode )
	{
		int nRegId;
		GameObject node0 = null;

		// The socket comes from the part id.
		nRegId = cChrId.GetRegId( nPartsId );

		node0 = BuildParts1( nPartsId );
		if( node0 == null ){
			Debug.LogError( "TestEquip({0}) failed.", nPartsId );
			return;
		}
		// Any earlier trial part in this socket is destroyed before the new one takes its place.
		if( m_parts[cPartsTypeTest][nRegId] != null ){
			UnityEngine.Object.Destroy( m_parts[cPartsTypeTest][nRegId] );
		}
		m_parts[cPartsTypeTest][nRegId] = node0;

		SetPartsDisp( nRegId, bVisualMode );


		RebuildPhysics();
	}



	// テスト用パーツセット.

	public void TestEquip( int nPartsId, bool bVisualMode )
	{
		// When the build fails, LoadTestEquip returns early, but display and physics are still
		// worked out here from the slots as they are.
		LoadTestEquip( nPartsId, bVisualMode );

		int nRegId;
		nRegId = cChrId.GetRegId( nPartsId );

		SetPartsDisp( nRegId, bVisualMode );


		RebuildPhysics();
	}



	// 装備.

	bool Equip( int nType0, int nRegId )
	{
		return SetDisp( nType0, nRegId, true );
	}



	// ソケット非表示状態に設定.
	// @param[in]		nRegId			表示対象ソケット番号.
	// @note	指定したソケット番号のパーツをデフォルト状態に戻す.

	public void EquipBack( int nRegId )
	{
		// Everything except Visual is hidden. Then the trial part is destroyed, which also clears
		// a Parts entry that pointed to it.
		SetDisp( cPartsTypeDoll		, nRegId, false	);	// doll	非表示
		SetDisp( cPartsTypeParam	, nRegId, false	);	// param非表示
		SetDisp( cPartsTypeVisual	, nRegId, true	);	// visual表示
		SetDisp( cPartsTypeTest		, nRegId, false	);	// test	非表示
		DestroyParts( cPartsTypeTest, nRegId );				// 破棄

		// The first row that has an object is shown: Visual first, then Param, then the doll
		// piece.
		if( Equip( cPartsTypeVisual, nRegId ) ){

		} else if( Equip( cPartsTypeParam, nRegId ) ){

		} else  {
			Equip( cPartsTypeDoll, nRegId );				// doll	表示
		}


		RebuildPhysics();
	}



	// すべてのソケットを初期状態に戻す.

	public void ResetEquip()
	{
		int n;
		// Sockets run from 0 to 9, matching the ten slots of every row.
		for( n = 0; n < 10; n ++ ){
			EquipBack( n );
		}
	}



	// 着脱用変数を使わないソケットを無効にする(非表示にする).
	// @param[in]		nRegId			表示対象ソケット番号.
	// @param[in]		bVisualMode		外観モードのときにtrue.
	// @note	着脱操作用の変数を使っているかどうかを判断して、使わない場合は非表示にする.

	public void ForcedOff( int nRegId, bool bVisualMode )
	{
		// The current mode's row is hidden, and the other appearance row is shown in its place, or
		// the doll piece when that socket is empty.
		if( bVisualMode ){
			SetDisp( cPartsTypeVisual	, nRegId, false	);
			if( Equip( cPartsTypeParam, nRegId ) ){

			} else {
				Equip( cPartsTypeDoll, nRegId );
			}
		} else {
			SetDisp( cPartsTypeParam	, nRegId, false	);
			if( Equip( cPartsTypeVisual, nRegId ) ){

			} else {
				Equip( cPartsTypeDoll, nRegId );
			}
		}


		RebuildPhysics();
	}



	// ------------------------------------------------------------ //
	// 基底クラス制御用メソッド.

	// モーション再生.

	public void Play( int nMotId, int nVar = 0 )
	{
		// This calls the four-argument Play overload for the mannequin itself before restarting
		// each part.
		Stop();
		Play( nMotId, nVar, -1f, false );

		int m, n;
		string strMotionNameNew = cChrMot.MakeName( nMotId, nVar );
		for( m = 0; m < cPartsTypeMAX; m ++ ){
			for( n = 0; n < 10; n ++ ){
				if( m_parts[m][n] == null ){
					continue;
				}
				if( m_parts[m][n].animation == null ){
					continue;
				}
				// AlwaysAnimate keeps parts animating even when they are off screen. Every
				// non-null object in every row is restarted with the clip of the new motion and
				// variant.
				m_parts[m][n].animation.enabled = false;
				m_parts[m][n].animation.cullingType = AnimationCullingType.AlwaysAnimate;
				m_parts[m][n].animation.Stop();
				m_parts[m][n].animation.Play( strMotionNameNew );
				m_parts[m][n].animation.enabled = true;
			}
		}
	}



	// ドールからテクスチャを取得する.
	// @param[in]		doll0			テクスチャ取得対象.

	void RetrieveDollTex( GameObject doll0 )
	{
		// All texture slots are cleared each time, including the shadow slot. Create therefore
		// loads the shadow texture after AnalyzeDoll.
		m_textures = new Texture2D[cTexMAX];
		int m;
		for( m = 0; m < cTexMAX; m ++ ){
			m_textures[m] = null;
		}
		Renderer[] comps = doll0.GetComponentsInChildren<Renderer>();
		foreach( var c in comps ){	
			Material[] mats = c.sharedMaterials;
			int nCnt = mats.Length;
			for( m = 0; m < nCnt; m ++ ){
				int type = 0;
				// The key is the material name before the first underscore. Metal, cloth and any
				// unknown key go to the inner slot.
				string key = mats[m].name.Split( '_' )[0].ToLower();
				switch( key ){
					case "metal":		type = cTexInner;		break;
					case "cloth":		type = cTexInner;		break;
					case "skin":		type = cTexSkin;		break;
					case "face":		type = cTexFace;		break;
					case "eyes":		type = cTexEyes;		break;
					case "hair":		type = cTexHair;		break;
					default:			type = cTexInner;		break;		// 未定義テクスチャはすべて cloth.
				}
				// A later material of the same type overwrites an earlier one. A main texture that
				// is not a Texture2D stores null.
				m_textures[type] = mats[m].mainTexture as Texture2D;
			}
		}
	}



	// パーツ配列初期化.

	void InitPartsArray()
	{
		int t, n;
		m_parts = new GameObject[cPartsTypeMAX][];
		for( t = 0; t < cPartsTypeMAX; t ++ ){
			m_parts[t] = new GameObject[10];
			for( n = 0; n < 10; n ++ ){
				m_parts[t][n] = null;
			}
		}
	}



	// 土台のパーツ解析.

	void AnalyzeDoll( GameObject doll0 )
	{
		int n;
		int nRegId;
		SkinnedMeshRenderer smr0 = doll0.GetComponentInChildren<SkinnedMeshRenderer>();

		// The bones come from the first SkinnedMeshRenderer found on the doll or its children.
		m_dollBones = smr0.bones;

		m_doll = doll0;

		for( n = 0; n < 10; n ++ ){
			m_parts[cPartsTypeDoll][n] = null;
		}

		foreach( Transform child0 in doll0.transform ){
			// Only direct children whose names start with "do_" count. If two of them map to the
			// same socket, the last one wins.
			if( ! child0.name.StartsWith( "do_" ) ){
				continue;
			}

			nRegId = GetRegionNumByObjName( child0.name );

			m_parts[cPartsTypeDoll][nRegId] = child0.gameObject;

		}

		//	テクスチャアトラス情報保存
		RetrieveDollTex( doll0 );
	}



	// ドールから eyes マテリアルを取得する.
	// @param[in]		doll0			取得対象.

	Material SearchEyeMat( GameObject doll0 )
	{
		Renderer[] comps = null;
		Material[] mats = null;

		comps = doll0.GetComponentsInChildren<Renderer>();
		foreach( var c in comps ){	
			mats = c.sharedMaterials;
			foreach( var m in mats ){
				// Returns the first shared material whose lowercased name starts with "eyes", or
				// null when there is none.
				if( m.name.ToLower().StartsWith( "eyes" ) ){
					return m;
				}
			}
		}
		return null;
	}



	// シェーダパラメータの設定.
	// @note	シェーダが期待するテクスチャがセットされた状態で呼び出すこと.

	protected override void SetTextures()
	{
		// The inner, hair and shadow texture slots must already be filled. Metal, gold and silver
		// all share the inner texture.
		base.SetTextures();

		m_materials[cMatMetal].mainTexture = m_textures[cTexInner];
		m_materials[cMatGold].mainTexture = m_textures[cTexInner];
		m_materials[cMatSilver].mainTexture = m_textures[cTexInner];
		m_materials[cMatHair].mainTexture = m_textures[cTexHair];
		m_materials[cMatShadow].mainTexture = m_textures[cTexShadow];
	}



	// static method.

	public static cMannequin Create( cAppear apr0, cAppear apr1 )
	{
		GameObject m_partsParent = null;

		cMannequin mqn0 = null;
		int nPersonality;

		// The steps run in a fixed order. The table comes first, then doll analysis, then
		// materials and textures, then motion and sight, then parts, and physics last.
		m_partsParent = LoadDoll( apr0.m_doll );
		cDollInfo di0 = LoadDollInfo( apr0.m_doll );

		mqn0 = m_partsParent.AddComponent<cMannequin>();

		// The table must exist before AnalyzeDoll writes the doll row.
		mqn0.InitPartsArray();
		mqn0.AnalyzeDoll( m_partsParent );
		mqn0.m_dollinfo = di0;

		mqn0.m_apr_param = apr0;
		mqn0.m_appear = cAppear.CreateVisual( apr1, apr0 );

		mqn0.InitMaterials();

		//	影用テクスチャ読み込み
		mqn0.m_textures[cTexShadow] = cChrTexMan.LoadResTex( "Textures/Character/shadow" );

		//	マテリアル情報取得
		mqn0.SetCommonMaterial( m_partsParent );

		mqn0.SetTextures();

		// A nonzero personality in the parameter appearance overrides the one from the doll info.
		nPersonality = ( apr0.m_personality != 0 ) ? apr0.m_personality : di0.personality;

		mqn0.m_nPersonality = nPersonality;

		//	モーション初期化
		if( true ){
			cChrMot.Init();
			mqn0.InitMotionManage( nPersonality );
			mqn0.InitFacialManage( nPersonality );
			mqn0.LoadMotionByGroup( new eMotionGroup[]{
				eMotionGroup.Default
			} );
			mqn0.LoadFaceMotion( di0.face );
			mqn0.InitFacial();
		}

		// 視線調整用のゲームオブジェクト.
		{
			mqn0.InitSight();
			mqn0.m_target = new GameObject("target");		// dummy object.
			// The gaze target sits 800 units along the z axis from the origin.
			mqn0.m_target.transform.position = new Vector3( 0f, 0f, 800f );
			mqn0.m_moveEye = true;

		}

		//	パーツの組み立て(着せ替え、外観確認)
		mqn0.LoadParts( apr0, cPartsTypeParam );

		mqn0.LoadParts( apr1, cPartsTypeVisual );

		// The Parts row starts from the Param objects, falling back to the doll pieces.
		mqn0.InitTakeOffParts( true );


		cPhysicsExpression phx0 = mqn0.gameObject.AddComponent<cPhysicsExpression>();
		if( phx0 != null ){
			phx0.Build( mqn0 );
		}

		return mqn0;
	}



	// cAppear から パーツを読み込んでそろえる.

	public void LoadParts( cAppear apr0, int nMode )
	{
		int nId;
		GameObject parts0 = null;

		int m, nCnt;
		int[] aIds = apr0.GetPartsIdArray();

		// A debug dump of the appearance is written to a log file named by mode.
		cDbgLog dbg0 = cDbgLog.Create( "c:\\temp\\dbg_appear_140630_001_" + nMode + ".txt" );
		dbg0.Dump( 1, apr0 );
		dbg0.Close();
		dbg0 = null;

		int nRegId;
		nCnt = aIds.Length;
		for( m = 0; m < nCnt; m ++ ){
			nId = aIds[m];

			nRegId = cChrId.GetRegId( nId );
			// Socket 0 and any socket of 10 or more are skipped with an error.
			if( nRegId == 0 || nRegId >= 10 ){
				Debug.LogError( "error : parts-id = " + nId );
				continue;
			}

			parts0 = BuildParts1( nId );

			// The old object is destroyed even when the new build returned null, so the socket
			// ends up empty.
			if( m_parts[nMode][nRegId] != null ){
				UnityEngine.Object.Destroy( m_parts[nMode][nRegId] );
			}

			m_parts[nMode][nRegId] = parts0;
		}
	}



	// ソケットに対して指定したパーツ種のオブジェクトを破棄する.
	// @param[in]		nRegId			破棄対象ソケット番号.
	// @param[in]		nType0			破棄対象パーツ種.
	// @note	指定したパーツ種スロットの nod0 を破棄.

	void DestroyParts( int nType0, int nRegId )
	{
		if( isEquip( nType0, nRegId ) ){

			// A Parts entry pointing to the doomed object is cleared as well.
			if( m_parts[cPartsTypeParts][nRegId] == m_parts[nType0][nRegId] ){
				m_parts[cPartsTypeParts][nRegId] = null;
			}

			UnityEngine.Object.Destroy( m_parts[nType0][nRegId] );
			m_parts[nType0][nRegId] = null;
		}
	}



	// 汎用的にソケット番号に対して指定したパーツを反映させる.
	// @param[in]		nRegId			反映対象ソケット番号.
	// @param[in]		bVisualMode		外観モードのときにtrue.

	public void FixParts( int nRegId, bool bVisualMode )
	{
		// Visual mode targets the Visual row, and parameter mode targets the Param row. For
		// example, in visual mode at socket 2, Visual[2] is destroyed, Test[2] moves into it,
		// Parts[2] becomes Param[2] or Doll[2], and Visual[2] is shown. An empty trial slot leaves
		// the socket empty.
		int nMode = ( ! bVisualMode ) ? cPartsTypeParam : cPartsTypeVisual;
	
	
		DestroyParts( nMode, nRegId );

		m_parts[nMode][nRegId] = m_parts[cPartsTypeTest][nRegId];
		m_parts[cPartsTypeTest][nRegId] = null;

		ResetPartsWhenTakeOff( nRegId, bVisualMode );

		SetPartsDisp( nRegId, bVisualMode );

	}



	// パーツを削除.

	public void RemoveParts( int nRegId, bool bVisualMode )
	{
		int nMode = ( ! bVisualMode ) ? cPartsTypeParam : cPartsTypeVisual;

		// No display or physics update follows.
		DestroyParts( nMode, nRegId );
		DestroyParts( cPartsTypeTest, nRegId );

	}


	void RebuildPhysics()
	{
		cPhysicsExpression phx0 = base.gameObject.GetComponent<cPhysicsExpression>();
		if( phx0 != null ){
			int nType;
			int nPilot;
			GameObject node0;

			cAppear appear = new cAppear();
			// The doll comes from the parameter appearance, and the parts are filled from the
			// objects that are actually active.
			appear.m_doll = m_apr_param.m_doll;

			for( nType = 0; nType < cPartsTypeMAX; nType += 1 ){
				for( nPilot = 0; nPilot < 10; nPilot += 1 ){
					node0 = m_parts[nType][nPilot];
					if( node0 == null ){
						continue;
					}
					if( ! node0.activeSelf ){
						continue;
					}
					// Only objects whose names start with "parts_" and end in an integer are used.
					// For example, "parts_1203" gives 1203, while the doll's "do_" pieces are
					// skipped.
					if( 0 != node0.name.IndexOf( "parts_" ) ){
						continue;
					}
					int nPartsId = 0;
					if( ! int.TryParse( node0.name.Replace( "parts_", string.Empty ), out nPartsId ) ){
						continue;
					}

					// Sockets 1 to 6 map to hair, body, arms, legs and the two accessories, and
					// other sockets are ignored. Rows are scanned in index order, so an active
					// object in a higher row wins, with Test last.
					switch( nPilot ){
						case 2:	appear.m_body = nPartsId; break;
						case 3: appear.m_arms = nPartsId; break;
						case 4:	appear.m_legs = nPartsId; break;
						case 1:	appear.m_hair = nPartsId; break;
						case 5:	appear.m_acce1 = nPartsId; break;
						case 6:	appear.m_acce2 = nPartsId; break;
					}
				}
			}
			phx0.Rebuild( appear );
		}
	}



	public override void EnableRenderer( bool bEnabled )
	{
		foreach( Transform tf0 in transform ){
			// Inactive renderers are included. Only direct children and their subtrees are walked,
			// so a renderer on the root object is not changed.
			Renderer[] rens = tf0.GetComponentsInChildren<Renderer>( true );
			foreach( Renderer ren0 in rens ){
				ren0.enabled = bEnabled;
			}
		}
	}



	void OnDestroy()
	{
		int nPartsType;
		int nReg;

		// Every non-null entry in every row is destroyed and cleared.
		for( nPartsType = 0; nPartsType < cPartsTypeMAX; nPartsType += 1 ){
			for( nReg = 0; nReg < 10; nReg += 1 ){
				if( m_parts[nPartsType][nReg] == null ){
					continue;
				}
				Destroy( m_parts[nPartsType][nReg] );
				m_parts[nPartsType][nReg] = null;

			}
		}

		// The gaze target was created as a separate scene object in Create, so it is destroyed
		// here as well.
		if( m_target != null ){
			Destroy( m_target );
			m_target = null;
		}
	}



	void Dump( int nIndent, int nIdx )
	{
		int k;
		int nRegId;
		int nCountOfSocket;
		GameObject[] aNodes;
		GameObject node0;
		string strOnOff;
		string strName;
		string strType;

		string strFPath;

		// The table is written to a debug log file numbered by nIdx, one section per row.
		strFPath = "C:\\temp\\dbg_parts_150410_" + nIdx + ".txt";
		cDbgLog dbg0 = cDbgLog.Create( strFPath );

		for( k = 0; k < cPartsTypeMAX; k ++ ){

			// 装備型別に出力する項目を取得する.
			dbg0.Log( string.Empty );
			switch( k ){
				case cPartsTypeDoll:	strType = "cPartsTypeDoll";		break;
				case cPartsTypeParts:	strType = "cPartsTypeParts";	break;	// メインの装備一覧.
				case cPartsTypeParam:	strType = "cPartsTypeParam";	break;
				case cPartsTypeVisual:	strType = "cPartsTypeVisual";	break;
				case cPartsTypeTest:	strType = "cPartsTypeTest";		break;
				default:				strType = "error";				break;
			}
			aNodes = m_parts[k];
			nCountOfSocket = aNodes.Length;
			dbg0.Log( nIndent+1, "--- " + strType + " count:" + nCountOfSocket );

			// 1つ1つ項目の内容をダンプする.
			for( nRegId = 0; nRegId < nCountOfSocket; nRegId ++ ){
				node0 = aNodes[nRegId];
				// Each socket prints "on" when its object is active, and its name, or -null- when
				// empty.
				strOnOff = ( ( node0 != null ) && node0.activeSelf ) ? "on" : "  ";
				strName = ( node0 != null ) ? node0.name : "-null-";
				dbg0.Log( nIndent+2, strOnOff + " reg:" + nRegId + " name:" + strName );
			}
		}

		dbg0.Close();
		dbg0 = null;

	}
}
