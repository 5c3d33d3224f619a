/*
 * Unity component whose public methods show or hide its own GameObject, stop or play every
 * Animation found beneath it, or turn off UIButton components beneath it.
 */
using UnityEngine;

public class cSetActive : MonoBehaviour {

	public cSetActive(){
	}

	public void Show(){
		gameObject.SetActive(true);
	}

	public void Hide(){
		gameObject.SetActive(false);
	}

	public void StopAnimation(){
		GameObject thisgameObject = this.gameObject;
		// Activated first because GetComponentsInChildren skips inactive objects by default.
		thisgameObject.SetActive(true);
		
		Debug.Log("----- StopAnim1 : "+thisgameObject.name);
		Animation[] anims = thisgameObject.GetComponentsInChildren<Animation>();
		foreach (Animation anim in anims) {
			Debug.Log(" - "+anim.name);
			anim.Stop();
		}
		// Leaves the object hidden once its animations are stopped.
		thisgameObject.SetActive(false);

	}
	
	public void StartAnimation(){
		GameObject thisgameObject = this.gameObject;
		thisgameObject.SetActive(true);

		Debug.Log("----- StartAnim1 : "+thisgameObject.name);
		Animation[] anims = thisgameObject.GetComponentsInChildren<Animation>();
		foreach (Animation anim in anims) {
			Debug.Log(" - "+anim.name);
			anim.Play();
		}
		thisgameObject.SetActive(true);
	}

	public void DisableUIButton(){

		GameObject thisgameObject = this.gameObject;
		// Nothing is activated here, so buttons under inactive objects are not found.
		UIButton[] buttons = thisgameObject.GetComponentsInChildren<UIButton>();
		foreach (UIButton bt in buttons) {
			bt.enabled = false;
		}
	}

	public void dummy(){
	}
}
