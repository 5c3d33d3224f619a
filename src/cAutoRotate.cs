using UnityEngine;

public class cAutoRotate : MonoBehaviour {

        public Vector3 mVec = Vector3.zero;

    public cAutoRotate()
    {
    }


	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
        // Rotates by mVec degrees every frame, so the rotation speed depends on the frame rate.
        transform.Rotate( mVec );
	}
}
