/*
 * Bundles everything needed to show one error dialog: its form, a label, which API call failed
 * with what result code, and callbacks for confirm, cancel and the end of their animations. The
 * constructor copies each argument into the matching public field.
 */
using System;
using EvviNix.Game.Const;

public class ErrorDialogInfo {
    public string Label;                // ラベル
    public eApiInfo ApiInfo;            // どこのAPI実行で発生したのか
    public eApiResultCode ErrorCode;    // エラーコード.
    public Action DecideCallback;       // 確定用コールバック
    public Action EndCallback;          // 確定アニメーション終了コールバック
    public Action CancelCallback;       // キャンセル用コールバック
    public Action CancelEndCallback;    // キャンセルアニメーション終了コールバック
    public eDialogType Type;            // ダイアログの形式
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public ErrorDialogInfo(
        eDialogType type,
        string label, 
        eApiInfo apiInfo,
        eApiResultCode code,
        Action decideCallback = null, 
        Action endCallback = null,
        Action cancelCallback = null,
        Action cancelEndCallback = null
    ){
        this.Type = type;
        this.Label = label;
        this.ErrorCode = code;
        this.ApiInfo = apiInfo;
        // Any of the four callbacks may be null, because the constructor's callback arguments
        // default to null when omitted.
        this.DecideCallback = decideCallback;
        this.EndCallback = endCallback;
        this.CancelCallback = cancelCallback;
        this.CancelEndCallback = cancelEndCallback;
    }
}
