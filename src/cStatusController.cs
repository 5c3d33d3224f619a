/*
 * Fills a doll status panel under a scene's UI. Each private setter builds a full object path from
 * the scene's first GUI object name, the caller's root_path and a fixed relative path, looks the
 * object up, and writes to it only when it is found. The two constructors run the same steps in
 * the same order and differ only in icon size, the first using IconTall3. The two public static
 * setters let callers fill an image or rank label on an object they already hold.
 */
using UnityEngine;


public class cStatusController
{
	/// <summary>
	/// The paths nest: the info panel holds the window and tension branches, and each leaf path
	/// extends one of them.
	/// </summary>
	private static string mDollInfoPath			= "/DollInfo/Sprite(cmn_bg09)";
	private static string mDollWindowPath		= mDollInfoPath + "/DollWindow";
	private static string mDollTensionPath		= mDollInfoPath + "/Tension";

	private static string mDollImagePath		= mDollWindowPath + "/Sprite(cmn_bg09)/Texture(chr_00001_03)";
	private static string mDollNamePath			= mDollWindowPath + "/Sprite(cmn_bg09)/Name";
	private static string mDollConditionSpritePath	= mDollWindowPath + "/Condition/Sprite(Condition)";
	private static string mDollConditionFontPath	= mDollWindowPath + "/Condition/cmn_font";
	private static string mDollRankPath			= mDollWindowPath + "/Rank/cmn_font(Rank)";

	private static string mDollTensionGaugePath	= mDollTensionPath + "/Panel/TensionGauge";
	private static string mDollTensionUpPath	= mDollTensionGaugePath + "/Sprite(cmn_TensionIcon)/Sprite(cmn_ico69)UP";
	private static string mDollTensionDownPath	= mDollTensionGaugePath + "/Sprite(cmn_TensionIcon)/Sprite(cmn_ico70)Down";

	public cStatusController(cScene scene, cMenuDoll md, string root_path)
	{
		SetDollImage(scene, root_path, md.ParamInfo.DollId, eIconSize.IconTall3);
		SetDollName(scene, root_path, md.ParamInfo.Name);
		SetDollConditionIcon(scene, root_path, md.ParamInfo.ConditionInfo.Condition);
		SetDollConditionFont(scene, root_path, md.ParamInfo.ConditionInfo.Condition);
		// Combat power comes from the doll's unique id and the user's dash boost, and is cast to
		// uint before it is mapped to a rank.
		uint power	= (uint)cDollUtl.GetPlayerCombatPower(
						md.ParamInfo.UniqueId,
						cUserDataManager.GetManager().GetDashBoost());
		SetDollRank(scene, root_path, cStatusInfo.GetTotalRank(power));
		InitTensionGauge(scene, root_path, md.ParamInfo.TensionInfo);
		HideTensionUpDown(scene, root_path);
	}

	public cStatusController(cScene scene, cMenuDoll md, string root_path, eIconSize iconSize)
	{
		SetDollImage(scene, root_path, md.ParamInfo.DollId, iconSize);
		SetDollName(scene, root_path, md.ParamInfo.Name);
		SetDollConditionIcon(scene, root_path, md.ParamInfo.ConditionInfo.Condition);
		SetDollConditionFont(scene, root_path, md.ParamInfo.ConditionInfo.Condition);
		uint power	= (uint)cDollUtl.GetPlayerCombatPower(
						md.ParamInfo.UniqueId,
						cUserDataManager.GetManager().GetDashBoost());
		SetDollRank(scene, root_path, cStatusInfo.GetTotalRank(power));
		InitTensionGauge(scene, root_path, md.ParamInfo.TensionInfo);
		HideTensionUpDown(scene, root_path);
	}

	public static void SetDollImage(GameObject obj, string dollId, eIconSize iconSize)
	{
		// Does nothing when the object or its UITexture is missing.
		if (obj != null){
			UITexture uITexture = obj.GetComponent<UITexture>();
			if (uITexture != null){
				uITexture.mainTexture = cDollImageUtl.LoadTexture(dollId,iconSize);
			}
		}
	}

	public static void SetDollRank(GameObject obj, cStatusInfo.eRank rank)
	{
		if (obj != null){
			cNguiUtl.SetLabel(obj, rank.ToString());
		}
	}

	private void SetDollImage(cScene scene, string root_path, string dollId, eIconSize iconSize)
	{
		// Example: with a first GUI object name of "Root" and a root_path of "/Status", the lookup
		// path is "Root/Status" followed by the fixed image path.
		GameObject obj	= scene.FindUIObject(scene.mGUIObjectNames[0] + root_path + mDollImagePath);
		SetDollImage(obj, dollId, iconSize);
	}

	private void SetDollName(cScene scene, string root_path, string name)
	{
		GameObject obj	= scene.FindUIObject(scene.mGUIObjectNames[0] + root_path + mDollNamePath);
		if (obj != null){
			// Searches child objects as well, unlike the condition label, which must sit on the
			// object itself.
			UILabel uILabel	= obj.GetComponentInChildren<UILabel>();
			if (uILabel != null){
				uILabel.text = name;
			}
		}
	}

	private void SetDollConditionIcon(cScene scene, string root_path, int condition)
	{
		GameObject sprite	= scene.FindUIObject(scene.mGUIObjectNames[0] + root_path + mDollConditionSpritePath);
		if (sprite != null){
			// The sprite name is derived from the condition value by cConditionInfo.
			cConditionInfo condition_info = new cConditionInfo(condition);
			cSpriteUtl.SetSprite(sprite, condition_info.MakeIconName());
		}
	}

	private void SetDollConditionFont(cScene scene, string root_path, int condition)
	{
		GameObject sprite	= scene.FindUIObject(scene.mGUIObjectNames[0] + root_path + mDollConditionFontPath);
		if (sprite != null){
			UILabel label	= sprite.GetComponent<UILabel> ();
			if (label != null){
				// A condition of 80 is shown as "80%".
				label.text	= condition.ToString () + "%";
			}
		}
	}

	private void SetDollRank(cScene scene, string root_path, cStatusInfo.eRank rank)
	{
		GameObject label	= scene.FindUIObject(scene.mGUIObjectNames[0] + root_path + mDollRankPath);
		SetDollRank(label, rank);
	}

	private void InitTensionGauge(cScene scene, string root_path, cTensionInfo info)
	{
		GameObject obj		= scene.FindUIObject(scene.mGUIObjectNames[0] + root_path + mDollTensionPath);
		if (obj != null){
			// Targets the Tension branch itself, not the gauge path.
			cTensionInfoView tensionInfoView = cUtl.GetComponent<cTensionInfoView>(obj);
			tensionInfoView.SetTensionInfo(info, false, 85f);
		}
	}

	private void HideTensionUpDown(cScene scene, string root_path)
	{
		// Both the up and down indicators start hidden; each is looked up separately and skipped
		// if missing.
		GameObject gage		= scene.FindUIObject(scene.mGUIObjectNames[0] + root_path + mDollTensionUpPath);
		if(gage != null){
			gage.SetActive(false);
		}
		gage				= scene.FindUIObject(scene.mGUIObjectNames[0] + root_path + mDollTensionDownPath);
		if (gage != null){
			gage.SetActive(false);
		}
	}

}
