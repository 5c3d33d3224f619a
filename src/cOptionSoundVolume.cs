/*
 * Handlers for option volume bars: each reads UIProgressBar.current.value and passes it to
 * SoundController.Instance, so each must run while a bar is current, as in that bar's change
 * callback.
 */
using UnityEngine;

public class cOptionSoundVolume : MonoBehaviour {
//------------------------------------------------------------
//	バックグラウンドミュージック
//------------------------------------------------------------
	public void ChangeBgm() {
		// One bar sets both the BGM and the jingle volume to the same value.
		float value = UIProgressBar.current.value;
		SoundController.Instance.SetBgmVolume(value);
		SoundController.Instance.SetJingleVolume(value);
	}

//------------------------------------------------------------
//	サウンドエフェクト
//------------------------------------------------------------
	public void ChangeSe() {
		float value = UIProgressBar.current.value;
		SoundController.Instance.SetSfxVolume(value);
	}
//------------------------------------------------------------
//	ボイス
//------------------------------------------------------------
	public void ChangeVoice() {
		float value = UIProgressBar.current.value;
		SoundController.Instance.SetVoiceVolume(value);
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
