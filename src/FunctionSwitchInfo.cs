/*
 * Holds a server-supplied map of feature names to status codes and answers whether a feature
 * should be hidden or shown as under maintenance. applyFromJson replaces the whole map from a JSON
 * object of name-to-integer pairs. isHidden and isMaintenance both go through _getSwitch, which
 * turns a null map, a missing name or an out-of-range value into Unknown. Unknown counts as both
 * hidden and under maintenance, so a feature is fully usable only once the map lists it as 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 機能切り替えスイッチ情報
/// </summary>
public sealed class FunctionSwitchInfo : SingletonFactory<FunctionSwitchInfo> {
//	※このインスタンスはシングルトンである -----------

	private enum eFSState {
		Unknown     = -1,
		Available   = 0,
		Maintenance = 1,
		Hidden      = 2,
	}

	public const string SWITCH_ID_NOTICE = "INFORMATION";
	public const string SWITCH_ID_TAKEOVER_BEGIN = "TAKEOVER_BEGIN";
	public const string SWITCH_ID_TAKEOVER_END = "TAKEOVER_END";
	public const string SWITCH_ID_SERIAL = "SERIAL_CODE";
	public const string SWITCH_ID_HOME_REACTION = "HOME_REACTION";
	public const string SWITCH_ID_BUY_GEM = "BUY_GEM";
	public const string SWITCH_ID_GACHA = "GACHA";
	public const string SWITCH_ID_SP_RACE = "RACE_SP"; //!< 特殊レース
	public const string SWITCH_ID_COMPE_RACE = "VS_COMPE"; //!< 対人戦
	public const string SWITCH_ID_EXCHANGE_MEDAL = "EXCHANGE"; //!< メダル交換
	public const string SWITCH_ID_REC = "REC";
	public const string SWITCH_ID_X_PHYSICS = "X_PHYSICS";
	public const string SWITCH_ID_REVIEW = "REVIEW";

	/// <summary>
	/// Null until the first successful applyFromJson. A parse failure skips the assignment, so the
	/// previous map stays in place.
	/// </summary>
	Dictionary<string, int> switches; // name:status (0:available, 1:maintenance, 2:hidden)

	public FunctionSwitchInfo() : base() {
	}

	public void applyFromJson(string json_text) {
		try {
			// Replaces rather than merges: applying {"GACHA":0} drops every other name, which then
			// reads as Unknown and so as hidden.
			this.switches = JsonMapper.ToObject< Dictionary<string, int> >( json_text );
		} catch( Exception e ) {
			Debug.LogException( e );
			Debug.LogError( "Data parse error in " + GetType().Name );
		}
	}


	public bool isHidden(string func_name) {
		var state = this._getSwitch(func_name);
		return (state == (int)eFSState.Hidden || state == (int)eFSState.Unknown);
	}
	public bool isMaintenance(string func_name) {
		var state = this._getSwitch(func_name);
		// Maintenance is a superset of hidden: codes 1, 2 and -1 all report true, so only 0
		// passes.
		return (state == (int)eFSState.Maintenance || state == (int)eFSState.Hidden || state == (int)eFSState.Unknown);
	}

	//============================================================
	//  method section.
	//============================================================
	private int _getSwitch(string func_name) {
		if(this.switches != null && this.switches.ContainsKey(func_name)) {
			var st = this.switches[func_name];
			// A stored value outside 0..2, such as 5, falls through the switch and is reported as
			// Unknown.
			switch(st) {
				case (int)eFSState.Available:
				case (int)eFSState.Maintenance:
				case (int)eFSState.Hidden:
					return st;
			}
		}
		return (int)eFSState.Unknown;
	}
}
