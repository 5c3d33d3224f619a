/*
 * Writes a gift's item name and count text into two direct child labels found by name; a missing
 * child or label leaves that text as it was.
 */
using UnityEngine;

public class cGiftGetInfoView : MonoBehaviour
{
	private string mItemName = "cmn_font(Item)";
	private string mNumName = "cmn_font(num)";
	

	public void SetGiftGetInfoView(cGiftGetInfo info)
	{
		SetLabel(mItemName, info.ItemName);
		SetLabel(mNumName, info.NumText);
	}


	private void SetLabel(string targetName, string text)
	{
		Transform trans = this.transform.FindChild(targetName);
		
		//無ければ処理を返す
		if( trans == null )
		{ 
			return;
		}
		
		UILabel label = trans.GetComponent<UILabel>();
		
		if( label == null )
		{ 
			return;
		}
		
		label.text = text;

	}//SetLabel



}
