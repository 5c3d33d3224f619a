/*
 * Sound and push settings dialog with four sliders. At boot the root object is resolved; when
 * start is notified, each slider is found, put in tap control mode and set from the saved
 * settings, and the configured buttons are bound under mRootName. PressYes writes the slider
 * positions back to the save data and closes. PressNo and the back key re-apply the saved volumes
 * to the SoundController and close. Saved volumes are integer strings in tenths, converted by
 * GetSettingValue.
 */
using UnityEngine;

public class cScrOption : cScene
{
	//=========================================================================
	// 定数定義
	//=========================================================================
	public enum eOptionType
	{
		/// <summary>
		/// The first four values follow the same order as mSliderNames and mSliderList, so index 0
		/// is BGM through index 3 for PUSH; MAX is the count.
		/// </summary>
		BGM,
		SE,
		VOICE,
		PUSH,
		MAX	// 値の最大数
	}

	//スライダー配置
	[System.Serializable]
	public class cSliderObj
	{
		public UISlider slider;
		public float volume = 1f;
		public bool isOn = true;
		
		public cSliderObj()
		{
		}
		
		/// <summary>
		/// Stores the value, marks the slider off only at exactly 0, and moves the attached slider
		/// when one is set.
		/// </summary>
		public void SetVolume(float fVol)
		{
			volume = fVol;
			isOn = 0f == volume ? false : true;
			
			if(slider != null)
			{
				slider.value = fVol;
			}
		}
	}

	//=========================================================================
	// メンバー取得・設定
	//=========================================================================
	public cScene.cButtonEvent[] mButtonList;

	public eOptionType optionType = eOptionType.BGM;
	
	// ルートからの相対パス
	private string mRootName = "Anchor(center)/center_scale/cmn_window01/";

	// 各スライダーのオブジェクト名
	private string[] mSliderNames = new string[] { "1_BGM/UISlider", "2_SE/UISlider", "3_VOICE/UISlider", "6_PUSH/UISlider" };

	//スライダー配置
	public cSliderObj[] mSliderList = new cSliderObj[4];	

	public cScrOption()
	{
	}

	/// --------------------------------------------------------
	/// <summary>
	/// 初期化処理
	/// </summary>
	/// --------------------------------------------------------
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);

		// Only the first GUI object name is used as the root, and only when the array has at least
		// one entry.
		if(mGUIObjectNames != null && mGUIObjectNames.Length > 0)
		{
			InitRoot(mGUIObjectNames[0]);
		}
	}

	/// --------------------------------------------------------
	/// <summary>
	/// シーン開始（Active時呼ばれないっぽい）
	/// </summary>
	/// --------------------------------------------------------
	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);

		//ダイアログ効果音を再生
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.OpenDialog, false);
	}

	/// --------------------------------------------------------
	/// <summary>
	/// シーン開始通達（Active状態で呼ばれる）
	/// </summary>
	/// --------------------------------------------------------
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		Init();

		// ボタンのイベントを登録
		foreach (var item in mButtonList) {
			// Unlike the sliders, button names are relative to mRootName.
			cButtonUtl.AddButtonEvent(mRootName + item.buttonName, this, item.methodName); 
		}

	}

	/// --------------------------------------------------------
	/// <summary>
	/// 終了通達
	/// </summary>
	/// --------------------------------------------------------
	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);
	}

	/// --------------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	/// --------------------------------------------------------
	private void Init()
	{
		// Reads four elements of mSliderList, so all four must be present before start is
		// notified.
		for( int i = 0; i < 4; i++ )
		{
			// Slider names are looked up with GameObject.Find alone, without mRootName, and Find
			// returns only active objects.
			mSliderList[i].slider = GetUISlider(mSliderNames[i]);
			mSliderList[i].slider.tapControlMode = true;
		}
		mSliderList[0].SetVolume(GetSettingValue(eOptionType.BGM));
		mSliderList[1].SetVolume(GetSettingValue(eOptionType.SE));
		mSliderList[2].SetVolume(GetSettingValue(eOptionType.VOICE));
		mSliderList[3].SetVolume(GetSettingValue(eOptionType.PUSH));
	}

	/// --------------------------------------------------------
	/// <summary>
	/// 指定名からスライダーを取得する
	/// </summary>
	/// <param name="name">名前</param>
	/// <returns>スライダー</returns>
	/// --------------------------------------------------------
	private UISlider GetUISlider(string name)
	{
		var obj = UnityEngine.GameObject.Find(name);
		if (obj == null)
			return null;

		var slider = obj.GetComponent<UISlider>();

		return slider;
	}


    	/// --------------------------------------------------------
	/// <summary>
	/// 設定値の取得
	/// </summary>
	/// <param name="type">タイプ</param>
	/// <returns>値</returns>
	///  --------------------------------------------------------
	public static float GetSettingValue(eOptionType type)
	{
		// Reads the saved option strings on each call. For the three volumes, a stored "7" gives
		// 0.7 and a value that does not parse gives 1. For PUSH, only the exact string "OFF" gives
		// 0 and anything else gives 1. Types without a case, such as MAX, give 1.
		var commData = SysDataManager.Get<SystemData.CommData>();
		int nVal = 10; //保存値
		bool bRet = true;
		float fVol = 1f;
		switch (type) {
			case eOptionType.BGM:
				bRet = int.TryParse(commData.option.bgm.Val, out nVal);
				fVol = false == bRet ? 1f : ((float)nVal) / 10f; //intからfloat値に変換（１０で１．０）
				break;
			case eOptionType.SE:
				bRet = int.TryParse(commData.option.se.Val, out nVal);
				fVol = false == bRet ? 1f : ((float)nVal) / 10f;
				break;
			case eOptionType.VOICE:
				bRet = int.TryParse(commData.option.voice.Val, out nVal);
				fVol = false == bRet ? 1f : ((float)nVal) / 10f;
				break;
			case eOptionType.PUSH:
				fVol = ("OFF" == commData.option.localPush.Val) ? 0f : 1f;
				break;
		}
		return fVol;
	}
	
    	/// --------------------------------------------------------
	/// <summary>
	/// ウィンドウを閉じる
	/// </summary>
	/// --------------------------------------------------------
	private void CloseWindow()
	{
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Home, "Option", "OnEndScene", string.Empty);
	}
	
	/// --------------------------------------------------------
	/// <summary>
	/// 変更確定
	/// </summary>
	/// --------------------------------------------------------
	private void PressYes()
	{
		//保存
		SaveSettings();
		// Saving happens before the close, so the new values are already in the save data when the
		// scene ends.
		CloseWindow();
	}

	/// --------------------------------------------------------
	/// <summary>
	/// 変更キャンセル
	/// </summary>
	/// --------------------------------------------------------
	private void PressNo()
	{
		//保存値で復元
		Reset();
		CloseWindow();
	}
	
    	/// --------------------------------------------------------
	/// <summary>
	/// 設定を保存
	/// </summary>
	/// --------------------------------------------------------
	private void SaveSettings()
	{
		var commData = SysDataManager.Get<SystemData.CommData>(); //セーブデータ
		// Slider values are scaled to tenths and truncated, so 0.75 is stored as "7" and read back
		// as 0.7.
		commData.option.bgm.Val = "" + (int)(mSliderList[0].slider.value * 10);
		commData.option.se.Val = "" + (int)(mSliderList[1].slider.value * 10);
		commData.option.voice.Val = "" + (int)(mSliderList[2].slider.value * 10);
		// Push is stored as ON for any slider value other than exactly 0.
		commData.option.localPush.Val = 0f == mSliderList[3].slider.value ? "OFF" : "ON";
		SysDataManager.SaveAt<SystemData.CommData>();	//セーブ
	}

	/// --------------------------------------------------------
	/// <summary>
	/// 保存値で復元
	/// </summary>
	/// --------------------------------------------------------
	private void Reset()
	{
		// Re-applies the saved values to the SoundController; the jingle volume follows the BGM
		// setting, and push has no counterpart here.
		SoundController.Instance.SetBgmVolume(GetSettingValue(eOptionType.BGM));		//保存値を再設定
		SoundController.Instance.SetJingleVolume(GetSettingValue(eOptionType.BGM));		//保存値を再設定
		SoundController.Instance.SetSfxVolume(GetSettingValue(eOptionType.SE));		//保存値を再設定
		SoundController.Instance.SetVoiceVolume(GetSettingValue(eOptionType.VOICE));	//保存値を再設定
	}
	
	/// -----------------------------------------------------------
	/// <summary>
	/// バックキー処理.
	/// </summary>
	/// -----------------------------------------------------------
	protected override void OnBackButton()
	{
		// Acts only in the main state with a resolved root, and ignores the key while any
		// TweenScale under the root is enabled.
		if (eState.Main == m_state && null != m_root)
		{
			//ウィンドウ制御中やボタン押下時は無効
			TweenScale[] tsList = m_root.GetComponentsInChildren<TweenScale>();
			if (null != tsList)
			{
				foreach (TweenScale ts in tsList)
				{
					if (ts.enabled)
						return;
				}
			}

			//戻るボタンの効果音を鳴らす
			cButtonExpand[] baList = m_root.GetComponentsInChildren<cButtonExpand>();
			if (null != baList)
			{
				foreach (cButtonExpand ba in baList)
				{
					// Plays the sound of the first button whose situation is not Decide, then
					// stops looking.
					if (ba.Situation != SoundController.SfxSituation.Decide)
					{
						ba.SendMessage("PlaySE");
						break;
					}
				}
			}
			// SendMessage reaches the private PressNo by name, so the back key restores the saved
			// volumes and closes the window just as PressNo does.
			SendMessage("PressNo");
		}
		return;
	}
}
