/*
 * Serializable asset pairing a skill group id with a Duplicate flag, both exposed through plain
 * get/set properties.
 */
using UnityEngine;

[System.Serializable]
public class cSkillGroupData : ScriptableObject
{
	[SerializeField] private int mId;
	[SerializeField] private bool mDuplicate;

	public int Id {
		get{ return mId; }
		set{ mId = value; }
	}
	public bool Duplicate{
		get{ return mDuplicate; }
		set{ mDuplicate = value; }
	}
}
