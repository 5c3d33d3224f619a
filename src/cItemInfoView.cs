/*
 * Plays a reward box presentation in three stages, each under its own root object: the box
 * dropping, the box opening, and the item information panel. Each Start method activates one root
 * and replays every Animation under it; the drop and open stages also register an observer on one
 * target object. Update polls that target's clip, and when it reaches the end it calls the stage's
 * End method once, which raises the public completion callback. The box sprites are swapped by
 * BoxType, and SkipToEndFrameAnimation jumps straight to the final frame of the item panel.
 */
using UnityEngine;

/// <summary>
/// アイテムview情報
/// </summary>
public class cItemInfoView : MonoBehaviour {
	/// <summary>
	/// アニメーション関係の情報
	/// </summary>
	public class cAnimationObserver {
		/// <summary>
		/// Only this object's default clip is polled to decide when the stage has finished.
		/// </summary>
		public GameObject TargetObject;
		/// <summary>
		/// Called once when the target's clip reaches its end; the observer is then dropped.
		/// </summary>
		public System.Action EndAnimationCallback;
		//---------------
		public cAnimationObserver(GameObject target, System.Action callback) {
			this.TargetObject = target;
			this.EndAnimationCallback = callback;
		}
	}
	//------------------------------------------------------
	/// <summary>
	/// 演出表示用の親
	/// </summary>
	public GameObject mDropRootObject;
	/// <summary>
	/// Root of the opening stage; StartOpenAnimation activates it and deactivates the other two
	/// roots.
	/// </summary>
	public GameObject mOpenRootObject;
	/// <summary>
	/// アイテム情報を表示する親
	/// </summary>
	public GameObject mItemObject;
	//------------------------------------------------------
	/// <summary>
	/// Droping animation完了コールバック
	/// </summary>
	public System.Action EndDropAnimationCallback { get; set; }
	/// <summary>
	/// Opening animation完了コールバック
	/// </summary>
	public System.Action EndOpenAnimationCallback  { get; set; }
	/// <summary>
	/// BOXタイプ
	/// </summary>
	public cMisteryBoxInfo.BoxType BoxType { get; set; }
	//------------------------------------------------------
	private bool PlayedAnimation;

	/// <summary>
	/// すでにOpenアニメーションを再生したか
	/// </summary>
	public bool IsPlayedOpenAnimation { get { return isPlayedOpenAnimation; } }
	/// <summary>
	/// Set when opening starts, not when it ends, so it reads true while the open animation is
	/// still playing.
	/// </summary>
	private bool isPlayedOpenAnimation;

	//------------------------------------------------------
	/// <summary>
	/// 情報の監視
	/// </summary>
	private cAnimationObserver Observer;
	//------------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	private void Awake() {
		// Both flags start cleared on every new instance.
		PlayedAnimation = false;
		isPlayedOpenAnimation = false;
	}
	//------------------------------------------------------
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update() {
		// Dropping the observer after the callback makes each completion fire only once.
		if( this.IsFinished() ) { // アニメーション完了条件を満たしている場合
			// アニメーションを再生始める
			this.PlayNextAnimation();
			// 監視用の情報が残っている場合 削除
			Observer = null;
		}
	}
	//------------------------------------------------------
	/// <summary>
	/// アニメーションの監視終了条件
	/// </summary>
	/// <returns></returns>
	private bool IsFinished() {
		// No observer, a destroyed target or a target without Animation keeps waiting, so the End
		// callback never fires.
		if( Observer == null ) return false;
		if( Observer.TargetObject == null ) return false;
		Animation animation = Observer.TargetObject.animation;
		if( animation == null ) return false;
		// Finishes one frame early: with a clip length of 1.0, time 0.98 and deltaTime 0.033 give
		// 1.013, so this frame counts as done.
		if( animation[animation.clip.name].time + Time.deltaTime < animation.clip.length ) return false;
		return true;
	}
	//------------------------------------------------------
	/// <summary>
	/// 次のアニメーションを再生始める
	/// </summary>
	private void PlayNextAnimation() {
		if( Observer == null ) return;
		if( Observer.EndAnimationCallback == null ) return;
		Observer.EndAnimationCallback();
	}
	//------------------------------------------------------
	/// <summary>
	/// 情報画面の表示、非表示
	/// </summary>
	/// <param name="visible"></param>
	public void ViewPanel(bool visible) {
		// UI Sprite
		UISprite[] UISpriteList = transform.GetComponentsInChildren<UISprite>();
		// Only turns components on or off; the objects' active state is left as it is.
		foreach(UISprite UISprite in UISpriteList) UISprite.enabled = visible;
		// UI Tween
		UITweener[] UITweenList = transform.GetComponentsInChildren<UITweener>();
		foreach(UITweener tween in UITweenList) tween.enabled = visible;
		// UI Labal
		UILabel[] UILabelList = transform.GetComponentsInChildren<UILabel>();
		foreach(UILabel label in UILabelList) label.enabled = visible;
	}
	//------------------------------------------------------
	private void PlaySEItemDrop() {
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.ItemDrop, false);
	}
	//------------------------------------------------------
	private void PlaySEItemOpen() {
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.ItemOpen, false);
	}

	//------------------------------------------------------
	/// <summary>
	/// Dropping animationを開始
	/// </summary>
	public void StartDropAnimation() {
		Debug.Log("StartDropAnimation");
		this.SetActive(mDropRootObject, true);
		this.SetActive(mOpenRootObject, false);
		this.SetActive(mItemObject, false);
		// Boxの置き換え
		GameObject box = cGameObjectUtl.FindInChildren(mDropRootObject, "Sprite(cmn_ico30)");
		this.PlayAnimation(mDropRootObject, box, WrapMode.ClampForever, EndDropAnimation);
		// 設定
		string[] BoxTextures = { 
			"cmn_ico28", // BRONZE
			"cmn_ico29", // SILVER
			"cmn_ico30", // GOLD
			"cmn_ico27", // RUBY
		};
		// A BoxType outside the table keeps whatever sprite the box already has.
		if( 0 <= (int)BoxType && (int)BoxType < BoxTextures.Length ) {
			cSpriteUtl.SetSprite(box, BoxTextures[(int)BoxType]);
		}
		PlaySEItemDrop();
	}
	//------------------------------------------------------
	/// <summary>
	/// Droping animation完了通知
	/// </summary>
	public void EndDropAnimation() {
		Debug.Log("EndDropAnimation");
		// コールバック
		if( EndDropAnimationCallback != null ) EndDropAnimationCallback();
	}
	//------------------------------------------------------
	/// <summary>
	/// Opening animation開始
	/// </summary>
	/// <param name="bPlaySe">SE再生フラグ</param>
	public void StartOpenAnimation(bool bPlaySe = true) {
		Debug.Log("StartOpenAnimation");
		// Set before anything else, so the flag is true even if the root objects below are
		// missing.
		isPlayedOpenAnimation = true;
		this.SetActive(mDropRootObject, false);
		this.SetActive(mOpenRootObject, true);
		this.SetActive(mItemObject, false);
		// Boxの置き換え
		GameObject box1 = cGameObjectUtl.FindInChildren(mOpenRootObject, "Sprite(box_1)");
		GameObject box2 = cGameObjectUtl.FindInChildren(mOpenRootObject, "Sprite(box_2)");
		// 設定
		string[][] BoxTextures = {
			new string[]{"box_5", "box_6"}, // BRONZE
			new string[]{"box_3", "box_4"}, // SILVER
			new string[]{"box_1", "box_2"}, // GOLD
			new string[]{"box_7", "box_8"}, // RUBY
		};
		// Each box type sets two sprites, one on each of the two box objects; an out-of-range type
		// leaves both unchanged.
		if( 0 <= (int)BoxType && (int)BoxType < BoxTextures.Length ) {
			cSpriteUtl.SetSprite(box1, BoxTextures[(int)BoxType][0]);
			cSpriteUtl.SetSprite(box2, BoxTextures[(int)BoxType][1]);
		}
		GameObject boxParticle = cGameObjectUtl.FindInChildren(mOpenRootObject, "Sprite(box_eff2)");
		// Completion is judged from the particle object's clip, which plays once.
		this.PlayAnimation(mOpenRootObject, boxParticle, WrapMode.Once, EndOpenAnimation);
		if( bPlaySe ) PlaySEItemOpen();

		// The item panel starts together with the opening; its call passes no target, so the open
		// observer set just above is kept.
		this.StartViewPanel(false);
	}
	//------------------------------------------------------
	/// <summary>
	/// Opening animation完了通知
	/// </summary>
	public void EndOpenAnimation() {
		Debug.Log("EndOpenAnimation");
		// コールバック
		if( EndOpenAnimationCallback != null ) EndOpenAnimationCallback();
	}
	//------------------------------------------------------
	/// <summary>
	/// 情報画面表示animation開始
	/// </summary>
	public void StartViewPanel(bool bSkip = false) {
		Debug.Log("StartViewPanel");
		// Makes the panel visible before its children are reset and replayed.
		this.SetActive(mItemObject, true);
		// Reset animation scale
		if( mItemObject != null ) {
			int num = mItemObject.transform.childCount;
			for( int i = 0; i < num; i++ ) {
				Transform child = mItemObject.transform.GetChild(i);
				if( child == null ) continue;
				// Each direct child is reset so the replay starts from its initial transform
				// rather than from where the last run ended.
				TransformUtl.Reset(child, null);
			}
		}
		// With no target no observer is set, so the panel stage raises no completion callback.
		this.PlayAnimation(mItemObject, null, WrapMode.ClampForever, null, bSkip);
	}
	//------------------------------------------------------
	/// <summary>
	/// 指定したobjectのanimationを再生開始
	/// </summary>
	/// <param name="target">監視対象object</param>
	/// <param name="endAnimationCallback">animation完了後の処理</param>
	private void PlayAnimation(GameObject rootObj, GameObject target, WrapMode animationMode, System.Action endAnimationCallback, bool bSkip = false) {
		if( rootObj == null ) return;
		
		Animation[] animationList = rootObj.GetComponentsInChildren<Animation>();
		// When the root has no Animation, the observer is not set even if a target was given.
		if( animationList.Length <= 0 ) return;
		foreach(Animation animation in animationList) {
			animation.wrapMode = animationMode;
			// Stopping before playing restarts each clip from the beginning, even if it was
			// already running.
			animation.Stop();
			animation.Play();
			// Skipping puts each clip on its last frame, so the panel appears in its final state
			// at once.
			if( bSkip ) animation[animation.clip.name].time = animation.clip.length;
		}
		if( target == null ) return;
		// Replaces any earlier observer, so only the most recently started stage is watched.
		Observer = new cAnimationObserver(target, endAnimationCallback);
	}
	//------------------------------------------------------
	/// <summary>
	/// 指定したobjectのanimationを停止
	/// </summary>
	/// <param name="rootObj"></param>
	private void StopAnimation(GameObject rootObj) {
		// Stops every Animation under the root; a missing root does nothing.
		if( rootObj == null ) return;

		Animation[] animationList = rootObj.GetComponentsInChildren<Animation>();
		if( animationList.Length <= 0 ) return;
		foreach(Animation animation in animationList) {
			animation.Stop();
		}
	}
	//------------------------------------------------------
	/// <summary>
	/// 指定したobjのアクティブを設定する
	/// </summary>
	/// <param name="rootObj"></param>
	/// <param name="active"></param>
	private void SetActive(GameObject rootObj, bool active) {
		if( rootObj == null ) return;
		rootObj.SetActive(active);
		// Children are set as well as the root, and the NGUI components are toggled too, so
		// showing a stage restores everything under it.
		TransformUtl.SetActiveChildren(rootObj.transform, active);

		// UI Sprite
		UISprite[] UISpriteList = rootObj.GetComponentsInChildren<UISprite>();
		foreach(UISprite UISprite in UISpriteList) UISprite.enabled = active;
		// UI Tween
		UITweener[] UITweenList = rootObj.GetComponentsInChildren<UITweener>();
		foreach(UITweener tween in UITweenList) tween.enabled = active;
		// UI Labal
		UILabel[] UILabelList = rootObj.GetComponentsInChildren<UILabel>();
		foreach(UILabel label in UILabelList) label.enabled = active;
	}
	//------------------------------------------------------
	/// <summary>
	/// 指定したuiの表示状態を切り替える
	/// </summary>
	/// <param name="visible"></param>
	public void View(bool visible) {
		// Shows or hides all three stages together, whatever stage is current.
		this.SetActive(mDropRootObject, visible);
		this.SetActive(mOpenRootObject, visible);
		this.SetActive(mItemObject, visible);
	}
	//------------------------------------------------------
	/// <summary>
	/// 現在の演出を終了する
	/// </summary>
	public void SkipToEndFrameAnimation() {
		this.SetActive(mDropRootObject, false);
		this.SetActive(mOpenRootObject, false);
		this.SetActive(mItemObject, true);
		// The drop and open end callbacks are not raised on this path.
		this.StartViewPanel(true);
	}
	//------------------------------------------------------
	/// <summary>
	/// 長押しに反応しない設定
	/// </summary>
	/// <param name="bDisable"></param>
	public void DisableLongPress(bool bDisable) {
		if( mItemObject == null ) return;
		UILongPressEvent infoView = mItemObject.GetComponentInChildren<UILongPressEvent>();
		// Only the first UILongPressEvent under the panel is changed.
		if( infoView != null ) infoView.DisableLongPress = bDisable;
	}
}
