using System;
using UnityEngine;

/// <summary>
/// メモリーズ保存画面の表示: shows the doll to be saved on its page, with the buttons to save
/// it, to cancel and to change its dress first.
/// </summary>
public class cSavingMemoriesInfoView : MonoBehaviour
{
	[SerializeField]
	cMemoriesPage m_Page;
	[SerializeField]
	GameObject m_DecideButton;
	[SerializeField]
	GameObject m_CancelButton;
	[SerializeField]
	GameObject m_DressChangeButton;

	public void SetInfo(cMenuDoll doll, Action decide, Action cancel, Action dress_change, GameObject tutorial_help)
	{
		if (m_Page != null)
		{
			m_Page.SetInfo(doll, 0, false);
		}

		cButtonUtl.AddButtonEvent(m_DecideButton, new EventDelegate.Callback(decide));
		cButtonUtl.AddButtonEvent(m_CancelButton, new EventDelegate.Callback(cancel));
		cButtonUtl.AddButtonEvent(m_DressChangeButton, new EventDelegate.Callback(dress_change));

		// The tutorial help points at the decide button.
		if (tutorial_help != null && m_DecideButton != null)
		{
			TransformUtl.Reset(tutorial_help.transform, m_DecideButton.transform);
		}
	}
}
