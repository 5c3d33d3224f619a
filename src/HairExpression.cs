/*
 * Rotates a hair bone every late update so it reacts to the body. Start finds the head, neck and
 * breast bones and records the breast's and head's world Euler angles. Each frame then measures
 * how far the breast has rolled and the head has turned since those starting values.
 * rotSetting.axis picks which local axes get a counter-swing from breast roll and a twist from
 * head movement. Both are layered on the hair's starting rotation, and the breast's yaw change is
 * applied in world space last. Start must run before LateUpdate, because LateUpdate compares
 * against the bones and baselines that Start stores.
 */
using System;
using UnityEngine;

public class HairExpression : MonoBehaviour
{
	public GameObject root;

	public Vector3 rotOffset;

	public HairExpression.hairParam rotSetting;

	private GameObject headBorn;

	private GameObject neckBorn;

	private GameObject breastBorn;

	private Vector3 breastStartVal;

	private Vector3 headStartVal;

	private Quaternion initRot;

	private Vector3 breastRot;

	private float angle;

	private Vector3 reverseRot = new Vector3(0f, 0f, 0f);

	private Vector3 furimuki = new Vector3(0f, 0f, 0f);

	private float reverse = 1f;

	private void Start()
	{
		// rotOffset is added before initRot is captured, so the offset becomes part of the rest
		// pose that every frame starts from.
		base.transform.localEulerAngles += new Vector3(this.rotOffset.x, this.rotOffset.y, this.rotOffset.z);
		if (this.root == null)
		{
			// With no root, the bones are found by relative paths up the hierarchy, so the hair
			// must sit at the expected depth below head, neck and breast.
			this.headBorn = base.transform.FindChild("../../head").gameObject;
			this.neckBorn = base.transform.FindChild("../../../neck").gameObject;
			this.breastBorn = base.transform.FindChild("../../../../breast").gameObject;
		}
		else
		{
			this.headBorn = cGameObjectUtl.FindInChildren(this.root, "head");
			this.neckBorn = cGameObjectUtl.FindInChildren(this.root, "neck");
			this.breastBorn = cGameObjectUtl.FindInChildren(this.root, "breast");
		}
		// The baselines are world-space angles, and later frames compare current world angles
		// against them.
		this.breastStartVal.x = this.breastBorn.transform.eulerAngles.x;
		this.breastStartVal.y = this.breastBorn.transform.eulerAngles.y;
		this.breastStartVal.z = this.breastBorn.transform.eulerAngles.z;
		this.headStartVal.x = this.headBorn.transform.eulerAngles.x;
		this.headStartVal.y = this.headBorn.transform.eulerAngles.y;
		this.headStartVal.z = this.headBorn.transform.eulerAngles.z;
		// initRot is the rest rotation that LateUpdate rebuilds from, so rotations do not pile up
		// across frames.
		this.initRot = base.transform.rotation;
		if (this.rotSetting.swingInvert)
		{
			this.reverse = -1f;
		}
	}

	private void LateUpdate()
	{
		if (this.rotSetting == null)
		{
			return;
		}
		// DeltaAngle(360, d) wraps the difference into -180..180. For example, start 10 and
		// current 350 gives d = -340, which wraps to 20. Only the y component is used, at the end
		// of the method.
		this.breastRot.x = Mathf.DeltaAngle(360f, this.breastStartVal.x - this.breastBorn.transform.eulerAngles.x);
		this.breastRot.y = Mathf.DeltaAngle(360f, this.breastStartVal.y - this.breastBorn.transform.eulerAngles.y);
		this.breastRot.z = Mathf.DeltaAngle(360f, this.breastStartVal.z - this.breastBorn.transform.eulerAngles.z);
		if (this.rotSetting.axis == HairExpression.RotateAxis.X)
		{
			this.reverseRot.x = 0f;
			// The breast's roll about world z drives the swing for every axis. lockSwing1 passes
			// positive roll and lockSwing2 negative roll; a direction that is not passed leaves
			// the swing at zero.
			this.angle = Mathf.DeltaAngle(360f, this.breastBorn.transform.eulerAngles.z - this.breastStartVal.z);
			if ((this.rotSetting.lockSwing1 && this.angle > 0f) || (this.rotSetting.lockSwing2 && this.angle < 0f))
			{
				this.reverseRot.x = this.angle * this.reverse;
			}
			// The head's yaw change drives the twist, scaled by twistApply and negated. A 20
			// degree turn with twistApply 0.6 gives -12 on z.
			this.angle = Mathf.DeltaAngle(360f, this.headBorn.transform.eulerAngles.y - this.headStartVal.y);
			if ((this.rotSetting.ApplyTwist1 && this.angle > 0f) || (this.rotSetting.ApplyTwist2 && this.angle < 0f))
			{
				this.furimuki.z = this.angle * this.rotSetting.twistApply * -1f;
			}
			else
			{
				this.furimuki.z = 0f;
			}
		}
		else if (this.rotSetting.axis == HairExpression.RotateAxis.Y)
		{
			this.reverseRot.y = 0f;
			this.angle = Mathf.DeltaAngle(360f, this.breastBorn.transform.eulerAngles.z - this.breastStartVal.z);
			if ((this.rotSetting.lockSwing1 && this.angle > 0f) || (this.rotSetting.lockSwing2 && this.angle < 0f))
			{
				this.reverseRot.y = this.angle * this.reverse;
			}
			// Vector3.Angle always returns 0..180, so the sign of the head plus neck local pitch
			// gives the twist its direction.
			float num = Mathf.Sign(Mathf.DeltaAngle(360f, this.headBorn.transform.localEulerAngles.x) + Mathf.DeltaAngle(360f, this.neckBorn.transform.localEulerAngles.x));
			this.angle = Vector3.Angle(this.breastBorn.transform.forward, this.headBorn.transform.forward) * num;
			// The twist is scaled by 1 + breast up.y: 2 when the breast is upright, falling toward
			// 0 as it turns over.
			float num2 = 1f + this.breastBorn.transform.up.y;
			// The twist flags are tested with signs opposite to those in the X and Z branches.
			if ((this.rotSetting.ApplyTwist1 && this.angle < 0f) || (this.rotSetting.ApplyTwist2 && this.angle > 0f))
			{
				this.furimuki.y = this.angle * this.rotSetting.twistApply * num2;
			}
			else
			{
				this.furimuki.y = 0f;
			}
		}
		else
		{
			this.reverseRot.z = 0f;
			this.angle = Mathf.DeltaAngle(360f, this.breastBorn.transform.eulerAngles.z - this.breastStartVal.z);
			if ((this.rotSetting.lockSwing1 && this.angle > 0f) || (this.rotSetting.lockSwing2 && this.angle < 0f))
			{
				this.reverseRot.z = this.angle * this.reverse;
			}
			this.angle = Mathf.DeltaAngle(360f, this.headBorn.transform.eulerAngles.y - this.headStartVal.y);
			if ((this.rotSetting.ApplyTwist1 && this.angle > 0f) || (this.rotSetting.ApplyTwist2 && this.angle < 0f))
			{
				this.furimuki.x = this.angle * this.rotSetting.twistApply * -1f;
			}
			else
			{
				this.furimuki.x = 0f;
			}
		}
		// The swing is applied after the rest rotation and the twist after the swing, all in the
		// hair's local frame.
		base.transform.rotation = this.initRot * Quaternion.Euler(this.reverseRot.x, this.reverseRot.y, this.reverseRot.z) * Quaternion.Euler(this.furimuki.x, this.furimuki.y, this.furimuki.z);
		// breastRot.y holds start minus current, so subtracting it adds the breast's yaw change in
		// world space, turning the hair with the body about y.
		base.transform.eulerAngles -= new Vector3(0f, this.breastRot.y, 0f);
	}

	/// <summary>
	/// Names the local axis that receives the swing. The twist goes to z for X, y for Y and x for
	/// Z.
	/// </summary>
	public enum RotateAxis
	{
		X,
		Y,
		Z
	}

	[Serializable]
	public class hairParam
	{
		public HairExpression.RotateAxis axis;

		public bool swingInvert;

		public bool lockSwing1;

		public bool lockSwing2;

		public bool ApplyTwist1;

		public bool ApplyTwist2;

		/// <summary>
		/// The fraction of head movement passed into the twist.
		/// </summary>
		public float twistApply = 0.6f;
	}
}
