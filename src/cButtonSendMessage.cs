using UnityEngine;

/// <summary>
/// ボタンにセットするクラス
/// </summary>
public class cButtonSendMessage : MonoBehaviour {
    //●メンバ変数
    public EventDelegate mEventDelegate;                //呼び出すメソッドとターゲット情報

    //●関数
    // Use this for initialization
    void Start () {
	}

    // Update is called once per frame
    void Update () {
	}

    /// <summary>
    /// 消される時の終了処理
    /// </summary>
    void OnDestroy()
    {
        //呼んでいるメソッド情報削除
        if (mEventDelegate != null)
        {
            // Clears the target and method name so a copy of this delegate held elsewhere can no
            // longer reach the old target.
            mEventDelegate.target = null;
            mEventDelegate.methodName = null;
        }
        mEventDelegate = null;
    }

    /// <summary>
    /// ●ボタンのクリックイベントから呼ばれる関数
    /// </summary>
    void CustomSendMessage()
    {
        //必要事項チェック
        if (mEventDelegate == null) {
            return;
        }
        // Also covers a callback-built delegate whose target or method name is null or empty; such
        // a delegate is never sent.
        if (mEventDelegate.target == null || string.IsNullOrEmpty (mEventDelegate.methodName)) {
            return;
        }
        // 2点以上に触れていたら呼ばない
        if( Input.touchCount > 1 ){
            return;
        }
        //SendMessage
        mEventDelegate.target.SendMessage(mEventDelegate.methodName, SendMessageOptions.DontRequireReceiver);
    }
}
