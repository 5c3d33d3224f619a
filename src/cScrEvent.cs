using UnityEngine;

/// <summary>
/// Scene component with no behaviour of its own beyond cParentScene.
/// </summary>
public class cScrEvent : cParentScene
{
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
