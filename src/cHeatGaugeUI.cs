//---------------------------------------------------------------
//! @file   cHeatGaugeUI.cs
//! @brief  熱量に合わせてゲージ更新するクラス
//---------------------------------------------------------------

using UnityEngine;

/// <summary>
/// 熱量ゲージの描画コントローラー
/// </summary>
public class cHeatGaugeUI : MonoBehaviour
{
	
	// ゲージの構成画像
	private string[] iconName = {	"Sprite(race_icon30)",
									"Sprite(race_icon31)",
									"Sprite(race_icon32)",
									"Sprite(race_icon33)"
	}; 
	//! ゲージMIN時の熱量割合
	private float RangeMin = 0.35f;
	//! ゲージMAX時の熱量割合
	private float RangeMax = 0.875f;
	

	/// <summary>
	/// Each icon is looked up once by its global name. Missing objects are still added as null, so
	/// list positions keep matching heat levels.
	/// </summary>
	void Start()
	{		
		for(int i = 0; i < iconName.Length; i++ )
		{
			GameObject gmr = GameObject.Find(iconName[i]);
			iconObject.Add( gmr );
		}
		
		// Level 0 shows only the first icon until the first Update.
		ChangeHeatIcon(0); // アイコン初期化
	}
	
	private void Update()
	{
		UpdateHeatGauge();
		UpdateHeatIcon();
	}
	
	/// <summary>
	/// 熱量に合わせてゲージ更新する
	/// </summary>
	private void UpdateHeatGauge()
	{
		var t = transform.Find("Gauge");
		if(t == null ) { return; }
		
		cRaceDoll	instDoll	= cPlayerManager.GetManager().GetPlayer(0);
		if( instDoll == null ) { return; }
	
		cTemperature temperature = instDoll.gameObject.GetComponent< cTemperature >();
		
		//!現在の熱量の割合を算出
		float r = temperature.GetGaugeRatio();
		// The gauge ratio 0..1 is mapped into the 0.35..0.875 band, e.g. 0.5 becomes 0.5 × 0.525 +
		// 0.35 = 0.6125. The clamp only matters if the ratio falls outside 0..1.
		float range = RangeMax - RangeMin;
		r = r * range + RangeMin;

		//!ゲージを更新
		r = Mathf.Clamp01(r);
		cSpriteUtl.UpdateFillAmount( t.gameObject, r );
	}
	
	#region アイコン関連
	//! アイコンゲームオブジェクトのリスト
	private System.Collections.Generic.List< GameObject > iconObject
		= new System.Collections.Generic.List< GameObject >();
	
	/// <summary>
	/// 熱量(ヒートレベル)に合わせてアイコン変更
	/// </summary>
	private void UpdateHeatIcon()
	{
		cRaceDoll playerdoll = cPlayerManager.GetManager().GetPlayer(0);
		if(playerdoll == null)
		{
			return;
		}
		
		int level = 0;
		// Overheat forces the last icon (index 3), whatever heat level the temperature reports.
		bool isOverheat = playerdoll.IsOverHeat();
		if(isOverheat)
			level = iconName.Length - 1;
		else
		{
			cTemperature temp = playerdoll.gameObject.GetComponent<cTemperature>();
			level = temp.GetHeatLevel();
		}
		ChangeHeatIcon( level );
	}
	
	/// <summary>
	/// 指定したヒートレベルに変更する
	/// </summary>
	/// <param name='level'>
	/// Level.
	/// </param>
	private void ChangeHeatIcon( int level )
	{
		// A negative level leaves the icons as they are; a level at or above the icon count hides
		// them all.
		if(level < 0)
			return;
		
		
		for(int i = 0; i < iconObject.Count; i++)
		{
			if(iconObject[i] == null)
				continue;
			
			bool bActive = (i == level);
			iconObject[i].SetActive( bActive );
		}
	}
	
	#endregion
}
