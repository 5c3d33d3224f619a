using System;
using UnityEngine;

/// <summary>
/// メモリーズ選択ボタン: shows the memories slot registered for VS and its combat power, and
/// opens the memories selection when pressed.
/// </summary>
public class cSelectMemoriesButton : MonoBehaviour
{
	private string mSlotLabelName	= "cmn_font(slot)";
	private string mPowerLabelName	= "cmn_font(power)";

	public void SetInfo(int doll_id, uint slot, uint power, Action callback)
	{
		// Slot 0 is the main doll itself, with no memories registered.
		cNguiUtl.SetLabel(transform.FindChild(mSlotLabelName), (slot == 0) ? "-" : slot.ToString());
		cNguiUtl.SetLabel(transform.FindChild(mPowerLabelName), power.ToString());

		cButtonUtl.AddButtonEvent(gameObject, new EventDelegate.Callback(callback));
	}
}
