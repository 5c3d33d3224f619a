/*
 * Helpers over NGUI UITweener components that attach or clear finish callbacks and replay, reset
 * or stop the tweens found on a GameObject, given by name or by reference. Name overloads resolve
 * through GameObject.Find, which finds only active objects, and most then forward to the
 * GameObject overload; a missing object or tween is silently ignored. Group overloads act only on
 * tweens whose tweenGroup equals groupId, while the ungrouped add and clear touch just the first
 * UITweener that GetComponent returns.
 */
using UnityEngine;

public class cTweenUtl {
	
	// Tweenイベント追加.
	public static void AddTweenFinishEvent(GameObject tweenObj, MonoBehaviour target, string methodName)
	{
		if ( tweenObj != null ) {
			UITweener tween = tweenObj.GetComponent<UITweener>();
			if ( tween == null ) {
				return ;
			}
			// Only the object's first UITweener gets the callback; other tweens on the same object
			// are left alone.
			EventDelegate.Add(tween.onFinished, new EventDelegate(target, methodName));
		}
	}
	
	public static void AddTweenFinishEvent(string tweenObjName, MonoBehaviour target, string methodName)
	{
		GameObject obj = GameObject.Find(tweenObjName);
		if ( obj != null ) {
			UITweener tween = obj.GetComponent<UITweener>();
			if ( tween == null ) {
				return ;
			}
			EventDelegate.Add(tween.onFinished, new EventDelegate(target, methodName));
		}
	}
	
	public static void AddTweenFinishEvent(string tweenObjName, EventDelegate.Callback callback)
	{
		GameObject obj = GameObject.Find(tweenObjName);
		AddTweenFinishEvent(obj, callback);
	}
	
	public static void AddTweenFinishEvent(GameObject tweenObj, EventDelegate.Callback callback)
	{
		if ( tweenObj != null ) {
			UITweener tween = tweenObj.GetComponent<UITweener>();
			if ( tween == null ) {
				return ;
			}
			EventDelegate.Add(tween.onFinished, callback);
		}
	}
	
	public static void AddTweenFinishEvent(string tweenObjName, EventDelegate.Callback callback, int groupId)
	{
		GameObject obj = GameObject.Find(tweenObjName);
		AddTweenFinishEvent(obj, callback, groupId);
	}
	
	public static void AddTweenFinishEvent(GameObject tweenObj, EventDelegate.Callback callback, int groupId)
	{
		if ( tweenObj != null ) {
			// Every tween in the group gets the same callback, so it is invoked as each of them
			// finishes.
			UITweener[] tweens = tweenObj.GetComponents<UITweener>();
			
			foreach( UITweener tw in tweens )
			{
				if ( tw.tweenGroup == groupId ) {
					EventDelegate.Add(tw.onFinished, callback);
				}
			}
		}
	}
	
	//TWEENのイベントをすべてクリア
	public static void ClearTweenFinishEvent( string tweenObjName )
	{
		GameObject obj = GameObject.Find(tweenObjName);
		ClearTweenFinishEvent(obj);
	}
	
	public static void ClearTweenFinishEvent( GameObject tweenObj )
	{
		if ( tweenObj != null ) {
			UITweener tween = tweenObj.GetComponent<UITweener>();
			if ( tween == null ) {
				return ;
			}
			// Removes every callback of that first tween, including ones added elsewhere.
			tween.onFinished.Clear();
		}
	}
	
	//TWEENのイベントをすべてクリア グループを設定
	public static void ClearTweenFinishEvent( string tweenObjName, int groupId )
	{
		GameObject obj = GameObject.Find(tweenObjName);
		ClearTweenFinishEvent(obj, groupId);
	}
	
	public static void ClearTweenFinishEvent( GameObject tweenObj, int groupId )
	{
		if ( tweenObj != null ) {
			UITweener[] tweens = tweenObj.GetComponents<UITweener>();
			
			foreach( UITweener tw in tweens )
			{
				if ( tw.tweenGroup == groupId ) {
					tw.onFinished.Clear();
				}
			}
		}
	}

	// 向きを設定して走らせる.
	public static void PlayTween(string tweenObjName)
	{
		GameObject obj = GameObject.Find(tweenObjName);
		PlayTween(obj);
	}
	
	public static void PlayTween(GameObject tweenObj)
	{
		if ( tweenObj != null ) {
			UITweener[] tweens = tweenObj.GetComponents<UITweener>();
			foreach( UITweener tw in tweens )
			{
				// Resetting before PlayForward makes a tween that already ran start again from its
				// beginning instead of staying at its end.
				tw.ResetToBeginning();
				tw.PlayForward();
			}
		}
	}

	// 向きを設定して走らせる. duration変更
	// 指定groupIdの中で最後に終了するTweenが返される CAUTION:nullの場合があります
	public static UITweener PlayTween(string tweenObjName, int groupId, float duration)
	{
		GameObject obj = GameObject.Find(tweenObjName);
		return PlayTween(obj, groupId, duration);
	}
	
	public static UITweener PlayTween(GameObject tweenObj, int groupId, float duration)
	{
		UITweener duraTween = null;
		
		if ( tweenObj != null ) {
			UITweener[] tweens = tweenObj.GetComponents<UITweener>();
			foreach( UITweener tw in tweens )
			{
				if ( tw.tweenGroup == groupId ) {
					// The new duration is written to each matching tween before it restarts, and
					// it stays set for later plays.
					tw.duration = duration;
					
					tw.ResetToBeginning();
					tw.PlayForward();
					
					// Tracks the tween that ends last so the caller can hook its finish. Null is
					// returned when no tween matches the group or the object is missing.
					duraTween = CheckFinishTween(duraTween, tw);
				}
			}
		}
		
		return duraTween;
	}

	// 向きを設定して走らせる.
	// 指定groupIdの中で最後に終了するTweenが返される CAUTION:nullの場合があります
	public static UITweener PlayTween(string tweenObjName, int groupId)
	{
		GameObject obj = GameObject.Find(tweenObjName);
		return PlayTween(obj, groupId);
	}
	
	public static UITweener PlayTween(GameObject tweenObj, int groupId)
	{
		UITweener duraTween = null;
		
		if ( tweenObj != null ) {
			UITweener[] tweens = tweenObj.GetComponents<UITweener>();
			foreach( UITweener tw in tweens )
			{
				if ( tw.tweenGroup == groupId ) {
					tw.ResetToBeginning();
					tw.PlayForward();
					
					duraTween = CheckFinishTween(duraTween, tw);
				}
			}
		}
		return duraTween;
	}
	
	private static UITweener CheckFinishTween( UITweener tween0, UITweener tween1 )
	{
		UITweener retTween = null;
		
		if ( tween0 == null )
		{
			return tween1;
		}
		if ( tween1 == null )
		{
			return tween0;
		}
		
		// End time is duration plus delay. Example: 0.5+0.2 and 0.4+0.3 both give 0.7, and because
		// the test is strictly greater, a tie picks tween1, the tween checked later.
		float time0 = tween0.duration + tween0.delay;
		float time1 = tween1.duration + tween1.delay;
		
		if ( time0 > time1 )
		{
			retTween = tween0;
		} else {
			retTween = tween1;
		}
		
		return retTween;
	}

	// 指定ボタンのTWEENを初期化
	public static void ResetTween(string tweenObjName)
	{
		GameObject obj = GameObject.Find(tweenObjName);
		ResetTween(obj);
	}
	
	public static void ResetTween(GameObject tweenObj)
	{
		if ( tweenObj != null ) {
			UITweener[] tweens = tweenObj.GetComponents<UITweener>();
			foreach( UITweener tw in tweens )
			{
				// Resets without playing, leaving each tween at its beginning.
				tw.ResetToBeginning();
			}
		}
	}

	// 子すべてにTWEENを行う指示
	public static void PlayTweensInChildren(string tweenObjName)
	{
		GameObject obj = GameObject.Find(tweenObjName);
		PlayTweensInChildren(obj);
	}
	
	public static void PlayTweensInChildren(GameObject tweenObj)
	{
		if ( tweenObj != null ) {
			// GetComponentsInChildren includes the object itself and, by default, only active
			// children, so tweens under inactive children are not played.
			UITweener[] tweens = tweenObj.GetComponentsInChildren<UITweener>();
			foreach( UITweener tw in tweens )
			{
				tw.ResetToBeginning();
				tw.PlayForward();
			}
		}
	}

	// 子すべてにTWEENを行う指示(グループID指定)
	public static void PlayTweensInChildren(string tweenObjName, int groupId)
	{
		GameObject obj = GameObject.Find(tweenObjName);
		PlayTweensInChildren(obj, groupId);
	}
	
	public static void PlayTweensInChildren(GameObject tweenObj, int groupId)
	{
		if ( tweenObj != null ) {
			UITweener[] tweens = tweenObj.GetComponentsInChildren<UITweener>();
			foreach( UITweener tw in tweens )
			{
				if ( tw.tweenGroup == groupId ) {
					tw.ResetToBeginning();
					tw.PlayForward();
				}
			}
		}
	}

	// 指定ボタンのStop制御
	public static void StopTween(string tweenObjName)
	{
		GameObject obj = GameObject.Find(tweenObjName);
		if ( obj != null ) {
			UITweener[] tweens = obj.GetComponents<UITweener>();
			foreach( UITweener tw in tweens )
			{
				tw.ResetToBeginning();
				// After the reset the tween is disabled, so it no longer advances.
				tw.enabled = false;
			}
		}
	}
	
	//子すべてのTWEENを停止
	public static void StopTweensInChildren(string tweenObjName)
	{
		GameObject obj = GameObject.Find(tweenObjName);
		if ( obj != null ) {
			// Same as StopTween, but over the object and its active children.
			UITweener[] tweens = obj.GetComponentsInChildren<UITweener>();
			foreach( UITweener tw in tweens )
			{
				tw.ResetToBeginning();
				tw.enabled = false;
			}
		}
	}
}
