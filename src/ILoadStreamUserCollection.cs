/*
 * Finished once every ILoadStreamUser type from List reports loaded on gameObject; a null
 * gameObject counts as finished.
 */
using System;
using UnityEngine;

public abstract class ILoadStreamUserCollection<T>
{
	public GameObject gameObject;
	public bool isFinished(){
		foreach(Type type in List()){
			if(gameObject != null && !(gameObject.GetComponent(type) as ILoadStreamUser).isLoaded()){
				return false;
			}
		}
		return true;
	}
	abstract public Type[] List();
}
