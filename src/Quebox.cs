using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 条件付きのキュー箱
/// Each pass of InvokeAll runs, and drops, every entry that is due: with a condition, when it
/// answers true; without one (the timer box), once its time has come.
/// </summary>
public class Quebox {
	private string name;
	private System.Func<QueEntityStocker, bool> condition;
	private List<QueEntityStocker> entries = new List<QueEntityStocker>();

	public Quebox(System.Func<QueEntityStocker, bool> e){
		condition = e;
	}

	public Quebox setName(string n){
		name = n;
		return this;
	}

	/// <summary>
	/// 即時(次の実行時)に処理する要素を追加します. Returns the number of waiting entries.
	/// </summary>
	public int Add(IQueEntity que){
		return Add(que, 0f, false);
	}

	/// <summary>
	/// With isDelay the time counts from now, e.g. 2 means two seconds from now; otherwise it is
	/// a point in Time.time.
	/// </summary>
	public int Add(IQueEntity que, float time, bool isDelay){
		var stocker = new QueEntityStocker();
		stocker.que = que;
		stocker.time = isDelay ? Time.time + time : time;
		lock(entries){
			entries.Add(stocker);
			return entries.Count;
		}
	}

	public int Count(){
		return entries.Count;
	}

	public void InvokeAll(){
		QueEntityStocker[] list;
		lock(entries){
			list = entries.ToArray();
		}
		foreach(var stocker in list){
			bool isDue = (condition != null) ? condition(stocker) : stocker.time <= Time.time;
			if(!isDue){
				continue;
			}
			lock(entries){
				entries.Remove(stocker);
			}
			stocker.que.Execute();
		}
	}
}
