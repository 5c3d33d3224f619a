/*
 * Keeps the most recently registered notifier, and when skip is pressed it speeds up that
 * notifier's tweens.
 */
using UnityEngine;

public class cTapSkipController : MonoBehaviour {

	private cTapSkipNotifier currentNotifier = null;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	

	public void OnSkipPressed()
	{
		skip();
	}

	public void SetNotifier( cTapSkipNotifier notifier )
	{
		currentNotifier = notifier;
	}

	void skip()
	{
		if (currentNotifier == null) {
			return;
		}

		// Each inactive tween object is activated, then given a 0.01 s duration and no delay so
		// that it finishes almost at once.
		foreach (UITweener tween in currentNotifier.skipTweens) {
			if (! tween.gameObject.activeSelf) {
				tween.gameObject.SetActive( true );
			}
			tween.duration = 0.01f;
			tween.delay = 0f;
		}
	}
}
