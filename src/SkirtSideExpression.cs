/*
 * Rotates this object to follow the named thigh. It keeps its starting local rotation as an offset
 * and turns a share of the thigh's z tilt into a y turn.
 */
using UnityEngine;

public class SkirtSideExpression : MonoBehaviour {

	public	enum	RotateAxis
	{
		L_hleg,
		R_hleg,
	}

	public	RotateAxis	hlegName;

	private float applyTmp;
	private GameObject hlegObj;
	private Vector3 lEulerAngle;
	private Vector3 applyRot;
	private Vector3 lhipRot;

	private int invertValue;

	public float apply = 0.6f;

	// Use this for initialization
	void Awake () {
		lEulerAngle = this.transform.localRotation.eulerAngles;
		hlegObj = this.transform.FindChild("../"+hlegName).gameObject;
		if(hlegName == RotateAxis.L_hleg) {
			applyTmp = apply;
		} else {
			// With apply at 0.6, the left side gets 0.6 and the right 1.4, so the y term
			// z*(1-applyTmp) is +0.4z on the left and -0.4z on the right.
			applyTmp = 2 - apply;	
		}
	}
	
	// Update is called once per frame
	void LateUpdate () {
		applyRot.x = hlegObj.transform.localRotation.eulerAngles.x * -1;
		applyRot.z = Mathf.DeltaAngle(360, hlegObj.transform.localRotation.eulerAngles.z);
		this.transform.rotation = (hlegObj.transform.rotation * Quaternion.Euler(lEulerAngle.x, lEulerAngle.y, lEulerAngle.z) * Quaternion.Euler(applyRot.x,applyRot.z+applyRot.z*(applyTmp*-1),0));
	}
}
