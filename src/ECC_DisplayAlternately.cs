/*
 * Alternates visibility between the UIWidgets under objectA and objectB every Interval seconds.
 * Every instance keeps the same phase, because the phase comes from Time.realtimeSinceStartup and
 * not from a timer per object. Start and OnEnable set the current side at once. Update flips the
 * side only when the clock crosses a half-period, and UpdateVisible enables one group's widgets
 * while disabling the other's.
 */
using UnityEngine;
using System;

public class ECC_DisplayAlternately : MonoBehaviour {
	public GameObject objectA;
	public GameObject objectB;

	public bool objectAChild =true;
	public bool objectBChild =true;

	// 共通の点滅間隔（秒単位）
	public float Interval = 0.5F;
	private bool turn;

	/// <summary>
	/// Example: with Interval 0.5 and 1.3 s since startup, 1.3 % 1.0 = 0.3, which is below 0.5, so
	/// side A shows at once instead of waiting for the next flip.
	/// </summary>
	void Start () {
		// ゲーム開始直後にブリンクが途中で再生を始めてしまう問題の対策
		float time = (Time.realtimeSinceStartup % (Interval * 2f));
		if(time < Interval){
			turn = true;
		}
		else if(Interval <= time){
			if(turn){
				turn = false;
			}
		}
		UpdateVisible(turn);
	}

	void OnEnable () {
		// ゲーム開始直後にブリンクが途中で再生を始めてしまう問題の対策
		float time = (Time.realtimeSinceStartup % (Interval * 2f));
		if(time < Interval){
			turn = true;
		}
		else if(Interval <= time){
			if(turn){
				turn = false;
			}
		}
		UpdateVisible(turn);
	}

	void Update () {
		// 現在の共通時間[0.0, (Interval * 2f)]を取得
		float time = (Time.realtimeSinceStartup % (Interval * 2f));
		if(time < Interval){
			if(!turn){
				turn = true;
				UpdateVisible(turn);
			}
		}
		else if(Interval <= time){
			if(turn){
				turn=false;
				UpdateVisible(turn);
			}
		}
	}

	private void UpdateVisible(bool sideA){
		UIWidget[] componentsA;
		if(objectAChild){
			componentsA = objectA.GetComponentsInChildren<UIWidget>();
		}
		else{
			componentsA = objectA.GetComponents<UIWidget>();
		}

		UIWidget[] componentsB;
		if(objectBChild){
			componentsB = objectB.GetComponentsInChildren<UIWidget>();
		}
		else{
			componentsB = objectB.GetComponents<UIWidget>();
		}

		Array.ForEach(componentsA, (obj)=>{obj.enabled=sideA;});
		Array.ForEach(componentsB, (obj)=>{obj.enabled=!sideA;});
	}
}
