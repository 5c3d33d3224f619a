/*
 * Enables the TweenScale on this same GameObject, starting its tween.
 */
using UnityEngine;

public class Active_TweenScale : MonoBehaviour {

	public void tScale_Start() {
		TweenScale objTweenScale = gameObject.GetComponent<TweenScale>();
		objTweenScale.enabled = true;
	}
}
