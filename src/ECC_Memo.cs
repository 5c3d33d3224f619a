using UnityEngine;
/// <summary>
/// メモ用
/// </summary>
public class ECC_Memo : MonoBehaviour {
	/// <summary>
	/// Removes itself on Awake, so it carries no runtime behaviour and only keeps inspector notes.
	/// </summary>
	private void Awake(){
		Destroy(this);
	}
}
