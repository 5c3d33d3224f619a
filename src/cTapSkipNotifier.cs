/*
 * Registers itself with refController each time it is enabled, replacing the controller's previous
 * notifier.
 */
using UnityEngine;

public class cTapSkipNotifier : MonoBehaviour {
	
	public cTapSkipController refController;
	public UITweener[] skipTweens;

	void OnEnable()
	{
		SendNotifier();
	}

	public void SendNotifier()
	{
		refController.SetNotifier( this );
	}
}
