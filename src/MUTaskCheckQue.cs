using System.Collections;
using UnityEngine;

/// <summary>
/// キュー監視タスク: runs the queue boxes every check_que_interval seconds for as long as its host
/// lives.
/// </summary>
public class MUTaskCheckQue : IMainframeUpdateTask {
	public IEnumerator play(object[] args = null){
		while(true){
			QueboxCollection.Invoke();
			yield return new WaitForSeconds(LoaderSetting.check_que_interval);
		}
	}
}
