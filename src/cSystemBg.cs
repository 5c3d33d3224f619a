using UnityEngine;


/// <summary>
/// System bg.
/// </summary>
public class cSystemBg : MonoBehaviour {

	cViewerModel m_bg_model;
	int m_nMaxTexNo = 3;
	int m_nCurrTexNo = 1;

	// Use this for initialization
	void Start () {
		m_bg_model = cViewerModel.Create(1);
		if (m_bg_model == null) {
			Debug.Log ("no-cViewerModel");
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (cUtl.CheckTouch ()) {
			m_nCurrTexNo ++;
			// The texture number runs 1, 2, 3 and then back to 1 on each touch.
			if (m_nCurrTexNo > m_nMaxTexNo) {
				m_nCurrTexNo = 1;
			}
			m_bg_model.ChangeTextures (m_nCurrTexNo);

		}
	}


}
