/*
 * Static helpers that wire NGUI buttons to callbacks and change their enabled state, colors and
 * sprites. Each family has overloads taking an object name (resolved with GameObject.Find), a
 * GameObject, or the component itself, and the first two pass into the component overload after
 * null checks. Click registration does not call the target directly. It attaches a
 * cButtonSendMessage component, stores the target in that component's single mEventDelegate, and
 * adds a delegate to the button's onClick that runs CustomSendMessage. Press and long-press
 * registration instead adds delegates straight to a UILongPressEvent, creating one on demand and
 * skipping a target/method pair the list already holds.
 */
using UnityEngine;

/// <summary>
/// ボタンユーティリティ
/// </summary>
public class cButtonUtl {
    /// <summary>
    /// クリック時に呼ばれるメソッドを登録する
    /// </summary>
    /// <param name="buttonObjName">ボタンのゲームオブジェクト名</param>
    /// <param name="target">呼び出すメソッドを持つコンポーネント</param>
    /// <param name="methodName">呼び出すメソッド名</param>
	public static void AddButtonEvent( string buttonObjName, MonoBehaviour target, string methodName ){
		// ボタンオブジェクト取得
		GameObject buttonObj = GameObject.Find( buttonObjName );
        // 登録
		AddButtonEvent( buttonObj, target, methodName );
	}
	
    /// <summary>
    /// クリック時に呼ばれるメソッドを登録する（ボタンとなるゲームオブジェクトを指定する場合）
    /// </summary>
    /// <param name="buttonObj"></param>
    /// <param name="target"></param>
    /// <param name="methodName"></param>
	public static void AddButtonEvent( GameObject buttonObj, MonoBehaviour target, string methodName )
    {
		// 空チェック
		if( buttonObj != null) {
            // ボタンを取得
            UIButton button = buttonObj.GetComponent<UIButton>();
            // チェック
            if (button == null) {
                // An object without a UIButton gets no sender component, so nothing is attached to
                // plain objects.
                return;
            }
    		// SendMessage関数を処理する為のコンポーネントを取得
    		var msgSender = buttonObj.GetComponent<cButtonSendMessage>();
    		// コンポーネントが無ければ、付加する
    		if( msgSender == null) {
    			// SendMessage関数を処理する為のコンポーネントを付加
    			msgSender = buttonObj.AddComponent<cButtonSendMessage>();
                
    		}
    		// 呼ぶ関数の設定
            msgSender.mEventDelegate = new EventDelegate(target, methodName);
            // ボタンで呼ばれる関数を設定
            EventDelegate msgSenderEventDelegate = new EventDelegate(msgSender, "CustomSendMessage");
            // mEventDelegate is overwritten on each call, so after two registrations on one button
            // a click reaches only the second target. At click time CustomSendMessage forwards by
            // SendMessage to the stored target and method name, and does nothing while more than
            // one touch is down.
            EventDelegate.Add(button.onClick, msgSenderEventDelegate);
        }
	}
	
    /// <summary>
    /// クリック時に呼ばれるメソッドを登録する
    /// </summary>
    /// <param name="button">UIButton</param>
    /// <param name="target">呼び出すメソッドを持つコンポーネント</param>
    /// <param name="methodName">呼び出すメソッド名</param>
    public static void AddButtonEvent(UIButton button, MonoBehaviour target, string methodName)
    {
        // A null button returns before any component is added.
        if (button == null)
        {
            return;
        }

        //コンポーネント取得
        var msgSender = button.GetComponent<cButtonSendMessage>();
        // An existing sender is reused, so repeated registrations on one object share a single
        // component.
        if ( msgSender == null)
        {
            //SendMessage関数を処理する為のコンポーネントを付加
            msgSender = button.gameObject.AddComponent<cButtonSendMessage>();
        }

        //呼ぶ関数の設定
        msgSender.mEventDelegate = new EventDelegate(target, methodName);
        //ボタンで呼ばれる関数を設定
        EventDelegate msgSenderEventDelegate = new EventDelegate(msgSender, "CustomSendMessage");
        // target and methodName are not checked here; at click time CustomSendMessage skips the
        // call when the target is null or the name is empty.
        EventDelegate.Add(button.onClick, msgSenderEventDelegate);
    }

    /// <summary>
    /// クリック時に呼ばれるメソッドを登録する
    /// </summary>
    /// <param name="buttonObjName"></param>
    /// <param name="callback"></param>
    public static void AddButtonEvent(string buttonObjName, EventDelegate.Callback callback)
    {
        // ボタンオブジェクト取得
        GameObject buttonObj = GameObject.Find(buttonObjName);
        // 登録
        AddButtonEvent(buttonObj, callback);
    }

    /// <summary>
    /// クリック時に呼ばれるメソッドを登録する
    /// </summary>
    /// <param name="buttonObj"></param>
    /// <param name="callback"></param>
    public static void AddButtonEvent(GameObject buttonObj, EventDelegate.Callback callback)
    {
        //空チェック
        if (buttonObj == null)
        {
            // A missing object returns here; a missing UIButton is passed on as null and is
            // stopped by the UIButton overload.
            return;
        }

        //ボタン取得
        var button = buttonObj.GetComponent<UIButton>();

        //登録
        AddButtonEvent(button, callback);
    } 

    /// <summary>
    /// クリック時に呼ばれるメソッドを登録する
    /// </summary>
    /// <param name="button"></param>
    /// <param name="callback"></param>
    public static void AddButtonEvent(UIButton button, EventDelegate.Callback callback)
    {
        if (button == null)
        {
            return;
        }

        //コンポーネント取得
        var msgSender = button.GetComponent<cButtonSendMessage>();
        if ( msgSender == null)
        {
            //SendMessage関数を処理する為のコンポーネントを付加
            msgSender = button.gameObject.AddComponent<cButtonSendMessage>();
        }

        //呼ぶ関数の設定
        msgSender.mEventDelegate = new EventDelegate(callback);
        //ボタンで呼ばれる関数を設定
        EventDelegate msgSenderEventDelegate = new EventDelegate(msgSender, "CustomSendMessage");
        // The callback is wrapped in an EventDelegate and still delivered through
        // CustomSendMessage. That method sends by the delegate's target and methodName rather than
        // invoking the callback itself.
        EventDelegate.Add(button.onClick, msgSenderEventDelegate);
    }

    /// <summary>
    /// 押し続けた時に呼ばれるメソッドを登録する
    /// </summary>
    /// <param name="buttonObjName">ボタンのゲームオブジェクト名</param>
    /// <param name="target">呼び出すメソッドを持つコンポーネント</param>
    /// <param name="methodName">呼び出すメソッド名</param>
    public static void AddPressEvent( string buttonObjName, MonoBehaviour target, string methodName )
    {
        // ボタンオブジェクト取得
        GameObject buttonObj = GameObject.Find( buttonObjName );
        // Unlike AddButtonEvent, the name and GameObject overloads here create a UILongPressEvent
        // when the object lacks one, so any object that is found can receive the event.
        if( buttonObj != null ){
            // 押し続けイベント取得
            UILongPressEvent longPress = buttonObj.GetComponent<UILongPressEvent>();
            if( longPress == null ){
                longPress = buttonObj.AddComponent<UILongPressEvent>();
            }
            // 登録
            AddPressEvent( longPress, target, methodName );
        }
    } 

    /// <summary>
	/// 押し続けた時に呼ばれるメソッドを登録する（ボタンとなるゲームオブジェクトを指定する場合）
    /// </summary>
    /// <param name="buttonObj"></param>
    /// <param name="target"></param>
    /// <param name="methodName"></param>
	public static void AddPressEvent( GameObject buttonObj, MonoBehaviour target, string methodName ){
		// 空チェック
		if( buttonObj != null) {
            // 押し続けイベント取得
            UILongPressEvent longPress = buttonObj.GetComponent<UILongPressEvent>();
            if( longPress == null ){
                longPress = buttonObj.AddComponent<UILongPressEvent>();
            }
            // 登録
            AddPressEvent( longPress, target, methodName );
        }
	}

    /// <summary>
    /// 押し続けた時に呼ばれるメソッドを登録する
    /// </summary>
    /// <param name="button"></param>
    /// <param name="target"></param>
    /// <param name="methodName"></param>
    public static void AddPressEvent( UILongPressEvent button, MonoBehaviour target, string methodName )
    {
        // ボタンが空ならば何もしない
        if( button == null ){
            // A null component returns without changing anything.
            return;
        }
        // 既に登録済み
        foreach( EventDelegate eventD in button.onClick ){
            // Matching both target and methodName against the component's onClick entries stops a
            // repeated call from adding the same method twice. The same method name on a different
            // target is still added.
            if( eventD.target == target && eventD.methodName == methodName ){
                return;
            }
        }
        // 呼ぶ関数の設定
        EventDelegate eventDelegate = new EventDelegate(target, methodName);
        // ボタンで呼ばれる関数を設定
        button.onClick.Add( eventDelegate );
    }
    
    /// <summary>
    /// 押し続けた時に呼ばれるメソッドを登録する
    /// </summary>
    /// <param name="buttonObjName"></param>
    /// <param name="target"></param>
    /// <param name="methodName"></param>
    public static void AddLongPressEvent(string buttonObjName, MonoBehaviour target, string methodName)
    {
        // ボタンオブジェクト取得
        GameObject buttonObj = GameObject.Find(buttonObjName);
        // Same lookup and on-demand creation as AddPressEvent, but the delegate goes into
        // onLongPress instead of onClick.
        if (buttonObj != null)
        {
            // 押し続けイベント取得
            UILongPressEvent longPress = buttonObj.GetComponent<UILongPressEvent>();
            if (longPress == null)
            {
                longPress = buttonObj.AddComponent<UILongPressEvent>();
            }
            // 登録
            AddLongPressEvent(longPress, target, methodName);
        }
    }

    /// <summary>
    /// 押し続けた時に呼ばれるメソッドを登録する
    /// </summary>
    /// <param name="buttonObj"></param>
    /// <param name="target"></param>
    /// <param name="methodName"></param>
    public static void AddLongPressEvent(GameObject buttonObj, MonoBehaviour target, string methodName)
    {
        // 空チェック
        if (buttonObj != null)
        {
            // 押し続けイベント取得
            UILongPressEvent longPress = buttonObj.GetComponent<UILongPressEvent>();
            if (longPress == null)
            {
                longPress = buttonObj.AddComponent<UILongPressEvent>();
            }
            // 登録
            AddLongPressEvent(longPress, target, methodName);
        }
    }

    /// <summary>
    /// 押し続けた時に呼ばれるメソッドを登録する
    /// </summary>
    /// <param name="button"></param>
    /// <param name="target"></param>
    /// <param name="methodName"></param>
    public static void AddLongPressEvent(UILongPressEvent button, MonoBehaviour target, string methodName)
    {
        // ボタンが空ならば何もしない
        if (button == null)
        {
            return;
        }
        // 既に登録済み
        foreach (EventDelegate eventD in button.onLongPress)
        {
            // The duplicate check covers onLongPress only, so one method can be registered in both
            // onClick and onLongPress of the same component.
            if (eventD.target == target && eventD.methodName == methodName)
            {
                return;
            }
        }
        // 呼ぶ関数の設定
        EventDelegate eventDelegate = new EventDelegate(target, methodName);
        // ボタンで呼ばれる関数を設定
        button.onLongPress.Add(eventDelegate);
    }

    /// <summary>
    /// ボタンイベントを全て削除する(ボタン名指定）
    /// </summary>
    /// <param name="buttonObjName"></param>
    public static void ClearButtonEvent(string buttonObjName)
    {
        // ボタンオブジェクト取得
        GameObject buttonObj = GameObject.Find(buttonObjName);
        // 空チェック
        if (buttonObj != null)
        {
            // Only the UIButton's onClick is cleared. Delegates in a UILongPressEvent on the same
            // object remain, as do the cButtonSendMessage component and its mEventDelegate.
            UIButton button = buttonObj.GetComponent<UIButton>();
            if (button == null)
            {
                return;
            }
            button.onClick.Clear();
        }
    }

    /// <summary>
    /// ボタンイベントを全て削除する(オブジェクト指定）
    /// </summary>
    /// <param name="buttonObj"></param>
    public static void ClearButtonEvent(GameObject buttonObj)
    {
        // 空チェック
        if (buttonObj != null)
        {
            UIButton button = buttonObj.GetComponent<UIButton>();
            if (button == null)
            {
                return;
            }
            button.onClick.Clear();
        }
    }

    /// <summary>
    /// ボタンイベントを全て削除する(オブジェクト指定）
    /// 
    /// </summary>
    /// <param name="button"></param>
    public static void ClearButtonEvent(UIButton button)
    {
        // UIButtonが空ならば何もしない
        if (button == null)
        {
            return;
        }

        button.onClick.Clear();
    }

    /// <summary>
    /// ボタンの有効・無効設定(ボタン名指定）
    /// </summary>
    /// <param name="buttonObjName"></param>
    /// <param name="bActive"></param>
    public static void ChangeButtonActive(string buttonObjName, bool bActive)
    {
        // ボタンオブジェクト取得
        GameObject buttonObj = GameObject.Find(buttonObjName);
        // 有効・無効切り替え
        ChangeButtonActive(buttonObj, bActive);
    }
    /// <summary>
    /// ボタンの有効・無効設定(ボタンオブジェクト)
    /// </summary>
    /// <param name="buttonObj"></param>
    /// <param name="bActive"></param>
    public static void ChangeButtonActive(GameObject buttonObj, bool bActive, bool bUseDefaultColor = false )
    {
        // ボタンオブジェクト取得
        if (buttonObj != null)
        {
            UIButton button = buttonObj.GetComponent<UIButton>();
            // 有効・無効切り替え
            ChangeButtonActive(button, bActive, bUseDefaultColor);
        }
    }
    /// <summary>
    /// ボタンの有効・無効設定(ボタン)
    /// </summary>
    /// <param name="button"></param>
    /// <param name="bActive"></param>
    public static void ChangeButtonActive( UIButton button, bool bActive, bool bUseDefaultColor = false )
    {
        // ボタンが空ならば何もしない
        if (button == null)
        {
            return;
        }
        // 有効・無効切り替え
        if( bUseDefaultColor ){
            // With bUseDefaultColor true, the disabled look matches the normal color; otherwise
            // disabled buttons turn gray. The color is set before isEnabled so that the state
            // change below already uses it.
            button.disabledColor = button.defaultColor;
        } else {
            button.disabledColor = Color.gray;
        }
        // 変化が無い場合は反転
        if( button.isEnabled == bActive ){
            // If the button is already in the requested state, it is first flipped the other way,
            // so the final assignment is always a change. For example, enabling an enabled button
            // sets isEnabled to false and then to true, so any work the setter does on a change
            // still runs with the new disabledColor.
            button.isEnabled = !bActive;
        }
        // 通常アクセス
        button.isEnabled = bActive;
    }

    /// <summary>
    /// ボタンの有効・無効設定（取得したボタンに対して設定を行います）
    /// </summary>
    /// <param name="buttonObj"></param>
    /// <param name="bActive"></param>
    public static void ChangeChildButtonActive(GameObject baseObj, bool bActive)
    {
        // ボタンオブジェクト取得
        if (baseObj != null)
        {
            // 対象ボタン取得
            UIButton[] buttons = baseObj.GetComponentsInChildren<UIButton>();
            // 有効・無効切り替え
            foreach (UIButton button in buttons)
            {
                // Every active UIButton under baseObj, including one on baseObj itself, gets the
                // gray disabled color, because bUseDefaultColor is left at false; inactive
                // children are not returned by GetComponentsInChildren.
                ChangeButtonActive(button, bActive);
            }
        }
    }

    /// <summary>
    /// ボタンの有効・無効設定（取得したボタンに対して設定を行います）
    /// </summary>
    /// <param name="buttonObj"></param>
    /// <param name="bActive"></param>
    public static void ChangeChildButtonActive(string baseObjName, bool bActive)
    {
        // ボタンオブジェクト取得
        GameObject baseObj = GameObject.Find(baseObjName);
        // A name that Find cannot resolve passes null, and nothing changes.
        ChangeChildButtonActive(baseObj, bActive);
    }

    /// <summary>
    /// ボタンの押下不可時色変更
    /// </summary>
    /// <param name="baseObjName"></param>
    /// <param name="color"></param>
    public static void ChangeButtonDisabledColor(string baseObjName, Color color)
    {
        // ボタンオブジェクト取得
        GameObject baseObj = GameObject.Find(baseObjName);
        if (baseObj != null)
        {
            UIButton button = baseObj.GetComponent<UIButton>();
            if (button == null)
            {
                return;
            }
            // Only the disabled color changes; whether the button is enabled is left alone.
            button.disabledColor = color;
        }
    }
    /// <summary>
    ///子のボタンの押下不可時色変更
    /// </summary>
    /// <param name="baseObjName"></param>
    /// <param name="color"></param>
    public static void ChangeChildButtonDisabledColor(string baseObjName, Color color, string[] exceptButtonNames = null )
    {
        // ボタンオブジェクト取得
        GameObject baseObj = GameObject.Find(baseObjName);
        if (baseObj != null)
        {
            //ボタン取得
            UIButton[] buttons = baseObj.GetComponentsInChildren<UIButton>();
            //子すべて変更
            foreach( UIButton child in buttons )
            {
                //除外処理を行うか
                do
                {
                    // bExcept stays true unless the child's name appears in exceptButtonNames, and
                    // only a true value applies the color. For example, with the names {"Close"},
                    // a child named Close keeps its disabled color while the rest get the new one.
                    // A null array colors every button.
                    bool bExcept = true;
                    //除外処理不使用ならば通常チェックを行う
                    if (exceptButtonNames != null)
                    {
                        //除外するボタンでは無いか
                        foreach (string buttonName in exceptButtonNames)
                        {
                            //対象の名前と一致
                            if (buttonName == child.name)
                            {
                                bExcept = false;
                            }
                        }
                    }

                    //除外
                    if( bExcept )
                    {
                        child.disabledColor = color;
                    }
                 } while (false);
            }
        }
    }

    /// <summary>
    /// 背景色の変更
    /// </summary>
    /// <param name="target"></param>
    /// <param name="color"></param>
    public static void SetColor(GameObject target, Color color)
    {
        if( target == null )
        {
            return;
        }

        //スプライト
        UISprite sprite = target.GetComponent<UISprite>();
        if( sprite != null )
        {
            sprite.color = color;
        }

        //ボタン
        UIButton button = target.GetComponent<UIButton>();
        if( button != null )
        {
            // SetColor changes the sprite tint and the button's normal and hover colors, and
            // leaves pressed and disabled as they were.
            button.hover = color;
            button.defaultColor = color;
        }
    }

    /// <summary>
    /// 背景色の変更
    /// </summary>
    /// <param name="target"></param>
    /// <param name="color"></param>
    public static void SetColorAll(GameObject target, Color color)
    {
        if( target == null )
        {
            return;
        }

        //スプライト
        UISprite sprite = target.GetComponent<UISprite>();
        if( sprite != null )
        {
            sprite.color = color;
        }

        //ボタン
        UIButton button = target.GetComponent<UIButton>();
        if( button != null )
        {
            //更新
            button.defaultColor = color;
            // SetColorAll also sets pressed and disabled, so the button shows one color in every
            // state.
            button.hover = color;
            button.pressed = color;
            button.disabledColor = color;
        }
    }

    /// <summary>
    /// ボタン画像の変更
    /// </summary>
    /// <param name="target"></param>
    /// <param name="spriteName"></param>
    public static void SetNormalSprite(GameObject target, string spriteName)
    {
        //対象が存在しないならばスキップ
        if( target == null )
        {
            return;
        }

        //ボタンを取得
        UIButton button = target.GetComponent<UIButton>();
        if( button != null )
        {
            // Only normalSprite changes; the hover, pressed and disabled sprites keep their names.
            button.normalSprite = spriteName;
        }
    }

    /// <summary>
    /// ボタン画像の変更
    /// </summary>
    /// <param name="target"></param>
    /// <param name="normalSpriteName"></param>
    /// <param name="pressedSpriteName"></param>
    public static void SetSpriteAll(GameObject target, string normalSpriteName, string pressedSpriteName)
    {
        //対象が存在しないならばそきっぷ
        if( target == null )
        {
            return;
        }

        //ボタンを取得
        UIButton button = target.GetComponent<UIButton>();
        if( button != null )
        {
            button.normalSprite = normalSpriteName;
            // Hover and disabled reuse the normal sprite, so only pressing shows a different
            // image.
            button.hoverSprite = normalSpriteName;
            button.disabledSprite = normalSpriteName;
            button.pressedSprite = pressedSpriteName;
        }
    }
}
