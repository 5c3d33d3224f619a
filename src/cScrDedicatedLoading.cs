/*
 * Shows a loading screen with a four-panel comic. When the scene is starting, it picks one of
 * StoryNum comic atlases at random, shows its first panel and creates a separate 2D camera on a
 * fixed layer. Each touch seen in the update moves to the next of four panels and wraps back to
 * the first. While ending it hides the root; at end it clears the sprite's atlas, deletes the
 * comic textures and destroys the camera. StartScene and EndScene check the active state first, so
 * a repeated call does nothing.
 */
using UnityEngine;
public class cScrDedicatedLoading : cScene
{
	public const string mAttachObjectName = "DedicatedLoading";
	private const string mRootCenter = "/Anchor(center)";
	private const string mComicName = "/Anchor(center)/4Coimic/Sprite(4Comic_001_1)";

	private string mKomaName = string.Empty;
	private int mKomaType = 0;
	private GameObject mCameraObj;

	public int StoryNum = 10;
	public int AnimeNum = 4;

	public static void StartScene()
	{
		if (IsActiveScene() == false) {
			cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Common, mAttachObjectName, false);
		}
	}

	public static void EndScene()
	{
		if (IsActiveScene() == true) {
			cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Common, mAttachObjectName, false);
		}
	}

	public static bool IsActiveScene()
	{
		return cSceneLoader.GetMan().IsActiveScene(cSceneGroup.Group.Common, mAttachObjectName);
	}

	public override void ListenSceneStartingWaitMessage( IWaitListener listener )
	{
		base.ListenSceneStartingWaitMessage( listener );
		
		// 暗転開始
		InitRoot(mGUIObjectNames[0]);
		if(m_root != null) {
			m_root.SetActive(true);
		} 

		GameObject comicObj = cGameObjectUtl.FindInChildren(m_root, mComicName);
		if(comicObj != null) {
			// Range with int bounds excludes the upper value, so comicNum is 0 to StoryNum-1 and
			// picks the atlas at Comic001 + comicNum.
			int comicNum = UnityEngine.Random.Range( 0, this.StoryNum);
			cAtlasManager am = cAtlasManager.GetManager();
			cAtlasManager.eAtlasType atlasType = ((cAtlasManager.eAtlasType)(cAtlasManager.eAtlasType.Comic001 + comicNum));
			am.SetMenuTexture(atlasType);
			var atlas = am.GetAtlas(atlasType);

			string key = "4Comic_";
			// Sprite names are the prefix, a three-digit comic number and a panel index; e.g.
			// comicNum 4 gives "4Comic_005_", and the first panel is "4Comic_005_1".
			string numKey = string.Format("{0:000}", (comicNum + 1));
			this.mKomaName = key + numKey + "_";
			// Each start begins on the first panel, whatever panel was shown last time.
			this.mKomaType = 0;
			cSpriteUtl.SetAtlas(comicObj, atlas);
			cSpriteUtl.SetSprite(comicObj, this.mKomaName + (this.mKomaType + 1).ToString());
		}

		// 別レイヤー使用
		this.InitLayerCamera();
	}

	public override void SceneStartNortifyMessage( IWaitListener listener )
	{
		base.SceneStartNortifyMessage( listener );
	}

	public override void ListenSceneEndingWaitMessage( IWaitListener listener )
	{
		base.ListenSceneEndingWaitMessage( listener );

		// 暗転終了
		if(m_root != null) {
			m_root.SetActive(false);
		}	
	}
	public override void ListenSceneShutdownWaitMessage( IWaitListener listener )
	{
		base.ListenSceneShutdownWaitMessage( listener );

	}
	
	public override void SceneEndNortifyMessage( IWaitListener listener )
	{
		base.SceneEndNortifyMessage( listener );
		// The sprite's atlas is cleared before the comic textures are deleted, so the sprite no
		// longer refers to them.
		GameObject comicObj = cGameObjectUtl.FindInChildren(m_root, mComicName);
		cSpriteUtl.SetAtlas(comicObj, null);
		cAtlasManager.GetManager().DeleteTexture(cAtlasManager.eSceneType.ComicAll);

		this.EndLayerCamera();
	}

	protected override void SceneUpdate()
	{
		if(cUtl.CheckTouch() == true) {
			this.mKomaType++;
			// mKomaType cycles 0..3, so the panel suffix cycles 1..4; a touch on panel 4 returns
			// to panel 1.
			if(this.mKomaType > 3) {
				this.mKomaType = 0;
			}
			GameObject comicObj = cGameObjectUtl.FindInChildren(m_root, mComicName);
			if(comicObj != null) {
				cSpriteUtl.SetSprite(comicObj, this.mKomaName + (this.mKomaType + 1).ToString());
			}
		}
	}

	/// <summary>
	/// 別レイヤーで動かすために別カメラを用意する
	/// </summary>
	private void InitLayerCamera()
	{
		int useLayer = 17; // UIレイヤーはこれしかつかわせないという制限
		
		// レイヤーが違ったら変更しておく
		GameObject obj = base.FindUIObject(mGUIObjectNames[0] + mRootCenter);
		if(obj.layer != useLayer) {
			cUtl.SetLayerRec(obj, useLayer);
		}

		// カメラ作る
		this.mCameraObj = cCameraUtl.Create2dCamera(useLayer, 10f, false);
		
	}
	
	/// <summary>
	/// 終了
	/// </summary>
	private void EndLayerCamera()
	{
		// カメラ片付ける
		if(this.mCameraObj != null) {
			GameObject.Destroy(this.mCameraObj);
		}
		// Cleared even when it was already null, so a second call does nothing.
		this.mCameraObj = null;
	}
}
