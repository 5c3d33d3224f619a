/*
 * Swaps the high twist limit on this object's CharacterJoint with replaceJoint's value and back
 * again. The joint's own limit is kept in originalJoint so that turning replacement off restores
 * it.
 */
using System;
using UnityEngine;

public class RaceStartExpression : MonoBehaviour
{
	public bool isReplace;

	private bool flag;

	public RaceStartExpression.ReplaceJoint replaceJoint = new RaceStartExpression.ReplaceJoint();

	private RaceStartExpression.ReplaceJoint originalJoint = new RaceStartExpression.ReplaceJoint();

	public bool IsReplace()
	{
		return this.flag;
	}

	public void Flip()
	{
		this.Replace(!this.flag);
	}

	public void Replace(bool replace)
	{
		// A call that repeats the current state returns early, so originalJoint is captured only
		// on a real switch and is never overwritten by the replacement value.
		if (this.flag == replace)
		{
			return;
		}
		this.flag = replace;
		// isReplace is only written here. The guard and IsReplace read flag, so editing isReplace
		// alone changes nothing.
		this.isReplace = replace;
		if (replace)
		{
			CharacterJoint characterJoint = base.gameObject.GetComponent<CharacterJoint>();
			if (characterJoint != null)
			{
				this.originalJoint.highTwistLimit = characterJoint.highTwistLimit;
				characterJoint.highTwistLimit = this.replaceJoint.highTwistLimit;
			}
		}
		else
		{
			CharacterJoint characterJoint2 = base.gameObject.GetComponent<CharacterJoint>();
			if (characterJoint2 != null)
			{
				// Writes back the limit that was saved when replacement turned on.
				characterJoint2.highTwistLimit = this.originalJoint.highTwistLimit;
			}
		}
	}

	[Serializable]
	public class ReplaceJoint
	{
		public SoftJointLimit highTwistLimit;
	}
}
