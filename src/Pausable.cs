using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 物理の一時停止
/// While pausing, every moving rigidbody under this object is made kinematic; resuming restores it
/// with the velocity it had.
/// </summary>
public class Pausable : MonoBehaviour
{
	private bool m_pausing = false;
	private Dictionary<Rigidbody, Vector3> m_paused = new Dictionary<Rigidbody, Vector3>();

	public bool pausing
	{
		get { return m_pausing; }
		set
		{
			if (m_pausing == value) return;
			m_pausing = value;
			if (m_pausing) Pause();
			else Resume();
		}
	}

	private void Pause()
	{
		foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>())
		{
			if (body.isKinematic) continue;
			m_paused[body] = body.velocity;
			body.isKinematic = true;
		}
	}

	private void Resume()
	{
		foreach (KeyValuePair<Rigidbody, Vector3> pair in m_paused)
		{
			// A body destroyed while paused compares equal to null.
			if (pair.Key == null) continue;
			pair.Key.isKinematic = false;
			pair.Key.velocity = pair.Value;
		}
		m_paused.Clear();
	}
}
