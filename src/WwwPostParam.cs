/*
 * A serializable key and value pair that the Unity Inspector can edit.
 */
using UnityEngine;
using System;

[Serializable]
public class WwwPostParam {
	[SerializeField]
	public string Key;
	[SerializeField]
	public string Value;
}
