// Replaces NGUI's SpringPanel: moves a scroll view toward a target position, faster the larger its strength, and stops there.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update ()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.deltaTime));

		if ((after - target).sqrMagnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}

		UIScrollView sv = GetComponent<UIScrollView>();
		if (sv != null) sv.MoveRelative(after - before);
		else transform.localPosition = after;
	}

	/// <summary>
	/// Adds the spring to the object, or takes the one it has, and starts it toward the position.
	/// </summary>
	static public SpringPanel Begin (GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}
