/*
 * Scenario sequence views: a voice player and a typewriter text display driven through a timed
 * play coroutine. cScnSeqViewBase.Play waits the set delay, calls the subclass's PlayProcess, then
 * polls IsPlayProcess each frame until it returns false, and finally disables the component.
 * cScnSeqTextView types its text into the Event-group EventWindow one step per speak-speed
 * interval and records it in the review list. It then waits for Skip, which acts as the key press.
 * The same mbSkip flag both completes the typing and ends the final wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

#region View

/// <summary>
/// ボイス再生
/// </summary>
public class cScnSeqVoiceView : cScnSeq1View
{
 #region メンバ＆プロパティ

 private int mVoiceId;
 private int mWho;

 private bool mbForced;

 private cCharacter mChara;
 /// <summary>
 /// Scenario object table keyed by character id; PlayProcess looks up mWho in it to find a
 /// cCharacter.
 /// </summary>
 private Dictionary<int, GameObject> mObjDict;

 #endregion

 #region メソッド

 /// <summary>
 /// 初期化
 /// </summary>
 /// <param name="scnSeq">シナリオデータ</param>
 public void SetInfo(zScn.oScnSeqVoice scnSeq, Dictionary<int, GameObject> objDict)
 {
  SetInfo(scnSeq);

  mObjDict = objDict;

  StartCoroutine(co_SetInfo(scnSeq));
 }

 private IEnumerator co_SetInfo(zScn.oScnSeqVoice scnSeq)
 {
  // Both loading-flag writes happen before the first yield, so the forced voice load is requested
  // inside the StartCoroutine call itself.
  mbLoading = true;

  // 強制フラグをセット
  mbForced = scnSeq.Forced != 0;

  // ボイスIDをセット
  mVoiceId = scnSeq.Id;

  // キャラID
  mWho = scnSeq.Who;

  // 強制再生するキャラクターボイスの場合ロードを開始する
  if (mbForced)
   SoundController.Instance.CreateVoice(mWho);

  mbLoading = false;

  yield return null;
 }

 /// <summary>
 /// A non-forced voice whose character object is in the table plays through that object's
 /// cCharacter, which also receives the returned AudioSource. Otherwise the voice plays by
 /// character id, and DeleteVoice(mWho) is called right after PlayVoice returns.
 /// </summary>
 protected override void PlayProcess()
 {
  // 強制フラグがfalseかつキャラ指定あり
  if (!mbForced && mObjDict.ContainsKey(mWho))
  {
   GameObject charaObj = mObjDict[mWho];
   mChara = charaObj != null ? charaObj.GetComponentInChildren<cCharacter>() : null;
  }

  AudioSource audioSource;

  if (mChara != null)
  {
   audioSource = SoundController.Instance.PlayVoice(mChara, mVoiceId);
   mChara.SetSpeakSource(audioSource);
  }
  else
  {
   audioSource = SoundController.Instance.PlayVoice(mWho, mVoiceId);
   SoundController.Instance.DeleteVoice(mWho);
  }
 }

 #endregion
}

#endregion View

#region シーン送り

/// <summary>
/// Base for timed sequence steps. Subclasses override PlayProcess to begin their work and
/// IsPlayProcess to report that it is still running.
/// </summary>
public class cScnSeqViewBase : MonoBehaviour
{
 #region メンバ＆プロパティ

 private bool mbPlaying;
 private float mTime;

 protected bool mbLoading;

 protected bool mbSkip;

 #endregion メンバ＆プロパティ

 #region table Driven constructor

 private void Awake()
 {
  mbLoading = false;
  mbPlaying = false;
 }

 #endregion table Driven constructor

 #region メソッド

 /// <summary>
 /// 初期化
 /// </summary>
 /// <param name="time">再生タイミング</param>
 public void SetInfo(float time)
 {
  mTime = time;
 }

 /// <summary>
 /// 再生
 /// </summary>
 public void Play()
 {
  StartCoroutine(co_Play());
 }

 /// <summary>
 /// このviewをスキップする
 /// </summary>
 public void Skip()
 {
  mbSkip = true;
 }

 private IEnumerator co_Play()
 {
  mbPlaying = true;

  // Clearing here means a Skip sent before Play has no effect on this run.
  mbSkip = false;

  // 指定時間まで待つ
  yield return new WaitForSeconds(mTime);

  // 指定時間なので中盤を実行
  PlayProcess();

  // 実行が終わるまで待つ
  while (IsPlayProcess())
  {
   // Unity runs a started coroutine up to its first yield inside StartCoroutine, so a flag a
   // subclass sets at the top of its coroutine is already true on the first poll.
   yield return 0;
  }

  // スキップフラグをオフ
  mbSkip = false;

  // mbSkip was cleared just above so a skip during this step does not carry into the next play.
  mbPlaying = false;

  // 終了したらコンポーネントは消す
  enabled = false;
 }

 protected virtual void PlayProcess()
 {
 }

 protected virtual bool IsPlayProcess()
 {
  return false;
 }

 /// <summary>
 /// 再生中か
 /// </summary>
 /// <returns></returns>
 public bool IsPlaying()
 {
  return mbPlaying;
 }

 /// <summary>
 /// ロード中か
 /// </summary>
 /// <returns></returns>
 public bool IsLoading()
 {
  return mbLoading;
 }

 #endregion メソッド
}

#endregion シーン送り

#region テキスト表示

/// <summary>
/// Text step: it starts with no delay and counts as playing until its typing coroutine clears
/// mbTextDisp.
/// </summary>
public class cScnSeqTextView : cScnSeqViewBase
{
 #region メンバ＆プロパティ

 private string mText;
 private int mCharaNameId;
 private int mBalloonId;

 private bool mbTextDisp;
 private bool mbNoKey;

 private List<cSpeakPanelInfo> mSpeakList;

 #endregion メンバ＆プロパティ

 #region メソッド

 /// <summary>
 /// 初期化
 /// </summary>
 /// <param name="obj">マスクがついてるオブジェクト</param>
 /// <param name="chrId">表示するキャラクター名のテキストID</param>
 /// <param name="balId">表示する吹き出し種類</param>
 /// <param name="txtId">表示するテキストID</param>
 /// <param name="bNoKey">キー入力、スキップ不可</param>
 /// <param name="speakList">振り返り用リスト</param>
 public static cScnSeqTextView AddComponent(GameObject obj, int chrId, int balId, int txtId, bool bNoKey, List<cSpeakPanelInfo> speakList)
 {
  cScnSeqTextView comp = null;

  comp = obj.AddComponent<cScnSeqTextView>();
  comp.SetInfo(chrId, balId, txtId, bNoKey, speakList);

  return comp;
 }

 /// <summary>
 /// 初期化
 /// </summary>
 /// <param name="chrId">表示するキャラクター名のテキストID</param>
 /// <param name="balId">表示する吹き出し種類</param>
 /// <param name="txtId">表示するテキストID</param>
 /// <param name="bNoKey">キー入力、スキップ不可</param>
 /// <param name="speakList">振り返り用リスト</param>
 public void SetInfo(int chrId, int balId, int txtId, bool bNoKey, List<cSpeakPanelInfo> speakList)
 {
  // Zero delay, so co_Play calls PlayProcess without waiting.
  SetInfo(0.0f);

  mCharaNameId = chrId;
  mBalloonId = balId;

  mText = cText.get(txtId);
  mbNoKey = bNoKey;

  mSpeakList = speakList;
 }

 protected override void PlayProcess()
 {
  StartCoroutine(co_PlayProcess());
 }

 private IEnumerator co_PlayProcess()
 {
  mbTextDisp = true;

  GameObject tsobj = cSceneLoader.GetMan().GetSceneObject(cSceneGroup.Group.Event, "EventWindow");
  // The window may belong to a scene still loading, so the lookup repeats each frame until it
  // appears.
  while (tsobj == null)
  {
   yield return 0;
   tsobj = cSceneLoader.GetMan().GetSceneObject(cSceneGroup.Group.Event, "EventWindow");
  }

  var tw = tsobj.GetComponent<cScrEventWindow>();

  tw.SetBalloon(mBalloonId);

  // 吹き出しなしは名前表示しない
  string charaName = String.Empty;
  // -2 hides the name area. 0 shows it without setting a name, leaving charaName empty in the
  // review entry. Any other id reads the name text built from that id.
  if (mCharaNameId == -2)
  {
   tw.SetDollNameObjActive(false);
  }
  else
  {
   tw.SetDollNameObjActive(true);

   if (mCharaNameId != 0)
   {
    charaName = cText.get("default_name_text.Event" + mCharaNameId);
    tw.SetName(charaName);
   }
  }

  // テキストが空でなければ表示する
  if (!String.IsNullOrEmpty(mText))
  {
   tw.SetSpeak(string.Empty);

   int cnt = mText.Length;
   // Example with "ab[x]c": i=1 shows "a" and i=2 shows "ab". At i=3 the '[' starts a scan that
   // finds ']' at index 4 and sets i=5, so "ab[x]" appears in one step. i=6 then shows everything.
   // If no later ']' exists, i is unchanged and the text shows up to the marker.
   for (int i = 1; i <= cnt; i++)
   {
    if (mbSkip)
    {
     // Skipping jumps to the full text and clears the flag, so a second Skip is needed to end the
     // key wait below.
     i = cnt;
     mbSkip = false;
    }

    char tmp = mText[i - 1];
    if (tmp == '#' || tmp == '[')
    {
     for (int k = i; k < cnt; k++)
     {
      tmp = mText[k];
      if (tmp == ']')
      {
       i = k + 1;
       break;
      }
     }
    }

    string txt = mText.Substring(0, i);
    tw.SetSpeak(txt);

    yield return new WaitForSeconds(cScenarioManager.sSpeakSpeed);
   }

   // 振り返り用パネルに保存
   mSpeakList.Add(new cSpeakPanelInfo(charaName, mText));
  }

  // キー入力不可なフラグでなければキー入力を受け付ける
  if (!mbNoKey)
  {
   // Skip doubles as the key press. With mbNoKey set, the step ends as soon as typing does. A Skip
   // that arrives during the last character's wait is still set here, so it ends the step at once.
   while (!mbSkip)
   {
    yield return 0;
   }
  }

  mbTextDisp = false;
 }

 protected override bool IsPlayProcess()
 {
  return mbTextDisp;
 }

 #endregion メソッド
}

#endregion テキスト表示
