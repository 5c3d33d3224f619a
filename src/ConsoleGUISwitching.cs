using UnityEngine;

public class ConsoleGUISwitching : MonoBehaviour
{
	GUIConsole console;
	
	// Use this for initialization
	void Awake ()
	{
		// Guarantees a GUIConsole exists, so Update and OnMouseDown can use it without a null
		// check.
		if(null == (console = base.gameObject.GetComponent<GUIConsole>())){
			console = base.gameObject.AddComponent<GUIConsole>();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// A three-finger touch can only open the console, never close it.
		if(false == console.isShow && Input.touchCount == 3){
			console.Show();
		}
	}

	/// <summary>
	/// Unity calls this only when the GameObject has a collider to click on.
	/// </summary>
	public void OnMouseDown()
	{
		if(false == console.isShow){
			console.Show();
		}
	}
}
