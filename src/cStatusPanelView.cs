/*
 * Shows the change in five status values (power, speed, technique, stamina and mental), each
 * through its own cStatus1ParamView. SetStatus gives each view its before and after values with
 * the panel's rank type, then shows or hides the window. StartAnim, EndAnim, SetAfterParam and
 * DisableAfterParam pass the same call to all five views. Any view left unassigned is skipped.
 */
using UnityEngine;

[AddComponentMenu("04g/InfoView/Status/cStatusPanelView")]
public class cStatusPanelView : MonoBehaviour {
	[SerializeField] private CompSequenceManager m_compSeqMan;
	[SerializeField] private GameObject m_windowObj;

	[SerializeField] private cStatus1ParamView m_power;
	[SerializeField] private cStatus1ParamView m_speed;
	[SerializeField] private cStatus1ParamView m_technique;
	[SerializeField] private cStatus1ParamView m_stamina;
	[SerializeField] private cStatus1ParamView m_mental;

	/// <summary>
	/// Decides whether SetStatus shows the window object. It is set in the Inspector.
	/// </summary>
	[SerializeField] private bool m_window = true;
	private cStatusInfo m_diff;
	[SerializeField] private eRankType m_rankType = eRankType.Item1;
	
	public void StartSeq(){
		// The sequence manager is enabled first and then played. Without an assigned manager, this
		// call does nothing.
		if (m_compSeqMan != null) {
			m_compSeqMan.enabled = true;
			m_compSeqMan.Play();
		}
	}

	/// <summary>
	/// Both arguments must be non-null, because m_diff is built from them and every assigned view
	/// reads a field from each.
	/// </summary>
	public void SetStatus( cStatusInfo prev0, cStatusInfo post0 ){

		m_diff = new cStatusInfo(post0);
		m_diff.SubStatus(prev0);

		if (m_power != null) {
			m_power.SetValue( prev0.Power, post0.Power, m_rankType );
		}

		if (m_speed != null) {
			m_speed.SetValue( prev0.Speed, post0.Speed, m_rankType );
		}
		
		if (m_technique != null) {
			m_technique.SetValue( prev0.Technique, post0.Technique, m_rankType );
		}

		if (m_stamina != null) {
			m_stamina.SetValue( prev0.Stamina, post0.Stamina, m_rankType );
		}

		if (m_mental != null) {
			m_mental.SetValue( prev0.Mental, post0.Mental, m_rankType );
		}

		if (m_windowObj != null) {
			// The window is set after all the values, so it appears already filled.
			m_windowObj.SetActive( m_window );
		}
	}
	
	public void StartAnim(){
		if (m_power != null) {
			m_power.StartAnim();
		}
		
		if (m_speed != null) {
			m_speed.StartAnim();
		}
		
		if (m_technique != null) {
			m_technique.StartAnim();
		}
		
		if (m_stamina != null) {
			m_stamina.StartAnim();
		}
		
		if (m_mental != null) {
			m_mental.StartAnim();
		}
	}

	public void EndAnim(){
		if (m_power != null) {
			m_power.EndAnim();
		}
		
		if (m_speed != null) {
			m_speed.EndAnim();
		}
		
		if (m_technique != null) {
			m_technique.EndAnim();
		}
		
		if (m_stamina != null) {
			m_stamina.EndAnim();
		}
		
		if (m_mental != null) {
			m_mental.EndAnim();
		}
	}

	public void SetAfterParam( cStatusInfo stat0 ){
		if (m_power != null) {
			m_power.SetAfterValue( stat0.Power );
		}
		
		if (m_speed != null) {
			m_speed.SetAfterValue( stat0.Speed );
		}
		
		if (m_technique != null) {
			m_technique.SetAfterValue( stat0.Technique );
		}
		
		if (m_stamina != null) {
			m_stamina.SetAfterValue( stat0.Stamina );
		}
		
		if (m_mental != null) {
			m_mental.SetAfterValue( stat0.Mental );
		}
	}

	public void DisableAfterParam(){

		if (m_power != null) {
			m_power.DisableParameterBalloon();
		}
		
		if (m_speed != null) {
			m_speed.DisableParameterBalloon();
		}
		
		if (m_technique != null) {
			m_technique.DisableParameterBalloon();
		}
		
		if (m_stamina != null) {
			m_stamina.DisableParameterBalloon();
		}
		
		if (m_mental != null) {
			m_mental.DisableParameterBalloon();
		}
	}
}
