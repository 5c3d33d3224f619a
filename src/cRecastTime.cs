/*
 * Accumulates frame time toward PeriodTime while EnabledUpdate is set. Start clears that flag, so
 * a caller enables it afterwards and then polls IsOverTime or the 0..1 progress rates.
 */
using UnityEngine;

public class cRecastTime :  MonoBehaviour {

	public float PeriodTime{ get; set; }
	public float ElapsedTime{ get; set; }
	public bool EnabledUpdate{ get; set; }

	public void Reset()
	{
		ElapsedTime = 0.0f;
	}

	public bool IsOverTime()
	{
		return ElapsedTime >= PeriodTime;
	}

	void Start () 
	{
		EnabledUpdate = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(EnabledUpdate == true)
		{
			ElapsedTime += Time.deltaTime;
			// The clamp caps ElapsedTime at PeriodTime, so IsOverTime stays true until Reset is
			// called.
			ElapsedTime = Mathf.Clamp(ElapsedTime, 0.0f, PeriodTime);
		}
	}

	public float GetRate()
	{
		float fRate = ElapsedTime / PeriodTime;
		fRate = Mathf.Clamp01(fRate);
		return fRate;
	}

	public float GetRestRate()
	{
		float rest = PeriodTime - ElapsedTime;
		float fRate = rest / PeriodTime;
		fRate = Mathf.Clamp01(fRate);
		return fRate; 
	}
}
