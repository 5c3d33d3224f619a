/*
 * Each frame reads the heat level of player 0's doll; when it changes, swaps the overheat effect
 * traced to the doll's head and turns the overheat screen effect and camera on or off. Update
 * feeds the level into HeatLevel, whose setter acts only when the value changes. mHeatEffectIds
 * maps a level to an effect ID, with -1 meaning no effect. Freeze and Defrost stop and resume this
 * polling.
 */
using UnityEngine;

/// <summary>
/// レース中の警告ガイド
/// </summary>
public class cRaceGuide : MonoBehaviour 
{
	//! 暑さ警告エフェクトID
	int[] mHeatEffectIds = { -1, 19, 20, 21 };

	//! 現在の暑さレベル
	private int mHeatLevel = 0;

	/// <summary>
	/// 起動時に呼ばれる
	/// </summary>
	void Start () 
	{
	
	}

	/// <summary>
	/// 解体時に呼ばれる
	/// </summary>
	void OnDestroy()
	{
	}
	
	/// <summary>
	/// 毎フレーム呼ばれる
	/// </summary>
	void Update () 
	{
		// While frozen, the current effect and camera state stay as they are.
		if (m_boolFreeze) {
			return;
		}
		
		UpdateOverHeatGuide();
	}


	#region オーバヒートガイド
	/// <summary>
	/// オーバヒートのガイドを更新する
	/// </summary>
	void UpdateOverHeatGuide()
	{
		cPlayerManager pm = cPlayerManager.GetManager();
		if (pm == null) {
			return;
		}
		
		cRaceDoll doll = pm.GetPlayer( 0 );
		if ( doll == null ) {
			return;
		}
		
		HeatLevel = doll.GetVitalEmotion();
	}

	//! オーバーヒートレベル
	private int heatLevel = 0;
	//! オーバーヒートレベルプロ
	public int HeatLevel {
		get { return heatLevel; }
		set {
			// For a change from 0 to 2, the old head effect is removed, effect 20 is created, and
			// then the screen effect and camera follow the doll's overheat state.
			if (heatLevel != value) {					
				ViewOverHeatEffect(value);
				ChangeOverHeat(IsOverHeat());
			}
			// Assigned after the side effects, which do not read it.
			heatLevel = value;
		}
	}

	/// <summary>
	/// ドールの周りで表示するオーバヒートのエフェクト
	/// </summary>
	void ChangeHeatEffect() 
	{
		int oldHeatLevel = mHeatLevel;

		cRaceDoll doll = cPlayerManager.GetManager().GetPlayer( 0 );
		if ( doll == null ) {
			return;
		}
		
		mHeatLevel = doll.GetVitalEmotion();

		bool chg = (mHeatLevel != oldHeatLevel);
		// レベルの変化がなければ終了
		if (chg) {
			
			// エフェクトの表示
			cRaceEffect re = cRaceEffect.GetEffectManager();
			if (re != null) {
				Transform t = doll.SearchBoneTransform("Y/X/waist/breast/neck/head");
				if (t != null) {
					// 古いエフェクトを削除
					re.RemoveGroup(t.gameObject, cRaceEffect.Group.OverHeat);
					
					// 新しいレベルのエフェクト			
					if (mHeatLevel >= 0 && mHeatLevel < mHeatEffectIds.Length) {	
						int effectId = mHeatEffectIds[mHeatLevel];
						if (effectId >= 0) {
							re.CreateEffectTrace(effectId, t.gameObject, -1f, true);
						}
					}
				}
			}
			
			// オーバーヒート状態
			if (doll.IsOverHeat()) {
				ChangeOverHeat(chg);
			}
		}
	}
		

	/// <summary>
	/// オーバーヒートのエフェクトとカメラの切り替えを行う
	/// </summary>	
	void ChangeOverHeat(bool bPlay)
	{
		// Either branch calls cCameraManager.GetManager() without a null check.
		cRaceEffect re = cRaceEffect.GetEffectManager();
		
		if (bPlay) {
			Debug.Log("OverHeatEffect");
					
			if (re != null) {
				// 警告画面のエフェクトを表示する
				GameObject uiGO = GameObject.Find("GUI");
				if (uiGO != null) {
					// Created only when a "GUI" object exists, though the object itself is not
					// used; with no target it follows nothing and never expires.
					GameObject effGO = re.CreateEffectTrace(18, null, new Vector3(0, 0, -100001.0f), -1f, false);						
					
					if (effGO != null) {
						effGO.GetComponent<cEffectSource>().SetScale(cEffectUtl.AdjustParticleScale());
					}
				}
			}	
			cCameraManager.GetManager().SetOverHeat();
		}
		else {
			// Uses re only when the manager exists, like the branch above; the camera returns
			// to normal either way when leaving overheat.
			if (re != null) {
				re.RemoveGroup(cRaceEffect.Group.Alert);
			}
			cCameraManager.GetManager().SetNormalCamera();
		}
	}
	

	
	/// <summary>
	/// 自分がオーバーヒートかどうか
	/// </summary>
	bool IsOverHeat()
	{
		cRaceDoll doll = cPlayerManager.GetManager().GetPlayer(0);
		
		if ( doll == null ) {
			return false;
		}
		
		return doll.IsOverHeat();
	}
	
	/// <summary>
	/// オーバヒート・エフェクトの表示
	/// </summary>
	public void ViewOverHeatEffect(int level)
	{	
		cRaceDoll doll = cPlayerManager.GetManager().GetPlayer(0);
		if (doll == null) {
			return;
		}

		cRaceEffect re = cRaceEffect.GetEffectManager();
		if (re == null) {
			return;
		}
		
		// The head bone; if it is missing, no effect changes.
		Transform t = doll.SearchBoneTransform("Y/X/waist/breast/neck/head");
		if (t != null) {
			// 古いエフェクトを削除
			re.RemoveGroup(t.gameObject, cRaceEffect.Group.OverHeat);
					
			// 新しいレベルのエフェクト			
			if (level >= 0 && level < mHeatEffectIds.Length) {	
				// Level 0 maps to -1 and shows nothing; level 3 gives 21, and levels outside 0–3
				// also show nothing.
				int effectId = mHeatEffectIds[level];
				if (effectId >= 0) {
					re.CreateEffectTrace(effectId, t.gameObject, -1f, true);
				}
			}
		}

	}

	#endregion //オーバーヒートガイド
	
	/// <summary>
	/// 呼び出された時点のガイドは止まって、常時表示は行われない
	/// </summary>
	public void Freeze()
	{		
		// Only Update checks this flag; calling ViewOverHeatEffect directly still works while
		// frozen.
		m_boolFreeze = true;
	}
	
	/// <summary>
	/// 呼び出された時点のガイドは動き出し、常時表示が行われる
	/// </summary>
	public void Defrost()
	{	
		m_boolFreeze = false;
	}
	
	//! フリーズ
	bool m_boolFreeze = false;
}
