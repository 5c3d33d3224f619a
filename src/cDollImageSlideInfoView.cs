/*
 * A slide view built on cSlideInfoView whose panels each show one doll image. Each panel gets a
 * fixed picture loaded by id, or no texture for snapshots. Textures are cleared from all child
 * UITextures when everything is deleted and when the view is destroyed.
 */
using UnityEngine;

public class cDollImageSlideInfoView : cSlideInfoView
{
	public enum ePanelType
	{
		Snapshot,
		FixedPict,
	}

    protected override void Awake() {
        base.Awake();
    }

	protected override void Update() {
		base.Update();
	}

	void OnDestroy() {
		ReleaseImage();
	}

	/// <summary>
	/// Panels are created by the shared panel creator and added to the scroll before their texture
	/// is set; Snapshot and unknown types leave the texture null.
	/// </summary>
	public void AddPanel(int id, ePanelType type)
	{
		var creator = cInfoViewPanelCreator.GetCreator();
		var go = creator.CreateDollImagePanel();
		if (go == null) return;
		AddScrollObject(go);
		
		UITexture ut = go.GetComponentInChildren<UITexture>();
		if (ut == null) return;

		Texture2D tex = null;
		switch (type) {
			case ePanelType.Snapshot:
				break;
			case ePanelType.FixedPict:
				tex = cCharacter.LoadFixedPict(id);
				break;
			default:
				break;
		}
        Debug.Log("AddPanel:" + id);
		ut.mainTexture = tex;
	}
	
    /// <summary>
    /// 管理しているオブジェクトを全て削除します。
    /// </summary>
	/// <param name="chache"></param>
    public override void DeleteScrollObjectAll(bool chache = false) {
		// Textures are detached before the base removes the objects, and UnloadUnusedAssets then
		// frees any assets left without references.
		ReleaseImage();
        base.DeleteScrollObjectAll(false);
		Resources.UnloadUnusedAssets();
    }

	private void ReleaseImage() {
		// By default GetComponentsInChildren searches this object and its active children only, so
		// textures on inactive panels stay set.
		UITexture[] utTextures = this.GetComponentsInChildren<UITexture>();
		if (utTextures == null) return;
		for(int i = 0; i < utTextures.Length; ++i) {
			UITexture ut = utTextures[i];
			if(ut == null) continue;
			if(ut.mainTexture != null) {
				ut.mainTexture = null;
			}
			ut.material = null;
			ut = null;
		}
	}

} // -- cDollImageSlideInfoView --
