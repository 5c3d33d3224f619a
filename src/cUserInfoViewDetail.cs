/*
 * Extends the user row with event-skill details. SetUserInfoDetail fills the base fields through
 * SetUserInfo, then hands the equipped part to the cEventSkillFor1Parts4View on the sibling
 * "Event" object. Further helpers fill a dress icon and name, an event name and a star rank under
 * a given root.
 */
using UnityEngine;

public class cUserInfoViewDetail : cUserInfoView
{
	public void SetUserInfoDetail( cUserInfoDetail info )
	{
		SetUserInfo( info );

		SetEventSkills( info.BodyParts );
	}
	
	void SetEventSkills( cPartsInfo info0 )
	{
		// "Event" is found under this object's parent, so this view must sit beside it in the
		// hierarchy.
		SetEventSkills(transform.parent.Find("Event").gameObject, info0);
	}

	void SetEventDress( GameObject root0, cPartsInfo info0 )
	{
		GameObject goDressIcon = cGameObjectUtl.FindInChildren( root0, "EquipmentIcon");

	Debug.LogWarning(root0.name + ":" +goDressIcon.name);

		// A null part hides the dress icon and passes an empty name, which SetDressName1 replaces
		// with its placeholder text.
		if( info0 != null ){
			goDressIcon.SetActive( true );
			cDressInfoView.SetPartsIcon( goDressIcon, info0 );
			SetDressName1( root0, info0.Name );
		} else
		{
			goDressIcon.SetActive( false );
			SetDressName1( root0, string.Empty );
		}
	}

	void SetEventSkills( GameObject root0, cPartsInfo info0 )
	{
		cEventSkillFor1Parts4View view = root0.GetComponent<cEventSkillFor1Parts4View>();

		view.SetParts1( info0 );
	}

	/// <summary>
	/// 服名称セット
	/// </summary>
	/// <param name="dressName"></param>
	void SetDressName1( GameObject root0, string dressName )
	{
		GameObject go0 = cGameObjectUtl.FindInChildren( root0, "cmn_font(DressName)" );

		// An empty or null name shows a fixed placeholder label instead of blank text.
		cNguiUtl.SetLabel( go0, !string.IsNullOrEmpty( dressName ) ? dressName : "衣装無し" );
	}

	/// <summary>
	/// イベント１名称セット
	/// </summary>
	/// <param name="skl0"></param>
	void SetEventName1( GameObject root0, cEventSkillInfo skl0 )
	{
		GameObject go0 = cGameObjectUtl.FindInChildren( root0, "cmn_font(EvName01)" );

		cNguiUtl.SetLabel( go0, skl0 != null ? skl0.Name : string.Empty );
	}
	/// <summary>
	/// イベント１ランクセット
	/// </summary>
	/// <param name="skl0"></param>
	void SetEventRank1( GameObject root0, cEventSkillInfo skl0 )
	{
		GameObject go0 = cGameObjectUtl.FindInChildren( root0, "EvRank" );
		if (go0 == null) { return; }

		int i1;
		string[] starPaths = new string[]
		{
			"Sprite(cmn_EvRank)1", "Sprite(cmn_EvRank)2", "Sprite(cmn_EvRank)3", "Sprite(cmn_EvRank)4",
			"Sprite(cmn_EvRank)5", "Sprite(cmn_EvRank)6", "Sprite(cmn_EvRank)7",
		};
		int nMax = starPaths.Length;
		// Stars shown are capped at the seven star objects, e.g. Star 9 shows all seven and Star 3
		// shows the first three; missing star objects are skipped.
		int nStar = Mathf.Min(nMax, skl0.Star);

		for (i1 = 0; i1 < nMax; i1++)
		{
			GameObject go1 = cGameObjectUtl.FindInChildren(go0, starPaths[i1]);
			if (go1 == null) { continue; }
			
			go1.SetActive(i1 < nStar);
		}
	}
}
