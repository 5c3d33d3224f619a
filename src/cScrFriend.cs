/*
 * Friend screen scene class whose Start and Update do nothing.
 */
using UnityEngine;

public class cScrFriend : cParentScene
{
	private void Start ()
	{
	}
	
	private void Update ()
	{
	}
}
