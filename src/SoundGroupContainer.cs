/*
 * Holds, as a ScriptableObject asset, four lists that map a sound situation to the resources
 * played for it: BGM, jingle, SFX and voice. Each Find method scans its own list front to back and
 * returns the array of the first entry whose mSitutation equals the requested situation, or null
 * when none matches.
 */
using UnityEngine;
using System.Collections.Generic;

#region

public class SoundGroupContainer : ScriptableObject {
	/// <summary> BGMグループ Enumに一致する順序で使用するリソースIDを羅列すること </summary>
	public List<SoundController.BGMGroup> mBGMGroup;
	
	///<summary> JINGLEグループ 同上</summary>
	public List<SoundController.JingleGroup> mJingleGroup;
	
	///<summary> FSXグループ 同上 </summary>
	public List<SoundController.SfxGroup> mSfxGroup;

	/// <summary> ボイスグループ同上 </summary>
	public List<SoundController.VoiceGroup> mVoiceGroup;

	/// <summary>
	/// Matching is on mSitutation, not on list position, so a later entry with the same situation
	/// is never returned.
	/// </summary>
	public int[] FindBGMResourceIdList(SoundController.BGMSituation situation) {
		foreach(var item in mBGMGroup) {
			if (item.mSitutation.Equals(situation)) {
				return item.mResourceId;
			}
		}
		return null;
	}
	
	public SoundController.ResourceData[] FindJingleResourceIdList(SoundController.JingleSituation situation) {
		foreach(var item in mJingleGroup) {
			if (item.mSitutation.Equals(situation)) {
				return item.mResource;
			}
		}
		return null;
	}
	
	public int[] FindSfxResourceIdList(SoundController.SfxSituation situation) {
		foreach(var item in mSfxGroup) {
			if (item.mSitutation.Equals(situation)) {
				return item.mResourceId;
			}
		}
		return null;
	}
	
	public int[] FindVoiceResourceIdList(SoundController.VoiceSituation situation) {
		foreach(var item in mVoiceGroup) {
			if (item.mSitutation.Equals(situation)) {
				return item.mResourceId;
			}
		}
		return null;
	}
}
#endregion
