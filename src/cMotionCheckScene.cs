/*
 * Motion test scene that creates a character from the inspector's cAppear, loads every motion
 * group, turns off eye and head movement and, if requested, physics expression, then plays the
 * configured body and facial motion. A touch replays the motion, S saves a screenshot, P toggles
 * pause through Time.timeScale, and N steps forward while paused. ForcePlay plays a motion
 * directly on the character's Animation, and whether it cross-fades depends on the previous
 * motion.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;



public class cMotionCheckScene : MonoBehaviour
{
	[Serializable]
	public class cDollMotionCheck
	{
		public cAppear dollInfo;
		public int motionId;
		public int variationId;
		public int facialMotionId;
		public int facialVariationId;
	}
    public cDollMotionCheck mDollMotionCheck;

	public bool mPhysicsExpression;

    private GameObject mDollRootObj;
    private cCharacter mDollCharacter;


	/// <summary>
	/// Passed to CaptureScreenshot as its resolution multiplier.
	/// </summary>
	public int mScreenshotSize;
	private bool mbPause = false;


	void Start () 
	{
		SoundController.Instance.Init0();

        CreateCharacter();
        
		PlayDefaultCharaAnimation();

	   
	}

    

	void Update () 
	{
		if( cUtl.CheckTouch() )
		{
			PlayDefaultCharaAnimation();
		}


		if( Input.GetKeyDown( KeyCode.S ) )
		{
			string path = Application.dataPath;
			// Removes this segment from the data path, so the file is written to the folder above
			// it.
			path = path.Replace("trunk/Client/Assets", string.Empty);
			// The fields are joined without zero padding, so the length of the name varies.
			string nowTime	= DateTime.Now.Year.ToString() 
							+ DateTime.Now.Month.ToString() 
							+ DateTime.Now.Day.ToString() 
							+ DateTime.Now.Hour.ToString() 
							+ DateTime.Now.Minute.ToString() 
							+ DateTime.Now.Second.ToString()
							+ DateTime.Now.Millisecond.ToString();
			path = path + "screenshot_" + nowTime + ".png";
			Application.CaptureScreenshot(path, mScreenshotSize);
			Debug.Log("スクリーンショット:" + path);
		}

		//一時停止処理
		if( Input.GetKeyDown( KeyCode.P ) )
		{
			if(!mbPause )
			{
				mbPause = true;
				// A timeScale of 0 freezes time-based animation, but coroutines that step by frame
				// keep running, which co_Next relies on.
				Time.timeScale = 0;
			}
			else
			{
				mbPause = false;
				Time.timeScale = 1;
			}
		}

		//コマ送り処理
		if( Input.GetKeyDown( KeyCode.N ) )
		{
			if(mbPause)
			{
				StartCoroutine( "co_Next" );
			}
		}
	}
	//コマ送り処理
	private IEnumerator co_Next()
	{
		// Runs normal time for two frames and then freezes again, because yield return null still
		// advances while timeScale is 0.
		Time.timeScale = 1;

		//1フレ飛ばす
		yield return null;

		//さらに1フレ飛ばす
		yield return null;

		Time.timeScale = 0;
	}



    void CreateCharacter()
    {
		cAppear appear = mDollMotionCheck.dollInfo;
		mDollCharacter = cCharacter.Create( appear, 0 );
        
		mDollRootObj = mDollCharacter.gameObject;

		//全アニメーションをロード
		Array values = Enum.GetValues( typeof( eMotionGroup ) );
		List<eMotionGroup> groups = new List<eMotionGroup>();
		foreach( eMotionGroup mot in values )
		{
			groups.Add( mot );
		}

		mDollCharacter.LoadMotionByGroup( groups.ToArray() );
		mDollCharacter.EnableEye( false );
		mDollCharacter.EnableMoveEye( false );

		//首ふりを止める
		mDollCharacter.EnableMoveHead( false, 0.3f );

		// The component is removed only when the inspector flag is off, and this code never adds
		// it back.
		if( !mPhysicsExpression )
		{
			cPhysicsExpression phyex = mDollCharacter.GetComponent<cPhysicsExpression>();
			if( phyex != null )
			{
				Destroy( phyex );
			}
		}


	    GameObject mDollParentObj = GameObject.Find("doll");
	    if( mDollParentObj == null )
		{
			return;
		}
	    mDollRootObj.transform.parent = mDollParentObj.transform;
    }

	void PlayDefaultCharaAnimation()
	{
		mDollCharacter.Stop();
		mDollCharacter.Play( mDollMotionCheck.motionId, mDollMotionCheck.variationId, -1, false );

		// Facial motion is loaded and played only if either facial id is nonzero; when both are
		// zero it is skipped.
		if( mDollMotionCheck.facialMotionId != 0 ||
			mDollMotionCheck.facialVariationId != 0 )
		{
			mDollCharacter.LoadFacialMotion( mDollMotionCheck.facialMotionId, mDollMotionCheck.facialVariationId );
			mDollCharacter.PlayFacial( mDollMotionCheck.facialMotionId, mDollMotionCheck.facialVariationId );

		}

	}

	/*
	 * 並べ替えモードのために用意したForcePlay
	 */

	private int m_nCurrMotion = -1;
	public void ForcePlay( int nMotId, int nVar )
	{
		//variationIdが-1の場合は全体の中からランダムに再生
		int nMotNum;
		if( nVar < 0 )
		{
			nMotNum = mDollCharacter.GetVariationMax( nMotId );
			// Integer Random.Range excludes the maximum, so a maximum of 3 gives 0, 1 or 2.
			nVar = UnityEngine.Random.Range( 0, nMotNum );
		}

		string mname = cChrMot.MakeName( nMotId, nVar );
		mDollCharacter.gameObject.animation.Stop();
		//もし前回が0じゃなかったらフェードする
		if( m_nCurrMotion >= 0 && cChrMot.GetNext( m_nCurrMotion ) <= 0 )
		{
			mDollCharacter.gameObject.animation.CrossFade(mname);
		}
		else
		{
			mDollCharacter.gameObject.animation.Play(mname);
		}

		//前回のモーションを保存しておく
		m_nCurrMotion = nMotId;
	}

}
