using UnityEngine;

/// <summary>
/// Empty placeholder component; Start and Update do nothing when attached.
/// </summary>
public class Oven : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
