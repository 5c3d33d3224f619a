/*
 * ScriptableObject record for a maker: an integer id plus string name and detail ids, serialized
 * by Unity and exposed through unchecked get/set properties.
 */
using UnityEngine;

[System.Serializable]
public class cMakerData : ScriptableObject {
	//--- Define variables.
	[SerializeField] private int makerId;
	[SerializeField] private string makerNameId;
	[SerializeField] private string makerDetailId;

	//--- Property.
	public int MakerId {set{this.makerId = value;} get {return this.makerId;}}
	public string MakerNameId {set{this.makerNameId = value;} get {return this.makerNameId;}}
	public string MakerDetailId {set{this.makerDetailId = value;} get {return this.makerDetailId;}}
}
