using UnityEngine;
using System.Collections;

/// <summary>
/// 1種類につき1つだけ存在するロケーション
/// getInstance makes the location on first use, on its own object that survives level loads;
/// ClearLocation removes it. Once started it runs AutoComponentPreAction, waits until
/// AutoComponentPreActionFinished, runs AutoComponentPostAction, waits until every progress entry is
/// gone and then calls OnLoaded.
/// </summary>
public abstract class LocationEntityBase<T> : ILocationEntity where T : LocationEntityBase<T>
{
	private static T s_instance = null;

	public static T getInstance(){
		if(s_instance == null){
			GameObject obj = new GameObject(typeof(T).Name);
			DontDestroyOnLoad(obj);
			s_instance = obj.AddComponent<T>();
		}
		return s_instance;
	}

	public static void ClearLocation(){
		if(s_instance != null){
			Destroy(s_instance.gameObject);
			s_instance = null;
		}
	}

	/// <summary>
	/// A location placed in a scene becomes the instance unless one exists already.
	/// </summary>
	protected virtual void Awake(){
		if(s_instance == null){
			s_instance = this as T;
		}
	}

	protected virtual void OnDestroy(){
		if(s_instance == this){
			s_instance = null;
		}
	}

	IEnumerator Start(){
		AutoComponentPreAction();
		while(!AutoComponentPreActionFinished()){
			yield return null;
		}
		AutoComponentPostAction();
		while(!isProgressFinish){
			yield return null;
		}
		OnLoaded();
	}

	public override string AutoComponentName(){
		return typeof(T).Name;
	}
}
