/*
 * Looks up a bonus by rating index.
 */
using UnityEngine;

public class cRatingParameterBonusData : ScriptableObject {
	[SerializeField]
	private int[] ParameterBonusList;

	public int GetParameterBonus (int rating)
	{
		if(ParameterBonusList==null){ return 0;}
		// A missing array or out-of-range rating gives 0; with length 5, rating 5 gives 0.
		if(rating < 0 || rating >= ParameterBonusList.Length){return 0;}
		return ParameterBonusList[rating];
	}

}
