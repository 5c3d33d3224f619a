/*
 * ScriptableObject pairing an integer height id with a string text id through plain get/set
 * properties.
 */
using UnityEngine;

[System.Serializable]
public class cHeightData : ScriptableObject {
	[SerializeField] private int heightId;
	[SerializeField] private string heightTextId;

	public int HeightId {set{heightId = value;} get {return heightId;}}
	public string HeightTextId {set{heightTextId = value;} get {return heightTextId;}}
}
