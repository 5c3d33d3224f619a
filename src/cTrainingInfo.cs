using UnityEngine;

/// <summary>
/// トレーニング情報.
/// </summary>
public class cTrainingInfo : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
