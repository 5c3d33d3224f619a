/*
 * Shows the reward window for one stamp sheet: a title with the given index and one icon slot for
 * each item prize. SetRewards hides every slot and then fills slot i from prize i of block.Sorted
 * when that prize is an item, using the general icon atlas. CloseWindow destroys the whole window.
 */
using UnityEngine;

public class cStampRewardDetail : MonoBehaviour {

	// ウィンドウタイトル部
	public UILabel lblNumber;

	public GameObject[] StampObjects;

	// Use this for initialization
	void Awake () {
		foreach (GameObject tempObj in StampObjects) {
			tempObj.SetActive (false);
		}
	}

	public void SetRewards( int index, oStampSheetData1 block )
	{
		// Hiding the slots again here lets the window be reused without icons left over from an
		// earlier call.
		foreach (GameObject tempObj in StampObjects) {
			tempObj.SetActive (false);
		}

		// タイトル部を定義
		if (lblNumber != null) {
			lblNumber.text = string.Format ("{0}回目　スタンプ報酬",index);
		}

		cAtlasManager atlas_man = cAtlasManager.GetManager();
		UIAtlas gen_atlas = atlas_man.GetAtlas( cAtlasManager.eAtlasType.GeneralIcon );


		var blockCount = block.Count;
		var StampPrizeCount = getStampPrizeCount ( block.Sorted );
		// Nothing is drawn unless at least one prize is an item. Slots follow prize positions, so
		// a non-item prize leaves its slot hidden, and StampObjects needs an entry for each
		// position that holds an item.
		if ( blockCount > 0  && StampPrizeCount > 0 ) {
			for (int i = 0; i < blockCount; i++) {

				GetCompeStampSheet.StampPrizeInfo prize = block.Sorted[i];

				// ブロックタイプがアイテムかコインか
				if (prize.payload_type == "ITEM") {
					string item_cont_json = prize.reward_payload;
					ItemContainer item_cont = ItemContainer.DeserializeItemContainer( item_cont_json );
					cItemInfo item = item_cont.GetItemInfo();

					GameObject obj = StampObjects[i];
					cStampIcon stamp = obj.GetComponent<cStampIcon>();
					if( stamp != null ){
						stamp.SetIconAtlas( gen_atlas );
						stamp.SetItemInfo( item );
						obj.SetActive(true);
					}
				}
			}
		}
	}

	private int getStampPrizeCount(GetCompeStampSheet.StampPrizeInfo[] items)
	{
		int retInt = 0;
		if (items != null) {
			foreach (GetCompeStampSheet.StampPrizeInfo item in items) {
				if (item.payload_type == "ITEM") {
					retInt++;
				}
			}
		} else {
			// A null prize list counts as zero, so SetRewards then draws nothing.
			Debug.LogError("items is null");
		}
		return retInt;
	}

	public void CloseWindow()
	{
		Destroy (this.gameObject);
	}

}
