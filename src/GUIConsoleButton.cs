/*
 * Draws an IMGUI button that shows the GUIConsole's visibility and toggles it when pressed.
 */
using UnityEngine;

public class GUIConsoleButton : MonoBehaviour
{
	public GUIConsole console;
	[SerializeField]
	 Rect _buttonRect = new Rect(0, 0, 100, 100);
	
	void Awake()
	{
		if(null == console){
			// Falls back to a GUIConsole on the same GameObject when none was assigned.
			console = GetComponent<GUIConsole>();
		}
	}
	
	void OnGUI()
	{
		if(null != console){
			string label = string.Format("Console:{0}", console.isShow);
			if(GUI.Button(_buttonRect, label)){
				if(console.isShow){
					console.Hide();
				}else{
					console.Show();
				}
			}
		}
	}

}
