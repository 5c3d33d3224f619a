/*
 * One mission's stamp preview. Built from server data, it exposes the multiple-reward flag and
 * next stamp index, and it deserializes the reward JSON again on every call.
 */
using System;
using LitJson;
using EvviNix;

public class oMissionStampPreviewInfo1
{
	/// <summary>
	/// This form sets only the index and JSON, so Item1 stays null and the reward getters need the
	/// other constructor.
	/// </summary>
	public oMissionStampPreviewInfo1( int nIdx, string strJson )
	{
		m_index = nIdx;
		m_jsonReward = strJson;
	}

	public oMissionStampPreviewInfo1( GetMissionStampPreviewInfo.CurrentMinimumStampdata data0 )
	{
		m_item1 	= data0;
		m_multi 	= data0.is_multiple_reward;
		m_index 	= data0.next_stamp_num;
	}

	////////////////////////
	// プロパティ(パラメータ)
	////////////////////////
	public			bool		isMulti				{ get { return m_multi; } }
	public			int			Index				{ get { return m_index; } }
	public GetMissionStampPreviewInfo.CurrentMinimumStampdata	Item1		{ get { return m_item1; } }
	bool								m_multi	= false;
	int									m_index = 0;
	GetMissionStampPreviewInfo.CurrentMinimumStampdata	m_item1 = null;
	string								m_jsonReward = "";

	////////////////////////
	// 外部メソッド
	////////////////////////
	public		cItemInfo		GetItemInfo()
	{
		string strJson	= Item1.json_reward;
		ItemContainer item = ItemContainer.DeserializeItemContainer( strJson );

		return item.GetItemInfo();
	}

	public		ItemContainer		GetItemContainer()
	{
		string strJson	= Item1.json_reward;
		ItemContainer item = ItemContainer.DeserializeItemContainer( strJson );
		return item;
	}

	public		bool		isCompleted()
	{
		// A negative next stamp number marks every stamp as done.
		return ( m_index < 0 );
	}

}
