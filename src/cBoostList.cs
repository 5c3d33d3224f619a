/*
 * Keeps the active cBoost instances and aggregates them. UpdateTime advances every boost by the
 * same delta, RemoveFinishedBoost drops those whose elapsed time has reached their total, and
 * SumBoostSpeed adds their current speeds, optionally for one type only.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Boost list.
/// </summary>
[Serializable]
public class cBoostList {
	[SerializeField]
	private List<cBoost> BoostList = new List<cBoost>();

	public void UpdateTime(float deltaTime){
		foreach (cBoost val in BoostList) {
			val.Elapsed (deltaTime);
		}
	}
	/// <summary>
	/// Exist the specified type.
	/// </summary>
	/// <param name="type">Type.</param>
	public bool Exist(eBoostType type){
		return BoostList.Exists(val => val.BoostType.Equals(type));
	}

	/// <summary>
	/// Find the specified type.
	/// </summary>
	/// <param name="type">Type.</param>
	public cBoost Find(eBoostType type){
		// Returns the first boost of that type, or null if none exists.
		return BoostList.Find(val => val.BoostType.Equals(type));
	}
	public void Add(cBoost boost){
		BoostList.Add (boost);
	}
	public void Remove(cBoost boost){
		BoostList.Remove (boost);
	}

	public void RemoveFinishedBoost(){
		// cBoost.Finished also runs a boost's finish callback, so evaluating this predicate
		// triggers it for each finished boost.
		BoostList.RemoveAll (boost => boost.Finished ());
	}

	public float SumBoostSpeed(){
		// An empty list sums to 0.
		return BoostList.Select (v => v.CalculateBoostSpeed()).Sum ();
	}

	public float SumBoostSpeed(eBoostType boostType){
		return BoostList
			.Where (v => v.BoostType.Equals(boostType))
			.Select (v => v.CalculateBoostSpeed()).Sum ();
	}
}
