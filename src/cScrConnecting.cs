/*
 * Shows a communication indicator as a scene in the Common group, with static helpers that start
 * and end it by name. When the scene starts, its bottom-right anchor is moved onto layer 18 and a
 * 2D camera is made for that layer, and the camera is destroyed when the scene ends. Awake
 * disables the box colliders under the object.
 */
using UnityEngine;

/// <summary>
/// 通信エフェクト
/// </summary>
public class cScrConnecting : cScene
{
    /// <summary>
	/// シーン名
	/// </summary>
    public const string        mAttachObjectName = "Connecting";

	/// <summary>
	/// This layer is both assigned to the anchor hierarchy and given to the 2D camera, so the two
	/// always match.
	/// </summary>
	public const int mLayer = 18;

	private GameObject			mCameraObj;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public cScrConnecting()
    {
    }

	private void Awake()
	{
		// コライダーを消去
		BoxCollider[] col = this.gameObject.transform.GetComponentsInChildren<BoxCollider>();
		if(col != null)
		{
			foreach(BoxCollider com in col)
			{
				// GetComponentsInChildren without includeInactive skips colliders on inactive
				// objects, so those are left as they are.
				com.enabled = false;
			}
		}
	}

	#region スタート/エンド処理
    /// <summary>
    /// 表示開始
    /// </summary>
    public static void StartScene()
    {
        cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Common, mAttachObjectName);
    }

    /// <summary>
    /// 表示終了
    /// </summary>
    public static void EndScene()
    {
        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Common, mAttachObjectName);
    }

    /// <summary>
    /// エフェクトが動いているか
    /// </summary>
    /// <returns>true=動いている</returns>
    [System.Obsolete("消す")]
    public static bool IsActiveScene()
    {
        return  cSceneLoader.GetMan().IsActiveScene(cSceneGroup.Group.Common, mAttachObjectName);
    }
    #endregion

    /// <summary>
    /// シーン開始前処理
    /// </summary>
    /// <returns>全て読み終わったか？</returns>
    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneStartingWaitMessage(listener);

        // 2Dレイヤを変更
        InitLayerCamera();
    }


    /// <summary>
    /// シーン終了通知
    /// </summary>
    /// <param name="listener"></param>
    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage(listener);

        EndLayerCamera();
    }
    #region 内部使用
    private void InitLayerCamera()
    {
        int layer = mLayer;

        GameObject obj = this.FindUIObject(mGUIObjectNames[0] + "/Anchor(bottomRight)");

        // レイヤ変更
		if (obj.layer != layer)
		{
			// The recursive layer change runs only when the anchor root is not already on the
			// layer; a root already on 18 skips the whole walk.
			cUtl.SetLayerRec(obj, layer);
		}

        // カメラ生成
        mCameraObj = cCameraUtl.Create2dCamera(layer, 10f, false);
    }

    private void EndLayerCamera()
    {
        if (mCameraObj != null)
        {
            Destroy(mCameraObj);
        }
        // Cleared even when it was already null, so a later scene end does nothing.
        mCameraObj = null;
    }
    #endregion
}
