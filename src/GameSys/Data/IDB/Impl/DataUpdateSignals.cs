/*
 * Collects update notices that arrive as partial updates and keeps them until other code polls for
 * them. applyPartialUpdate dispatches on the group name. "mark" adds a flag to a deduplicated
 * list, "push_message" queues a message id, and "intlist" merges integer id lists per signal.
 * "sync_funcsw" pushes a function-switch map into FunctionSwitchInfo, and "sigform" stores the
 * daily reward table's update time and reset hour. Consumers check or unmark flags, dequeue
 * messages, and read or drop id lists. Clear empties the three collections but leaves the stored
 * time and hour.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

using nsADBDT = GameSys.Data.IDB.eIDBD;

namespace GameSys.Data.IDB.Impl {

	[Serializable]
	public class DataUpdateSignals : BaseCacheData {
		/// <summary>
		/// Flag set kept as a list. markSignale ignores duplicates, so each id appears at most
		/// once.
		/// </summary>
		List<string> signals = new List<string>();
		/// <summary>
		/// FIFO of message ids. markMessageSignal rejects an id only while an earlier copy is still
		/// waiting, so the same id can be queued again after it is pulled.
		/// </summary>
		Queue<string> pushMessageSignals = new Queue<string>();
		/// <summary>
		/// Through markIntlistSignale there is at most one ResultData per sig_id; later arrivals
		/// for the same id append to its ids list.
		/// </summary>
		List<ResultData> intlistSignals = new List<ResultData>();

		public const string SIG_ID_PRESENT = "present";
		public const string SIG_ID_FRIEND = "friend";
		public const string SIG_ID_MISSION = "mission";
		public const string SIG_ID_UNLOCK_EPISODE = "unlock_episode_ev";
		public const string SIG_ID_UNLOCK_SUB_EPISODE = "unlock_conditional_ev";
		public const string SIG_ID_ALBUM = "album";

		private nLibAccess.DateTime lastUpdae;			/// テーブル最終更新日時
		private uint resetHour;							/// ミッション更新基準時間

		public DataUpdateSignals() : base() {}

		public override nsADBDT getADBDataTag() {
			return nsADBDT.update_signal;
		}

		/// <summary>
		/// テーブル最終更新日時取得
		/// </summary>
		public nLibAccess.DateTime LastUpdae { get { return this.lastUpdae; } }

		/// <summary>
		/// ミッション更新基準時間取得
		/// </summary>
		public uint ResetHour { get { return this.resetHour; } }

		 
		public override BaseIDBDate Clear() {
			this.signals.Clear();
			this.pushMessageSignals.Clear();
			this.intlistSignals.Clear();
			return this;
		}


		public override int needPartialDataKeysNum() {
			// One key, read as data_keys[0]: the signal or message id for most groups, and the
			// form name for "sigform".
			return 1;
		}
		public override bool applyPartialUpdate(string partial_group_name, string payload_json, params string[] data_keys) {
			switch(partial_group_name) {
				case "mark":
					if(data_keys[0] == DataUpdateSignals.SIG_ID_ALBUM) {
						// The album flag is stored per main doll: pid 15 marks "15.album". With no
						// main doll the pid stays 0, giving "0.album", so checkers must compose
						// the same form.
						var mainDoll = cDollUtl.GetMainDoll();
						uint dollPid = 0;
						if(mainDoll != null) {
							dollPid = mainDoll.ParamInfo.DollPid;
						}
						
						this.markSignale(dollPid + "." + data_keys[0]);
					}else {
						this.markSignale(data_keys[0]);
					}
					break;
				case "push_message":
					this.markMessageSignal(data_keys[0]);
					break;
				case "sync_funcsw":
					//キャンペーン無い場合あるので
					if( string.IsNullOrEmpty( payload_json ) ) {
						// An empty payload resets the switch map to empty, so every function then
						// reads as hidden.
						SingletonFactory<FunctionSwitchInfo>.getInstance(false).applyFromJson("{}");
					} else {
						// The switch JSON arrives wrapped in the data field. A missing or empty
						// data field also resets the map. Parse exceptions here are not caught.
						var funcSw = JsonMapper.ToObject<PayloadJson>( payload_json );
						if(funcSw != null && !string.IsNullOrEmpty(funcSw.data)) {
							SingletonFactory<FunctionSwitchInfo>.getInstance(false).applyFromJson(funcSw.data);
						} else {
							SingletonFactory<FunctionSwitchInfo>.getInstance(false).applyFromJson("{}");
						}
					}
					break;
				case "intlist":
					//最終受賞母数サーバー取得が無いときもあるので
					if( string.IsNullOrEmpty( payload_json ) ) {
						// "{}" carries no ids list, so markIntlistSignale drops it.
						this.markIntlistSignale("{}");
					} else {
						this.markIntlistSignale( payload_json );
					}
					break;
				case "sigform":
					// Only the daily_alt_info form is handled. Other form names fall through and
					// still return true.
					if(data_keys[0] == "daily_alt_info") {
						if( string.IsNullOrEmpty( payload_json ) ) {
							// An empty payload resets the stored update time to null and the reset
							// hour to 0.
							this.lastUpdae = null;
							this.resetHour = 0;
						} else {
							ResultData_DailyAlternationRewardInfo readData = null;
							try {
								readData = JsonMapper.ToObject<ResultData_DailyAlternationRewardInfo>(payload_json);
								if(readData == null) {
									return false;
								}
							} catch( Exception e ) {
								Debug.LogException( e );
								return false;
							}
							
							this.lastUpdae = readData.last_updae;
							this.resetHour = readData.reset_hour;
						}
					}
					break;
				default:
					// Unknown groups are only logged; the method still returns true.
					Debug.LogWarning("!! received unknown partial gloup : " + partial_group_name);
					break;
			}
			return true;
		}

		// シグナル
		//============================================================
		// 標準型シグナル操作.
		public void markSignale(string sig_id) {
			if(!this.signals.Contains(sig_id)) {
				this.signals.Add(sig_id);
				Debug.Log("@@@ mark update-signale : " + sig_id);
			}
		}
		public void unmarkSignal(string sig_id) {
			this.signals.Remove(sig_id);
		}
		public bool checkSignal(string sig_id) {
			return this.signals.Contains(sig_id);
		}

		// ----------------------------------------------------
		// キュー型のシグナルの操作.
		public void markMessageSignal(string sig_id) {
			if(!this.pushMessageSignals.Contains(sig_id)) {
				this.pushMessageSignals.Enqueue(sig_id);
				Debug.Log("@@@ mark push-message-signal : " + sig_id);
			}
		}
		
		public bool existsMessageSignal() {
			return this.pushMessageSignals.Count > 0;
		}
		/// <summary>
		/// Returns null when the queue is empty, so a caller can drain it by pulling until null.
		/// </summary>
		public string pullMessageSignal() {
			if(!this.existsMessageSignal()) {
				return null;
			}
			return this.pushMessageSignals.Dequeue();

		}
		
		//-----------------------------------------------------
		// 受容配列型のシグナルの操作.
		//------------------------------------
		public void markIntlistSignale(string json_text) {
			var readData = JsonMapper.ToObject<ResultData>(json_text);
			// Input without an ids list is dropped silently; parse exceptions are not caught here.
			if(readData == null || readData.ids == null) {
				return;
			}
			
			// Example: an existing {sig_id "a", ids [1]} plus an incoming {"a", [2,3]} leaves ids
			// [1,2,3]. Duplicate ids are not removed.
			var target = this.intlistSignals.Find( (x) => { return x.sig_id == readData.sig_id; } );
			if(target != null) {
				target.ids.AddRange(readData.ids);
				Debug.Log("@@@ mark update-intlist-signale : " + readData.sig_id);
			} else {
				this.intlistSignals.Add(readData);
				Debug.Log("@@@ mark add-intlist-signale : " + readData.sig_id);
			}
		}
		public void unmarkIntlistSignal(string sig_id) {
			var target = this.intlistSignals.Find( (x) => { return x.sig_id == sig_id; } );
			if(target != null) {
				this.intlistSignals.Remove(target);
			}
		}
		/// <summary>
		/// Returns the stored list itself, so caller changes alter the cached signal. An unknown id
		/// gets a fresh empty list.
		/// </summary>
		public List<int> getIntlistSignal(string sig_id) {
			var target = this.intlistSignals.Find( (x) => { return x.sig_id == sig_id; } );
			if(target == null) {
				return new List<int>();
			}
			return target.ids;
		}

		public class PayloadJson {
			public string sigid;
			public string data;
		}
	}

	[Serializable]
	public class ResultData {
		public string sig_id;
		public List<int> ids;
	}

	[Serializable]
	public class ResultData_DailyAlternationRewardInfo {
		public string sig_id;
		public nLibAccess.DateTime last_updae;		/// テーブル最終更新日時
		public uint reset_hour;		/// ミッション更新基準時間
	}
}
