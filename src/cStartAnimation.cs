/*
 * Plays the default clip of this object's Animation whenever animStart is called.
 */
using UnityEngine;

public class cStartAnimation : MonoBehaviour {
	
	//アニメーション開始
	public void animStart(){

		Animation _animationMan = gameObject.GetComponent<Animation>();
		_animationMan.Play();
	}
}
