/*
 * Sets a doll thumbnail's image and its rank, which is derived from allParam, and toggles the
 * selection cursor. All three targets are assigned in the Inspector, and the cursor may be left
 * unset.
 */
using UnityEngine;

public class cDollWindowInfoView : MonoBehaviour {
	    
	[SerializeField]
	GameObject	DollImage;
	[SerializeField]
	GameObject	DollRank;
	[SerializeField]
	GameObject	SelectCursor;
	
	void Start(){
		
	}

	void Update () {
		
	}

	public void SetInfo(string doll_id, int unique_id, uint allParam, eIconSize icon_size, bool select_flag){
		cStatusController.SetDollImage(DollImage, doll_id, icon_size);
		cStatusController.SetDollRank(DollRank, cStatusInfo.GetTotalRank(allParam));
		
		if(SelectCursor != null)SelectCursor.SetActive(select_flag);
    }	
}
