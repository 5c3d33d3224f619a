/*
 * Two gacha demo components that differ only in the value passed to SetDemoParam, 2 or 3.
 * StartDemo clears both flags, registers an end callback on m_control and starts its demo. Once
 * that callback sets m_end_demo, Update calls StartNext, which prepares the item at m_count, swaps
 * in a character model for PART items and starts the next step with end and skip callbacks. Update
 * waits for a touch before each later item. It ends through Callback after the last item, and it
 * leaves through Callback3 as soon as a skip is flagged.
 */
using UnityEngine;

public class cGachaDemo_2 : cGachaDemoBase
{
	bool m_end_demo = false;
	bool m_skip_demo = false;

	/// <summary>
	/// Destroys the loaded character object and clears the reference, so repeated calls from
	/// StartNext or OnDestroy find nothing left to destroy.
	/// </summary>
	void RemoveDoll()
	{
		if (m_doll != null) {
			Destroy(m_doll.gameObject);
			m_doll = null;
		}
	}

	#region GachaDemoBase Member

	public override void StartDemo()
	{
		m_end_demo = false;
		m_skip_demo = false;

		m_control.Init0();
		m_control.SetCallback(
			new System.Action(this.cbEndDemo1));

		SetDemoParam(2);
		m_control.StartDemo();
	}

	public override void StartNext()
	{
		m_end_demo = false;
		
		cMenuBg.Display (true);
		
		// この名前は誤解を与える。
		// 次のアイテム名になりそうだが、
		// 取得済みのアイテムに対する前準備だからこういう名前になっている。
		SetItemParam(m_count); ++m_count;

		RemoveDoll();
		// Only PART items get a model; for any other type m_doll stays null after RemoveDoll, so
		// SetCharacter receives null.
		if (currItemType == EvviNix.Game.Const.eItemType.PART) {
			cPartsInfo pi0 = m_current as cPartsInfo;
			m_doll = LoadCharacter(pi0.ItemNo);
		}
		m_control.SetCharacter(m_doll);

		m_control.SetCallback2(
			new System.Action(this.cbEndDemo2));

		m_control.SetCallback3(
			new System.Action(this.cbSkipDemo));

		m_control.StartNext();
	}
	#endregion

	private void cbEndDemo1()
	{
		m_end_demo = true;
	}

	private void cbEndDemo2()
	{
		m_end_demo = true;
	}

	private void cbSkipDemo()
	{
		m_skip_demo = true;
	}

	public void OnDestroy()
	{
		base.OnDestroy();
		RemoveDoll();
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( m_end_demo == false && m_skip_demo == false ) {
			return;
		}
		if( m_skip_demo == true ) {
			Callback3();
		} else {
			// StartNext has already incremented m_count, so with 3 items the demo ends when the
			// third item's step finishes; the first item (m_count 0) starts without waiting for a
			// touch.
			if( m_count >= GetItemNum() ) {		// 全部ゲットしたか？
				Callback();			// 終わり
			} else {
				if (m_count == 0 || cUtl.CheckTouch ()) {
					StartNext();		// 次へ
				}
			}
		}
	}
}

/// <summary>
/// Same flow as cGachaDemo_2, except that it passes 3 to SetDemoParam.
/// </summary>
public class cGachaDemo_3 : cGachaDemoBase
{
	bool m_end_demo = false;
	bool m_skip_demo = false;
	
	void RemoveDoll()
	{
		if (m_doll != null) {
			Destroy(m_doll.gameObject);
			m_doll = null;
		}
	}
	
	#region GachaDemoBase Member
	
	public override void StartDemo()
	{
		m_end_demo = false;
		m_skip_demo = false;
		
		m_control.Init0();
		m_control.SetCallback(
			new System.Action(this.cbEndDemo1));
		
		SetDemoParam(3);
		m_control.StartDemo();
	}
	
	public override void StartNext()
	{
		m_end_demo = false;
		
		cMenuBg.Display (true);
		
		// この名前は誤解を与える。
		// 次のアイテム名になりそうだが、
		// 取得済みのアイテムに対する前準備だからこういう名前になっている。
		SetItemParam(m_count); ++m_count;
		
		RemoveDoll();
		if (currItemType == EvviNix.Game.Const.eItemType.PART) {
			cPartsInfo pi0 = m_current as cPartsInfo;
			m_doll = LoadCharacter(pi0.ItemNo);
		}
		m_control.SetCharacter(m_doll);
		
		m_control.SetCallback2(
			new System.Action(this.cbEndDemo2));
		
		m_control.SetCallback3(
			new System.Action(this.cbSkipDemo));
		
		m_control.StartNext();
	}
	#endregion
	
	private void cbEndDemo1()
	{
		m_end_demo = true;
	}
	
	private void cbEndDemo2()
	{
		m_end_demo = true;
	}
	
	private void cbSkipDemo()
	{
		m_skip_demo = true;
	}
	
	public void OnDestroy()
	{
		base.OnDestroy();
		RemoveDoll();
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( m_end_demo == false && m_skip_demo == false ) {
			return;
		}
		if( m_skip_demo == true ) {
			Callback3();
		} else {
			if( m_count >= GetItemNum() ) {		// 全部ゲットしたか？
				Callback();			// 終わり
			} else {
				if (m_count == 0 || cUtl.CheckTouch ()) {
					StartNext();		// 次へ
				}
			}
		}
	}
}
