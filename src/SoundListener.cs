/*
 * Lets a scene object play one configured sound through SoundController.Instance and keep its
 * volume and pitch in step with values set in the inspector or by code. SoundInfo carries the
 * group, id, loop flag and default levels. SoundListener plays that sound on enable, optionally
 * after a delay, and stops it on disable. Each Update pushes m_volume and m_pitch through the
 * Volume and Pitch properties, which call the controller only when the value changed and the sound
 * allows it. SetVolume and SetPitch only write those inputs, so they take effect on the next
 * Update.
 */
using System.Collections;

using UnityEngine;

[System.Serializable]
public class SoundInfo {
	[SerializeField]
	SoundController.eGroup m_group;
	public SoundController.eGroup Group {
		get{ return m_group; }	
	}

	[SerializeField]
	int m_id;
	public int Id {
		get{ return m_id; }	
	}

	[SerializeField]
	bool m_loop;
	public bool Loop {
		get{ return m_loop; }	
	}

	[SerializeField]
	bool m_changeableVolume;
	public bool ChangeableVolume {
		get{ return m_changeableVolume; }	
	}
	[SerializeField]
	float m_volume;
	public float Volume {
		get{ return m_volume; }	
	}

	[SerializeField]
	bool m_changeablePitch;
	public bool ChangeablePitch {
		get{ return m_changeablePitch; }	
	}
	[SerializeField]
	float m_pitch;
	public float Pitch {
		get{ return m_pitch; }	
	}

	public void SetGroup(SoundController.eGroup group){
		m_group = group;
	}

	public void SetId(int id){
		m_id = id;
	}
}

public class SoundListener : MonoBehaviour {
	[SerializeField]
	private SoundInfo Sound;
	[SerializeField]
	private bool PlayOnEnable = true;
	[SerializeField]
	private bool StopOnDisable = true;

	[Tooltip("デフォルト値はSound.Volumeで上書きされます。")]
	[SerializeField]
	[Range(0f, 3f)]
	float m_volume = 1.0f;				// 入力値に使います(基本formatはSound.Volume)
	/// <summary>
	/// Starts at 0, so the first assignment of a nonzero default counts as a change and is sent to
	/// the controller.
	/// </summary>
	private float volume;				// 前回フレームから値が変わっていたら、Soundtontroller.SetVolumeを呼び出して変更します

	[Tooltip("デフォルト値はSound.Pitchで上書きされます。")]
	[SerializeField]
	[Range(0f, 3f)]
	float m_pitch = 1.0f;
	private float pitch;
	[SerializeField]
	private float PlayDelaySecond;			// 0なら瞬時に再生します。

	public float Volume {
		get { return volume;}
		set { 
			if (Sound.ChangeableVolume == false) { 
				return;
			}
			if (volume != value) {
				volume = value;
				if (SoundController.Instance != null) { 
					SoundController.Instance.SetVolume(Sound.Group, Sound.Id, volume);	
				}
			}
		}
	}
	
	public float Pitch {
		get { return pitch;}
		set { 
			if (Sound.ChangeablePitch == false) { 
				return;
			}
			if (pitch != value) {
				pitch = value;
				if (SoundController.Instance != null) { 
					SoundController.Instance.SetPitch(Sound.Group, Sound.Id, pitch);	
				}
			}
		}
	}

	void Start() {
		if (Sound != null) {
			Volume = m_volume = Sound.Volume;	// 初期化時はsoundのデフォルトvolumeを与える。
			Pitch = m_pitch = Sound.Pitch;		// 初期化時はsoundのデフォルトpitchを与える。	
		}
	}

	void Update() {
		if (Sound == null) {
			return;
		}
		Volume = m_volume;						// volumeを呼び出す。値が変更されていなければ何もしない。
		Pitch = m_pitch;						// pitchを呼び出す。値が変更されていなければ何もしない。
	}
	
	void OnEnable() {
		if (PlayOnEnable) {
			if (Sound != null) {
				// OnEnable runs before Start, so the defaults are applied here too, before the
				// first play.
				Volume = m_volume = Sound.Volume;
				Pitch = m_pitch = Sound.Pitch;		// 再生時はsoundのデフォルトpitchを与える。	
			}
			PlaySound();
		}
	}

	void OnDisable() {
		if (StopOnDisable) {
			StopSound();
		}
	}

	public void PlaySound() {
		if (Sound == null) {
			return;
		}
		if (enabled == false) {
			return;
		}
			StartCoroutine(co_PlaySound(PlayDelaySecond));
	}

	IEnumerator co_PlaySound(float delay){
		if (delay > 0f) {
			yield return new WaitForSeconds(delay);
		}

		// Checked again after the delay because disabling the component does not stop a running
		// coroutine, so a sound does not start once the component has been disabled.
		if (enabled == false) {
			yield break;
		}
		if (SoundController.Instance == null) {
			yield break;
		}

		SoundController.Instance.Play(Sound);
		// Reapplies the current Volume and Pitch so the newly started sound gets them.
		if (Sound.ChangeableVolume) {
			SoundController.Instance.SetVolume(Sound.Group, Sound.Id, Volume);
		}
		if (Sound.ChangeablePitch) {
			SoundController.Instance.SetPitch(Sound.Group, Sound.Id, Pitch);
		}
	}


	public void StopSound() {
		if (Sound == null) {
			return;
		}
		if (SoundController.Instance == null) {
			return;
		}

		SoundController.Instance.Stop(Sound);		
	}

	public void SetVolume(float volume) {
		if (Sound == null) {
			return;
		}
		if (SoundController.Instance == null) {
			return;
		}
		m_volume = volume;
	}

	public void SetPitch(float pitch) {
		if (Sound == null) {
			return;
		}
		if (SoundController.Instance == null) {
			return;
		}
		m_pitch = pitch;
	}

	/// <summary>
	/// Sound is not null-checked here. Changing the group and id does not stop the sound already
	/// playing, and later Stop calls target the new id.
	/// </summary>
	public void SetSoundInfo(SoundController.eGroup soundGroup, int soundId){
		Sound.SetGroup(soundGroup);
		Sound.SetId(soundId);
	}
}
