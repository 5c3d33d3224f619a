/*
 * Shows or hides target_Obj by activating or deactivating it.
 */
using UnityEngine;

public class SetActive_Entry : MonoBehaviour {

	public GameObject target_Obj;

	public void Show()
	{
		target_Obj.SetActive(true);
	}

	public void Hide()
	{
		target_Obj.SetActive(false);
	}
}
