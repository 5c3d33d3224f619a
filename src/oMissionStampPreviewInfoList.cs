/*
 * Time-limited cache of oMissionStampPreviewInfo per category ID. Add stores an entry with the
 * current time, and isCached is true only while that entry exists and is younger than the span in
 * seconds. Get, hasData and Remove ignore age. Remove and RemoveAll leave recorded times behind,
 * which a later Add overwrites.
 */
using System;
using System.IO.Compression;
using System.Collections.Generic;
using LitJson;
using EvviNix;

public class oMissionStampPreviewInfoList
{
	public oMissionStampPreviewInfoList( int nSpan )
	{
		// The span is in seconds, matched against TotalSeconds in isCached, and replaces the
		// field's 180 default.
		m_cacheTimeSpan = nSpan;
		m_categories	= new Dictionary<string, oMissionStampPreviewInfo>();
		m_cacheTime		= new Dictionary<string, DateTime>();
		m_categories.Clear();
		m_cacheTime.Clear();
	}
	/////////////////////////
	// プロパティ
	/////////////////////////
	Dictionary<string, oMissionStampPreviewInfo>	CtgList
	{
		get 
		{
			if ( m_categories != null ) return m_categories;
			m_categories = new Dictionary<string,oMissionStampPreviewInfo>();
			m_categories.Clear();
			return m_categories;
		}
	}
	Dictionary<string, oMissionStampPreviewInfo>	m_categories;
	Dictionary<string, DateTime>					m_cacheTime;
	int												m_cacheTimeSpan = 180;
	////////////////////////
	// 内部メソッド
	////////////////////////
	DateTime			GetCacheTime( string strCtgId )
	{
		if ( string.IsNullOrEmpty( strCtgId) )
		{
			return DateTime.MinValue;
		}
		// An unknown category reads as DateTime.MinValue, which makes its age far exceed any span.
		return ( !m_cacheTime.ContainsKey( strCtgId ) ) ? DateTime.MinValue : m_cacheTime[ strCtgId] ;
	}
	void				SetCacheTime( string strCtgId, DateTime time0 )
	{
		if ( string.IsNullOrEmpty( strCtgId) )
		{
			return;
		}

		m_cacheTime[ strCtgId] = time0;
	}
	////////////////////////
	// 外部メソッド
	////////////////////////
	public		bool	isCached( string strCtgId )
	{
		if ( string.IsNullOrEmpty( strCtgId) ) return false;
		if ( !hasData( strCtgId ) ) 		   return false; 
		DateTime time1 = GetCacheTime( strCtgId );
		// With a span of 180, an entry added 120 seconds ago is cached, and at 180 seconds or
		// later it is not. DateTime.Now is local time, so a clock change shifts the age.
		return ( ( DateTime.Now - time1 ).TotalSeconds < m_cacheTimeSpan );
	}

	public		bool			Add( string strCtgId, oMissionStampPreviewInfo data0 )
	{
		Dictionary<string, oMissionStampPreviewInfo> ctgs = CtgList;
		// Re-adding replaces the entry and restarts its timer.
		if ( ctgs.ContainsKey( strCtgId ) )
		{
			Remove( strCtgId );
		}

		ctgs[ strCtgId ] = data0;
		SetCacheTime( strCtgId, DateTime.Now );
		return true;
	}

	public		bool			hasData( string strCtgId )
	{
		Dictionary<string, oMissionStampPreviewInfo> ctgs = CtgList;
		return ctgs.ContainsKey( strCtgId );
	}

	public		oMissionStampPreviewInfo		Get( string strCtgId )
	{
		Dictionary<string, oMissionStampPreviewInfo> ctgs = CtgList;
		if ( !ctgs.ContainsKey( strCtgId ) )
		{
			return null;
		}
		return ctgs[ strCtgId ];
	}

	public		void			Remove( string strCtgId )
	{
		Dictionary<string, oMissionStampPreviewInfo> ctgs = CtgList;
		ctgs.Remove( strCtgId );
	}

	public		void			RemoveAll()
	{
		Dictionary<string, oMissionStampPreviewInfo> ctgs = CtgList;
		ctgs.Clear();
	}
}
