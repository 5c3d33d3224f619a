using UnityEngine;

/// <summary>
/// 変数アクセスのイベント付き
/// </summary>
[System.Serializable]
public class NotificatableProperty<T> : IOutNotificatableProperty<T>
{
	//--------------------------プロパティ

	/// <summary>
	/// アクセサーの実体
	/// </summary>
	[SerializeField]
	T val;

	/// <summary>
	/// Getアクセスイベント
	/// </summary>
	/// <value>The on get.</value>
	public event AccessNoticeDelegate OnGet {
		add { this.accessGet += value; }
		remove { this.accessGet -= value; }
	}
	AccessNoticeDelegate accessGet;

	/// <summary>
	/// Setアクセスイベント
	/// </summary>
	/// <value>The on set.</value>
	public event AccessNoticeDelegate OnSet {
		add { this.accessSet += value; }
		remove { this.accessSet -= value; }
	}
	AccessNoticeDelegate accessSet;

	/// <summary>
	/// アクセサーの公開.
	/// </summary>
	/// <value>The value.</value>
	public T Val {
		get {
			// Handlers get no arguments and run before the read, as they do before the write in
			// the setter.
			if (this.accessGet != null) { this.accessGet.Invoke(); }
			return this.val;
		}
		// Reading Val of a reference type returns the stored object itself. Changing its contents
		// (e.g. List.Add) fires only OnGet, never OnSet.
		set {
			if (this.accessSet != null) { this.accessSet.Invoke(); }
			this.val = value;
		}
	}

	//================================
	// public

	/// <summary>
	/// Initializes a new instance of the <see cref="NotificatableProperty`1"/> class.
	/// 原則的に<see cref="SetterSet{T}.defaultGet"/>と<see cref="SetterSet{T}.defaultSet"/>で受けたものを渡すこと
	/// </summary>
	/// <param name="val">初期値</param>
	/// <param name="set_delegate">Set delegate.</param>
	/// <param name="get_delegate">Get delegate.</param>
	public NotificatableProperty(
						[System.Runtime.InteropServices.Optional]
						T val,
						AccessNoticeDelegate set_delegate = null,
						AccessNoticeDelegate get_delegate = null
					 )
	{
		// These delegates replace any handlers; use OnGet/OnSet to add more.
		this.val = val;
		this.accessSet = set_delegate;
		this.accessGet = get_delegate;
	}

};
