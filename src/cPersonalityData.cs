/*
 * ScriptableObject pairing an integer personality id with a text id; unlike cHeightData, the text
 * id here is an int.
 */
using UnityEngine;

[System.Serializable]
public class cPersonalityData : ScriptableObject {
	[SerializeField] private int personalityId;
	[SerializeField] private int personalityTextId;

	public int PersonalityId {set{personalityId = value;} get {return personalityId;}}
	public int PersonalityTextId {set{personalityTextId = value;} get {return personalityTextId;}}
}
