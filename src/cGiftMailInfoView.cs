using UnityEngine;

/// <summary>
/// ギフトメール情報表示: one row of the gift list, showing the mail's date and message and its
/// first gift's icon (from the general icon atlas) and expiry; the row keeps its mail so the list
/// can find which gift a pressed row receives.
/// </summary>
public class cGiftMailInfoView : MonoBehaviour
{
	private string mDateName	= "cmn_font(date)";
	private string mMessageName	= "cmn_font(message)";
	private string mLimitName	= "cmn_font(limit)";
	private string mIconName	= "Sprite(icon)";

	private cGiftMailInfo mGiftMailInfo;

	public void SetGiftMailInfoView(cGiftMailInfo info, UIAtlas atlas0)
	{
		mGiftMailInfo = info;

		SetLabel(mDateName, info.DateTime);
		SetLabel(mMessageName, info.Message);

		// A mail without gifts keeps the icon and expiry of the prefab.
		if (info.GiftList.Count <= 0)
		{
			return;
		}
		cGiftGetInfo gift = info.GiftList[0];
		SetLabel(mLimitName, gift.LimitedDateTime);

		Transform icon = this.transform.FindChild(mIconName);
		if (icon == null || gift.mItemInfo == null)
		{
			return;
		}
		cSpriteUtl.SetAtlas(icon, atlas0);
		cSpriteUtl.SetSprite(icon, gift.mItemInfo.IconName);
	}

	public cGiftMailInfo GetGiftMailInfo()
	{
		return mGiftMailInfo;
	}

	private void SetLabel(string targetName, string text)
	{
		cNguiUtl.SetLabel(this.transform.FindChild(targetName), text);
	}
}
