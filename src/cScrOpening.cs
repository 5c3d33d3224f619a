/*
 * Opening sequence with a splash, a scrolling story and a title. At boot, the splash, the story
 * panel and the title are all shown; start notification hides the title, binds the skip button,
 * loads the story text and resets the scroll. OnFinishTween hides the splash and sets
 * mbSplashFinish, after which SceneUpdate scrolls the story every frame. Scrolling runs until
 * mScrollMax is reached or the skip button is pressed; both paths run EndOpening, which hides the
 * story, shows the title and stops scrolling.
 */
using UnityEngine;

public class cScrOpening : cScene {

	//=========================================================================
	// 定数宣言
	//=========================================================================

	[System.Serializable]
	public class cTweenEvent{
		/// <summary>
		/// Serializable so that tween and handler name pairs can be set in the inspector; it holds
		/// only the two names.
		/// </summary>
		public string tweenName;
		public string methodName;
		public cTweenEvent(string tween, string method){
			this.tweenName = tween;
			this.methodName = method;
		}
	}

	/// <summary>
	/// The handler is given by name as a string, so it must match the method SkipOpening.
	/// </summary>
	cScene.cButtonEvent[] mOpeningButtonList = new cScene.cButtonEvent[]
	{
		new cScene.cButtonEvent("title03/Anchor(center)/GameObject/cmn_button02", "SkipOpening"),
	};

	string mRootObjectName = "Home/title03/";
	string mGuiObjectSplash = "Anchor(center)/Tween";
	string mGuiObjectOpening = "Anchor(center)/GameObject";
	string mGuiObjectTitle = "GameObject";
	string mGuiObjectScrollView = "Anchor(center)/GameObject/ScrollView";
	string mGuiObjectScrollText = "Anchor(center)/GameObject/ScrollView/UIGrid/TextButton01/Sprite (cmn_textbutton01)01/cmn_font";

	/// <summary>
	/// Scroll speed in local units per second and the height at which scrolling stops; with the
	/// defaults, the story runs 3500 / 100 = 35 seconds.
	/// </summary>
	public float mScrollSpeed = 100f;
	public float mScrollMax = 3500f;

	GameObject mGameObjectScrollView;
	UIPanel mUIPanelScrollView;

	GameObject mGameObjectScrollText;

	/// <summary>
	/// Gate for Scroll: false until OnFinishTween, and set back to false by start notification and
	/// by EndOpening.
	/// </summary>
	bool mbSplashFinish = false;
	
	protected override void SceneUpdate()
	{
		if(mbSplashFinish)
		{
			Scroll ();
		}
	}

	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
		
		//表示
		ChangeUIActive(mRootObjectName + mGuiObjectSplash, true);	
		ChangeUIActive(mRootObjectName + mGuiObjectOpening, true);	
		ChangeUIActive(mRootObjectName + mGuiObjectTitle, true);
	}

	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);

	}

	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		ChangeUIActive(mRootObjectName + mGuiObjectTitle, false);	

		// ボタンのイベントを登録
		foreach (var item in mOpeningButtonList) {

			cButtonUtl.AddButtonEvent(item.buttonName, this, item.methodName); 
		}

		InitStoryText();

		InitScroll();

		mbSplashFinish = false;

		// The splash and the story panel, shown at boot, stay until OnFinishTween and EndOpening.
	}

	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);

	}

	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);

	}

	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);

		End();
	}


	/// <summary>
	/// Dropping the cached text object makes GetScrollTextObject look it up again next time instead
	/// of reusing this one.
	/// </summary>
	private void End() {

		mGameObjectScrollView = null;
		mUIPanelScrollView = null;
		mGameObjectScrollText = null;
	}

	void EndOpening()
	{
		ChangeUIActive(mRootObjectName + mGuiObjectOpening, false);	
		ChangeUIActive(mRootObjectName + mGuiObjectTitle, true);
		mbSplashFinish = false;
	}
	
	void SkipOpening()
	{
		EndOpening();
		Debug.Log("SkipOpening");
	}

	public void OnFinishTween()
	{
		ChangeUIActive(mRootObjectName + mGuiObjectSplash, false);	
		mbSplashFinish = true;
	}

	void Scroll()
	{
		// Frame-rate independent step: at 100 units per second and a 0.02 second frame, the story
		// moves 2 units.
		float move = mScrollSpeed * Time.deltaTime;

		// テキストのスクロール位置を修正する
		Vector4 _clipRange = mUIPanelScrollView.clipRange;
		// The clip range moves down by the same amount the panel moves up, so the visible window
		// stays still while the content slides through it.
		_clipRange.y -= move;
		mUIPanelScrollView.clipRange = _clipRange;
		
		Vector3 _scrollPosition = mGameObjectScrollView.transform.localPosition;
		_scrollPosition.y += move;
		mGameObjectScrollView.transform.localPosition = _scrollPosition;

		// Compares the panel's local y, which InitScroll reset to 0, against mScrollMax.
		if(_scrollPosition.y >= mScrollMax)
		{
			EndOpening();
		}

	}

	void InitStoryText()
	{
		UILabel _label = GetScrollTextLabel();
		
		if(_label == null)
		{
			return;
		}
		
		_label.text = GetStoryText();
	}

	string GetStoryText()
	{
		cMenuTextManager _mng = cMenuTextManager.GetManager();
		
		if(_mng == null)
		{
			return string.Empty;
		}
		
		string _text = _mng.GetStoryText();

		return _text;
	}

	/// <summary>
	/// Resets the panel's local y to 0 and adds the old y to the clip range so nothing visibly
	/// jumps: an old y of 200 with clip y 0 becomes y 0 with clip y 200.
	/// </summary>
	void InitScroll()
	{
		if(!string.IsNullOrEmpty(mRootObjectName + mGuiObjectScrollView))
		{
			mGameObjectScrollView = FindUIObject(mRootObjectName + mGuiObjectScrollView);
			
			if(mGameObjectScrollView != null)
			{
				mUIPanelScrollView = mGameObjectScrollView.GetComponent<UIPanel>();
			}
		}
		
		if(!string.IsNullOrEmpty(mRootObjectName + mGuiObjectScrollText))
		{
			mGameObjectScrollText = FindUIObject(mRootObjectName + mGuiObjectScrollText);
		}

		// テキストのスクロール位置を修正する
		Vector3 _oldPosition = mGameObjectScrollView.transform.localPosition;
		Vector4 _clipRange = mUIPanelScrollView.clipRange;
		_clipRange.y += _oldPosition.y;
		mUIPanelScrollView.clipRange = _clipRange;

		_oldPosition.y = 0f;
		mGameObjectScrollView.transform.localPosition = _oldPosition;

	}

	

	private GameObject GetScrollTextObject()
	{
		if(mGameObjectScrollText != null)
		{
			return mGameObjectScrollText;
		}
		
		mGameObjectScrollText = FindUIObject(mRootObjectName + mGuiObjectScrollText);
		
		return mGameObjectScrollText;
	}

	private UILabel GetScrollTextLabel()
	{
		GameObject _object = GetScrollTextObject();
		
		if(_object == null)
		{
			return null;
		}
		
		UILabel _label = _object.GetComponent<UILabel>();
		
		return _label;
	}
}
