/*
 * Each frame after animation, turns this object to the hip's world angles plus a scaled share of
 * whichever thigh has swung further negative, so the skirt front follows the legs. Start finds the
 * hip and thighs by relative path; LateUpdate normalizes their angles and composes the rotation.
 */
using UnityEngine;

public class SkirtFrontExpression : MonoBehaviour {

	private float			offsetY;
	private GameObject		lHlegObj;
	private GameObject		rHlegObj;
	private GameObject		hipObj;
	private Vector3			lHlegRot;
	private Vector3			rHlegRot;
	private Vector3			applyRot;
	private Vector3			hipStartVal;
	private Vector3			lhipRot;

	public float			applyZ = 0.56f;
	public float			applyY = 0.17f;

	void Start () {
		hipStartVal = new Vector3(0, 90, 90);
		hipObj = this.transform.FindChild("../../hip").gameObject;
		lHlegObj = this.transform.FindChild("../L_hleg").gameObject;
		rHlegObj = this.transform.FindChild("../R_hleg").gameObject;
	}

	void LateUpdate () {
		// DeltaAngle from 360 maps each angle into -180..180, so a local x of 350 becomes -10.
		lHlegRot.x = Mathf.DeltaAngle(360, lHlegObj.transform.localEulerAngles.x);
		lHlegRot.y = Mathf.DeltaAngle(360, lHlegObj.transform.localEulerAngles.y);
		lHlegRot.z = Mathf.DeltaAngle(360, lHlegObj.transform.localEulerAngles.z);
		rHlegRot.x = Mathf.DeltaAngle(360, rHlegObj.transform.localEulerAngles.x);
		rHlegRot.y = Mathf.DeltaAngle(360, rHlegObj.transform.localEulerAngles.y);
		rHlegRot.z = Mathf.DeltaAngle(360, rHlegObj.transform.localEulerAngles.z);
		lhipRot.x = Mathf.DeltaAngle(360, hipObj.transform.eulerAngles.x);
		lhipRot.y = Mathf.DeltaAngle(360, hipObj.transform.eulerAngles.y) - 90;
		lhipRot.z = Mathf.DeltaAngle(360, hipObj.transform.eulerAngles.z) - 90;

		// On each axis, the leg with the lower angle counts only when that angle is negative; if
		// neither leg is negative, the axis adds nothing.
		if(lHlegRot.x <= rHlegRot.x && lHlegRot.x < 0) {
			applyRot.x = lHlegRot.x * 0.05f;
		} else if(lHlegRot.x >= rHlegRot.x && rHlegRot.x < 0) {
			applyRot.x = rHlegRot.x * -0.05f;
		} else {
			applyRot.x = 0;	
		}

		if(lHlegRot.y <= rHlegRot.y && lHlegRot.y < 0) {
			applyRot.y = lHlegRot.y * 0.08f;
		} else if(lHlegRot.y >= rHlegRot.y && rHlegRot.y < 0) {
			applyRot.y = rHlegRot.y * 0.08f;
		} else {
			applyRot.y = 0;	
		}

		if(lHlegRot.z <= rHlegRot.z && lHlegRot.z < 0) {
			applyRot.z = lHlegRot.z * applyZ;
			// offsetY takes a side-dependent sign only when the legs' z angles differ by more than
			// 5.7 degrees; otherwise it keeps its last value.
			if(Mathf.Abs (rHlegRot.z-lHlegRot.z) > 5.7f) {
				offsetY = applyY*-1;
			}
		} else if(lHlegRot.z >= rHlegRot.z && rHlegRot.z < 0) {
			applyRot.z = rHlegRot.z * applyZ;
			if(Mathf.Abs (rHlegRot.z-lHlegRot.z) > 5.7f) {
				offsetY = applyY;
			}
		} else {
			applyRot.z = 0.0f;	
			offsetY = 0.0f;
		}
		// Example: a left z of -20 and a right z of -10 give an applyRot.z of -11.2 and an offsetY
		// of -0.17, which adds about 1.9 to the y angle.
		transform.rotation = Quaternion.Euler(applyRot.x+hipStartVal.x+lhipRot.x, lhipRot.y+hipStartVal.y+applyRot.z*offsetY, applyRot.z+hipStartVal.z+lhipRot.z);
	}
}
