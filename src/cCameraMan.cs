/*
 * Loads camera animation clips from asset bundle prefabs and registers copies under keys of the
 * form cam_<id>_<variation>_<target>, so they can be fetched by motion, variation and target. Each
 * instance owns a set loaded from a numbered prefab. A static extra set from the "cam_ex" prefab
 * is shared by all instances and loaded by the first Create that finds it missing. GetCamera and
 * GetExCamera return null until the matching set has loaded, or when no clip has the key.
 */
using UnityEngine;

// カメラアニメーション管理
public class cCameraMan {
    static Animation s_ExCameras;

    Animation m_Cameras;

    /// <summary>
    /// Pads the situation id to three digits, so (5, 2, 1) gives "cam_005_2_1"; a clip is found
    /// only if its stored key carries the id in the same padded form.
    /// </summary>
    private static string MakeExCameraName( int nSituId, int nVarNum, int nTarget )
	{
		string strName = "cam_" + (nSituId+string.Empty).PadLeft( 3, '0' ) +
							"_" + nVarNum +
							"_" + nTarget;
		return strName;
	}

    public static AnimationClip GetExCamera(int nSituId, int nVarNum, int nTarget = 0)
    {
        if (s_ExCameras == null) {
			return null;
		}

        string strName = MakeExCameraName(nSituId, nVarNum, nTarget);
		if( s_ExCameras[strName] == null ) { return null; }

		return s_ExCameras[strName].clip;
	}
    /// <summary>
    /// Pads the motion id to five digits, so (1234, 0, 2) gives "cam_01234_0_2".
    /// </summary>
    private string MakeCameraName( int nMotId, int nVarNum, int nTarget )
	{
		string strMotId = (nMotId+string.Empty).PadLeft( 5, '0' );
		string strName = "cam_" + strMotId +
							"_" + nVarNum +
							"_" + nTarget;
		return strName;
	}

	public AnimationClip GetCamera( int nMotId, int nVarNum, int nTarget )
	{
		if( m_Cameras == null ) { return null; }

		string strName = MakeCameraName( nMotId, nVarNum, nTarget );
		if( m_Cameras[strName] == null ) { return null; }

		return m_Cameras[strName].clip;
	}

	/// <summary>
	/// ワーク名を作る
	/// バンドル名はGetBundlePathを使う。
	/// </summary>
    private static string MakeBundleName( string strName )
	{
		// The second '_' segment picks the bundle: "cam_ex" maps to "Camera2_ex", and "cam_007"
		// parses 7 for cFilename.MakeBundleName_Camera2. A name without '_', or with a non-numeric
		// second segment other than "ex", throws.
		string strFolder = string.Empty;
		string [] aryName = strName.Split( '_' );
        if (aryName [1] == "ex") {
        	strFolder = "Camera2_ex";
        }
        else
        {		
            int tV = int.Parse( aryName[1] );
            strFolder = cFilename.MakeBundleName_Camera2( tV );
        }


		return strFolder;
	}

    // とりあえずゲームオブジェクトのプレハブを読み込む
    private static GameObject LoadPrefab(string strName)
    {
		GameObject objPrefab = null;

		FactoryAssetFromAssetBundle<GameObject> fac = new FactoryAssetFromAssetBundle<GameObject>();
        string strBundleName = MakeBundleName(strName);

        objPrefab = fac.load(strBundleName,strName);

		return objPrefab;
	}

	/// <summary>
	/// Matching ignores case, and any word other than none, player or enemy gives 0.
	/// </summary>
	public static int GetTarget( string strTarget )
	{
        int nTarget = 0;
        switch (strTarget.ToLower()) {
            case "none":    nTarget = 0; break;
            case "player":  nTarget = 1; break;
            case "enemy":   nTarget = 2; break;
        }

		return nTarget;
	}

	/// <summary>
	/// Expects at least four '_' segments, taking motion from the third, variation from the fourth
	/// and target from the last; for example, "a_b_00120_1_player" becomes "cam_00120_1_1".
	/// </summary>
	private static string ConvertInternalName( string strOrg )
	{
		string [] aryBuff = strOrg.Split( '_' );

		string strMotional = aryBuff [2];
		string strVariation = aryBuff [3];
		string strTargetName = aryBuff [aryBuff.Length - 1];
		int nTarget = GetTarget( strTargetName );

		string strNew = "cam" + "_" + strMotional + "_" + strVariation + "_" + nTarget;
		return strNew;
	}

    /// <summary>
    /// Works like ConvertInternalName but reads one segment earlier, so "a_005_2_enemy" becomes
    /// "cam_005_2_2".
    /// </summary>
    private static string ConvertInternalNameEx(string strOrg)
    {
        string[] aryBuff = strOrg.Split('_');

        string strMotional = aryBuff[1];
        string strVariation = aryBuff[2];
        string strTargetName = aryBuff[aryBuff.Length - 1];
        int nTarget = GetTarget(strTargetName);

        string strNew = "cam" + "_" + strMotional + "_" + strVariation + "_" + nTarget;
        return strNew;
    }



    static bool LoadExCamera()
    {
        string strName = "cam_ex";
		// If loading fails below, this inactive holder is left behind and s_ExCameras stays null,
		// so the next Create tries again.
		GameObject GO = new GameObject(strName);
		GO.SetActive(false);
		
		Animation Anim = GO.AddComponent<Animation>();
	
		GameObject objPrefab = LoadPrefab(strName);
		if (objPrefab == null){
		    Debug.LogError("cam-err0"+strName);
			return false;
		}

		Animation anim_set = objPrefab.GetComponent<Animation>();
		if (anim_set == null){
		    Debug.LogError("cam-err"+strName);
			return false;
		}
		
		foreach (AnimationState State in anim_set) {
		    strName = ConvertInternalNameEx(State.clip.name);	
		    // Each clip is copied before it is added, so the holder does not share clip objects
		    // with the prefab.
		    AnimationClip Clip = MonoBehaviour.Instantiate(State.clip) as AnimationClip;
            if(null == Clip){
                Debug.LogError("no-clip");
            }else{
                Anim.AddClip(Clip, strName);
            }
		}
		s_ExCameras = Anim;
        return true;
    }

	private bool LoadCamera( int nCamId )
	{
		// Id 0 falls back to 1; for example, 7 loads prefab "cam_007".
		if( nCamId == 0 ) { nCamId = 1; }

		string strName = "cam_" + (nCamId+string.Empty).PadLeft( 3, '0' );

		GameObject GO = new GameObject( strName );
        GO.SetActive(false);
		Animation Anim = GO.AddComponent<Animation>();
	
		GameObject objPrefab = LoadPrefab(strName);
		if( objPrefab == null ) {
		    Debug.LogError("cam-err0"+strName);
			return false;
		}

		Animation anim_set = objPrefab.GetComponent<Animation>();
		if( anim_set == null ) {
		    Debug.LogError("cam-err"+strName);
			return false;
		}
		foreach( AnimationState State in anim_set ) {
			strName = ConvertInternalName( State.clip.name );
			
		    AnimationClip Clip = MonoBehaviour.Instantiate(State.clip) as AnimationClip;
            if(null == Clip){
                Debug.LogError("no-clip");
            }else{
                Anim.AddClip( Clip, strName );
            }

		}
		m_Cameras = Anim;
        return true;
	}


	/// <summary>
	/// 読込み。
	/// </summary>
	public static cCameraMan Create( int nPerson )
	{
		// nPerson is used directly as the camera id, and the boolean results of both loads are
		// ignored.
		cCameraMan CamMan = new cCameraMan();
        CamMan.LoadCamera(nPerson);

        if ( cCameraMan.s_ExCameras == null ) {
            LoadExCamera();
        }

		return CamMan;
	}

	void Start() {
	}
	
	void Update() {
	}
	
	/// <summary>
	/// カメラアニメーションを破棄
	/// </summary>
	public void RemoveCamera()
	{
		// Destroys only this instance's holder object; the shared extra set stays loaded.
		if( m_Cameras != null ) {
			GameObject.Destroy( m_Cameras.gameObject );
			m_Cameras = null;
		}
	}



}
