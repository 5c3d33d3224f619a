/*
 * Keeps at most one 3D background model and one background camera in static fields, and separately
 * loads 2D backgrounds from asset bundles. Create builds or swaps the model, puts it on the
 * background layer, then attaches a background camera under the main camera. The setters act on
 * whatever model or camera exists and do nothing before Create. Delete destroys both, so the next
 * Create starts fresh.
 */
using UnityEngine;

public static class cMenuBg
{
	static int          m_bg_id     = 0;
	static cViewerModel m_bg_model;
	static Camera       m_camera    = null;

	// 背景用レイヤー.
	private const int c_layer = 9;	// Bg

	// テクスチャ設定
	public static void ChangeTexture(int nTexId)
	{
		if( m_bg_model == null ){ return; }
		m_bg_model.ChangeTextures(nTexId);
	}

	// on/off
	public static void Display(bool bDisp)
	{
		if( m_bg_model == null ){ return; }
		m_bg_model.gameObject.SetActive(bDisp);
	}

	// 背景位置
	public static void Position(Vector3 vecPos)
	{
		if( m_bg_model == null ){ return; }
		m_bg_model.transform.position = vecPos;
	}

	// 背景回転
	public static void Rotation(Vector3 vecRot)
	{
		if( m_bg_model == null ){ return; }
		m_bg_model.transform.rotation = Quaternion.Euler(vecRot);
	}

	// 背景回転
	public static void Rotation(Quaternion quaRot)
	{
		if( m_bg_model == null ){ return; }
		m_bg_model.transform.rotation = quaRot;
	}

	// 背景スケール
	public static void Scale(Vector3 vecScl)
	{
		if( m_bg_model == null ){ return; }
		m_bg_model.transform.localScale = vecScl;
	}

	// カメラFOV
	public static void Fov(float fFov )
	{
		if(m_camera == null){ return; }
		m_camera.fieldOfView = fFov;
	}

	// カメラ生成
	private static void CreateCamera()
	{
		// The camera is reused across Create calls, and none is made while no main camera exists.
		if(m_camera != null){ return; }
		if(Camera.main == null){ return; }

		m_camera = CreateCamera(Camera.main.transform);
	}
	
	public static Camera CreateCamera(Transform parent)
	{
		GameObject obj = new GameObject("bg3d_camera");
		Camera cam = obj.AddComponent<Camera>();

		// The main camera's settings are copied first, so the overrides below change only the
		// layers, the clearing and the draw order.
		cam.CopyFrom(Camera.main);

		obj.transform.parent = parent;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale    = Vector3.one;

		// With layer 9 this mask is 512, so only the background layer is drawn.
		cam.cullingMask = 1 << c_layer;
		cam.clearFlags = CameraClearFlags.Skybox;
		cam.backgroundColor = Color.black;
		cam.depth = -10;   // 背景より下.

		// The main camera is left drawing layer 0 only and clearing just depth, so the background
		// stays visible behind it. Delete does not restore these settings.
		Camera.main.cullingMask = 1;
		Camera.main.clearFlags = CameraClearFlags.Depth;

		return cam;
	}

	// 作成
	public static void Create(int nBgId )
	{
		bool bCreate = false;
		if( m_bg_model == null ){ bCreate = true; }
		// m_bg_id starts at 0, so the null-model check is what lets a first Create(0) build the
		// model.
		if(m_bg_id != nBgId){     bCreate = true; }

		if( bCreate )
		{
			if( m_bg_model != null )
			{
				GameObject.Destroy(m_bg_model.gameObject);
			}
			m_bg_model = cViewerModel.Create(nBgId);
			if( m_bg_model != null )
			{
				// レイヤー設定
				cUtl.SetLayerRec(m_bg_model.gameObject, c_layer );
				// The id is stored only on success, so a failed load leaves the model null and the
				// next call retries.
				m_bg_id = nBgId;
			}
		}

		// カメラ用意
		CreateCamera();
	}

	// 削除
	public static void Delete()
	{
		if( m_bg_model != null )
		{
			GameObject.Destroy(m_bg_model.gameObject);
			m_bg_model = null;
		}
		if(m_camera != null)
		{
			GameObject.Destroy(m_camera.gameObject);
			m_camera = null;
		}
	}



	// BG2D削除
	public static void Remove2d()
	{
		GameObject obj = GameObject.Find("/bg2d_parent");
		if( obj == null ){ return; }
		GameObject.Destroy(obj);
	}

	// BG2D読み込み.
	//――――――――――――――――――――――――――――――――――――――――
	// nBg2d	: BG2D番号
	// return	: BG2Dのゲームオブジェクト
	//──────────────────────────────────────── 

	public static GameObject LoadBg2D(int nBg2d)
	{
		GameObject	copyObj   = null;
		GameObject	retObj    = null;
		Camera		camera    = null;
		// For example, 7 becomes "007", giving the name "BG2D_007"; numbers with three or more
		// digits stay as they are.
		string		sFilename = (string.Empty+nBg2d).PadLeft(3, '0');
		string  	sName;
		string  	sPath;
		string  	sTest;

		
		FactoryAssetFromAssetBundle<GameObject>	factory = new FactoryAssetFromAssetBundle<GameObject>();
		sPath = "BG2D";
		sName = "BG2D_" + sFilename;
		sTest = "bundle : " + sPath + "/" + sName;
		Debug.Log("--- bundle {0} : {1}",sPath,sName);

		
		copyObj  = factory.load(sPath,sName);
		if (copyObj == null) {
			Debug.LogError("bg2d:" + sTest);
			return null;
		}

		retObj = GameObject.Instantiate(copyObj) as GameObject;
		retObj.transform.localPosition = Vector3.zero;
		retObj.transform.localRotation = Quaternion.identity;
		retObj.transform.localScale    = Vector3.one;

		// 最大奥にカメラを作成
		camera = retObj.GetComponent<Camera>();
		// A prefab without a camera is returned without any layer change.
		if( camera != null )
		{
			camera.cullingMask = 1 << cLayer.BG2D;	// layer限定してカメラ用
			cUtl.SetLayerRec(retObj, cLayer.BG2D);
		}
		return retObj;
	}
}
