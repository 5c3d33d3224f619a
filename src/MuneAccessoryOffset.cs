/*
 * Positions an accessory on a cup bone. Start finds the sibling cup bone (right if the object's
 * name contains "R_cup", otherwise left) and records its local pose. It then picks one of three
 * offset sets from the cup's x scale and sets this object's local pose from that set. Update can
 * keep following the cup's position, or the midpoint of both cups, and add the cup's rotation
 * change since Start. OnValidate and Apply rerun Start so that edited offsets or scale take
 * effect.
 */
using System;
using UnityEngine;

public class MuneAccessoryOffset : MonoBehaviour
{
	public MuneAccessoryOffset.OffsetValue small;

	public MuneAccessoryOffset.OffsetValue middle;

	public MuneAccessoryOffset.OffsetValue big;

	public bool updatePos;

	public bool updateRot;

	public bool updatePosLR;

	private MuneAccessoryOffset.OffsetValue offset;

	private Transform cupTransOrg;

	private Transform cupTransOrg2;

	private MuneAccessoryOffset.OffsetValue cupTrans = new MuneAccessoryOffset.OffsetValue();

	private void Start()
	{
		string name = base.name;
		// The second lookup below takes the opposite side, for the midpoint mode.
		string text = (name.IndexOf("R_cup") == -1) ? "../L_cup1_pj/L_cup2_pj" : "../R_cup1_pj/R_cup2_pj";
		Transform transform = base.transform.FindChild(text);
		this.cupTransOrg = transform;
		this.cupTrans.TranX = transform.localPosition.x;
		this.cupTrans.TranY = transform.localPosition.y;
		this.cupTrans.TranZ = transform.localPosition.z;
		this.cupTrans.RotX = transform.localEulerAngles.x;
		this.cupTrans.RotY = transform.localEulerAngles.y;
		this.cupTrans.RotZ = transform.localEulerAngles.z;
		if (this.updatePosLR)
		{
			string name2 = base.name;
			string text2 = (name2.IndexOf("R_cup") == -1) ? "../R_cup1_pj/R_cup2_pj" : "../L_cup1_pj/L_cup2_pj";
			this.cupTransOrg2 = base.transform.FindChild(text2);
		}
		Vector3 localScale = this.cupTransOrg.localScale;
		// The comparison is exact: scale 1 picks small, exactly 1.8 picks middle, and any other
		// value picks big.
		if (localScale.x == 1f)
		{
			this.offset = this.small;
		}
		else if (localScale.x == 1.8f)
		{
			this.offset = this.middle;
		}
		else
		{
			this.offset = this.big;
		}
		base.transform.localPosition = new Vector3(this.offset.TranX, this.offset.TranY, this.offset.TranZ);
		base.transform.localEulerAngles = new Vector3(this.offset.RotX, this.offset.RotY, this.offset.RotZ);
	}

	private void Update()
	{
		if (this.updatePos)
		{
			Vector3 b = new Vector3(this.offset.TranX, this.offset.TranY, this.offset.TranZ);
			if (this.updatePosLR)
			{
				// The position is set in world space and the offset is then added in local space,
				// so the offset is measured along the parent's axes.
				base.transform.position = (this.cupTransOrg.position + this.cupTransOrg2.position) * 0.5f;
				base.transform.localPosition += b;
			}
			else
			{
				base.transform.position = this.cupTransOrg.position;
				base.transform.localPosition += b;
			}
		}
		if (this.updateRot)
		{
			Vector3 localEulerAngles = this.cupTransOrg.localEulerAngles;
			// Only the cup's rotation change since Start is added, so a cup still at its recorded
			// pose leaves the offset rotation as set.
			localEulerAngles = new Vector3(localEulerAngles.x - this.cupTrans.RotX, localEulerAngles.y - this.cupTrans.RotY, localEulerAngles.z - this.cupTrans.RotZ);
			base.transform.localEulerAngles = new Vector3(this.offset.RotX + localEulerAngles.x, this.offset.RotY + localEulerAngles.y, this.offset.RotZ + localEulerAngles.z);
		}
	}

	private void OnValidate()
	{
		this.Start();
	}

	public void Apply()
	{
		this.Start();
	}

	[Serializable]
	public class OffsetValue
	{
		public float TranX = 1f;

		public float TranY = 1f;

		public float TranZ = 1f;

		public float RotX = 1f;

		public float RotY = 1f;

		public float RotZ = 1f;
	}
}
