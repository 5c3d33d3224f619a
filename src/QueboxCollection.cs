/*
 * A singleton registry of named Quebox queues. New boxes go into a staging dictionary, and _Invoke
 * runs every non-empty live box. It then marks empty boxes for removal, drops everything marked,
 * and finally merges the staged boxes into the live set. A box created between calls therefore
 * runs from the next Invoke onward. The static helpers create boxes by name and add
 * QueEntity_Default entries wrapping an Action.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class QueEntityStocker {
	public float time {get;set;}
	public IQueEntity que{get;set;}
}



public class QueboxCollection : Singleton<QueboxCollection> {
	
	// 名前のQueBoxをまとめて廃棄するテンポラリ
	private Dictionary<string, bool> remove_names = new Dictionary<string, bool>();
	// クエボックスの詰まる辞書
	private Dictionary<string, Quebox> quebox = new Dictionary<string, Quebox>();
	/// <summary>
	/// Staging area for boxes created since the last _Invoke. They are merged only at the end of
	/// _Invoke, so quebox is never changed while it is being enumerated.
	/// </summary>
	private Dictionary<string, Quebox> quebox_union = new Dictionary<string, Quebox>();
	
	public QueboxCollection(){
		quebox.Clear();
	}
	
	private Quebox Add(string name, System.Func<QueEntityStocker, bool> e){
		lock(quebox_union){
			// Checks both dictionaries, so a repeated name returns the existing box and the new e
			// delegate is ignored.
			if(quebox.ContainsKey(name)){ // QueBoxの中
				return quebox[name];
			}else if(quebox_union.ContainsKey(name)){ // QueBoxUnionの中
				return quebox_union[name];
			}else{
				var d = new Quebox(e);
				// The box returned by setName is the one registered and returned.
				var f = d.setName(name);
				quebox_union.Add(name, f);
				return f;
			}
		}
	}
	
	private Quebox Add(string name){
		return Add(name, null);
	}
	
	private bool Remove(string name){
		if(quebox.ContainsKey(name)){
			quebox.Remove(name);
		}
		// Always true, and a name that is not present is simply ignored.
		return true;
	}
	
	/// <summary>
	/// Que生成関数群
	/// </summary>
	
	// 時間管理と処理を同時に行います
	public static int createQueboxAndAddQue(string name, System.Func<bool> isFinish, System.Action e){
		var a = createQuebox(name, (q)=>{
			// Adapts the parameterless isFinish to the stocker-taking delegate, ignoring the
			// stocker.
			return isFinish();
		});
		return a.Add(new QueEntity_Default(e));
	}
	
	// 時間管理のみを行います
	public static Quebox createQuebox(string name, System.Func<QueEntityStocker, bool> e){
		return Singleton<QueboxCollection>.GetInstance().Add(name,e);
	}
	
	// 時間管理を削除をします
	public static void clearQuebox(string name){
		Singleton<QueboxCollection>.GetInstance().remove_names[name] = true;
	}
	
	public static void createAndAddQue(System.Action e, float time){
		Que.Add(new QueEntity_Default(e), time, true);
	}

	public static void createAndAddQue(object owner, System.Action e, System.Func<QueEntityStocker, bool> isFinish){
		// The owner's hash code is the box name, so repeated calls with the same owner reuse one
		// box and keep its first isFinish.
		var a = createQuebox(owner.GetHashCode().ToString(), isFinish);
		var b = a.Add(new QueEntity_Default(e));
	}
	
	public static void Invoke(){
		Singleton<QueboxCollection>.GetInstance()._Invoke();
	}
	
	private void _Invoke(){
		lock(quebox){ // quebox辞書の中で 
			try{
				// それぞれの対応するqueboxが存在するなら動かします
				foreach(var l in quebox){ 
					// Empty boxes are skipped rather than invoked.
					if(l.Value.Count() > 0){ // QueBoxの長さが0より大きいなら
						l.Value.InvokeAll();
					}						
				}
				// 長さが0のやつは消します
				foreach(var l in quebox){
					if(l.Value.Count() <= 0){
						// Only records the name in remove_names, so quebox is not modified during
						// this enumeration; the removal happens further down.
						clearQuebox(l.Key);
					}
				}
			}catch(Exception e){ Debug.LogError("Exception! *****************\n count: {0}\n message: {1}", quebox.Count(), e);}
			
			lock(remove_names){
				if(remove_names.Count > 0){
					// All stops at the first false, but Remove always returns true, so every
					// marked name is processed before the set is cleared.
					remove_names.All((c)=>{return Remove(c.Key);}); remove_names.Clear();
				}
			}
			
			lock(quebox_union){
				if(quebox_union.Count > 0){
					foreach(var l in quebox_union){
						// Removals run before this merge, so a name cleared and then recreated in
						// the same cycle is dropped first and re-added afterwards.
						quebox.Add(l.Key, l.Value);
					}
					quebox_union.Clear();
				}
			}
		}
	}
	
	
	// 各QueBoxを取得する
	public static Quebox Que{
		get{
			// Created lazily. On first access the box is still staged, so it only joins quebox and
			// starts running at the end of the next Invoke. The three properties below follow the
			// same pattern.
			var a = "Time"; // 固有タイマー
			if(!Singleton<QueboxCollection>.GetInstance().quebox.ContainsKey(a)){
				return Singleton<QueboxCollection>.GetInstance().Add(a);
			}else{
				return Singleton<QueboxCollection>.GetInstance().quebox[a];
			}
		}
	}	
	
	public static Quebox Que_isLoading{
		get{
			var a = "isLoading"; // ロード中であるか否か
			if(!Singleton<QueboxCollection>.GetInstance().quebox.ContainsKey(a)){
				return Singleton<QueboxCollection>.GetInstance().Add(a);
			}else{
				return Singleton<QueboxCollection>.GetInstance().quebox[a];
			}
		}
	}	
	
	public static Quebox Que_isWaiting{
		get{
			var a = "isWaiting"; // 待機中であるか否か
			if(!Singleton<QueboxCollection>.GetInstance().quebox.ContainsKey(a)){
				return Singleton<QueboxCollection>.GetInstance().Add(a);
			}else{
				return Singleton<QueboxCollection>.GetInstance().quebox[a];
			}
		}
	}
	
	
	public static Quebox Que_isMasking{
		get{
			var a = "isMasking"; // マスク中であるか否か
			if(!Singleton<QueboxCollection>.GetInstance().quebox.ContainsKey(a)){
				return Singleton<QueboxCollection>.GetInstance().Add(a);
			}else{
				return Singleton<QueboxCollection>.GetInstance().quebox[a];
			}
		}
	}
}
