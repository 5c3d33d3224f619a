using System;
using System.Threading;

/// <summary>
/// マルチスレッド対応
/// シングルトン実装クラス
/// </summary>

public class Singleton<T> where T : class ,new()
{
	/// <summary>
	/// インスタンス格納用
	 /// </summary>
	private static T instance;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public Singleton()
	{
	}

	/// <summary>
	/// インスタンス取得(スレッドセーフ)
	/// </summary>
	/// <returns>インスタンス</returns>
	public static T GetInstance()
	{
		Type type = typeof(T);
		// Locks on the shared Type object of T, so every caller for the same T waits on one lock
		// and only one instance is created.
		Monitor.Enter(type);
        try {
            if (instance == null) {
                instance = Activator.CreateInstance<T>();
            }
            return instance;
        } finally {
			//必ず lock を解除
			Monitor.Exit(type);
		}
	}

    /// <summary>
    /// Takes no lock, so a GetInstance running at the same time may still return the old instance.
    /// </summary>
    public static void ClearInstance()
    {
        instance = null;
    }
}
