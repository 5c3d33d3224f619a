/*
 * Remembers, per module and optional sub-key, the session ID under which data was last fetched, so
 * that a subclass can skip a refetch while the session stays the same. A subclass calls
 * UpdateKeepUpKey after a fetch and IsKeepUp before the next one. The map is static, so every
 * subclass shares it and it outlives the instances.
 */
using UnityEngine;
using System.Collections.Generic;
using EvviNix.Game.Const ;
using SystemData;


public abstract class ApiModule_CheckSessionScope : ApiModuleBase
{
	// ==================================
	// フィールド

	private static Dictionary<string, string> checkKeyList = new Dictionary<string, string>() ;

	string selfBameBuf = null ;

	
	// ==================================
	// プロパティ

	/// <summary>
	/// モジュールの名称.
	/// </summary>
	private string ModuleName
	{
		set
		{
			this.selfBameBuf = value ;
		}
		get
		{
			if (string.IsNullOrEmpty(selfBameBuf))
			{
				selfBameBuf = this.GetType().Name ;
			}
			return selfBameBuf ;
		}
	}

	
	// ==================================
	// メソッド

	/// <summary>
	/// 最新コストであることの検証.
	/// </summary>
	protected bool IsKeepUp(string sub_key)
	{
		// True only when the current session ID is non-empty, the key was recorded, and the stored
		// ID compares equal, so a new session invalidates every recorded key at once.
		var CommDataCur = SysDataManager.Get<CommData>() ;
		var session = CommDataCur.session.sessionID.Val ;
		if (string.IsNullOrEmpty(session))
		{
			return false ;
		}

		var key = this.BuildKey(sub_key);
		if (!checkKeyList.ContainsKey(key))
		{
			return false ;
		}

		var curKeyKeepUp = checkKeyList[key] ;
		if (session.CompareTo(curKeyKeepUp) != 0)
		{
			return false ;
		}
		return true ;
	}
	
	/// <summary>
	/// 最新コストであることの記憶.
	/// </summary>
	protected void UpdateKeepUpKey(string sub_key)
	{
		var CommDataCur = SysDataManager.Get<CommData>() ;
		var session = CommDataCur.session.sessionID.Val ;
		var key = this.BuildKey(sub_key) ;
		checkKeyList[key] = session ;
	}

	/// <summary>
	/// キーを構築.
	/// </summary>
	private string BuildKey(string sub_key)
	{
		// No separator is inserted: class Foo with sub_key "Bar" gives "FooBar", and a null or
		// empty sub_key gives just "Foo".
		return this.ModuleName + (!string.IsNullOrEmpty(sub_key) ? sub_key : string.Empty) ;
	}
}
