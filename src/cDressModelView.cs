/*
 * Lets a touch gesture spin a dress-up doll, or orbit the main camera around it, and tilt the
 * camera's pitch. ControlStart creates a "viewer" object carrying a cInputGesture under the given
 * root. It then finds the doll and the "Main Camera" if none is set yet, and records the camera's
 * orbit centre, radius and angle. Each Update then reads drag and pinch input from that gesture.
 * The value is applied either to the doll's Y rotation or to the camera's position on a horizontal
 * circle, depending on RotateStage. ControlEnd destroys the viewer and clears every reference, so
 * Update does nothing until ControlStart runs again.
 */
using UnityEngine;

public class cDressModelView : MonoBehaviour
{
	//--------------------------------------------------
	// メンバー変数(Field)
	//--------------------------------------------------
	[SerializeField]
	private bool	m_rotateStage = true;

	private GameObject	mModelView;
	private cInputGesture	mGesture;
	
	private GameObject	mDoll;
	private GameObject	mCamera;
	private Vector3		mCamPoint;
	private float		mCamFront;
	private float		mCamRot;
	private float		mCamLength;

	private float		mViewSpin;

	//--------------------------------------------------
	// プロパティー(Property)
	//--------------------------------------------------
	public bool RotateStage
	{
		get { return m_rotateStage;	} 
		set { m_rotateStage = value; }
	}

	//--------------------------------------------------
	// mono関数(Function)
	//--------------------------------------------------

	// 生成
	void Awake(){
	}



	void Update(){
	
		// mGesture is only set by ControlStart and cleared by ControlEnd, so outside that window
		// no input is read.
		if(mGesture == null)return;

		if(mDoll != null && mCamera != null){
			float spinRot = 0.0f;
			if(mGesture.DragActive){

				// While dragging, the leftover spin decays quickly and then takes the new drag,
				// clamped to ±5. At 60 fps, deltaTime*16 is about 0.27, so the old spin keeps
				// about 73% per frame.
				mViewSpin *= 1.0f - Mathf.Clamp01(Time.deltaTime*16.0f);
				mViewSpin = Mathf.Clamp(mViewSpin - mGesture.DragValue.x * 1.0f, -5.0f,5.0f);
				
				// During a drag the applied rotation follows the current drag directly, capped at
				// ±10 degrees per frame; mViewSpin only carries inertia for after release.
				spinRot = Mathf.Clamp( 0.0f - mGesture.DragValue.x * 1.0f , -10.0f, 10.0f);

			}else{

				// After release the spin decays more slowly; at 60 fps deltaTime*8 is about 0.13,
				// so about 87% remains each frame until it fades to nothing.
				mViewSpin *= 1.0f - Mathf.Clamp01(Time.deltaTime*8.0f);
				spinRot = mViewSpin;
			}

			if(RotateStage == false)
			{
				Vector3 rot = mDoll.transform.localEulerAngles;
				rot.y = rot.y + spinRot;
				mDoll.transform.localEulerAngles = rot;

			}else{

				// spinRot is in degrees, and mCamRot is the camera's angle in radians around
				// mCamPoint on the XZ plane.
				mCamRot -= spinRot * Mathf.Deg2Rad;

				Vector3 camPos = mCamera.transform.position;
				// Only X and Z are recomputed, so the camera keeps its height. For example, an
				// offset of (0,0,-10) from the doll gives mCamRot = π and radius 10.
				camPos.x = mCamPoint.x + Mathf.Sin(mCamRot)*mCamLength;
				camPos.z = mCamPoint.z + Mathf.Cos(mCamRot)*mCamLength;
				mCamera.transform.position = camPos;
				
				Vector3 camRot = mCamera.transform.localEulerAngles;
				// In that example mCamFront is 0, so the yaw becomes 180 degrees and the camera
				// faces +Z toward the doll.
				camRot.y = (mCamRot - mCamFront) * Mathf.Rad2Deg;
				mCamera.transform.localEulerAngles = camRot;
			}

			float fovDrag = 0.0f;
			if(mGesture.PinchActive){
				fovDrag = mGesture.PinchDrag.y * 0.1f;
			}
			
			Vector3 camRot2 = mCamera.transform.localEulerAngles;
			// A pinch's vertical movement tilts the camera pitch, held between 1 and 20 degrees.
			camRot2.x = Mathf.Clamp(camRot2.x - fovDrag,1.0f,20.0f);
			mCamera.transform.localEulerAngles = camRot2;
		}
	}
	
	//--------------------------------------------------
	public void	SetGetstureTarget(GameObject target){
		mDoll = target;
	}

	// 初期化
	public void	ControlStart(GameObject root){

		// The viewer and gesture are created only when both are missing, so calling ControlStart
		// again reuses the existing gesture.
		if(mModelView == null && mGesture == null)
		{
			// インプットジェスチャー初期化
			mModelView = new GameObject("viewer");
			mModelView.transform.parent = root.transform;
			mModelView.transform.localPosition = new Vector3(0.0f,0.0f,10.0f);
			mModelView.transform.localEulerAngles = Vector3.zero;
			mModelView.transform.localScale = Vector3.one;
			mGesture = mModelView.AddComponent<cInputGesture>();
		}

		// A doll passed to SetGetstureTarget takes priority; the main doll from MenuDollManager is
		// only a fallback.
		if(mDoll == null){

			GameObject comObj = GameObject.Find("MenuDollManager");
			if( comObj != null )
			{
				mDoll = comObj.GetComponent<cMenuDollManager>().GetMainDoll().GetGameObject();
			}
		}

		if(mCamera == null){
			GameObject cameraObj = GameObject.Find("Main Camera");
			mCamera = cameraObj;
		}

		if(mDoll != null && mCamera != null)
		{
			// The offset is flattened to the ground plane, so the orbit radius and angle ignore
			// height.
			Vector3 camPos = mCamera.transform.position - mDoll.transform.position;
			camPos.y = 0.0f;
			float camSpan = Vector3.Angle(camPos, Vector3.back);
		
			mCamPoint = mDoll.transform.position;
			mCamRot = Mathf.Atan2(camPos.x , camPos.z);
			mCamLength = camPos.magnitude;
			mCamFront = Mathf.Deg2Rad * camSpan;
		}
		
		// Clears any leftover inertia so a new session does not start already spinning.
		mViewSpin = 0.0f;
	}
	
	// 終了
	public void	ControlEnd(){
	
		if(mModelView != null){
			Destroy(mModelView);
		}
		mModelView = null;
		mGesture = null;
		mDoll = null;
		mCamera = null;
	}
}
