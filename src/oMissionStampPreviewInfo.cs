/*
 * Holds stamp previews for one mission category, keyed by mission number. Convert copies the
 * category ID and wraps each server entry in an oMissionStampPreviewInfo1. The Get methods look
 * entries up and deserialize their reward item. Items creates its dictionary on first use, so
 * lookups on an empty instance return null rather than failing on a missing dictionary.
 */
using System;
using System.Collections.Generic;
using LitJson;
using EvviNix;

public class oMissionStampPreviewInfo {
	public oMissionStampPreviewInfo()
	{
	}

	public oMissionStampPreviewInfo( GetMissionStampPreviewInfo.GetMissionStampPreviewInfoResult data0 )
	{
		// Conversion fails only for null data, which is logged and leaves the object empty.
		bool rs = Convert( data0 );
		if ( !rs )
		{
			Debug.LogError( "error." );
			return;
		}
	}

	////////////////////////
	// プロパティ(パラメータ)
	////////////////////////
	public		string		CtgId				{ get { return m_categoryId; } }		// ミッションカテゴリID
	public		Dictionary<uint, oMissionStampPreviewInfo1>		Items	
	{
		get
		{
			if  ( m_items != null ) return m_items;

			m_items = new Dictionary<uint, oMissionStampPreviewInfo1>();
			m_items.Clear();
			return m_items;
		}
	}
	string		m_categoryId	= string.Empty;
	Dictionary<uint, oMissionStampPreviewInfo1>		m_items = null;

	////////////////////////
	// 外部メソッド
	////////////////////////
	public		bool		Convert( GetMissionStampPreviewInfo.GetMissionStampPreviewInfoResult data0 )
	{
		if ( data0 == null )
		{
			return false;
		}
		m_categoryId = data0.MissionCategoryId;

		Dictionary<uint, oMissionStampPreviewInfo1> items = this.Items;
		foreach( KeyValuePair<uint,GetMissionStampPreviewInfo.CurrentMinimumStampdata> kv in data0.prevInfo )
		{
			uint nMissionNo = kv.Key;
			GetMissionStampPreviewInfo.CurrentMinimumStampdata data = kv.Value;
			// An existing key is logged and kept, so the first entry wins. Calling Convert again
			// adds to earlier items rather than replacing them.
			if ( items.ContainsKey( nMissionNo ) )
			{
				Debug.LogError( "duplicated key. key:" + nMissionNo );
				continue;
			}
			oMissionStampPreviewInfo1 _item = new oMissionStampPreviewInfo1( data );
			items[ nMissionNo ] = _item;
		}
		return true;
	}

	public		oMissionStampPreviewInfo1		Get( uint nMissionNo )
	{
		if ( !Items.ContainsKey( nMissionNo ) )
		{
			return null;
		}

		return Items[ nMissionNo ];
	}

	/// <summary>
	/// Returns null for an unknown mission number without logging.
	/// </summary>
	public		cItemInfo		GetItemInfo( uint nMissionNo )
	{
		oMissionStampPreviewInfo1 item = Get( nMissionNo );
		if ( item == null )
		{
			return null;
		}

		return item.GetItemInfo();
	}

	public	ItemContainer		GetItemContainer( uint nMissionNo )
	{
		oMissionStampPreviewInfo1 item = Get( nMissionNo );
		if ( item != null )
		{
			return item.GetItemContainer();
		}

		// Unlike GetItemInfo, a missing mission is logged as an error before returning null.
		Debug.LogError("no-data. missionNo:" + nMissionNo );
		return null;
	}
}
