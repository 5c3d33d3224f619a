//---------------------------------------------------------------
//! @file   cRaceProgressUI.cs
//! @brief  進捗コントローラー
//---------------------------------------------------------------

using UnityEngine;

/// <summary>
/// 進捗ゲージの描画コントローラー
/// </summary>
public class cRaceProgressUI : MonoBehaviour
{
	/// <summary>
	/// The doll whose progress is shown. While it is null, the slider keeps its last value.
	/// </summary>
	public GameObject	mDollGO;	
	
	//====================================================
	// 起動周り
	//====================================================
	/// <summary>
	/// 初期化
	/// </summary>
	private void Start()
	{
		// Without "Foreground", Start returns before the slider is reset.
		Transform bgTr = transform.FindChild( "Foreground" );
		if(bgTr == null)
		{
			return;
		}
		
		//--------------------------------------------------
		// 背景画像のサイズを取得
		UIWidget bgWidget = bgTr.gameObject.GetComponent<UIWidget>();
		// GetComponentInChildren also checks this object itself; the slider starts at 0.
		UISlider slider = this.gameObject.GetComponentInChildren<UISlider>();
		Vector2 sizeBg = new Vector2( bgWidget.width, bgWidget.height );
		slider.value = 0.0f;
	}
	
	/// <summary>
	/// フレーム更新
	/// </summary>
	private void Update()
	{
		//--------------------------------------------------
		// メーターの更新
		UpdateMapMeter();
	}
	
	//====================================================
	// ゲージ更新
	//====================================================
	/// <summary>
	/// ゲージ更新処理
	/// </summary>
	private void UpdateMapMeter()
	{
		UpdateMapMeter( mDollGO );
	}
	
	/// <summary>
	/// ゲージ更新処理
	/// </summary>
	/// <param name="dollGO">
	/// A <see cref="GameObject"/>
	/// </param>
	private void UpdateMapMeter( GameObject dollGO )
	{
		if(dollGO == null)
		{
			return; // インスタンスが無い場合はフレーム処理を呼ばないように設定
		}
		
		//--------------------------------------------------
		// 割合取得
		float progressRate = CalcProgressRate( dollGO );
		
		//--------------------------------------------------
		// もろもろ取得
		UISlider slider = this.GetComponent<UISlider>();
		// Update reads the UISlider on this object only, not on its children.
		if(slider == null)
		{
			return;
		}
		
		slider.value = progressRate;
	}
	
	/// <summary>
	/// 進捗割合を計算する
	/// </summary>
	/// <param name="dollGO">
	/// A <see cref="GameObject"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Single"/>
	/// </returns>
	private float CalcProgressRate( GameObject dollGO )
	{		
		if(dollGO == null )
		{
			return 0.0f;
		}
		
		// Every lookup is repeated each frame. Any missing piece gives 0, so the slider shows the
		// start.
		GameObject roundInfoGO = GameObject.Find( "RoundInfo" );
		if( roundInfoGO == null )
		{
			return 0.0f; // 値おかしかったら先に行かないように
		}
		
		cRoundInfo roundInfo = roundInfoGO.GetComponent< cRoundInfo >();
		if( roundInfo == null )
		{
			return 0.0f; // 値変だったら先へ進まない
		}
		
		cMapInfo map = roundInfo.GetMapInfo();
		if( map == null )
		{
			return 0.0f;
		}

		// マップサイズ取得
		float mapSize = map.GetGoalLength();
		// A goal length of zero or less returns 0 instead of dividing.
		if(mapSize <= 0.0f)
		{
			return 0.0f;	// ゼロ割対策
		}
		
		cRaceDoll doll = dollGO.GetComponent< cRaceDoll >();
		if(doll == null)
		{
			return 0.0f;
		}
		
		// ドール距離
		float dollMileage = doll.GetMileage();
		
		
		//--------------------------------------------------
		// プレイヤーの現在位置を％で出す
		float progressRate = dollMileage / mapSize;
		// E.g. mileage 450 on a 1500 goal gives 0.3; past the goal the value is clamped to 1.
		progressRate = Mathf.Clamp01( progressRate );

		return progressRate;
	}
}
