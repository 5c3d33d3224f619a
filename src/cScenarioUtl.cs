/*
 * Shows the announcements queued by data update signals as OK dialogs, one after another: a newly
 * unlocked main episode, then each unlocked sub episode, then push messages. Each step is a
 * coroutine started on the scene loader. It waits while the common DialogOK scene is active, so
 * the next dialog opens only after the previous one closes. ShowUnlockStorySequence wraps the
 * chain in a static running flag, while the public co_ShowUnlockStorySequence runs without that
 * flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using GameSys.Data.IDB.Impl;

public class cScenarioUtl
{
	private const string PushMessageTextKey = "signale_dialog";

	/// <summary>
	/// Set and cleared only by co_RunUnlockStorySequence, around the whole chain.
	/// </summary>
	private static bool s_unlockStoryRunning;

	public static void ShowUnlockStorySequence()
	{
		cSceneLoader loader = cSceneLoader.GetMan();
		// A call made while a sequence runs starts none, so two sequences never show dialogs
		// over each other; a signal the running one has passed stays marked for a later run.
		if (s_unlockStoryRunning) { return; }
		loader.StartCoroutine(co_RunUnlockStorySequence());
	}

	private static IEnumerator co_RunUnlockStorySequence()
	{
		s_unlockStoryRunning = true;
		yield return cSceneLoader.GetMan().StartCoroutine(co_ShowUnlockStorySequence());
		s_unlockStoryRunning = false;
	}

	public static IEnumerator co_ShowUnlockStorySequence()
	{
		cSceneLoader loader = cSceneLoader.GetMan();

		yield return loader.StartCoroutine(co_ShowUnlockEpisode());
		yield return loader.StartCoroutine(co_ShowUnlockSubEpisode());
		yield return loader.StartCoroutine(co_ShowPushMessage());
	}

	private static IEnumerator co_ShowUnlockEpisode()
	{
		// The signal is cleared as soon as the dialog opens, before the player closes it.
		if (cDataUpdateSignalsUtl.CheckUnlockEpisode() == false) { yield break; }

		ShowDialog("AnnounceScenarioOpen");
		cDataUpdateSignalsUtl.UnmarkUnlockEpisode();

		// The tracking event is sent only when the newest main story and its event data both load,
		// and the title's text key is built from EvtId.
		MstEpisodeScenarioData lastEpisode = cScrEventTopList.GetNewMainStory(true);
		if (lastEpisode != null)
		{
			zScn.oScnEvent scnEvent = cScenarioMan.LoadEventData((int)lastEpisode.id);
			if (scnEvent != null)
			{
				string eventTitle = cText.get("event_title." + scnEvent.EvtId);
				string dollName = cMenuDollManager.GetManager().GetMainDoll().ParamInfo.Name;
				TapjoyContentController.TrackEvent(TapjoyContentController.TrackCategory.Story, "Unlock Main Story", dollName, eventTitle, 1);
			}
		}

		yield return null;

		// 戻るキーの無効化
		cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Home, false, "ShowUnlockEpisode");
		cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Training, false, "ShowUnlockEpisode");
		cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Doll, false, "ShowUnlockEpisode");

		// ダイアログが閉じるまで待つ
		cSceneLoader loader = cSceneLoader.GetMan();
		while (loader.IsActiveScene(cSceneGroup.Group.Common, "DialogOK"))
		{
			yield return null;
		}

		// 戻るキーを有効に戻す
		cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Home, true, string.Empty);
		cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Training, true, string.Empty);
		cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Doll, true, string.Empty);

		// 一瞬ポーズ
		yield return null;
	}

	private static IEnumerator co_ShowUnlockSubEpisode()
	{
		List<int> ids = cDataUpdateSignalsUtl.GetUnlockSubEpisodeIds();
		if (ids.Count <= 0) { yield break; }
		
		cSceneLoader loader = cSceneLoader.GetMan();
		// If an OK dialog is already open, the sub episodes are skipped without being unmarked, so
		// their signal stays for a later run.
		if (loader.IsActiveScene(cSceneGroup.Group.Common, "DialogOK")) { yield break; }

		for (int i = 0; i < ids.Count; ++i)
		{
			// Each id fills the message placeholder with the text under "event_list_condition."
			// plus the id, so id 12 reads "event_list_condition.12".
			ShowDialog("AnnounceSubScenarioOpen", cText.get("event_list_condition." + ids[i]));

			yield return null;

			// 戻るキーの無効化
			cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Home, false, "ShowUnlockEpisode");
			cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Training, false, "ShowUnlockEpisode");
			cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Doll, false, "ShowUnlockEpisode");

			// ダイアログが閉じるまで待つ
			while (loader.IsActiveScene(cSceneGroup.Group.Common, "DialogOK"))
			{
				yield return null;
			}

		}

		// The sub episode signal is cleared only after every id's dialog has closed.
		cDataUpdateSignalsUtl.UnmarkUnlockSubEpisode();

		// 戻るキーを有効に戻す
		cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Home, true, string.Empty);
		cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Training, true, string.Empty);
		cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Doll, true, string.Empty);

		// 一瞬ポーズ
		yield return null;
	}

	private static IEnumerator co_ShowPushMessage()
	{
		// Each non-empty signal gets its own dialog, and the loop waits for it to close and then
		// one more frame before reading the next signal.
		while (cDataUpdateSignalsUtl.CheckPushMessage())
		{
			string signal = cDataUpdateSignalsUtl.GetPushMessage();
			if (string.IsNullOrEmpty(signal)) { continue; }

			ShowPushMessageDialog(signal);

			cSceneLoader loader = cSceneLoader.GetMan();
			while (loader.IsActiveScene(cSceneGroup.Group.Common, "DialogOK"))
			{
				yield return null;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Entry 1 of the menu texts is the title and entry 2 is a format string filled from args. With
	/// no texts, both stay empty and a blank dialog still opens.
	/// </summary>
	private static void ShowDialog(string label, params object[] args)
	{
		string[] texts = cMenuTextManager.GetManager().GetMenuTexts(label);

		string title = string.Empty;
		string message = string.Empty;

		if (texts != null)
		{
			if (texts[1] != null) { title = texts[1]; }
			if (texts[2] != null) { message = string.Format(texts[2], args); }
		}

		cScrCommon.ShowDialogOK(title, message, string.Empty, null, null, 3);
	}

	private static void ShowPushMessageDialog(string signal)
	{
		// Keys join the prefix and the signal, so signal "x" reads "signale_dialog.Dialog_Title_x"
		// and "signale_dialog.Dialog_Body_x".
		string title = cText.get(string.Format("{0}.Dialog_Title_{1}", PushMessageTextKey, signal));
		string message = cText.get(string.Format("{0}.Dialog_Body_{1}", PushMessageTextKey, signal));

		cScrDialogOK dialog = cScrCommon.ShowDialogOK(title, message, string.Empty, null, null, 0);
		if (dialog == null) { return; }

		// The effect text is a comma-separated id list, so "a,b" makes two CreateEffect calls and
		// an empty text makes none.
		string effects = cText.get(string.Format("{0}.Dialog_Effect_{1}", PushMessageTextKey, signal));
		if (!string.IsNullOrEmpty(effects))
		{
			string[] effectIdList = effects.Split(',');
			foreach (string effectId in effectIdList)
			{
				dialog.CreateEffect(effectId);
			}
		}
	}
}
