/*
 * A ScriptableObject that holds an integer ID and a text ID, both serialized and both settable
 * through the properties.
 */
using UnityEngine;

[System.Serializable]
public class cBustData : ScriptableObject
{
	// ------------ ReadOnly Field  ------------ 
	[SerializeField] private int		bustId;
	[SerializeField] private string		bustTextId;
	
	// ------------ Property     ------------ 
	public int BustId
	{
		get{ return bustId; }
		set{ bustId = value; }
	}
	public string	BustTextId
	{
		get{ return bustTextId; }
		set{ bustTextId = value; }
	}
}
