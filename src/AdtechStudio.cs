/*
 * Drives the AdtechStudioPlugin from an on-screen menu: Start initializes the plugin, and OnGUI
 * draws a column of full-width buttons, each of which calls one plugin method when pressed.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdtechStudio : MonoBehaviour
{
	// ====================================================================================
	//
	// MonoBehaviour methods.
	//
	// ====================================================================================
	
    void Start()
    {
        // Runs once when the component starts, before the button handlers below can call into the
        // plugin.
        AdtechStudioPlugin.initialize();
    }

    // Update is called once per frame
    void Update()
    {
    }
    
	void OnGUI() {
		// Each button is 100 pixels tall and inset 10 pixels on both sides (width Screen.width -
		// 20), stacked at y = 100, 200 … 1000; GUI.Button returns true only for the click that
		// pressed it.
		if (GUI.Button(new Rect(10, 100, Screen.width - 20, 100), "start")) {
			AdtechStudioPlugin.start();
		}

		if (GUI.Button(new Rect(10, 200, Screen.width - 20, 100), "stop")) {
			AdtechStudioPlugin.stop();
		}

		if (GUI.Button(new Rect(10, 300, Screen.width - 20, 100), "launchIfNeeded")) {
			AdtechStudioPlugin.launchIfNeeded();
		}

		if (GUI.Button(new Rect(10, 400, Screen.width - 20, 100), "setObject")) {
			AdtechStudioPlugin.setObject("dmid", "00000000000000000000000000000000");
		}
		
		if (GUI.Button(new Rect(10, 500, Screen.width - 20, 100), "sendNoParam")) {
			AdtechStudioPlugin.send("NOPARAM");
		}
		
		if (GUI.Button(new Rect(10, 600, Screen.width - 20, 100), "send")) {
			AdtechStudioPlugin.send("SENDPARAM", "SEND");
		}

		if (GUI.Button(new Rect(10, 700, Screen.width - 20, 100), "sendBool")) {
			// One press sends two events, true and then false.
			AdtechStudioPlugin.send("SENDBOOL", true);
			AdtechStudioPlugin.send("SENDBOOL", false);
		}
		
		if (GUI.Button(new Rect(10, 800, Screen.width - 20, 100), "sendInt")) {
			// One press sends two events, 100 and then -100.
			AdtechStudioPlugin.send("SENDINT", 100);
			AdtechStudioPlugin.send("SENDINT", -100);
		}

		if (GUI.Button(new Rect(10, 900, Screen.width - 20, 100), "sendNSArray")) {
			string[] array = new string[]{"hoge", "foo", "bar"};
			AdtechStudioPlugin.send("SENDARRAY", array);
		}
		
		if (GUI.Button(new Rect(10, 1000, Screen.width - 20, 100), "sendNSDictionary")) {
			// Dictionary.Add throws on a duplicate key, so the three keys must stay distinct.
			Dictionary<string,string> dic = new Dictionary<string,string>();
			dic.Add("K1", "V1");
			dic.Add("K2", "V2");
			dic.Add("K3", "V3");
			AdtechStudioPlugin.send("SENDDICTIONARY", dic);
		}
	}
}
