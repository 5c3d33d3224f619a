/*
 * Keeps global loading and waiting flags in static dictionaries keyed by caller, so the state
 * stays busy while any caller's entry remains. Each change fires one registered callback. On Awake
 * an instance runs LoaderAwake; on Start it runs LoaderStart and then the ImplementLoad coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadBase : MonoBehaviour {
	public float intervaltime{get;set;}
	
	public static Dictionary<object,bool> _isLoading                                = new Dictionary<object,bool> ();
	static Dictionary<object,bool> _isWaiting                                       = new Dictionary<object,bool> ();
	static System.Action _change_delegete                                           { get; set; }
	public static bool maskEnable = true;

	public static bool isLoading(){
		return _isLoading.Count>0;
	}

	/// <summary>
	/// Setting the same caller twice still leaves one entry, so a single false call releases it.
	/// Clearing an unknown caller changes nothing, but the callback still fires.
	/// </summary>
	public static void isLoading(bool bl,object call){
		if(bl){
			_isLoading[call]=bl;
		}else{
			_isLoading.Remove(call);
		}
		if(_change_delegete!=null)_change_delegete();
	}

	public static void setChangeStatusAction(System.Action a){
		_change_delegete=a;
	}

	public static bool isWaiting(){
		return isLoading() || _isWaiting.Count>0;
	}
	public static void isWaiting(bool bl,object call){		
		if(bl){
			_isWaiting[call]=bl;
		}else{
			_isWaiting.Remove(call);
		}
		if(_change_delegete!=null)_change_delegete();
	}

	/// <summary>
	/// Waiting entries do not count here.
	/// </summary>
	public static bool isMasking(){
		return (maskEnable && _isLoading.Count > 0);
	}

	/// <summary>
	/// Reset also drops the change callback, which must then be registered again.
	/// </summary>
	public static void Reset(){
		_isLoading.Clear();
		_isWaiting.Clear();
		_change_delegete = null;
		maskEnable = true;
	}
	// Use this for initialization
	void Awake () {
 		LoaderAwake();
	}
	
    protected virtual void LoaderAwake(){
	}

	// Use this for initialization
	void Start () {
		LoaderStart();
		StartCoroutine(ImplementLoad());
	}
	
    protected virtual void LoaderStart(){
	}

    protected virtual IEnumerator ImplementLoad(){

		yield break;
	}
 
}
