/*
 * Supplies CameraController with a lookup that finds scene objects by name once the first
 * character of the name is removed.
 */
using UnityEngine;

public class cDramaCamera : MonoBehaviour, CameraController.IMessageHandler {
	
	public void SpecificNameObjectFinderDelegateNortifyMessage(ReferenceWrapper<CameraController.SpecificNameObjectFinder> _opt)
	{
		_opt.wrapObject = SpecificNameObjectFinder;
	}
	
	private GameObject SpecificNameObjectFinder(string _sp_name)
	{
		// The first character is dropped before the search; an empty name throws from
		// Substring(1).
		GameObject go = GameObject.Find(_sp_name.Substring(1));
		
		if (go == null)
		{
			Debug.LogError("object " + _sp_name + " not found");
		}
		
		return go;
	}
	
}
