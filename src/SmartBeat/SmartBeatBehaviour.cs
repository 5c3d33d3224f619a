/*
 * On Awake, starts the SmartBeat library with APP_KEY and the flag from enabled(), which is always
 * true, then forwards each application pause change to it.
 */
using UnityEngine;

namespace SmartBeat
{
	public class SmartBeatBehaviour : MonoBehaviour {
		
		private const string APP_KEY = "YOUR_SMARTBEAT_APP_KEY";
		
		
		void Awake(){
			SmartBeat.init(APP_KEY,enabled());
			init();
		}
		
		void init () {
			}
		
		/// <summary>
		///  イネーブルのフラグ
		/// </summary>
		bool enabled(){
			bool sendAtErrorLog = true;
			return sendAtErrorLog;
			}
		
		void OnApplicationPause(bool pauseStatus){
			SmartBeat.onPause(pauseStatus);
			}
		
			}
}
