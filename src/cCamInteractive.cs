/*
 * Drives a race camera that follows two players. Each camera level either builds a fixed viewpoint
 * or picks a random CameraList entry for a group, and SetNextViewTarget records it as the end of a
 * transition. Exec either eases the current viewpoint toward that target along a cosine curve or,
 * once settled, holds it and changes level from the mileage gap between the players. SetCamera
 * turns the viewpoint into an eye position, a look-at point and a FOV, adds zoom, shake and
 * coroutine offsets, and passes them to cCamera1. Initialize must run first, because it fetches
 * the players and seeds the countdown viewpoint.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class cCamInteractive : cCamera1
{
	/// <summary>
	/// Extra FOV, eye and look-at offsets that SetCamera adds on top of the viewpoint; co_AdjustFOV
	/// and co_AdjustPos animate them.
	/// </summary>
	float CurrentOffsetFOV = 0.0f;
	Vector3 CurrentOffsetViewPos = Vector3.zero;
	Vector3 CurrentOffsetLookAtPos = Vector3.zero;

	/// <summary>
	/// Camera presets, looked up by CameraId and grouped by GroupId; SetCamera(eCameraGroup) picks
	/// from them.
	/// </summary>
	public System.Collections.Generic.List<CameraInfo> CameraList;

	private const int cCamModeFixed = 1;
	private const int cCamModeMoving = 2;
	/// <summary>
	/// Holds cCamModeFixed (hold the viewpoint and check for level changes) or cCamModeMoving (ease
	/// toward m_vpEnd); Exec branches on it.
	/// </summary>
	int m_nMode;
	/// <summary>
	/// One of the cCamLev constants; ChangeCameraLevel ignores a request equal to it.
	/// </summary>
	public int m_nCameraLevel = 0;
	public int m_nCameraId = (int)eCameraGroup.None;
	
	Vector3 m_vecStartPos;
	Vector3 m_vecTargetPos;

	bool m_boolRunning = false;
	bool m_boolShiftZoomDemo = false;
	float m_fShiftZoomOfs = 0;
	float m_fShiftZoomLength = 0;
	float m_fShiftZoomStartTime = 0;
	float m_fShiftZoomTotalTime = 0;

	float m_fTightZoomOfs = 0;

	float m_fWaitEndTime;

	
	bool m_boolShake = false;
	float m_fShakeWidth = 0;
	float m_fShakeDir = 1;
	Vector3 m_vecShakeOfs = Vector3.zero;

	const float cWaitTime = 1.0f;
	const float cGoalDemoArea = 10;
	const float cGoalDemoTime = 3.5f;


	/// <summary>
	/// Thresholds on the mileage lead (own minus opponent), indexed by camera level. Column 0
	/// raises the level when the lead exceeds it, column 1 lowers it when the lead falls below it,
	/// and 0 disables that column. At level 2, a lead above 3.0 moves to level 3 and one below -4.0
	/// moves to level 1.
	/// </summary>
	private static float [][] c_aCameraChangeLine = new float[][]
	{
		new float[]{        0,     0 },					// 0 Dummy
		new float[]{     -3.2f,     0 },
		new float[]{      3.0f,   -4.0f },
		new float[]{      0.0f,   2.2f },
		new float[]{      0.0f,   62.0f },
		new float[]{      3.0f,   -4.0f },
		new float[]{      3.0f,   -4.0f },
		new float[]{      3.0f,   -4.0f },
		new float[]{      3.0f,   -4.0f }
	};
	

	public bool SetOverHeat()
	{
		if (m_player0.isRunning() == false)
			return false;

		return ChangeCameraLevel(cCamLevOverHeat);
	}

	/// <summary>
	/// Refused while player 0 is not running, is in a curve or is start-dashing, and while the
	/// start-dash level is active, so the skill camera cannot replace a start dash.
	/// </summary>
	public bool SetSkillActive()
	{
		if (m_player0.isRunning() == false)
			return false;
		if(m_player0.IsCurve())
			return false;
		if (m_player0.IsStartDash() == true)
			return false;
		if(m_nCameraLevel == cCamLevStartDash)
			return false;

		return ChangeCameraLevel(cCamLevSkillActive);
	}

	public bool SetStartDash()
	{
		if (m_player0.isRunning() == false)
			return false;

		return ChangeCameraLevel(cCamLevStartDash);
	}

	public bool SetNormal()
	{
		return ChangeCameraLevel(cCamLevDraw);
	}

	/// <summary>
	/// Find returns null when no entry has m_nCameraId, so a matching entry must exist before this
	/// is called.
	/// </summary>
	public float GetCameraLimitedTime()
	{
		return CameraList.Find(v => v.CameraId == m_nCameraId).LimitedTime;
	}
	

	/// <summary>
	/// Returns to the level saved by the last SetCameraLevel; it has no effect if that level is the
	/// current one.
	/// </summary>
	public bool SetBackCamera()
	{
		return ChangeCameraLevel(PreCameraLevel);
	}


	/// <summary>
	/// Eases CurrentOffsetFOV linearly from its starting value to targetFov, one step per yielded
	/// frame. The last step can give a ratio above 1, which Mathf.Lerp clamps, so the value ends
	/// exactly on the target. With a duration of 0 the first ratio is 0/0 (NaN), the test fails and
	/// nothing changes.
	/// </summary>
	public IEnumerator co_AdjustFOV(float targetFov, float duration)
	{
		float fov = CurrentOffsetFOV;

		float timer = 0.0f;
		while (timer / duration <= 1.0f)
		{
			timer += Time.deltaTime;
			CurrentOffsetFOV = Mathf.Lerp(fov, targetFov, timer / duration);
			yield return null;
		}
	}

	/// <summary>
	/// Uses the same timing as co_AdjustFOV for both position offsets; Vector3.Lerp also clamps the
	/// ratio.
	/// </summary>
	public IEnumerator co_AdjustPos(Vector3 viewPos, Vector3 lookAtPos, float duration)
	{
		Vector3 view = CurrentOffsetViewPos;
		Vector3 lookat = CurrentOffsetLookAtPos;

		float timer = 0.0f;
		while (timer / duration <= 1.0f)
		{
			timer += Time.deltaTime;
			CurrentOffsetViewPos = Vector3.Lerp(view, viewPos, timer / duration);

			CurrentOffsetLookAtPos = Vector3.Lerp(lookat, lookAtPos, timer / duration);

			yield return null;
		}
	}



	//////////////////////////////////////////////////////////////////////////////////////

	[System.Serializable]
	public class CameraPos
	{
		/// <summary>
		/// SetCamera(eCameraGroup) uses the side to choose player 0 or 1, adds 17 to the bone id
		/// for User and 33 for Opponent, and passes the base offset to cPoint1.
		/// </summary>
		public eSide EyeSide;
		public string EyeBoneName;
		public int EyeBoneId;
		public Vector3 EyeOffset;
		public Vector3 EyeBaseOffset;

		public eSide LookAtSide;
		public string LookAtBoneName;
		public int LookAtBoneId;
		public Vector3 LookAtOffset;
		public Vector3 LookAtBaseOffset;

		/// <summary>
		/// Length is the distance back from the eye point, and ArrivalTime is the transition time
		/// in seconds.
		/// </summary>
		public float Length;
		public float FieldOfView;
		public float ArrivalTime;
	}

	public enum eCameraGroup
	{
		None = 0,
		SkillActive,
		OverHeat,
		StartDash
	}

	public enum eSide
	{
		User,
		Opponent
	}

	[System.Serializable]
	public class CameraInfo
	{
		public int CameraId;
		public eCameraGroup GroupId;
		public float LimitedTime;
		public CameraPos Position;
	}
	/////////////////////////////////////////////////////////



	static cPlayerManager m_playerman=null;
	/// <summary>
	/// These fields are static, so every instance shares them; Initialize sets them.
	/// </summary>
	static cRaceDoll m_player0=null,m_player1=null;
	static cCameraManager m_cameraman=null;

	/// <summary>
	/// ExecSine blends m_vpStart into m_vpEnd over m_fTotalTime seconds, counted from m_fStartTime,
	/// and writes the result to m_vpCurr, which SetCamera reads.
	/// </summary>
	float m_fStartTime;
	float m_fTotalTime;
	cViewPoint1 m_vpStart;
	cViewPoint1 m_vpEnd;
	cViewPoint1 m_vpCurr;

	/// <summary>
	/// Starts the transition from the current m_vpCurr. On the first call m_vpCurr is still null,
	/// which is why InitView then copies m_vpEnd into it.
	/// </summary>
	void SetNextViewTarget(cViewPoint1 vp0, float fLength) {
		m_vpStart = m_vpCurr;
		m_vpEnd = vp0;

		m_fStartTime = Time.time;
		m_fTotalTime = fLength;

		if (m_vpStart == null) {
			return;
		}
		if (m_vpEnd == null) {
			return;
		}

		Vector3 pos0_0, pos0_1;
		pos0_0 = m_vpStart.m_point0.GetPosition();
		pos0_1 = m_vpEnd.m_point1.GetPosition();
	}


	/// <summary>
	/// Keeps view.z - lookat.z between -1.6 and 2.0 by moving only lookat.z. For example, view.z 10
	/// and lookat.z 13 give a gap of -3, so lookat.z becomes 11.6.
	/// </summary>
	void CameraLimit(Vector3 view, ref Vector3 lookat)
	{
		float zgap = view.z - lookat.z;
		if( zgap < cCamLimRearMax ){
			lookat.z = view.z - cCamLimRearMax;
		}
		else
			if( zgap > cCamLimFrontMax ){
				lookat.z = view.z - cCamLimFrontMax;
			}
	}

	public const float cCamLimFrontMax = 2.0f;
	public const float cCamLimRearMax = -1.6f;


	/// <summary>
	/// Needs a non-null m_vpCurr. It places the camera back along the eye-to-look-at line by the
	/// viewpoint length plus shift zoom minus tight zoom. For example, length 2.2 with tight zoom 1
	/// puts the camera 1.2 units behind the eye point.
	/// </summary>
	void SetCamera()
	{
		Vector3 pos0, pos1;
		Vector3 pos0_0, pos0_1;
		Vector3 vec0, vec1;

		pos0_0 = m_vpCurr.m_point0.GetPosition();
		pos0_1 = m_vpCurr.m_point1.GetPosition();

		CameraLimit(pos0_0, ref pos0_1);


		vec0 = pos0_1 - pos0_0;

		float fRate = m_vpCurr.m_fLength 
			+ m_fShiftZoomOfs 
			- m_fTightZoomOfs;

		vec1 = vec0.normalized * fRate;

		pos0 = pos0_0 - vec1;

		Vector3 rV, sV;
		// The same shake offset is added to both ends, so the view moves up and down without
		// tilting.
		rV = pos0 + m_vpCurr.m_vecOfs0 + m_vecShakeOfs;
		sV = pos0_1 + m_vpCurr.m_vecOfs1 + m_vecShakeOfs;
		
		SetCamera(rV + CurrentOffsetViewPos, sV + CurrentOffsetLookAtPos, m_vpCurr.m_fFOV + CurrentOffsetFOV);
	}

	public void StartRunning()
	{
		m_boolRunning = true;
	}

	/// <summary>
	/// Starts at the smallest width; ShakeCamera recomputes the width from speed on every call.
	/// </summary>
	public void StartShakeCamera()
	{
		m_fShakeWidth = 0.003f;
		m_boolShake = true;
		m_fShakeDir = 1.0f;
	}

	/// <summary>
	/// Flips the sign of the vertical offset on each call, so the first call after StartShakeCamera
	/// gives -width. The width grows with player 0's speed: above 215 it is 0.007, above 150 it is
	/// 0.005, above 100 it is 0.004, otherwise 0.003.
	/// </summary>
	void ShakeCamera()
	{
		if(m_boolShake==false)
			return;

		if (m_player0 == null)
			return;
		
		float fSpeed = m_player0.GetSpeed();
		if (fSpeed > 215.0f)
			m_fShakeWidth = 0.007f;
		else if (fSpeed > 150.0f)
			m_fShakeWidth = 0.005f;
		else if (fSpeed > 100.0f)
			m_fShakeWidth = 0.004f;
		else
			m_fShakeWidth = 0.003f;

		m_fShakeDir *= -1.0f;
		float fCurOfs = m_fShakeWidth * m_fShakeDir;
		m_vecShakeOfs = Vector3.up*fCurOfs;
	}

////////////////////////////////////////////////

	private const int cModeGamePlay = 10;
	private const int cModeGoalDemo = 11;

	/// <summary>
	/// Levels 1 to 4 are ordered by mileage lead so that CheckChangeCameraLevel can step between
	/// them with +1 and -1; levels 7 to 9 use CameraList groups.
	/// </summary>
	private const int cCamLevLose=1;
	private const int cCamLevDraw=2;
	private const int cCamLevWin=3;
	private const int cCamLevWin2=4;
	private const int cCamLevCountDown=5;
	private const int cCamLevTight=6;
	private const int cCamLevOverHeat = 7;
	private const int cCamLevSkillActive = 8;
	private const int cCamLevStartDash = 9;

	/// <summary>
	/// Each fixed level builder pairs an eye cPoint1 and a look-at cPoint1 with a length, a FOV and
	/// offsets, then starts a transition. This one takes 2 seconds; the other fixed builders take
	/// 1.
	/// </summary>
	void SetCamera_Lose()
	{
		Vector3 pos0, pos1;
		float fOfsY = -0.45f;
		Vector3 vec0_0 = new Vector3(0, 0, 0.0f);
		cPoint1 pos0_0 = new cPoint1(20, vec0_0);


		Vector3 vec0_1 = new Vector3(0, 0, 0);
		cPoint1 pos0_1 = new cPoint1(36, vec0_1);

		float fLength = 2.3f;
		float fFov =60f;

		pos0 = new Vector3(0, fOfsY + 0.2f, 0);
		pos1 = new Vector3(0, fOfsY, 0);

		cViewPoint1 vp0 = new cViewPoint1(pos0_0, pos0_1, fLength, fFov, pos0, pos1);

		SetNextViewTarget(vp0, 2.0f);
	}

	void SetCamera_Normal()
	{
		Vector3 pos0, pos1;
		float fOfsY = -0.5f;
		Vector3 vec0_0 = new Vector3(0, 0, 0.1f);
		cPoint1 pos0_0 = new cPoint1(20, vec0_0);


		Vector3 vec0_1 = new Vector3(0, 0, -0.2f);
		cPoint1 pos0_1 = new cPoint1(36, vec0_1);

		float fLength = 2.2f;
		float fFov =60f;

		pos0 = new Vector3(0, fOfsY + 0.3f, 0);
		pos1 = new Vector3(0, fOfsY, 0);

		cViewPoint1 vp0 = new cViewPoint1(pos0_0, pos0_1, fLength, fFov, pos0, pos1);

		SetNextViewTarget(vp0, 1.0f);
	}

	void SetCamera_Win()
	{
		Vector3 pos0, pos1;
		float fOfsY = -0.1f;
		Vector3 vec0_0 = new Vector3(-0.05f, -0.25f, 0.4f);
		cPoint1 pos0_0 = new cPoint1(20, vec0_0);


		Vector3 vec0_1 = new Vector3(0, -0.1f, -0.2f);
		cPoint1 pos0_1 = new cPoint1(36, vec0_1);

		float fLength = 1.9f;
		float fFov =60f;

		pos0 = new Vector3(0, fOfsY + 0.2f, 0);
		pos1 = new Vector3(0, fOfsY - 0.08f, 0);

		cViewPoint1 vp0 = new cViewPoint1(pos0_0, pos0_1, fLength, fFov, pos0, pos1);

		SetNextViewTarget(vp0, 1.0f);
	}
	void SetCamera_Win2()
	{
		Vector3 pos0, pos1;
		Vector3 vec0_0 = new Vector3(0, -0.1f, -0.2f);
		cPoint1 pos0_0 = new cPoint1(18, vec0_0);


		Vector3 vec0_1 = new Vector3(0, 0f, -10.0f);
		cPoint1 pos0_1 = new cPoint1(34, vec0_1);

		float fLength = 4.8f;
		float fFov =60f;

		pos0 = new Vector3(0, -0.2f, 0);
		pos1 = new Vector3(0, -0.1f, 0);

		cViewPoint1 vp0 = new cViewPoint1(pos0_0, pos0_1, fLength, fFov, pos0, pos1);

		SetNextViewTarget(vp0, 1.0f);
	}

	void SetCamera_StandbyCountDown()
	{
		Vector3 pos0, pos1;
		float fOfsY = -0.4f;
		Vector3 vec0_0 = new Vector3(0, fOfsY, 0.1f);
		cPoint1 pos0_0 = new cPoint1(18, vec0_0);


		Vector3 vec0_1 = new Vector3(0, fOfsY - 1.1f, -0.2f);
		cPoint1 pos0_1 = new cPoint1(36, vec0_1);

		float fLength = 1.8f;
		float fFov = 60f;

		pos0 = new Vector3(0, -1.0f, 0.7f);
		pos1 = new Vector3(0, 0.0f, 0.0f);

		cViewPoint1 vp0 = new cViewPoint1(pos0_0, pos0_1, fLength, fFov, pos0, pos1);

		SetNextViewTarget(vp0, 1.0f);
	}


	void SetCamera_Tight()
	{
		Vector3 pos0, pos1;
		Vector3 vec0_0 = new Vector3(0, 0, 0.1f);
		cPoint1 pos0_0 = new cPoint1(18, vec0_0);


		Vector3 vec0_1 = new Vector3(0, -0.6f, -0.2f);
		cPoint1 pos0_1 = new cPoint1(36, vec0_1);

		float fLength = 2.0f;
		float fFov = 60f;

		pos0 = new Vector3(0, -0.8f, 0);
		pos1 = new Vector3(0, 0, 0);

		cViewPoint1 vp0 = new cViewPoint1(pos0_0, pos0_1, fLength, fFov, pos0, pos1);

		SetNextViewTarget(vp0, 1.0f);
	}

	void SetCamera_OverHeat()
	{
		SetCamera(eCameraGroup.OverHeat);
	}

	void SetCamera_SkillActive()
	{
		SetCamera(eCameraGroup.SkillActive);
	}

	void SetCamera_StartDash()
	{
		SetCamera(eCameraGroup.StartDash);
	}


	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so any entry in the group can be
	/// picked. An empty group returns early and keeps the old target, while SetCameraLevel still
	/// records the new level.
	/// </summary>
	void SetCamera(eCameraGroup grp)
	{
		cPoint1 eyePoint = null, lookatPoint = null;

		var camInGroup = CameraList.Where(v => (v.GroupId).Equals(grp));

		var eyeBoneId = camInGroup.Select(v => v.CameraId).ToList();

		if (eyeBoneId == null || eyeBoneId.Count <= 0)
		{
			return;
		}
		//////////////////////////////////////////////////////////////////////
		int index = Random.Range(0, eyeBoneId.Count);
		Debug.Log("++++++++++++++++++++{0}-cam{1}.", grp.ToString(), eyeBoneId[index]);
		m_nCameraId = eyeBoneId[index];

		// Find returns the first entry with the chosen id.
		var prefab = CameraList.Find(v => v.CameraId == m_nCameraId);
		if (prefab == null)
		{
			return;
		}

		var start = prefab.Position;

		Vector3 eyeOffset = Vector3.zero;
		if (!string.IsNullOrEmpty(start.EyeBoneName))
		{
			eyeOffset = cPlayerManager.GetManager().
				GetPlayer(start.EyeSide.Equals(eSide.User) ? 0 : 1).
				GetBoneOffset(start.EyeBoneName);
		}


		eyePoint = new cPoint1(start.EyeSide.Equals(eSide.User) ? start.EyeBoneId + 17 : start.EyeBoneId + 33,
			start.EyeBaseOffset);

		Vector3 lookatOffset = Vector3.zero;
		if (!string.IsNullOrEmpty(start.LookAtBoneName))
		{
			lookatOffset = cPlayerManager.GetManager().
				GetPlayer(start.LookAtSide.Equals(eSide.User) ? 0 : 1).
				GetBoneOffset(start.LookAtBoneName);
		}

		lookatPoint = new cPoint1(start.LookAtSide.Equals(eSide.User) ? start.LookAtBoneId + 17 : start.LookAtBoneId + 33,
			start.LookAtBaseOffset);


		cViewPoint1 move = new cViewPoint1(eyePoint, lookatPoint, start.Length, start.FieldOfView, start.EyeOffset, start.LookAtOffset);

		SetNextViewTarget(move, start.ArrivalTime);
	}





	int m_nMoveType = cCamModeMoving;
	int PreCameraLevel;
	/// <summary>
	/// After running the builder it moves the old level into PreCameraLevel. An unknown level
	/// starts no transition but is still recorded.
	/// </summary>
	void SetCameraLevel(int nCameraLevel) {
		switch (nCameraLevel) {
		case cCamLevLose:	SetCamera_Lose(); break;
		case cCamLevDraw:	SetCamera_Normal();break;
		case cCamLevWin:	SetCamera_Win(); break;
		case cCamLevWin2:	SetCamera_Win2(); break;
		case cCamLevCountDown:	SetCamera_StandbyCountDown(); break;
		case cCamLevTight:	SetCamera_Tight(); break;

				
		case cCamLevOverHeat:
			SetCamera_OverHeat();
			break;
		case cCamLevSkillActive:
			SetCamera_SkillActive();
			break;
		case cCamLevStartDash:
			SetCamera_StartDash();
			break;
		}

		PreCameraLevel = m_nCameraLevel;
		m_nCameraLevel = nCameraLevel;
	}


	/// <summary>
	/// Copying m_vpEnd into m_vpCurr gives fixed mode a viewpoint without any transition; the level
	/// and the mode are set directly, without going through ChangeCameraLevel.
	/// </summary>
	void InitView()
	{
		SetCamera_StandbyCountDown();
		m_nCameraLevel = cCamLevCountDown;
		m_vpCurr = m_vpEnd;

		m_nMode = cCamModeFixed;

	}

	/// <summary>
	/// Registers the player objects as cPoint1 models 0 and 1 before the first viewpoint is seeded.
	/// </summary>
	public void Initialize(cCameraManager pCamMan) {
		m_cameraman = pCamMan;
		
		m_playerman = cPlayerManager.GetManager();
		m_player0 = m_playerman.GetPlayer(0);
		m_player1 = m_playerman.GetPlayer(1);

		cPoint1.SetModel(0, m_player0.gameObject);
		cPoint1.SetModel(1, m_player1.gameObject);


		m_nMode = cCamModeFixed;

		m_nMoveType = cCamModeMoving;

		InitView();

		m_fShiftZoomOfs = 0;
		m_fTightZoomOfs = 0;
	}


	const int cModeLinear = 1;
	const int cModeSine = 2;

	/// <summary>
	/// Switches to moving mode even for group levels, which then never settle back to fixed.
	/// </summary>
	public bool ChangeCameraLevel(int camLevel) {
		if (m_nCameraLevel == camLevel) {
			return false;
		}

		SetCameraLevel(camLevel);

		m_nMode = cCamModeMoving;

		return true;
	}


	public void InitShiftZoom(bool boolUp)
	{
		m_fShiftZoomLength = boolUp ? 5:-5;

		m_fShiftZoomStartTime=Time.time;

		m_fShiftZoomTotalTime = 1.0f;

		m_boolShiftZoomDemo=true;
	}


	/// <summary>
	/// Shapes the offset as half a sine wave, starting and ending at 0. For an upward pulse at 0.5
	/// s, sin 90° = 1 gives an offset of -5, which shortens the camera distance by 5. After 1 s the
	/// offset resets to 0.
	/// </summary>
	void ExecShiftZoom() {
		if (!m_boolShiftZoomDemo) {
			return;
		}

		float fDemoTime = Time.time - m_fShiftZoomStartTime;
		if (fDemoTime >= m_fShiftZoomTotalTime) {
			m_fShiftZoomOfs = 0;
			m_boolShiftZoomDemo = false;
			return;
		}
		
		float fRate = fDemoTime / m_fShiftZoomTotalTime;

		float fWaveNum = fRate * 180;

		float fWave = Mathf.Sin(fWaveNum * Mathf.Deg2Rad);

		m_fShiftZoomOfs = -m_fShiftZoomLength * fWave;
	}

	/// <summary>
	/// Uses game-timer time. When the players are within 3 units in z and player 0 is past the goal
	/// camera length, the offset grows by 5 per second until it reaches 2, and the last step can
	/// pass 2. Otherwise it shrinks by 10 per second down to 0.
	/// </summary>
	void ExecTightRace() {
		if (!m_boolRunning) {
			return;
		}

		float fDeltaTime = m_cameraman.mGameTimer.DeltaTime;

		Vector3 posPlayer  = m_player0.transform.position;
		Vector3 posOpponet = m_player1.transform.position;

		bool boolObstacle  = (Mathf.Abs(posOpponet.z - posPlayer.z) < 3);
		boolObstacle &= posPlayer.z > cMapManager.GetMapMan().GetGoalCameraLength();
		if (boolObstacle) {
			if (m_fTightZoomOfs < 2) {
				m_fTightZoomOfs += 5 * fDeltaTime;
			}
		}
		else {
			if (m_fTightZoomOfs>0) {
				m_fTightZoomOfs -= cGoalDemoArea * fDeltaTime;
				if (m_fTightZoomOfs < 0) {
					m_fTightZoomOfs =  0;
				}
			}
		}

	}

	public float fCurrRate2;

	/// <summary>
	/// The factor is (1 - cos(180° × t)) / 2: t 0.25 gives about 0.146 and t 0.5 gives 0.5. Once
	/// the elapsed time reaches the total, the factor is forced to 1. This also covers a total of
	/// 0, where t is not finite.
	/// </summary>
	bool ExecSine() {
		bool boolEnd = false;

		float fTimeNow = Time.time - m_fStartTime;
		float fTotalRate = fTimeNow / m_fTotalTime;

		float fRate = fTotalRate * 180;

		fCurrRate2 = 1.0f - (1.0f + Mathf.Cos(fRate * Mathf.Deg2Rad))/2;

		if (m_fTotalTime <= fTimeNow) {
			fCurrRate2 = 1.0f;
			boolEnd = true;
		}

		m_vpCurr = cViewPoint1.Lerp(m_vpStart, m_vpEnd, fCurrRate2);

		return boolEnd;
	}

	void FixedCamera() {
		SetCamera();
	}


	/// <summary>
	/// Changes at most one level per call and only below level 5. Exec calls it only for levels 1
	/// to 6, so the row index stays inside the table. Column 0 is 0 for level 3, so level 3 can
	/// only drop to 2, when the lead falls under 2.2.
	/// </summary>
	void CheckChangeCameraLevel() {
		float fMyMileage = m_player0.GetMileage();
		float fEnMileage = m_player1.GetMileage();

		float fMileageOfs = fMyMileage - fEnMileage;

		int nCamLevel = m_nCameraLevel;
		int nCamLevelNext;

		float[] aChangeCameraLine = c_aCameraChangeLine[nCamLevel];
		nCamLevelNext = nCamLevel;
		if (nCamLevel < 5) {
			if(aChangeCameraLine[0]!=0)
				if (fMileageOfs > aChangeCameraLine[0])
					nCamLevelNext = nCamLevel + 1;
			
			if(aChangeCameraLine[1]!=0)
				if (fMileageOfs < aChangeCameraLine[1])
					nCamLevelNext = nCamLevel - 1;
		}

		if (nCamLevelNext != nCamLevel) {
			ChangeCameraLevel(nCamLevelNext);
		}

	}

	/// <summary>
	/// m_nMoveType holds 2, which equals cModeSine, so the sine branch runs.
	/// </summary>
	bool MoveCamera() {
		bool boolEnd = false;
		switch (m_nMoveType) {
			case cModeLinear:
				break;

			case cModeSine:
				boolEnd = ExecSine();
				break;
		}

		return boolEnd;
	}

	/// <summary>
	/// In moving mode the transition advances before the redraw, and fixed mode is entered only
	/// once the transition ends and the level allows it. Shift zoom and shake update after the
	/// redraw, so their changes appear on the next call.
	/// </summary>
	public void Exec() {
		switch (m_nMode) {
			case cCamModeFixed:
				FixedCamera();

				if (CanSetCameraFixed(m_nCameraLevel))
				{
					CheckChangeCameraLevel();
				}
				break;

			case cCamModeMoving:
				if (MoveCamera()) {
					if (CanSetCameraFixed(m_nCameraLevel))
					{
						m_nMode = cCamModeFixed;
					}
				}

				FixedCamera();
				break;
		}

		ExecShiftZoom();

		ShakeCamera();
	}

	/// <summary>
	/// Levels 7 to 9 stay in moving mode with the factor held at 1, so mileage-based switching
	/// waits until another level is set.
	/// </summary>
	bool CanSetCameraFixed(int cameraLevel)
	{
		bool bRet = true;
		switch (cameraLevel)
		{
			case  cCamLevOverHeat:
			case  cCamLevSkillActive:
			case  cCamLevStartDash:
				bRet = false;
				break;
		}

		return bRet;
	}

}
