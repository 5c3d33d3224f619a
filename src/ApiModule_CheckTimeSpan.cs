/*
 * Records, per module and optional sub-key, the UTC moment of the last update. IsKeepUp then
 * reports whether CheckSpanSec has not yet passed since that moment. The static map is shared by
 * every subclass, and ClearKeyList empties it for all of them at once.
 */
using UnityEngine;
using System.Collections.Generic;
using EvviNix.Game.Const ;
using SystemData;


public abstract class ApiModule_CheckTimeSpan : ApiModuleBase
{
	// ==================================
	// フィールド

	private static Dictionary<string, System.DateTime> checkKeyList = new Dictionary<string, System.DateTime>() ;

	string selfBameBuf = null ;


	// ==================================
	// プロパティ

	/// <summary>
	/// チェックすべき期間.
	/// </summary>
	protected abstract double CheckSpanSec { get ; }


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
			if (string.IsNullOrEmpty(this.selfBameBuf))
			{
				this.selfBameBuf = this.GetType().Name ;
			}
			return this.selfBameBuf ;
		}
	}

	
	// ==================================
	// メソッド

	/// <summary>
	/// 最新コストであることの検証.
	/// </summary>
	protected bool IsKeepUp(string sub_key = null)
	{
		var timeCur = System.DateTime.UtcNow ;

		var key = this.BuildKey(sub_key);
		if (!checkKeyList.ContainsKey(key))
		{
			Debug.Log("... CheckTimeSpan : " + key + " > Needs update by first access.") ;
			return false ;
		}

		var timePast = checkKeyList[key] ;
		var diff = timeCur - timePast ;

		// Expiry is inclusive: with CheckSpanSec 60, an entry stored 59.5 s ago is kept up, while
		// one stored exactly 60 s ago needs an update.
		if (this.CheckSpanSec <= diff.TotalSeconds)
		{
			Debug.Log("... CheckTimeSpan : " + key + " > Needs update by expire.") ;
			return false ;
		}

		Debug.Log("... CheckTimeSpan : " + key + " > KeepUp.") ;
		return true ;
	}
	
	/// <summary>
	/// 最新コストであることの記憶.
	/// </summary>
	protected void UpdateKeepUpKey(string sub_key = null)
	{
		var timeCur = System.DateTime.UtcNow ;
		var key = this.BuildKey(sub_key) ;
		checkKeyList[key] = timeCur ;
	}

	/// <summary>
	/// キーを構築.
	/// </summary>
	private string BuildKey(string sub_key)
	{
		// A dot separates the parts: class Foo with sub_key "Bar" gives "Foo.Bar", and a null or
		// empty sub_key gives "Foo".
		return this.ModuleName + (!string.IsNullOrEmpty(sub_key) ? "." + sub_key : string.Empty) ;
	}
	public static void ClearKeyList(){
		// The map is replaced rather than cleared, so every module's next IsKeepUp returns false
		// until it calls UpdateKeepUpKey again.
		checkKeyList = new Dictionary<string, System.DateTime>() ;
	}
}
