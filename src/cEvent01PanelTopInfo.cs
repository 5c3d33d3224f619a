using UnityEngine;
using System;

/// <summary> イベント選択パネル上部の木の板の表示情報 </summary>
public class cEvent01PanelTopInfo
{
	/// <summary>
	/// Five slots by default. The setter replaces the whole array without checking its length.
	/// </summary>
	private uint[]	m_dressSlots = new uint[5];

	
	public cEvent01PanelTopInfo()
	{
		EventType			= cScenarioManager.eScenarioEventType.Progress;
		EventSkill			= null;
		EventTitle			= string.Empty;
		EventCondition		= string.Empty;
		FriendDress			= null;
		EnableFriend		= false;
	}

	/// <summary> イベントタイプ </summary>
	public cScenarioManager.eScenarioEventType	EventType		{ get; set; }

	/// <summary> 押した時現在全域ＩＤ情報(受け取り用)  </summary>
	public int									EventId			{ get; set; }

	/// <summary> イベントスキル情報 (null: 係数なし) </summary>
	public cEventSkillInfo						EventSkill		{ get; set; }

	/// <summary> イベントタイトル </summary>
	public string								EventTitle		{ get; set; }

	/// <summary> 解禁条件情報 </summary>
	public string								EventCondition	{ get; set; }

	/// <summary> ドレススロット情報 </summary>
	public uint[]								DressSlots		{ set { m_dressSlots=value; } get { return m_dressSlots; } }

	/// <summary> フレンドドレス </summary>
	public cPartsInfo							FriendDress		{ get; set; }

	/// <summary> フレンドドレスが使用可能か？ </summary>
	public bool									EnableFriend	{ get; set; }
	
	/// <summary>
	/// 合成パラメータ情報からイベントスキル情報を取り出して登録します
	/// </summary>
	/// <param name="strCtgId"> スキルIDがない時は指定してはいけない</param>
	public void SetEventSkill(string strCtgId)
	{
		if( cStringUtl.IsNullOrWhiteSpace( strCtgId ) )
		{
			EventSkill = null;
			return;
		}
		cMenuDollParameterInfo	pi		= cMenuDollManager.GetManager().GetMainDoll().ParamInfo;
		cPartsInfo				bodyParts	= cMenuDollManager.GetManager().GetMainDollHelperBodyParts();
		cSkillActualData_EVT_Tally Ev	= pi.ParamEquips.Tally( bodyParts );

		int nPnt = Ev.GetHighestPoint( strCtgId );
		EventSkill = new cEventSkillInfo( strCtgId, nPnt );
	}
}
