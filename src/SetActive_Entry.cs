using UnityEngine;

public class SetActive_Entry : MonoBehaviour {

	public GameObject target_Obj;

	public void Show()
	{
		// Looks up by name again, so the first active object with that name is changed, not
		// necessarily target_Obj.
		GameObject.Find(target_Obj.name).SetActive(true);
	}

	public void Hide()
	{
		GameObject.Find(target_Obj.name).SetActive(false);
	}
}
