//---------------------------------------------------------------
//! @file   cRaceTimeUI.cs
//! @brief  レース時間表示
//---------------------------------------------------------------

using UnityEngine;

/// <summary>
/// ゲームの時間表示
/// </summary>
public class cRaceTimeUI : MonoBehaviour
{
	//====================================================
	// メンバ
	//====================================================
	private GameObject mRoundObj;
	/// <summary>
	/// Taken in Start from the cStopWatch on the "Round" object; Update relies on it being found.
	/// </summary>
	private cStopWatch RaceTimer;				// 分、秒、ミリ秒単位のタイマーを取得
	
	public string labelSecond = "TimeLabelA";	// 秒数を表示したいレーベル名	
	public string labelMilliSecond = "TimeLabelB";	// ミリ秒数を表示したいレーベル名


	//====================================================
	// メソッド
	//====================================================
	/// <summary>
	/// 初期化
	/// </summary>
	private void Start()
	{		
		mRoundObj = GameObject.Find( "Round" );
		RaceTimer = mRoundObj.GetComponent<cStopWatch>();
	}
	
	/// <summary>
	/// フレーム更新
	/// </summary>
	private void Update()
	{
		// Only whether cRound exists is checked; the time itself comes from RaceTimer.
		cRound round = mRoundObj.GetComponent< cRound >();
		if( round != null )
		{
			// タイマー値書き込み
			float time = RaceTimer.ElapsedTime;
			
			//秒の表示
			if(labelSecond != null)
			{
				GameObject tLabel = GameObject.Find( labelSecond );
				// Shows seconds with two decimals and no minutes, e.g. 65.432 becomes "65.43".
				cNguiUtl.SetLabel( tLabel, time.ToString("00.00") );
			}
	
		}
	}
	
	void WriteLabel( GameObject target, int intValue )
	{
		if(target == null )
		{
			return;
		}
		
		UILabel label = target.GetComponent< UILabel >();
		if( label == null )
		{
			return;
		}
		
		// At least two digits, e.g. 7 becomes "07" and 123 stays "123".
		label.text = intValue.ToString("00");
	}
}
