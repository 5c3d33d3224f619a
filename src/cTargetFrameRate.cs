/*
 * Copies the inspector field, 60 by default, into Application.targetFrameRate on Awake.
 */
using UnityEngine;

public class cTargetFrameRate : MonoBehaviour
{
	public int targetFrameRate = 60;
	
	void Awake()
	{
		Application.targetFrameRate = targetFrameRate;
	}
}
