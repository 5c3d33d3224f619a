/*
 * PushKey writes the configured string value to the configured variable on the assigned sequence
 * manager. It does nothing if no manager is assigned.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu( "obrerix/CompSequenceManager/cCompSeqWaitKey" )]

public class cCompSeqWaitKey : MonoBehaviour {

	[SerializeField]
	private CompSequenceManager	m_seqManager;
	[SerializeField]
	private string	m_variableName	= string.Empty;
	[SerializeField]
	private string	m_variableValue	= string.Empty;
	
	public void PushKey() {
		if( m_seqManager != null ) {
			m_seqManager.SetString( m_variableName, m_variableValue );
		}
	}
}
