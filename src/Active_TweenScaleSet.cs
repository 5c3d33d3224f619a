/*
 * Enables a TweenScale on the active object found by the target's name.
 */
using UnityEngine;

public class Active_TweenScaleSet : MonoBehaviour {

	public TweenScale target_Obj;

	public void tScale_Start() {
		TweenScale objTweenScale = GameObject.Find(target_Obj.name).GetComponent<TweenScale>();
		objTweenScale.enabled = true;
	}
}
