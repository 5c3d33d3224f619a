/*
 * Loads a viewer model prefab from an asset bundle by number, instantiates it and returns the
 * cViewerModel found on the clone. ChangeTextures then swaps the textures of every material under
 * it for ones in m_aAllTexs, chosen by a numbered suffix.
 */
using UnityEngine;

public class cViewerModel : MonoBehaviour {
	public string[]		m_aTexPaths;
	/// <summary>
	/// Searched by name in GetTexture, where the first match wins.
	/// </summary>
	public Texture2D[]	m_aAllTexs;

	void OnDestroy() {
		if ( m_aAllTexs != null ) {
			for ( int i=0; i<m_aAllTexs.Length; i++ ) {
				// 特にTexture破棄処理は必要ない
				m_aAllTexs[i] = null;
			}
			m_aAllTexs = null;
		}
	}

	//コントロールを得る
	private static cViewerModel GetControl( GameObject obj0 )
	{
		return obj0.GetComponentInChildren<cViewerModel>();
	}
	
	private static GameObject LoadModel( int nVwrId )
	{
		GameObject objBuff = null;
		// Example: id 7 pads to "007", which loads asset "vi_007" from "VI_007". PadLeft never
		// shortens, so 1234 stays "1234".
		string strId = ( "" + nVwrId ).PadLeft( 3, '0' );
		string strBundleName;
		string isolateName;
		string assetName;

		FactoryAssetFromAssetBundle<GameObject> factory 
			= new FactoryAssetFromAssetBundle<GameObject>();
		isolateName = "VI_"+strId;
		assetName = "vi_"+strId;
		strBundleName = "bundle - " + isolateName + ":" + assetName;
		objBuff = factory.load(isolateName, assetName);
		if (objBuff == null)
		{
			Debug.LogError("load NG:" + strBundleName);
		}
		
		return objBuff;
	}
	
	//モデルを１つ作成.
	public static cViewerModel Create( int nVwrId )
	{
		GameObject obj0 = LoadModel( nVwrId );
		if ( obj0 == null ) {
			Debug.LogError( "no bg-model." );
			return null;
		}
		
		GameObject obj1 = Instantiate( obj0 ) as GameObject;
		
		// Null if the clone has no active cViewerModel on itself or its children.
		return GetControl( obj1 );
	}

	Texture2D GetTexture(string strTex) {
		foreach(Texture2D aTex in m_aAllTexs) {
			if (aTex.name == strTex) {
				return aTex;
			}
		}
		return null;
	}

	void ChangeTexture(Material mat0, string strSit) {
		
		string strName = mat0.name;
		int iCut = strName.LastIndexOf('_');
		// Example: material "floor_01" with strSit "03" looks for "floor_03" and lightmap
		// "floor_03_lm". A name without '_' gives -1, and Substring throws. A texture that is not
		// found leaves its slot unchanged.
		string strPath = strName.Substring(0, iCut);
		string strTex = strPath + "_" + strSit;
		string strLmp = strPath + "_" + strSit + "_lm";
		Texture2D aTex = GetTexture(strTex);
		if (aTex != null) {
			mat0.SetTexture ("_MainTex", aTex);
		}
		aTex = GetTexture(strLmp);
		if (aTex != null) {
			mat0.SetTexture ("_Lightmap", aTex);
		}
	}

	public void ChangeTextures(int nColId){
		// コーデの番号を2桁0埋め
		string strSituation = ("" + nColId).PadLeft(2, '0');
		
		if (this.gameObject == null) {
			return;
		}
		Renderer[] aRends = this.gameObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer aRend in aRends) {
			// Renderer.materials returns per-renderer material copies, so the swap does not touch
			// materials shared with other objects.
			Material[] aMats = aRend.materials;
			foreach(Material aMat in aMats) {
				ChangeTexture(aMat, strSituation);
			}
		}
	}
}
