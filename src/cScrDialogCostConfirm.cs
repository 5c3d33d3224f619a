/*
 * Runs a yes/no cost confirmation dialog. It wires the two buttons to Decide and Cancel, fills the
 * title, texts, item counts and exchange item icon through setter calls, and reports the choice
 * through four optional callbacks. A button press runs its own callback at once and ends the
 * scene; at scene end the decide flag picks which end callback runs, before the base end handling.
 * The UI camera's enabled state is saved at start and restored while ending. The back button acts
 * as Cancel only in the main state and while no scale tween is running.
 */
using UnityEngine;
using System;
public class cScrDialogCostConfirm : cScene
{
	private Action mDecideButtonDelegate;
	private Action mCancelButtonDelegate;
	private Action mSceneEndDelegate;
	private Action mSceneEndCancelDelegate;
	
	private bool mbDecide = false;

	/// <summary>
	/// The method is given as a string, as is the SendMessage target in OnBackButton, so these
	/// strings must match the names Decide and Cancel.
	/// </summary>
	private cScene.cButtonEvent[] mButtonList = new cScene.cButtonEvent[]{
		new cScene.cButtonEvent("cmn_button07(yes)", "Decide"), 
		new cScene.cButtonEvent("cmn_button07(no)", "Cancel")
	};
	
	/// <summary>
	/// Ends with a slash; every lookup appends a child path to it.
	/// </summary>
	private string mRootObjectName = "Common/dialog06/Anchor(center)/center_scale/cmn_window01/";
	
	private UIAtlas mAtlas = null;
	/// <summary>
	/// UI camera enabled state captured at start and restored in ListenSceneEndingWaitMessage.
	/// </summary>
	private bool mbEnableCamera = false;

	public override void ListenSceneBootPhaseWaitMessage( IWaitListener listener )
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
		if(this.mGUIObjectNames != null && this.mGUIObjectNames.Length > 0) {
			this.InitRoot(mGUIObjectNames[0]);
		}
	}

	public override void ListenSceneStartingWaitMessage( IWaitListener listener )
	{
		base.ListenSceneStartingWaitMessage( listener );
		SoundController.Instance.PlaySfx( SoundController.SfxSituation.OpenDialog, false );
	}

	public override void SceneStartNortifyMessage( IWaitListener listener )
	{
		base.SceneStartNortifyMessage( listener );
	
		foreach(cScene.cButtonEvent evt in this.mButtonList) {
			cButtonUtl.AddButtonEvent(evt.buttonName, this, evt.methodName);
		}

		// Reset on each start so a decision from an earlier opening does not carry over.
		this.mbDecide = false;
		this.mbEnableCamera = cNguiUtl.IsEnableUICamera();
		cNguiUtl.EnableUICamera(true);
	}
	public override void ListenSceneEndingWaitMessage( IWaitListener listener )
	{
		base.ListenSceneEndingWaitMessage( listener );

		cNguiUtl.EnableUICamera(this.mbEnableCamera);
	}
	public override void ListenSceneShutdownWaitMessage( IWaitListener listener )
	{
		base.ListenSceneShutdownWaitMessage( listener );

		// Labels are emptied at shutdown so the next opening does not show old text before SetText
		// runs.
		this.SetText(string.Empty, string.Empty, string.Empty);
	}

	public override void SceneEndNortifyMessage( IWaitListener listener )
	{
		// mbDecide is set only by Decide; Cancel and the back button leave it false, so exactly
		// one of the two end callbacks can run.
		if(mbDecide == true) {
			if(this.mSceneEndDelegate!= null) {
				this.mSceneEndDelegate();
			}
		}

		if(mbDecide == false) {
			if(this.mSceneEndCancelDelegate != null) {
				this.mSceneEndCancelDelegate();
			}
		}

		base.SceneEndNortifyMessage( listener );
	}
	
	public void SetText(string title, string descText, string confirmText)
	{
		GameObject titleObj = FindUIObject(mRootObjectName + "Sprite(cmn_bg35)/cmn_font(title)");
		cNguiUtl.SetLabel(titleObj, title);
		
		GameObject descObj = FindUIObject(mRootObjectName + "Description/cmn_font(Description)");
		cNguiUtl.SetLabel(descObj, descText);
		
		GameObject confirmObj = FindUIObject(mRootObjectName + "Confirmation/cmn_font(Confirmation)");
		cNguiUtl.SetLabel(confirmObj, confirmText);
	}

	public void SetItemInfo(string itemName, int need, int cost)
	{
		// The shown name joins the text looked up for itemName + "Name" with the text for itemName
		// itself.
		itemName 
			= cText.get(itemName + "Name") 
				+ cText.get(itemName);
		
		GameObject titleObj = FindUIObject(mRootObjectName + "NeedItem/Sprite(cmn_ico_Badge00)/cmn_font(title)");
		cNguiUtl.SetLabel(titleObj, string.Format("所持{0}", itemName));
	

		GameObject beforeObj = FindUIObject(mRootObjectName + "NeedItem/Before/cmn_font(before)");
		cNguiUtl.SetLabel(beforeObj, cost.ToString());

		GameObject afterObj = FindUIObject(mRootObjectName + "NeedItem/After/cmn_font(after)");
		// After shows cost minus need; e.g. cost 50 and need 20 show 50 before and 30 after, and a
		// need above cost gives a negative number.
		cNguiUtl.SetLabel(afterObj, (cost - need).ToString());
	}

	public void SetExchangeItemInfo(cItemInfo itemInfo)
	{
		// The atlas first found on the icon sprite is cached before any SetIconAtlas call replaces
		// it, so items with no atlas of their own fall back to it.
		if(this.mAtlas == null) {
			this.mAtlas = GetIconAtlas();
		}
		SetIcon(itemInfo);
		SetItemDesc(itemInfo);
		
		
	}
	
	private void SetIcon(cItemInfo info)
	{
		SetIconTexture(info);
		UIAtlas atlas = info.IconAtlas;
		SetIconAtlas(atlas != null ? atlas : mAtlas);
		// For cPartsInfo the sprite name is left as it is; other items take it from IconName.
		if (info is cPartsInfo == false)
		{
			SetIconSprite(info.IconName);
		}
	}
	
	private UIAtlas GetIconAtlas()
	{
		GameObject iconObj = FindUIObject(mRootObjectName + "ItemInfo/Icon/GeneralIcon/icon/Sprite (icon_Item)");
		return cSpriteUtl.GetAtlas(iconObj);
	}

	private void SetIconAtlas(UIAtlas atlas)
	{
		GameObject iconObj = FindUIObject(mRootObjectName + "ItemInfo/Icon/GeneralIcon/icon/Sprite (icon_Item)");
		cSpriteUtl.SetAtlas(iconObj, atlas);
	}

	private void SetIconSprite(string spriteName)
	{
		GameObject iconObj = FindUIObject(mRootObjectName + "ItemInfo/Icon/GeneralIcon/icon/Sprite (icon_Item)");
		cSpriteUtl.SetSprite(iconObj, spriteName);
	}

	private void SetIconTexture(cItemInfo info)
	{
		GameObject texObj = FindUIObject(mRootObjectName + "ItemInfo/Icon/GeneralIcon/icon");
		cIconUtl.SetIcon(texObj, info);
	}

	private void SetItemDesc(cItemInfo info)
	{
		string desc = string.Format("{0}\n{1}", 
			info.Name,
			info.MakeItemDescText());

		GameObject descObj = FindUIObject(mRootObjectName + "ItemInfo/Icon/cmn_font(ItemInfo)");
		cNguiUtl.SetLabel(descObj, desc);
	}
	
	public void SetDecideButtonCallback(Action callback)
	{
		this.mDecideButtonDelegate = callback;
	}

	public void SetCancelButtonCallback(Action callback)
	{
		this.mCancelButtonDelegate = callback;
	}
	public void SetSceneEndCallback(Action callback)
	{
		this.mSceneEndDelegate = callback;
	}
	public void SetSceneEndCancelCallback(Action callback)
	{
		this.mSceneEndCancelDelegate = callback;
	}
	
	private void Decide()
	{
		this.mbDecide = true;
		if(this.mDecideButtonDelegate != null) {
			this.mDecideButtonDelegate();
		}
		// Unlike Cancel, this ends the scene without passing "OnEndScene".
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Common, base.gameObject.name, false);
	}

	private void Cancel()
	{
		if(this.mCancelButtonDelegate != null) {
			this.mCancelButtonDelegate();
		}
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Common, base.gameObject.name, "OnEndScene", string.Empty, false);
	}

	protected override void OnBackButton()
	{
		if(this.m_state == eState.Main) {
			if(this.m_root != null) {
				// Any enabled TweenScale means the dialog is still animating, so the back press is
				// ignored.
				TweenScale[] tweens = this.m_root.GetComponentsInChildren<TweenScale>();
				if(tweens != null) {
					foreach(TweenScale tween in tweens) {
						if(tween.enabled == true) {
							return;
						}
					}
				}

				cButtonExpand[] expandButtons = this.m_root.GetComponentsInChildren<cButtonExpand>();
				if(expandButtons != null) {
					foreach(cButtonExpand expandButton in expandButtons) {
						// Plays the sound of the first button whose situation is not Decide, then
						// sends Cancel as if that button had been pressed.
						if(expandButton.Situation != SoundController.SfxSituation.Decide) {
							expandButton.SendMessage("PlaySE");
							break;
						}
					}
				}
				
				this.SendMessage("Cancel");
			}
		}
	}
}
