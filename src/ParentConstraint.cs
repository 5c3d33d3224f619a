/*
 * Each LateUpdate first tracks which clip dominates rootAnime. It then compares constObj's
 * rotation with the one stored on the previous frame, and finally blends from this transform's
 * pose toward constObj's. Between frames it keeps only the last clip name and the stored target
 * pose; fromTrans and fromRot are overwritten every frame.
 */
using System;
using UnityEngine;

/// <summary>
/// Follows constObj, easing position by the tran*Apply weights and rotation by rotApply, and
/// snapping fully when the dominant "mot_" clip changes.
/// </summary>
public class ParentConstraint : MonoBehaviour
{
	public Animation rootAnime;

	public GameObject constObj;

	private string oldAnime;

	private Vector3 fromTrans;

	private Quaternion fromRot;

	private Vector3 toTrans;

	private Quaternion toRot;

	[Range(0f, 1f)]
	public float tranXApply = 1f;

	[Range(0f, 1f)]
	public float tranYApply = 1f;

	[Range(0f, 1f)]
	public float tranZApply = 1f;

	[Range(0f, 1f)]
	public float rotApply = 1f;

	/// <summary>
	/// Copies the pose outright and ignores every weight.
	/// </summary>
	public void Apply()
	{
		base.transform.position = this.constObj.transform.position;
		base.transform.rotation = this.constObj.transform.rotation;
	}

	private void LateUpdate()
	{
		if (this.constObj == null)
		{
			return;
		}
		bool flag = false;
		if (this.rootAnime != null)
		{
			float num = 0f;
			string text = null;
			// The strict weight test means ties keep the first state seen and a zero-weight state
			// is never chosen.
			foreach (AnimationState animationState in this.rootAnime)
			{
				if (animationState.enabled && animationState.weight > num && animationState.name.IndexOf("mot_") == 0)
				{
					text = animationState.name;
					num = animationState.weight;
				}
			}
			if (!string.IsNullOrEmpty(text))
			{
				// oldAnime starts as null, so the first named clip counts as a change.
				if (this.oldAnime != text)
				{
					flag = true;
				}
				this.oldAnime = text;
			}
		}
		// If constObj's rotation differs from last frame's, the pose is copied first, so from
		// equals to and the blend below leaves it in place. Easing only shows on frames where that
		// rotation is unchanged.
		if (this.toRot.x != this.constObj.transform.rotation.x || this.toRot.y != this.constObj.transform.rotation.y || this.toRot.z != this.constObj.transform.rotation.z || this.toRot.w != this.constObj.transform.rotation.w)
		{
			base.transform.position = this.constObj.transform.position;
			base.transform.rotation = this.constObj.transform.rotation;
		}
		this.fromTrans = base.transform.position;
		this.fromRot = base.transform.rotation;
		this.toTrans = this.constObj.transform.position;
		this.toRot = this.constObj.transform.rotation;
		bool flag2 = true;
		// A clip change forces all weights to 1 only when the gap is over 0.3 units. A gap of 0.5
		// snaps; a gap of 0.2 still eases.
		if (flag && (this.fromTrans - this.toTrans).magnitude > 0.3f)
		{
			flag2 = false;
		}
		float t = (!flag2) ? 1f : this.rotApply;
		// Position eases per axis by its apply weight; rotation is eased by rotApply.
		base.transform.position = new Vector3(Mathf.Lerp(this.fromTrans.x, this.toTrans.x, (!flag2) ? 1f : this.tranXApply), Mathf.Lerp(this.fromTrans.y, this.toTrans.y, (!flag2) ? 1f : this.tranYApply), Mathf.Lerp(this.fromTrans.z, this.toTrans.z, (!flag2) ? 1f : this.tranZApply));
		base.transform.rotation = Quaternion.Slerp(this.fromRot, this.toRot, t);
	}
}
