/*
 * MonoBehaviour that keeps its transform in a static for GetTransform and copies the current
 * slider value into cScrLobi's mic and in-camera fields.
 */
using UnityEngine;

public class LobiOptions : MonoBehaviour
{
	
	/// <summary>
	/// Null until Start runs; a later instance overwrites it.
	/// </summary>
	public static Transform _transform;
	
	public static Transform GetTransform(){
		return _transform;
	}
	
	public void ChangeMic() {
		float value = UISlider.current.value;
		cScrLobi.mMicEnabled = value;
	}

	public void ChangeInCamera() {
		float value = UISlider.current.value;
		cScrLobi.mInCameraEnabled = value;
	}

	//--------------------------------------------------------
	//-- Lifetime
	//--------------------------------------------------------
	
	void Start(){
		_transform = transform;
	}

	void Update(){
	}
}
