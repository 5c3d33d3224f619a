/*
 * Runs a settings window with two sliders, one per eOptionType, whose values come from static
 * floats shared by all instances. On start, Init finds each slider by name, turns on tap control
 * and pushes the stored value into it through cSliderObj.SetValue. Buttons from mButtonList are
 * resolved under mRootName. Closing, by button or by OnBackButton, ends the Lobi scene.
 */
using UnityEngine;
using System;

public class cScrLobi : cScene
{
	/// <summary>
	/// The trailing slash lets button names be appended directly.
	/// </summary>
	private const string mRootName = "Anchor(center)/center_scale/cmn_window01/";

    public cScene.cButtonEvent[]	mButtonList;

	/// <summary>
	/// The order must match eOptionType, because Init pairs index 0 with Microphone and index 1
	/// with InCamera.
	/// </summary>
	private string[] mSliderNames = {
		"1_MIC/UISlider",
		"2_InCamera/UISlider",
	};

	[Serializable]
	public class cSliderObj {
		public UISlider	slider;
		public float		value;
		public bool		isOn = true;
		
		public void SetValue( float fVal ){
			value = fVal;
			// isOn follows the value: 0 gives false, and any other value, such as 0.5, gives true.
			isOn = value != 0;
			
			// When no slider is bound, the value and flag are still stored.
			if( slider != null ) {
				slider.value = fVal;
			}
		}
	};
	/// <summary>
	/// Sized by eOptionType.MAX, which is two; Init needs every entry to be non-null.
	/// </summary>
	public cSliderObj[] mSliderList = new cSliderObj[(int)eOptionType.MAX];

	public enum eOptionType {
		Microphone,
		InCamera,
		
		MAX,
	};
	public eOptionType optionType;

	/// <summary>
	/// These are static, so the values carry over between openings of the scene.
	/// </summary>
	public static float mMicEnabled;
	public static float mInCameraEnabled;

	private void Update()
	{
		// SceneUpdate is driven from here each frame, before the record button refresh.
		base.SceneUpdate();

		// 録画ボタン更新
		UpdateRecButton();
	}

	// 初期化のwaitを管理する場合に、操作を禁止したい場合に派生させる
    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
		base.ListenSceneBootPhaseWaitMessage(listener);
		
		if(mGUIObjectNames != null && mGUIObjectNames.Length > 0){
			InitRoot(mGUIObjectNames[0]);
		}
	}
	
	// 開始待機となった時に呼ばれる
	// シーンマネージャのListenStartingWaitMessageも参照のこと
    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
		base.ListenSceneStartingWaitMessage(listener);

		// 開始時のSE再生
		SoundController.Instance.PlaySfx( SoundController.SfxSituation.OpenDialog, false );
	}
	
	// 開始後に呼ばれる
    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
		base.SceneStartNortifyMessage(listener);
		
		Init();
		
		//ボタン処理
		foreach( cScene.cButtonEvent curButtonEvent in mButtonList){
			cButtonUtl.AddButtonEvent(mRootName + curButtonEvent.buttonName, this, curButtonEvent.methodName);
        }
	}

	// シーン終了時
    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
		base.SceneEndNortifyMessage( listener );
	}

	// 設定初期化
	private void Init()
	{
		for (int i = 0; i < (int)eOptionType.MAX; i++) {
			// GameObject.Find searches the whole scene by path, not under mRootName. A missing
			// slider leaves the field null, and SetValue then only stores the value.
			mSliderList[i].slider = GetUISlider(mSliderNames[i]);
			
			if( mSliderList[i].slider != null ) {
				mSliderList[i].slider.tapControlMode = true;
			}
		}

		// Index 0 takes the microphone value and index 1 the in-camera value, matching
		// mSliderNames.
		mSliderList[0].SetValue(mMicEnabled);
		mSliderList[1].SetValue(mInCameraEnabled);
	}

	/**
		@brief UISlider取得
	*/
	private UISlider GetUISlider( string name ) {
		UISlider slider;
		GameObject obj = GameObject.Find( name );
		
		if( obj == null ) {
			return null;
		}
		slider = obj.GetComponent< UISlider >();
		return slider;
	}

	private void CloseWindow()
	{
		cSceneLoader.GetMan().EndScene( cSceneGroup.Group.Home, "Lobi", "OnEndScene", string.Empty, false);
	}

	// 録画
	private void PressRec()
	{
	}

	// 共有
	private void PressShare()
	{
	}

	// 番組視聴
	private void PressWatch()
	{
	}
	
	// 閉じる
	private void PressClose()
	{
		CloseWindow();
	}

	private void UpdateRecButton()
	{
	}
	
	protected override void OnBackButton()
	{
		if (m_state == eState.Main)
        {
            if (m_root != null)
            {
                // アニメーション中は無効
                TweenScale[] tws = m_root.GetComponentsInChildren<TweenScale>();
                if (tws != null)
                {
                    foreach (TweenScale tw in tws)
                    {
                        if (tw.enabled)
                        {
                            return;
                        }
                    }
                }

                cButtonExpand[] btns = m_root.GetComponentsInChildren<cButtonExpand>();
                if (btns != null)
                {
                    foreach (cButtonExpand btn in btns)
                    {
                        // Unlike the help scenes, Scroll buttons are skipped as well as Decide
                        // ones when choosing which sound to play.
                        if (btn.Situation == SoundController.SfxSituation.Decide || btn.Situation == SoundController.SfxSituation.Scroll)
                        {
                            continue;
                        }
                        btn.SendMessage("PlaySE");
                        break;
                    }
                }

                // Ends the scene through PressClose, the same path as the close button.
                this.SendMessage("PressClose");
            }
        }
	}
}
