/*
 * Runs the race drama sequences (entry, win, lose) as coroutines that show and hide the two race
 * dolls, draw race UI, play voices and trigger situation animations. A sequence is started either
 * by name through Unity's StartCoroutine, which needs a method of that name such as
 * "OpeningDrama", or by handing in an enumerator that Update steps once per frame. Each sequence
 * waits for CameraAnimationFinished with a camera name equal to mDramaTitle before moving on, and
 * sets mbDone at its end; callers poll IsDone, which can also end the drama on a touch when
 * skipping is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ドラマ演出制御クラス
/// </summary>
public class cDramaManager : MonoBehaviour
{
	public bool		mbEnabledSkip = false;		// trueでタッチしたらドラマ演出がスキップされる
	private cDramaSituation mSituation = null;		// シチュエーション
	private GameObject myDoll;						// プレーヤー人形オブジェクト
	private GameObject oppDoll;						// 相手人形オブジェクト
	/// <summary>
	/// Completion flag read by IsDone; set when a named sequence reaches its end, when the stepped
	/// enumerator runs out, or on a skip touch, and reset by both StartDrama overloads.
	/// </summary>
	private bool mbDone = false;
	/// <summary>
	/// Enumerator given to StartDrama(IEnumerator); Update advances it once per frame, outside
	/// Unity's coroutine scheduler, so StopDrama does not stop it.
	/// </summary>
	private IEnumerator	mDrama = null;
	private string mDramaTitle;
	/// <summary>
	/// Name passed to StopCoroutine; only StartDrama(string) updates it, so after an enumerator
	/// start it still holds the last named drama.
	/// </summary>
	private string mCoroutineName = string.Empty;
	/// <summary>
	/// Cleared before each wait loop in the sequences and set by CameraAnimationFinished; the loop
	/// yields every frame until then.
	/// </summary>
	private bool mbNextAnimation;		// trueでアニメーションが完了した

	/// <summary>
	/// ドラマシチュエーション情報の取得
	/// </summary>
	/// <param name="dramaType">ドラマ種類</param>
	/// <returns>ドラマ情報</returns>
	public cDramaSituation.cSituationInfo GetSituation( cDramaSituation.cDramaType dramaType )
	{
		// mSituation is only assigned in Start, so a call before Start, or on an object without a
		// cDramaSituation component, returns null.
		if( mSituation == null )
		{
			return null;
		}
		return mSituation.FindSituation( dramaType );
	}

	//====================================================:
	// 初期化
	//----------------------------------------------------:
	void Start()
	{
		mSituation = gameObject.GetComponent<cDramaSituation>();
	}

	//====================================================:
	// 更新
	//----------------------------------------------------:
	void Update()
	{
		if( mDrama == null ) return;
		// MoveNext runs the enumerator to its next yield; false means it finished. An enumerator
		// with two yields returns true on two frames and false on the third, which sets mbDone and
		// drops the reference so later frames skip it.
		mbDone = !mDrama.MoveNext();
		if( mbDone == true ) mDrama = null;

	}

	void OnDestroy()
	{
		mSituation = null;
		myDoll = null;
		oppDoll = null;
		mDrama = null;
	}

	/// <summary>
	/// ドラマ開始
	/// </summary>
	/// <param name="dramaTitle">ドラマ名</param>
	public void StartDrama( string dramaTitle )
	{
		// Stops a drama started earlier by name so two named sequences do not run at once.
		StopDrama();
		mDramaTitle = dramaTitle;
		mCoroutineName = dramaTitle;
		// Starting by string runs the coroutine at once up to its first yield, so a sequence such
		// as OpeningDrama replaces mDramaTitle with its own camera name before this call returns.
		StartCoroutine( mDramaTitle );
		// Cleared after the start call; the sequences only set mbDone after at least one yield, so
		// this does not hide a finished drama.
		mbDone = false;
	}

	/// <summary>
	/// ドラマ開始
	/// </summary>
	/// <param name="drama">ドラマ</param>
	public void StartDrama( IEnumerator drama  )
	{
		mDrama = drama;
		mbDone = false;
	}

	/// <summary>
	/// ドラマ停止
	/// </summary>
	public void StopDrama()
	{
		// StopCoroutine with a string only stops coroutines started with the string overload, so
		// co_ViewResultUI and the stepped enumerator keep running.
		StopCoroutine( mCoroutineName );
	}

	/// <summary>
	/// ドラマ完了
	/// </summary>
	public bool IsDone()
	{
		// ドラマスキップ
		if( mbEnabledSkip )
		{
			// When skip is enabled, a touch marks the drama done, drops the stepped enumerator
			// and stops a coroutine started by name.
			if( cUtl.CheckTouch() )
			{
				StopDrama();
				mbDone = true;
				mDrama = null;
			}
		}

		// Without a skip touch this reflects only the sequence's own completion or the end of the
		// stepped enumerator.
		return mbDone;
	}


	/// <summary>
	/// オープニングドラマ演出
	/// </summary>
	public IEnumerator OpeningDrama()
	{
		// Camera name a finish message must carry for this sequence's wait loops to advance; the
		// win and lose sequences use "win" and "lose".
		mDramaTitle	=						"entry";
		Debug.Log( "OpeningDrama start" );

		//====================:
		// 使用人形初期化

		// ラウンド情報コンポーネント取得
		GameObject roundInfoObj = GameObject.Find( "RoundInfo" );
		cRoundInfo roundInfo = roundInfoObj.GetComponent<cRoundInfo>();

		// 人形オブジェクト取得
		myDoll  = GameObject.Find( "RaceDoll1" );
		// RaceDoll1 is the player's doll and RaceDoll2 the opponent's, matching player indexes 0
		// and 1 used below.
		oppDoll = GameObject.Find( "RaceDoll2" );

		//====================:
		// エントリー演出
		List<cRaceDollInfo> dollInfoList = new List<cRaceDollInfo>();
		// Index 0 is the player and 1 the opponent, the same order used when drawing each doll's
		// entry info.
		dollInfoList.Add( roundInfo.GetRaceDollInfo( 0 ) );
		dollInfoList.Add( roundInfo.GetRaceDollInfo( 1 ) );

		// 人形の後ろに影を作る
		CreateDollShadow( myDoll );
		CreateDollShadow( oppDoll );

		// カメラが追従するようにする
		BroadcastMessage( "SelectCamera", 1, SendMessageOptions.DontRequireReceiver );

		// エントリー演出開始
		cRaceUI.GetManager().StartEntryDrama();
		RaceEntryView entryView = new RaceEntryView( roundInfo.GetRoundData(), dollInfoList.ToArray(), roundInfo.GetRoundNum() );
		cRaceUI.GetManager().DrawEntryRoundInfo( entryView );


		//====================:
		// プレーヤー演出

		// プレーヤーのみ表示
		ViewDoll( myDoll, true );
		ViewDoll( oppDoll, false );

		cRaceDoll doll1 = myDoll.GetComponent<cRaceDoll>();
		cRaceDollInfo dollInfo1 = cPlayerManager.GetManager().GetPlayerInfo( 0 );

		cRaceUI.GetManager().DrawEntryDollInfo( entryView, 0 );
		AudioSource voice1 = SoundController.Instance.PlayVoice(doll1.GetCharacter(), SoundController.VoiceSituation.Entry);
		// The voice is attached as the speak source only when the doll has a character.
		if( doll1.GetCharacter() != null )
		{
			doll1.GetCharacter().SetSpeakSource( voice1 );
		}

		// ドラマアニメーション再生
		PlayDramaAnimation( cDramaSituation.TargetType.player, cDramaSituation.cDramaType.Entry );

		// Cleared after the animation starts; only a CameraAnimationFinished message named
		// "entry", or stopping the coroutine, ends this loop.
		mbNextAnimation = false;
		while( mbNextAnimation == false )
		{
			yield return null;
		}

		//====================:
		// 相手演出

		// 相手のみ表示
		ViewDoll( myDoll, false );
		ViewDoll( oppDoll, true );

		cRaceDoll doll2 = oppDoll.GetComponent<cRaceDoll>();
		cRaceDollInfo dollInfo2 = cPlayerManager.GetManager().GetPlayerInfo( 1 );

		cRaceUI.GetManager().DrawEntryDollInfo( entryView, 1 );
		AudioSource voice2 = SoundController.Instance.PlayVoice(doll2.GetCharacter(), SoundController.VoiceSituation.Entry); 
		doll2.GetCharacter().SetSpeakSource( voice2 );

		// ドラマアニメーション再生
		PlayDramaAnimation( cDramaSituation.TargetType.enemy, cDramaSituation.cDramaType.Entry );

		// Same handshake for the opponent's animation, so the entry sequence needs two "entry"
		// finish messages in total.
		mbNextAnimation = false;
		while( mbNextAnimation == false )
		{
			yield return null;
		}

		//====================:
		// エントリー演出終了
		BroadcastMessage( "DisabledAllCamera", SendMessageOptions.DontRequireReceiver );

		Debug.Log( "OpeningDrama End" );

		// Reached only after both the player and opponent animations have reported finished.
		mbDone = true;
	}

	/// <summary>
	/// ゴールプレーヤー勝利演出
	/// </summary>
	public IEnumerator GoalWinDrama()
	{
		// The dolls are looked up again here, so this sequence does not depend on OpeningDrama
		// having run first.
		mDramaTitle	=						"win";
		Debug.Log( "GoalWinDrama start" );

		//====================:
		// 演出終了処理

		// BGM停止
		SoundController.Instance.StopBGM();
		// 勝利ジングル再生
		SoundController.Instance.PlayJingle( SoundController.JingleSituation.Win, -1 );

		// 全てのラウンドオブジェクトカメラ用エフェクトが削除
		cRaceEffect.GetEffectManager().RemoveAll();

		//====================:
		// プレーヤー演出

		// プレーヤー人形のみ表示
		myDoll = GameObject.Find( "RaceDoll1" );
		ViewDoll( myDoll, true );
		// 人形の後ろに影を作る
		CreateDollShadow( myDoll );

		// 相手人形を消す
		oppDoll = GameObject.Find( "RaceDoll2" );
		ViewDoll( oppDoll, false );

		GameObject roundInfoObj = GameObject.Find( "RoundInfo" );
		cRoundInfo roundInfo = roundInfoObj.GetComponent<cRoundInfo>();
		cRoundRecord record1 = roundInfo.MakeRoundRecord( 0 );
		cRoundRecord record2 = roundInfo.MakeRoundRecord( 1 );

		// 結果画面表示
		cRaceUI.GetManager().DrawResultView( record1, record2, true );
	
		// プレーヤー音声再生
		cRaceDoll playerdoll = cPlayerManager.GetManager().GetPlayer( 0 );
		AudioSource playervoice = playerdoll.PlayVoice( SoundController.VoiceSituation.Win, -1 );
		playerdoll.GetCharacter().SetSpeakSource( playervoice );

		GameObject roundObj = GameObject.Find( "Round" );
		GameObject cameraGO = roundObj.transform.Find( "Camera" ).gameObject;
		cCameraSelect cam = cameraGO.GetComponent<cCameraSelect>();
		// Camera index 2 of the round's camera selector is the one the effect follows, matching
		// the SelectCamera 2 broadcast below.
		Camera camera = cam.GetCamera( 2 );			// カメラin
		cRaceEffect.GetEffectManager().CreateEffectTrace( 12, camera.gameObject, -1.0f, true );		// 紙吹雪
		cMapManager.GetMapMan().VisibleGoal( false );			// ゴールマーカー非表示

		// ドラマアニメーション再生
		PlayDramaAnimation( cDramaSituation.TargetType.player, cDramaSituation.cDramaType.Win );

		// カメラをInに選択してドラマ
		BroadcastMessage( "SelectCamera", 2, SendMessageOptions.DontRequireReceiver );
		
		// 結果のUIを一定秒数後表示
		StartCoroutine( co_ViewResultUI( cRoundAchievement.Result.Win ) );

		// Three waits in order: the win animation's camera message, the end of the player's voice,
		// then the opponent comment and a fixed pause; the result UI coroutine runs alongside
		// them.
		mbNextAnimation = false;
		while( mbNextAnimation == false )
		{
			yield return null;
		}

		while( SoundController.Instance.IsPlayingVoice( playervoice ) )
		{
			yield return null;
		}

		// ラウンドデータ取得
		cRoundData roundData = roundInfo.GetRoundData();
		// 相手idからセリフ取得
		string dollId = cPlayerManager.GetManager().GetPlayerInfo(1).mDollId;
		// 相手のセリフ表示
		cRaceUI.GetManager().SetEnemyComment( dollId, roundData.MissionSuccessText );

		float blank = 0.0f;
		// Each frame's delta is added before the comparison, so the loop ends on the first frame
		// where the total passes 3 seconds; at a steady 60 fps that is about 181 frames.
		while( ( blank += Time.deltaTime ) <= 3.0f )
		{
			yield return null;
		}

		Debug.Log( "GoalWinDrama End" );

		mbDone = true;
	}


	/// <summary>
	/// ゴールプレーヤー敗北演出
	/// </summary>
	public IEnumerator GoalLoseDrama()
	{
		// Follows the win sequence's structure with the lose jingle, voice and failure text,
		// camera 3 instead of 2, and a different screen effect.
		mDramaTitle	=						"lose";
		Debug.Log( "GoalLoseDrama start" );

		//====================:
		// 演出終了処理

		// BGM停止
		SoundController.Instance.StopBGM();
		// かなしみ風ジングル再生
		SoundController.Instance.PlayJingle( SoundController.JingleSituation.Lose, -1 );

		// 全てのラウンドオブジェクトカメラ用エフェクトが削除
		cRaceEffect.GetEffectManager().RemoveAll();

		//====================:
		// プレーヤー演出

		// プレーヤー人形を表示
		myDoll = GameObject.Find( "RaceDoll1" );
		ViewDoll( myDoll, true );
		// 人形の後ろに影を作る
		CreateDollShadow( myDoll );

		// 相手人形を消す
		oppDoll = GameObject.Find( "RaceDoll2" );
		ViewDoll( oppDoll, false );

		GameObject roundInfoObj = GameObject.Find( "RoundInfo" );
		cRoundInfo roundInfo = roundInfoObj.GetComponent<cRoundInfo>();
		cRoundRecord record1 = roundInfo.MakeRoundRecord( 0 );
		cRoundRecord record2 = roundInfo.MakeRoundRecord( 1 );

		// 結果画面表示
		cRaceUI.GetManager().DrawResultView( record1, record2, false );

		// プレーヤー音声再生
		cRaceDoll playerdoll = cPlayerManager.GetManager().GetPlayer( 0 );
		AudioSource playervoice = playerdoll.PlayVoice( SoundController.VoiceSituation.Lose, -1 );
		playerdoll.GetCharacter().SetSpeakSource( playervoice );

		// 黒背景の画像エフェクト作成
		cRaceEffect effect = cRaceEffect.GetEffectManager();
		// The returned object can be null, so the scale is only adjusted when the effect was
		// created.
		GameObject obj = cRaceEffect.GetEffectManager().CreateEffectTrace( 23, null, new Vector3( 0.0f, 0.0f, -100001.0f ), -1.0f, false );
		if( obj != null )
		{
			obj.GetComponent<cEffectSource>().SetScale( cEffectUtl.AdjustParticleScale() );
		}

		cMapManager.GetMapMan().VisibleGoal( false );			// ゴールマーカー非表示

		// カメラをOutに選択してドラマ
		BroadcastMessage( "SelectCamera", 3, SendMessageOptions.DontRequireReceiver );

		// ドラマアニメーション再生
		PlayDramaAnimation( cDramaSituation.TargetType.player, cDramaSituation.cDramaType.Lose );

		// 結果のUIを一定秒数後表示
		StartCoroutine( co_ViewResultUI( cRoundAchievement.Result.Lose ) );

		// Waits for a camera message named "lose", then for the voice, before the opponent's
		// failure comment and the 3-second pause.
		mbNextAnimation = false;
		while( mbNextAnimation == false )
		{
			yield return null;
		}

		while( SoundController.Instance.IsPlayingVoice( playervoice ) )
		{
			yield return null;
		}

		// ラウンドデータ取得
		cRoundData roundData = roundInfo.GetRoundData();
		// 相手idからセリフ取得
		string dollId = cPlayerManager.GetManager().GetPlayerInfo(1).mDollId;
		// 相手のセリフ表示
		cRaceUI.GetManager().SetEnemyComment( dollId, roundData.MissionFailureText );

		float blank = 0.0f;
		while( ( blank += Time.deltaTime ) <= 3.0f )
		{
			yield return null;
		}

		Debug.Log( "GoalLoseDrama End" );

		mbDone = true;
	}

	/// <summary>
	/// 結果表示
	/// </summary>
	/// <param name="result">渡した情報判定を再生する</param>
	IEnumerator co_ViewResultUI( cRoundAchievement.Result result )
	{
		// Runs as its own coroutine, so this 2-second delay overlaps the sequence's waits rather
		// than adding to them.
		yield return new WaitForSeconds( 2.0f );

		// A missing Round object or cRaceUI component ends this silently without showing the
		// result.
		GameObject round = GameObject.Find( "Round" );
		if( round != null )
		{
			cRaceUI ui = round.GetComponent<cRaceUI>();
			if( ui != null )
			{
				ui.GoalDrama( result );
			}
		}
	}

	/// <summary>
	/// 後ろに影を作ります
	/// </summary>
	/// <param name="go">影を作りたい人形</param>
	private void CreateDollShadow( GameObject go )
	{
		// A missing object, cRaceDoll component or bone named "Y" ends the method without creating
		// the shadow effect.
		if( go == null )
			return;

		cRaceDoll doll = go.GetComponent<cRaceDoll>();
		if( doll == null )
			return;

		Transform bone = doll.SearchBoneTransform( "Y" );
		if( bone == null )
			return;

		cRaceEffect.GetEffectManager().CreateEffectTrace( 14, bone.gameObject, -1.0f, false );
	}

	/// <summary>
	/// ドラマのアニメーションを再生
	/// </summary>
	/// <param name="target">ターゲット</param>
	/// <param name="dramaType">ドラマ種類</param>
	private void PlayDramaAnimation( cDramaSituation.TargetType target, cDramaSituation.cDramaType dramaType )
	{
		// Forwards to cDramaSituation, which finds the motion for this situation and target and
		// plays it on that doll's cPlayerAnimation; nothing plays if any lookup fails.
		mSituation.PlayDramaAnimation( target, dramaType );
	}

	/// <summary>
	/// 人形表示切り替え
	/// </summary>
	/// <param name="dollObj">人形オブジェクト</param>
	/// <param name="bActive">true:表示, false:非表示</param>
	private void ViewDoll( GameObject dollObj ,bool bActive )
	{
		if( dollObj == null )
		{
			return;
		}

		cRaceDoll racedoll = dollObj.GetComponent<cRaceDoll>();
		if( racedoll == null )
		{
			return;
		}

		racedoll.ChangeView( bActive );
	}
	

	/// <summary>
	/// カメラアニメーション完了コールバック
	/// </summary>
	public void CameraAnimationFinished( object message )
	{
		// The message is cast without a type check, so senders must pass a cCameraMessage.
		cDramaSituation.cCameraMessage camMessage = (cDramaSituation.cCameraMessage)message;

		// Messages for other cameras are ignored; only a name equal to the current mDramaTitle
		// releases a waiting sequence.
		if( camMessage.mCameraName.Equals( mDramaTitle ) == false )
		{
			return;
		}

		mbNextAnimation = true;
	}
}
