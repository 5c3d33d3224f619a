/*
 * Eases a GameObject's local position from pos0 toward pos1 with a coroutine started on that
 * object's cMoveObject component.
 */
using UnityEngine;
using System.Collections;

public class cMoveObject : MonoBehaviour {
//==============================================================
// Coroutine
//==============================================================
	public static void Move(GameObject obj0, Vector3 pos0, Vector3 pos1, float moves = 0.4f, float threshold = 0.1f) {
		var comp	= cGameObjectUtl.Component<cMoveObject>(obj0);
		comp.StartCoroutine(comp.co_MoveToTargetPos(pos0, pos1, moves, threshold));
	}
	/// <summary>
	/// Each frame covers the fraction moves of the remaining distance. With moves 0.4 over a
	/// distance of 1, the remainder goes 0.6, 0.36, 0.216, 0.13, 0.078, so with threshold 0.1 it
	/// stops on the fifth frame, snaps to pos1 and disables the component. After 100 frames it logs
	/// an error and stops without snapping.
	/// </summary>
	private IEnumerator co_MoveToTargetPos(Vector3 pos0, Vector3 pos1, float moves = 0.4f, float threshold = 0.1f) {
		Vector3	_value = pos0;
		int		nCnt = 0;
		Vector3	_dist;
		do {
			nCnt++;
			if (nCnt > 100) {
				Debug.LogError("time-out.");
				yield break;
			}
			_dist = pos1 - _value;
			_value += (_dist * moves);
			_dist = pos1 - _value;
			transform.localPosition = _value;
			yield return null;
		} while (_dist.magnitude > threshold);
		transform.localPosition = pos1;
		enabled = false;
		yield break;
	}
//==============================================================
// Use this for initialization
//==============================================================
	void Start () {
	}
//==============================================================
// Update is called once per frame
//==============================================================
	void Update () {
	}

}
