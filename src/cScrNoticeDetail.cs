/*
 * Notice detail dialog. While the scene is starting, it plays the dialog sound and fills the view
 * from a cNoticeInfo kept in cTemporaryStorage under "NoticeInfo", removing the entry once it has
 * been read. When the start is notified, both close buttons are bound to Close. Close reads the
 * scene loader's context and either switches back to the Notice screen or just ends this one.
 */
using UnityEngine;
using System;

public class cScrNoticeDetail : cScene
{
	public cScrNoticeDetail()
	{
	}

	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);

		//ダイアログ効果音を再生
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.OpenDialog, false);

		SetNoticeInfo();
	}

	public override void SceneStartNortifyMessage(IWaitListener listener) {
		base.SceneStartNortifyMessage(listener);

		// ボタンイベント登録
		for (int i = 0; i < mNoticeDetailButtonList.Length; i++)
		{
			cButtonUtl.AddButtonEvent(
				mNoticeDetailButtonList[i].buttonName, this,
				mNoticeDetailButtonList[i].methodName);
		}

	}

	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);

	}

	public void SetNoticeInfo()
	{
		cTemporaryStorage storage = SingletonFactory<cTemporaryStorage>.getInstance(false);
		// With no stored entry, the method returns before touching the view, so the dialog keeps
		// whatever its labels already show.
		object _data = storage.Load("NoticeInfo");
		if(_data == null)
		{
			return;
		}
		cNoticeInfo data = _data as cNoticeInfo;

		// Removing the entry means the info is used once; a second call without a new Save finds
		// nothing and returns early.
		storage.Remove("NoticeInfo");

		cNoticeInfoView view = GetNoticeInfoView();
		
		if(view == null)
		{
			return;
		}
		
		view.SetHeader(data.Title, data.DateTime);
		view.SetBanner("event_image02");
		// The body holds up to four "[br]"-separated parts; missing parts are shown empty.
		// For example "a[br]b[br]c[br]d" gives four paragraphs; any parts past the fourth
		// are dropped.
		string[] bodyArr = data.Body.Split(new string[] { "[br]" }, StringSplitOptions.None);
		// Resize pads the array with null entries, which the ?? on the next line turns into empty
		// strings: "a[br]b" splits to {"a","b"} and becomes {"a","b",null,null}.
		if (bodyArr.Length < 4) Array.Resize(ref bodyArr, 4);
		view.SetBody(data.SubTitle, bodyArr[0] ?? "", bodyArr[1] ?? "", bodyArr[2] ?? "", bodyArr[3] ?? "");
	}

	/// <summary>
	/// Cached lookup: it finds the object at mNoticeInfoViewPath, reuses its cNoticeInfoView or
	/// adds one, and returns null only when the object itself is missing.
	/// </summary>
	cNoticeInfoView GetNoticeInfoView()
	{
		if(mNoticeInfoView != null)
		{
			return mNoticeInfoView;
		}

		GameObject _noticeInfoView_obj = FindUIObject(mNoticeInfoViewPath);
		if(_noticeInfoView_obj == null)
		{
			return null;
		}

		mNoticeInfoView = _noticeInfoView_obj.GetComponent<cNoticeInfoView>();
		if(mNoticeInfoView != null)
		{
			return mNoticeInfoView;
		}

		mNoticeInfoView = _noticeInfoView_obj.AddComponent<cNoticeInfoView>();
		return mNoticeInfoView;
	}

	void Close()
	{
		cSceneLoader.SceneChangeContext ctx = cSceneLoader.GetContext();
		if (ctx == null)
		{
			// 呼び出し方がおかしい。前画面を確認して、処理するように。
			return;
		}

		// SubMenuList から呼ばれた時
		if(ctx.sceneCurrentGroup == cSceneGroup.Group.Home && ctx.sceneCurrent == "SubMenuList")
		{
			// 通知のセットをしたまま一つ前の画面へ戻る。
			cSceneLoader.GetMan().ChangeScene(
				cSceneGroup.Group.Home, "Notice",
				cSceneGroup.Group.Home, "NoticeDetail", false);
		}else
		{
			// TOP から呼ばれた時
			cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Home, "NoticeDetail");
		}
	}

	cNoticeInfoView mNoticeInfoView = null;

	/// <summary>
	/// Both entries name Close, so the cross and the back button take the same path.
	/// </summary>
	cButtonEvent[] mNoticeDetailButtonList = new cButtonEvent[]
	{
		new cButtonEvent("close_window", "Close"),
		new cButtonEvent("cmn_button07(back)", "Close"),
	};

	// お知らせ詳細画面のパス
	string mNoticeInfoViewPath = "Common/common02/Anchor(center)/center_scale/ScrollView/Table";
}
