/*
 * ScriptableObject record with a group id, an id, a resource number, an item sprite number and two
 * detail strings. Every field is serialized by Unity and exposed through a get/set property that
 * stores the value unchecked.
 */
using UnityEngine;

[System.Serializable]
public class cCompeDetailData : ScriptableObject {
	[SerializeField] private int mGroupId;
	[SerializeField] private int mId;
	[SerializeField] private int mResourceNo;
	[SerializeField] private int mItemSpriteNo;
	[SerializeField] private string mDetailText;
	[SerializeField] private string mDetailText2;

	public int GroupId {set{this.mGroupId = value;} get {return this.mGroupId;}}
	public int Id {set{this.mId = value;} get {return this.mId;}}
	public int ResourceNo {set{this.mResourceNo = value;} get {return this.mResourceNo;}}
	public int ItemSpriteNo {set{this.mItemSpriteNo = value;} get {return this.mItemSpriteNo;}}
	public string DetailText {set{this.mDetailText = value;} get {return this.mDetailText;}}
	public string DetailText2 {set{this.mDetailText2 = value;} get {return this.mDetailText2;}}
}
