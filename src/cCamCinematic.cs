/*
 * Drives two scripted camera shots on top of cCamera1. The start demo plays moves from
 * c_aCameraMoveData in sequence; the goal shot frames two points and tightens on request. Exec
 * dispatches on m_nMode, which the Init methods, Initialize and Stop set. In the start demo,
 * ExecStartDemo alternates between loading the next move and running it until ExecSine reports the
 * end, then sets m_boolEndDemo for isEndDemo.
 */
using UnityEngine;

public class cCamCinematic : cCamera1
{
	private const	int	cModeNone			=	0;
	private const	int	cModeStartDemo		=	1;
	private const	int	cModeGoalCamera		=	2;

	private const	int	cCamModeAdjust		=	0;
	private const	int	cCamModeRotate		=	1;
	private const	int	cCamModeTranslate	=	2;

	public const	int	cMoveTypeLinear		=	0;
	public const	int	cMoveTypeSine		=	1;

	/// <summary>
	/// As SetMoveData reads each entry, indices 0 to 2 hold mode, type and seconds. Rotate entries
	/// then hold two groups of seven values: point id, xyz, then three view values. Translate
	/// entries hold two groups of nine: two point ids each followed by xyz, then one view value.
	/// </summary>
	private static	float[][]	c_aCameraMoveData	=	{	// [移動モード：0-調整のみ, 1-回転, 2-移動, 移動種別, 秒数, 始点情報, 終点情報]
														new float[]	{
															1,		// cCamModeRotate,
															1,
															3f,
															0f,	0f,	12f,	0f, 260f,	40f, -4f,
															0f,	0f,	12f,	0f,	 70f,	20f,	 5f,

														},
														new float[]	{
															2.0f,	// cCamModeTranslate,
															1,
															2f,
															18,
															1f,			2f,			0f,
															34f,		0f,	2.5f,		-1f,	50f,
															18f,	2.4f,	-0.8f,	1.2f,
															34f,	0f,		-0.4f,	-1.4f,		50f
														},
														new float[]	{
															2.0f,	// cCamModeTranslate,
															1,
															1.5f,
															33,
															1.4f,		1f,			1.4f,
															33f,		0f,		1.3f,	0.5f,		60,
															33f,	1.4f,	1f,		1.3f,
															33f,	0f,		1.3f,	0.5f,		60
														}
														,
														new float[]	{
															1.0f,	// cCamModeRotate,
															1,
															2.5f,
															0f,	0f,	1.2f,	0f, 14f,	2.6f, -0.8f,
															34f,	0f,	-1f,	0f,	 7.763f,	 6.035f,	 0.98f,

														},
														};
	/// <summary>
	/// ExecStartDemo plays the table entries at these indices in order and ends the demo after all
	/// three have run.
	/// </summary>
	private static	int[]	c_aMoveIndexData	=	{	1, 2, 3,};
	

	/// <summary>
	/// Static, so every instance shares the manager last passed to Initialize; the goal shot reads
	/// its game timer while tightening.
	/// </summary>
	static	cCameraManager	m_cameraman		=	null;

	//---------------------------------------------
	// 計算して、カメラ位置確定
	//---------------------------------------------
	void	ExecSign()
	{
		float	elapsedTime;

		// At zero elapsed time the rate is 1, so the values start at m_vpEnd. At half of
		// m_fTotalTime the cosine of 90 degrees gives 0.5, and at the full time the rate reaches
		// 0, at m_vpStart.
		elapsedTime	=	Time.time - this.m_fStartTime;
		float	slope	=	elapsedTime/this.m_fTotalTime * 180f;
		float	breatheRate	=	(Mathf.Cos(slope * Mathf.Deg2Rad) + 1.0f)/2.0f;

		float	fAngleKP	=	this.m_vpEnd.m_fAngle - this.m_vpStart.m_fAngle;
		float	fAngle	=	this.m_vpStart.m_fAngle + fAngleKP * breatheRate;

		float	fRadiusKP	=	this.m_vpEnd.m_fRadius - this.m_vpStart.m_fRadius;
		float	fRadius	=	this.m_vpStart.m_fRadius + fRadiusKP * breatheRate;
		
		float	fHeightKP	=	this.m_vpEnd.m_fHeight - this.m_vpStart.m_fHeight;
		float	fHeight	=	this.m_vpStart.m_fHeight + fHeightKP * breatheRate;

		Vector3	vecStart	=	this.m_vpStart.m_point1.m_vecPos;
		Vector3	vecEnd		=	this.m_vpEnd.m_point1.m_vecPos;
		Vector3	vecDiff		=	vecEnd - vecStart;
		Vector3	vecCurr		=	vecStart + vecDiff * breatheRate;

		cPoint1	point1	=	new	cPoint1(0, vecCurr);

		cViewPoint1	vp	=	new	cViewPoint1();
		vp.SetType2(point1, fAngle, fRadius, fHeight);

		vp.ApplyCamera(this);
	}

	const	float	cTightSpeed		=	8f;
	const	float	cTightBaseRate	=	0.3f;

	//--------------------------------------------
	// ゴールデモ用　カメラを固定　タイトルなどはCGUIで出すように変更
	//--------------------------------------------
	void	FixedCamera(){
		// The blend runs from 1 when m_fTightRate is 1 down to 0.3 when it is 0; for example, a
		// rate of 0.5 gives 0.3 + 0.7 * 0.5 = 0.65.
		float	currentBucketRateOfTimeRate	=	cTightBaseRate + (1f - cTightBaseRate) * m_fTightRate;

		Vector3	prev		=	m_vpCurr.m_point0.GetObjectPosition();   
		Vector3	current		=	m_vpCurr.m_point1.GetObjectPosition();
		// At blend 1 this is point0's position; at 0.3 it sits 30 percent of the way from point1
		// toward point0.
		Vector3	calc		=	current + (prev - current) * currentBucketRateOfTimeRate;
		this.SetCamera(calc, current, m_vpCurr.m_fFOV);
	}



	//---------------------------------------------
	// カメラ移動演出初期化
	//---------------------------------------------
	public void	InitStartDemoCamera()
	{
		this.m_nMode	=	cModeStartDemo;
		this.m_nStep		=	0;
		this.m_boolEndDemo	= false;
		this.m_nMoveDataIndex	=	0;
	}

	//---------------------------------------------
	// カメラ考え方１設定処理
	//---------------------------------------------
	void	SetCamera1()
	{
		Vector3	pos		=	this.m_vpCurr.m_point1.GetObjectPosition();

		// Orbits the target around the vertical axis: radius 10 at angle 90 gives the offset (10,
		// height, 0), and at angle 0 gives (0, height, 10).
		float	angle	=	this.m_vpCurr.m_fAngle*Mathf.Deg2Rad;
		float	cosHC	=	Mathf.Cos(angle)*m_vpCurr.m_fRadius;
		float	sinHC	=	Mathf.Sin(angle)*m_vpCurr.m_fRadius;
		Vector3	camera	=	pos + new Vector3(sinHC, this.m_vpCurr.m_fHeight, cosHC);
		this.SetCamera(camera, pos, this.m_vpCurr.m_fFOV);
	}

	//---------------------------------------------
	// カメラ考え方２設定処理
	//---------------------------------------------
	void	SetCamera2()
	{
		Vector3	camera	=	this.m_vpCurr.m_point0.GetObjectPosition();
		Vector3	pos		=	this.m_vpCurr.m_point1.GetObjectPosition();
		this.SetCamera(camera, pos, this.m_vpCurr.m_fFOV);
	}

	//---------------------------------------------
	// 計算して、カメラ位置確定
	//---------------------------------------------
	bool	ExecSine()
	{
		bool	boolFinish	=	false;

		// Uses Time.time, so the demo follows Unity's scaled time, not the race timer used by the
		// goal shot.
		float	elapsedTime	=	Time.time - m_fStartTime;
		float	slope	=	elapsedTime/m_fTotalTime * 180.0f;
		float	breatheRate	=	(Mathf.Cos(slope * Mathf.Deg2Rad) + 1.0f)/2.0f;
	
		// Inverting gives an ease from 0 to 1: with a total of 2 s and 0.5 s elapsed, the slope is
		// 45, cos is 0.707, and the rate is about 0.146.
		breatheRate	=	1.0f -  breatheRate;

		// The comparison is strict, so the move finishes on the first frame after m_fTotalTime,
		// with the rate pinned to 1 so it ends exactly on m_vpEnd.
		if( m_fTotalTime < elapsedTime)
		{
			breatheRate	=	1f;
			boolFinish	=	true;
		}

		m_vpCurr	= cViewPoint1.Lerp(m_vpStart ,m_vpEnd ,breatheRate);
		return boolFinish;
	}

	//*********************************************
	// 公開メソッド
	//*********************************************
	public	bool	isEndDemo()
	{	return m_boolEndDemo;	}
	
	void	SetMoveData(float[] pMovDat)
	{
		Vector3		vecPos;
		cPoint1		point0,point1;
		cViewPoint1	viw0,viw1;

		// A mode other than 1 or 2 matches no case and leaves the previous move and its timing
		// untouched.
		int	movMode		=	(int)pMovDat[0];
		int	movType		=	(int)pMovDat[1];
		float	fTotalTime	=	pMovDat[2];
		
		switch(movMode)
		{
		case cCamModeRotate:
			vecPos		=	new Vector3(pMovDat[4],pMovDat[5],pMovDat[6]);	point0	=	new cPoint1((int)pMovDat[3],vecPos);
			viw0	=	new cViewPoint1(point0, pMovDat[7], pMovDat[8], pMovDat[9]);

			vecPos		=	new Vector3(pMovDat[11],pMovDat[12],pMovDat[13]);	point1	=	new cPoint1((int)pMovDat[10],vecPos);
			viw1	=	new cViewPoint1(point1, pMovDat[14], pMovDat[15], pMovDat[16]);

			m_vpStart	=	viw0;
			m_vpEnd		=	viw1;
			m_nMoveMode	=	movMode;
			m_nMoveType	=	movType;
			m_fTotalTime	=	fTotalTime;
			m_fStartTime	=	Time.time;
			break;
		case cCamModeTranslate:
			vecPos			=	new Vector3(pMovDat[4],pMovDat[5],pMovDat[6]);			point0	=	new cPoint1((int)pMovDat[3],vecPos);
			vecPos			=	new Vector3(pMovDat[8],pMovDat[9],pMovDat[10]);	point1	=	new cPoint1((int)pMovDat[7],vecPos);
			viw0		=	new cViewPoint1(point0,point1,pMovDat[11]);

			vecPos		=	new	Vector3(pMovDat[13],pMovDat[14],pMovDat[15]);				point0	=	new	cPoint1((int)pMovDat[12],vecPos);
			vecPos		=	new Vector3(pMovDat[17],pMovDat[18],pMovDat[19]);								point1	=	new cPoint1((int)pMovDat[16],vecPos);
			viw1	=	new cViewPoint1(point0,point1,pMovDat[20]);

			m_vpStart	=	viw0;
			m_vpEnd		=	viw1;
			m_nMoveMode	=	movMode;
			m_nMoveType	=	movType;
			m_fTotalTime	=	fTotalTime;
			m_fStartTime	=	Time.time;
			break;
		}
	}
		
	//---------------------------------------------
	// 計算して、カメラ位置確定
	//---------------------------------------------
	bool	ExecDemoCamera()
	{
		bool	boolFinish	=	false;

		// Only the sine type reports completion; every table entry uses type 1.
		switch(this.m_nMoveType)
		{
		case cMoveTypeLinear:
			break;
		case cMoveTypeSine:
			boolFinish	= ExecSine();
			break;
		}
		
		switch(this.m_nMoveMode)
		{
		case	cCamModeRotate:
			this.SetCamera1();	
			break;
		case	cCamModeTranslate:
			this.SetCamera2();	
			break;
		}

		return boolFinish;
	}

	//---------------------------------------------
	// カメラ移動演出
	//---------------------------------------------
	void	ExecStartDemo()
	{
		int	nMovDataIndex;
		float[]	pMovDat	=	null;

		switch(m_nStep)
		{
		case 0:
			if(c_aMoveIndexData.Length <= m_nMoveDataIndex)
			{
				// Step -1 matches no case, so later Exec calls do nothing until
				// InitStartDemoCamera resets the step.
				this.m_boolEndDemo	=	true;
				this.m_nStep			=	-1;
			}else
			{
				nMovDataIndex			=	c_aMoveIndexData[this.m_nMoveDataIndex];
				pMovDat					=	c_aCameraMoveData[nMovDataIndex];
				// This call only loads the move; the camera starts moving on the next Exec.
				SetMoveData(pMovDat);
				m_nStep++;
			}
			break;
		case 1:
			if( this.ExecDemoCamera())
			{
				this.m_nMoveDataIndex	++;
				this.m_nStep			=	0;
			}
			break;
		}
	}

	//---------------------------------------------
	// ゴールカメラ演出初期化
	//---------------------------------------------
	public void	InitGoalDemoCamera()
	{
		//-----------------------------------------
		// 起点、座標,角度
		//-----------------------------------------
		float	goalPosZ = cMapManager.GetMapMan().GetGoalDemoCamera();

		Vector3	vecPos	=	new Vector3(4.3f, 0.6f, goalPosZ+0.5f);
		cPoint1	point1	=	new	cPoint1(0,vecPos);
		vecPos		=	new Vector3(-0.5f, 0, 0);
		cPoint1	point2	=	new cPoint1(19,vecPos);
		// FixedCamera reads m_vpCurr, so this must run before Exec in goal mode.
		m_vpCurr		=	new cViewPoint1(point1,point2,30);
		
		//-----------------------------------------
		this.m_boolTightRace	= false;
		m_fTightRate			= 1.0f;
		//-----------------------------------------
		this.m_nMode		=	cModeGoalCamera;
	}
	
	//---------------------------------------------
	// ゴールカメラ演出
	//---------------------------------------------
	void	ExecGoalDemo()
	{
		if(m_boolTightRace){
			// Tightening at 8 per second of timer time takes the rate from 1 to 0 in 0.125 s; a
			// 0.016 s delta removes 0.128 per frame.
			m_fTightRate	-= cTightSpeed * m_cameraman.mGameTimer.DeltaTime;
			//最小値は０だから、０より小さい場合は、０にするね。
			if(m_fTightRate<=0)m_fTightRate=0;
		}
		FixedCamera();
	}
	public	void	SetTightRace(){
		m_boolTightRace=true;
	}
	public	void	Goal(){
		m_fTightRate=1;
		m_boolTightRace=false;
	}
	//---------------------------------------------
	// カメラ演出　実行
	//---------------------------------------------
	public	void	Exec()
	{
		switch(this.m_nMode)
		{
		case cModeGoalCamera:
			ExecGoalDemo();
			break;
		case cModeStartDemo:
			this.ExecStartDemo();
			break;
		}
	}

	//---------------------------------------------
	// 停止
	//---------------------------------------------
	public	void	Stop()
	{	this.m_nMode	=	cModeNone;	}
	
	//---------------------------------------------
	// ゲーム開始
	//---------------------------------------------
	public	void	Initialize(cCameraManager pCamMan)
	{
		m_cameraman	=	pCamMan;
		
		this.m_nMode	=	cModeGoalCamera;
	}

	int						m_nMode;
	/// <summary>
	/// Start demo step: 0 loads the next move, 1 runs it, and -1 means the sequence has ended.
	/// </summary>
	int						m_nStep;

	int						m_nMoveDataIndex;

	int						m_nMoveMode;
	int						m_nMoveType;
	float					m_fStartTime;
	float					m_fTotalTime;

	bool					m_boolTightRace		=false;
	/// <summary>
	/// Stays within 0 to 1: it starts at 1, shrinks only while tightening, is clamped at 0, and
	/// Goal resets it to 1.
	/// </summary>
	float					m_fTightRate 				=	1.0f;

	cViewPoint1				m_vpStart;
	cViewPoint1				m_vpEnd;
	cViewPoint1				m_vpCurr;
	bool					m_boolEndDemo;

}
