/*
 * Keeps a camera on player 0's head bone, shifted by a window offset and a fixed offset, and moves
 * the object named MaskCamera to the same window offset.
 */
using UnityEngine;

public class cWipeCamera : MonoBehaviour
{
	public GameObject mTarget = null;
	GameObject mMaskCamera = null;
	public RenderTexture texture{ get; private set; }

	public Vector3	mOffsetPos = Vector3.zero;
	public Vector2	mWindowOffsetPos = Vector3.zero;
	// Use this for initialization
	void Start()
	{
		// Any Inspector-assigned target is discarded; the head bone is searched for instead.
		mTarget = null;
		mMaskCamera = GameObject.Find( "MaskCamera" );
	}
	
	void LateUpdate()
	{
		// The search repeats every frame until the player and the bone exist, and again if the
		// target is destroyed.
		if( mTarget == null ){
			cRaceDoll player = cPlayerManager.GetManager().GetPlayer(0);
			if( player == null ){
				return;
			}

			UnityEngine.Transform trans = player.SearchBoneTransform( "Y/X/waist/breast/neck/head/jaw" );
			if( trans == null ){
				return;
			}

			mTarget = trans.gameObject;
		}

		Vector2 ofs = AdjustViewPosition();
		// The offset is recomputed each frame, so Inspector edits to mWindowOffsetPos do not last.
		mWindowOffsetPos = ofs;

		Vector3 pos = mTarget.transform.position;
		pos.x += mWindowOffsetPos.x;
		pos.y += mWindowOffsetPos.y;
		this.transform.position = pos + mOffsetPos;

		// マスクカメラも調整
		if( mMaskCamera != null ){
			Vector3 maskPos = mMaskCamera.transform.position;
			// The mask camera's x and y are set to the offset itself, not added to its position;
			// its z is kept.
			maskPos.x = mWindowOffsetPos.x;
			maskPos.y = mWindowOffsetPos.y;
			mMaskCamera.transform.position = maskPos;
		}

	}

	Vector2 AdjustViewPosition()
	{
		Vector2 ofs = Vector2.zero;

		// If the sprite is not found, the offset is zero on both axes, including y.
		GameObject go = GameObject.Find( "Sprite (raceframebar(test))");
		if( go == null ){ return Vector2.zero; }

		ofs.x = go.transform.position.x;

		ofs.y = -0.8f;

		return ofs;
	}

}
