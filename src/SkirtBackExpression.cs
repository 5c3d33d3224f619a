/*
 * Tilts a back skirt bone every late update. The hip's world angles, shifted by 90 degrees on y
 * and z, give a base tilt. The thigh with the larger world z angle adds a roll from its own local
 * z, scaled by apply and negated. Everything is rebuilt on the rotation captured in Awake, so
 * nothing builds up between frames.
 */
using UnityEngine;

public class SkirtBackExpression : MonoBehaviour
{
	private GameObject lHlegObj;

	private GameObject rHlegObj;

	private GameObject hipObj;

	private GameObject targetObj;

	private Vector3 lHlegRot;

	private Vector3 rHlegRot;

	private Vector3 lhipRot;

	private Quaternion initRot;

	private Vector3 rot;

	public float apply = 0.6f;

	private void Awake()
	{
		this.lHlegObj = base.transform.FindChild("../L_hleg").gameObject;
		this.rHlegObj = base.transform.FindChild("../R_hleg").gameObject;
		this.hipObj = base.transform.FindChild("../../hip").gameObject;
		this.initRot = base.transform.rotation;
	}

	private void LateUpdate()
	{
		this.lHlegRot.z = Mathf.DeltaAngle(360f, this.lHlegObj.transform.eulerAngles.z);
		this.rHlegRot.z = Mathf.DeltaAngle(360f, this.rHlegObj.transform.eulerAngles.z);
		this.lhipRot.x = Mathf.DeltaAngle(360f, this.hipObj.transform.eulerAngles.x);
		// A hip yaw of 90 counts as neutral, so 100 gives 10. z is shifted the same way and then
		// negated.
		this.lhipRot.y = Mathf.DeltaAngle(360f, this.hipObj.transform.eulerAngles.y) - 90f;
		this.lhipRot.z = (Mathf.DeltaAngle(360f, this.hipObj.transform.eulerAngles.z) - 90f) * -1f;
		if (this.lHlegRot.z > this.rHlegRot.z)
		{
			this.targetObj = this.lHlegObj;
		}
		else
		{
			this.targetObj = this.rHlegObj;
		}
		// A thigh local z of 30 with apply 0.6 gives -18.
		this.rot.z = Mathf.DeltaAngle(360f, this.targetObj.transform.localEulerAngles.z) * this.apply * -1f;
		// The hip's y offset feeds the Euler x and its x feeds the Euler y. The leg roll and the
		// hip z share the z axis.
		base.transform.rotation = this.initRot * Quaternion.Euler(this.lhipRot.y, this.lhipRot.x, this.rot.z + this.lhipRot.z);
	}
}
