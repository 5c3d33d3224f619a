/*
 * Each frame after animation, sets this object's rotation to the named thigh's world rotation plus
 * an extra x turn. That turn is built from the thigh's local and world x angles and the hip's
 * world x angle.
 */
using UnityEngine;

public class SkirtHlegExpression : MonoBehaviour {

	public	enum	HLegNameEnum
	{
		L_hleg,
		R_hleg,
	}
	public	HLegNameEnum	hlegName;

	private GameObject	hlegObj;
	private GameObject	hipObj;
	private Vector3 hlegRot;
	private Vector3 lhipRot;
	private Vector3 applyRot;

	// Use this for initialization
	void Start () {
		hlegObj = this.transform.FindChild("../"+hlegName).gameObject;
		hipObj = this.transform.FindChild("../../hip").gameObject;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// This raw local x runs 0..360, unlike the two normalized terms that follow.
		applyRot.x = hlegObj.transform.localRotation.eulerAngles.x * -1;
		hlegRot.x = Mathf.DeltaAngle(360,hlegObj.transform.eulerAngles.x) * -1; 
		lhipRot.x = Mathf.DeltaAngle(360,hipObj.transform.eulerAngles.x);
		this.transform.rotation = (hlegObj.transform.rotation * Quaternion.Euler(applyRot.x+hlegRot.x+lhipRot.x,0,0));
	}
}
