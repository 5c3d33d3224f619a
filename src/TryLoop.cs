using System;

/// <summary>
/// 通信処理に利用予定のトライループ
/// </summary>
public class TryLoop
{
    private Func<bool> check_method;

    public int count = 0, max = 1;
    /// <summary>
    /// 無限ループしないように初期設定ファイルで設定した数値を扱う事を推奨
    /// </summary>
    public TryLoop()
    {
        // tryloop_max_try is 0, and any max of 0 or less lets Next pass an unlimited number of
        // times.
        max = LoaderSetting.tryloop_max_try;
    }

    /// <example>
    ///  ○ : if( TryLoopObj.Next() ) { "Do" }
    ///  × : if( TryLoopObj.Next() ) { }else { "Do" }
    ///  × : if( (TryLoopObj.Next()) { }else { "Do" }
    /// 
    /// 上記の様な使い方を想定しています。その為状態確認を行わせたい場合は
    /// 最終段で if( ! TryLoopObj.Next() ) ...などと記述する必要があります
    /// </example>
    /// プロパティで指定したトライ回数が存在する状態でコールし
    /// 　設定したメソッドが実行可能であればTrueを返却。そうでっなければ
    /// 　Falseを返却。
    public bool Next()
    {
        // check_method is called first on every Next, and the count is never raised when it
        // returns false.
        return check_method() &&  (max <= 0 || (++count <= max));
    }

    /// <summary>
    /// 0以下で無限回数実施。
    /// </summary>
    public TryLoop(int v)
    {
        this.max = v;
    }

    /// <summary>
    /// Must be called before Next, which calls check_method unguarded; returns this for chaining.
    /// </summary>
    public TryLoop setMethod(Func<bool> m)
    {
        this.check_method = m;
        return this;
    }
}
