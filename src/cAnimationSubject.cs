/*
 * Locks this transform's local pose between evSaveRot and evRestoreRot and forwards camera
 * animation completion to the Round object. While the component is enabled, LateUpdate writes the
 * saved local position and rotation back after other updates, overriding any animation. The
 * enabled flag doubles as the lock, which is why Start clears it.
 */
using UnityEngine;

public class cAnimationSubject : MonoBehaviour {

	Vector3		m_pos;					// カメラの位置
	Quaternion	m_rot;					// カメラの向き

	public void	evSaveRot()
	{
		this.m_pos	=	transform.localPosition;
		this.m_rot	=	transform.localRotation;
		this.enabled = true ;
	}

	public	void	evRestoreRot()
	{
		this.enabled	=	false;	
	}

	public void LateUpdate () {
		this.AdjustRotation();
	}

	//------------------------------------------------------
	// 回転を調整する
	//------------------------------------------------------
	public	void	AdjustRotation()
	{
		// Guards direct calls; Unity does not run LateUpdate while the component is disabled.
		if( this.enabled == false)
		{	return;	}
		
		transform.localPosition	=	this.m_pos;
		transform.localRotation	=	this.m_rot;
		
	}

	void Start ()
	{
		this.enabled = false;
	}

	void Update () {
	}


	public	void	CameraAnimationFinished( string strAnimation)
	{
		GameObject roundObject = GameObject.Find("Round");
		if(roundObject == null)
		{	return;	}

		string[] words;
		string separators	=	"/";
		// A string such as Cam/2 gives the name Cam and the index 2; the string needs a slash
		// followed by an integer.
		words = strAnimation.Split(separators.ToCharArray());
		
		int nIndex	=	int.Parse( words[1] );

		cDramaSituation.cCameraMessage message = new cDramaSituation.cCameraMessage();
		message.mCameraObject	=	this.gameObject;
		message.mCameraName			=	words[0];
		message.mFinishedAnimationIndex	=	nIndex;

		roundObject.SendMessage("CameraAnimationFinished", message, SendMessageOptions.DontRequireReceiver);
	}

}
