using System;
using UnityEngine;

/// <summary>
/// メモリーズセレクト画面の表示: pages through the dolls (the live main doll on page 0, the
/// stored memories after it) with the page list, marks the registered slot, and reports each
/// page the player swipes to. The main doll's own page is shown only for a VS pick.
/// </summary>
public class cSelectMemoriesInfoView : MonoBehaviour
{
	[SerializeField]
	cMemoriesPageList m_PageList;
	[SerializeField]
	GameObject m_DecideButton;
	[SerializeField]
	GameObject m_CancelButton;

	Action<int> m_page_change;

	public void SetInfo(cMenuDoll[] dolls, cScrSelectMemories.enmType type, int page_no, int slot, Action decide, Action cancel, Action<int> page_change, GameObject tutorial_help)
	{
		m_page_change = page_change;

		cButtonUtl.AddButtonEvent(m_DecideButton, new EventDelegate.Callback(decide));
		cButtonUtl.AddButtonEvent(m_CancelButton, new EventDelegate.Callback(cancel));

		// The tutorial help points at the decide button.
		if (tutorial_help != null && m_DecideButton != null)
		{
			TransformUtl.Reset(tutorial_help.transform, m_DecideButton.transform);
		}

		SetViewInfo(dolls, type, page_no, slot, true);

		UICenterOnChild center_child = (m_PageList != null) ? m_PageList.GetComponentInChildren<UICenterOnChild>() : null;
		if (center_child != null)
		{
			center_child.onCenter = OnCenter;
		}
	}

	public void SetViewInfo(cMenuDoll[] dolls, cScrSelectMemories.enmType type, int page_no, int slot, bool init_flag)
	{
		if (m_PageList == null || dolls == null)
		{
			return;
		}
		m_PageList.SetInfo(dolls, page_no, dolls.Length, slot, type == cScrSelectMemories.enmType.Vs, init_flag);
	}

	/// <summary>
	/// A swipe centred a page.
	/// </summary>
	void OnCenter(GameObject centered)
	{
		if (m_page_change != null)
		{
			m_page_change(m_PageList.GetPageNo());
		}
	}
}
