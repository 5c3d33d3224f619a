/*
 * Attaches a cBoostList to a race doll and drives it from the doll's RaceTimer. FixedUpdate
 * advances every boost by the timer's delta, and LateUpdate removes finished ones, so a boost that
 * has just finished can still be found until that LateUpdate. Start requires a cRaceDoll on the
 * same GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class cBoostManager : MonoBehaviour {

	[SerializeField]
	private cBoostList BoostList = new cBoostList();

	//------------------------
	// call by Start()
	//------------------------
	void Start () {
		Timer = GetComponent<cRaceDoll>().RaceTimer;
	}

	void FixedUpdate()
	{
		BoostList.UpdateTime (Timer.DeltaTime);
	}

	void LateUpdate()
	{
		BoostList.RemoveFinishedBoost ();
	}

	/// <summary>
	/// Gets the timer.
	/// </summary>
	/// <value>The timer.</value>
	public GameTimer Timer {get; set;}

	public bool ExistBoost(eBoostType type){
		return BoostList.Exist (type);
	}

	public cBoost FindBoost(eBoostType type){
		return BoostList.Find (type);
	}

	public void AddBoost(cBoost boost){
		// Null boosts are ignored rather than stored.
		if (boost == null) {
			return;
		}
		BoostList.Add (boost);
	}

	public void RemoveBoost(cBoost boost){
		if (boost == null) {
			return;
		}
		BoostList.Remove (boost);
	}

	public	float	SumBoostSpeed()
	{
		return BoostList.SumBoostSpeed ();
	}

	public float SumBoostSpeed(eBoostType boostType){
		return BoostList.SumBoostSpeed (boostType);
	}
}
