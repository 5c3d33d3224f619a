using UnityEngine;

/// <summary>
/// スタミナ情報のビューのクラス
/// </summary>
[System.Serializable]
public class cStaminaInfoView
{
	/// <summary>
	/// 親ゲームオブジェクト
	/// </summary>
	Transform mRootUITrans;
	
	/// <summary>
	/// This prefix is joined directly to each name below, so it has to keep its trailing slash.
	/// </summary>
	string mRootObjectName = "Anchor(topleft)/left_slide/Sprite (cmn_bg03)/";

	/// <summary>
	/// スタミナゲームオブジェクト名
	/// </summary>
	string mStaminaObjectName = "Label/cmn_font(minhp)";
	
	/// <summary>
	/// スタミナ最大数の親ゲームオブジェクト
	/// </summary>
	string mStaminaMaxObjectName = "Label/cmn_font(maxhp)";

	/// <summary>
	/// スタミナバーゲームオブジェクト名
	/// </summary>
	string mStaminaBarObjectName = "Sprite (cmn_bar02)";

	/// <summary>
	/// 回復時間ゲームオブジェクト名
	/// </summary>
	string mRecoverIntervalObjectName = "Label/cmn_font(wait)";

	/// <summary>
	/// スタミナ情報を元にビューをセットするメソッド
	/// </summary>
	/// <param name="info">スタミナ情報</param>
	/// <param name="trans">親オブジェクトのトランスフォーム</param>
	public void SetStaminaInfo( cStaminaInfo info, Transform trans )
	{
		// Every setter below looks objects up from this root, so the root must be assigned before
		// any of them is called on its own.
		mRootUITrans = trans;
		// 現時点でのスタミナ量を設定
		SetStamina( info.Stamina );

		// 最大スタミナ量を設定
		SetStaminaMax( info.StaminaMax );

		// バーのセット
		// AR制限時間（回復にかかる時間）レートを元に表示
		SetStaminaBar( info.GetStaminaRate() );

		// 回復にかかる時間を設定
		// AR制限時間（回復にかかる時間）[秒]のセット
		SetRecoverInterval( info.Second );			
	}

	//数値データ
	/// <summary>
	/// 現時点でのスタミナ量を表示する
	/// </summary>
	public void SetStamina( int stamina )
	{
		// オブジェクトが設定されていなければ終了
		if ( string.IsNullOrEmpty( mStaminaObjectName ) )
		{
			return;
		}

		// ゲームオブジェクトの取り出し
		Transform uiTransform = mRootUITrans.Find( mRootObjectName + mStaminaObjectName );

		// ゲームオブジェクトがなければ終了
		if ( uiTransform == null )
		{
			return;
		}
		
		// ゲームオブジェクトが持っているラベルを取り出す
		UILabel label = uiTransform.GetComponent<UILabel>();

		// 持っていなければ終了
		if ( label == null )
		{
			return;
		}

		// スタミナ設定
		label.text = stamina.ToString();
	}

	/// <summary>
	/// 最大スタミナ量を表示する
	/// </summary>
	public void SetStaminaMax( int stamina )
	{
		// オブジェクトが設定されていなければ終了
		if ( string.IsNullOrEmpty( mStaminaMaxObjectName ) )
		{
			return;
		}

		// ゲームオブジェクトの取り出し
		Transform uiTransform = mRootUITrans.Find( mRootObjectName + mStaminaMaxObjectName );

		// ゲームオブジェクトがなければ終了
		if ( uiTransform == null )
		{
			return;
		}

		// ゲームオブジェクトが持っているラベルを取り出す
		UILabel label = uiTransform.GetComponent<UILabel>();

		// 持っていなければ終了
		if ( label == null ) 
		{
			return;
		}

		// 最大スタミナ量を設定
		label.text = stamina.ToString();
	}

	/// <summary>
	/// スタミナの残量を表示する
	/// </summary>
	public void SetStaminaBar( float rate )
	{
		// オブジェクトが設定されていなければ終了
		if ( string.IsNullOrEmpty( mStaminaBarObjectName ) )
		{
			return;
		}
		
		// ゲームオブジェクトの取り出し
		Transform uiTransform = mRootUITrans.Find( mRootObjectName + mStaminaBarObjectName );

		// ゲームオブジェクトがなければ終了
		if ( uiTransform == null )
		{
			return;
		}

		// ゲームオブジェクトが持っているスプライトを取り出す
		UISprite sprite = uiTransform.GetComponent<UISprite>();

		// 持っていなければ終了
		if ( sprite == null ) 
		{
			return;
		}
		
		// スタミナの残量で表示を変える
		sprite.fillAmount = rate;
	}

	/// <summary>
	/// スタミナの回復時間を表示する
	/// </summary>
	public void SetRecoverInterval( int second )
	{
		// オブジェクトが設定されていなければ終了
		if ( string.IsNullOrEmpty( mRecoverIntervalObjectName ) )
		{
			return;
		}
		
		// ゲームオブジェクトの取り出し
		Transform uiTransform = mRootUITrans.Find( mRootObjectName + mRecoverIntervalObjectName );

		// ゲームオブジェクトがなければ終了
		if ( uiTransform == null )
		{
			return;
		}
		
		// ゲームオブジェクトが持っているラベルを取り出す
		UILabel label = uiTransform.GetComponent<UILabel>();

		// 持っていなければ終了
		if ( label == null ) 
		{
			return;
		}
		
		// 回復にかかる時間を分：秒に変更する
		label.text = MinuteSecondString( second );
	}

	/// <summary>
	/// 秒数文字列取得
	/// </summary>
	/// <param name="second">秒数</param>
	/// <returns>秒数文字列</returns>
	private string MinuteSecondString( int second )
	{
		// Zero or negative time gives an empty string, so the countdown is blank when nothing is
		// recovering.
		if ( second <= 0 )
		{
			return string.Empty;
		}

		// 125 seconds gives "2:05". Minutes never roll over into hours, so 3600 seconds gives
		// "60:00".
		int minute = second / 60;						// 分
		int secondValue = second - minute * 60;			// 秒
		return string.Format( "{0}:{1:D2}", minute, secondValue );
	}
}
