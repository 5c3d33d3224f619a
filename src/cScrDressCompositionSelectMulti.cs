/*
 * Lets the player pick several material dresses for a composition, building on the generic
 * multi-select scene. Boot marks the chosen base dress as used and puts the filter dialog into
 * composition mode before the base boot runs. Start sets the composition-specific selection rules
 * and shows the current selection count from temporary storage. It also passes the base dress to
 * the base class and binds the filter button. The base dress is also inserted into the candidate
 * list. Cancel clears selections other than the base dress and equipped items. Shutdown discards
 * the stored selection unless the next scene stays within the composition flow.
 */
using System.Collections.Generic;

public class cScrDressCompositionSelectMulti : cScrItemSelectMulti
{
	// ---------------------------------------------------------------
	// ---------------------------------------------------------------

	/// <summary>
	/// ベースドレス
	/// </summary>
	private cPartsInfo m_baseDress;

//---------------------------------------
	/// <summary>
	/// ボタンオブジェクト定義
	/// </summary>
	private cButtonEvent[] mButtonList = new cButtonEvent[]
	{
		new cButtonEvent("Anchor(topright)/right_slide/Sprite(cmn_button10)", "OpenDialogFilter"),
	};

	private void InitBaseDress()
	{
		// The base dress comes from the composition scene. Marking it used lets the base class's
		// used-part rule keep it from being picked as material.
		m_baseDress = cScrDressComposition.GetBaseDress();
		if (m_baseDress != null)
		{
			// 使用済み扱いにする
			m_baseDress.orUsed();
		}
	}

	private int CountSelected()
	{
		cTemporaryStorage tempStor =
			SingletonFactory<cTemporaryStorage>.getInstance(false);

		object obj = tempStor.Load("SelectItemList");
		// Missing storage counts as zero selected items.
		List<cItemInfo> itemInfoList = (obj == null) ? new List<cItemInfo>() : obj as List<cItemInfo>;

		return itemInfoList.Count;
	}
	// ---------------------------------------------------------------

	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		// Runs before the base boot, so the base class already sees the used flag and the filter
		// type.
		this.InitBaseDress();

		cScrDialogItemFilter.InitCursor(cScrDialogItemFilter.enmMode.Comp);
		mItemFilterType = cItemFilter.GetFilterType();

		base.ListenSceneBootPhaseWaitMessage(listener);
	}
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		// These rules must be set before the base start runs, because that is where the list is
		// built and checked.
		this.cfgEquippedPartsCannotPush = true;
		this.cfgUsedPartsCannotPush = true;
		this.cfgCheckBaseDressBreakLimit = true;
		this.cfgCheckBaseDressSkillLevelUp = true;

		// 現在選択中のアイテム数を取得
		int num = this.CountSelected();
		this.SetSelectNumText(num);

		base.BaseDress = m_baseDress;
		base.SceneStartNortifyMessage(listener);

		// ボタンのコールバック設定
		foreach (cButtonEvent button in mButtonList)
		{
			cButtonUtl.AddButtonEvent(button.buttonName, this, button.methodName);
		}
	}
	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		cSceneLoader.SceneChangeContext context = cSceneLoader.GetContext();
		// Stored selections survive only while moving between the composition scenes. Any other
		// destination clears them.
		if(context.sceneCurrent != "DressComposition"
			&& context.sceneCurrent != "DressCompositionSelectSingle"
			&& context.sceneCurrent != "DressCompositionSelectMulti"
			&& context.sceneCurrent != "DressCompositionConfirm")
		{
			cTemporaryStorage tempStor = SingletonFactory<cTemporaryStorage>.getInstance(false);
			tempStor.Remove("SelectDressItem");
			tempStor.Remove("SelectItemList");
		}

		base.ListenSceneShutdownWaitMessage(listener);
	}

	// ------------------------------------------------------------

	protected override void InitNotSelectedButton()
	{
		base.InitNotSelectedButton();

		// 素材にベースとなるドレスをリストに入れることで、候補一覧に追加して表示する
		if (m_baseDress != null)
		{
			// The base dress is added to the candidates so it still appears even though it is
			// marked used.
			this.AddNotSelectedButton(m_baseDress);
		}
	}

	protected override void InitSelectedButton()
	{
		base.InitSelectedButton();
	}

	protected override void Decide()
	{
		base.Decide();

		// ドレス合成に遷移
		cSceneLoader loader = cSceneLoader.GetMan();
		loader.ChangeScene(cSceneGroup.Group.Doll, "DressComposition", false, true);
	}
	// ------------------------------------------------------------
	// フィルターダイアログを開く
	// ------------------------------------------------------------
	void OpenDialogFilter()		{
		// On closing, ItemFilterExe re-applies whatever filter the dialog left selected.
		cScrCommon.ShowDialogItemFilter(cScrDialogItemFilter.enmMode.Comp, ItemFilterExe, false);
	}
	// ------------------------------------------------------------
	void ItemFilterExe()
	{
		cItemFilter.eFilterType filter = cItemFilter.GetFilterType();
		ItemFilter(filter);
	}
	// ------------------------------------------------------------

	/// <summary>
	/// 全選択解除
	/// </summary>
	protected override void Cancel()
	{
		cInvScrollInfoView view = this.GetScrollInfoView();
		if (view == null)
		{
			return;
		}

		cDressInfoButtonView[] buttons = view.GetComponentsInChildren<cDressInfoButtonView>();

		// 一覧表示の選択の取り消し
		foreach (cDressInfoButtonView button in buttons)
		{
			// ベースドレスは何もしない
			cPartsInfo info = button.GetInfo();
			// Matches by reference, so only the exact base dress object is skipped.
			if(info == m_baseDress) continue;
			// 装備中のアイテムの中から選択されたものは何もしない
			if(info.isEquipped())  continue;
			
			button.SetButtonNormal();
			info.clrSelected();
		}

		// フィルタリングされた一覧の解除
		List<cItemInfo>	itemList =view.GetAllItemList();
		// Also clears items hidden by the current filter, which have no button in the view.
		foreach (cItemInfo info in itemList)
		{
			info.clrSelected();
		}

		// 選択数をアップデート
		this.UpdateSelectText();
	}
	// ------------------------------------------------------------

	protected override void callbackFinishedMakeList()
	{
		base.callbackFinishedMakeList();
	}
}
