/*
 * Steps through each gacha item as a separate demo. The control's callbacks set end or skip flags,
 * which Update polls every frame. A skip calls Callback3. Once every item has been shown, Update
 * calls Callback. Otherwise the next item starts at once when the count is 0, or on a touch after
 * that.
 */
using UnityEngine;

public class cGachaDemo_1 : cGachaDemoBase
{
	bool m_end_demo = false;
	bool m_skip_demo = false;

	void RemoveDoll()
	{
		if (m_doll != null)
		{
			Destroy (m_doll.gameObject);
			m_doll = null;
		}
	}

	public override void StartDemo()
	{
		m_end_demo = false;
		m_skip_demo = false;
		m_control.Init0();
		m_control.SetCallback(cbEndDemo1);
		SetDemoParam(1);
		m_control.StartDemo();
	}

	/// <summary>
	/// The doll from the previous item is removed before a new one is loaded, and only PART items
	/// get a doll; other items pass a null character to the control.
	/// </summary>
	public override void StartNext()
	{
		m_end_demo = false;
		SetItemParam(m_count);
		m_count++;
		RemoveDoll();
		if (currItemType == EvviNix.Game.Const.eItemType.PART) {
			cPartsInfo pi0 = m_current as cPartsInfo;
			m_doll = LoadCharacter (pi0.ItemNo);
		}
		m_control.SetCharacter(m_doll);
		m_control.SetCallback2(cbEndDemo2);
		m_control.SetCallback3(cbSkipDemo);
		m_control.StartNext();
	}

	void cbEndDemo1()
	{
		m_end_demo = true;
	}

	void cbEndDemo2()
	{
		m_end_demo = true;
	}

	void cbSkipDemo()
	{
		m_skip_demo = true;
	}

	/// <summary>
	/// Hides the base OnDestroy, calls it, and also destroys any remaining doll.
	/// </summary>
	new public void OnDestroy()
	{
		base.OnDestroy();
		RemoveDoll();
	}

	private void Start ()
	{
	}

	private void Update ()
	{
		if (!m_end_demo && !m_skip_demo) {
			return;
		}

		if (m_skip_demo) {
			Callback3();
			return;
		}

		if (m_count >= GetItemNum ()) {
			Callback ();
			return;
		}

		if (m_count == 0 || cUtl.CheckTouch ()) {
			Debug.Log ("----- Next Demo! " + m_count);
			StartNext ();
		}
	}
}
