	///================================================
	///　コールバックで呼び出すステート関数の
	///　基本形となるインターフェースです。
	///================================================
	
	public abstract class ILocationLoaderOnState
	{
		
		/// <summary>
		/// A plain auto-property with no checks, so it is null until something assigns it.
		/// </summary>
		public ILocationEntity location_hundler {get;set;}
		/// <summary>
		/// The GameObject the state acts on, also null until assigned.
		/// </summary>
		public UnityEngine.GameObject location_instance{get;set;}
		
		public abstract void Execute();
		public abstract void Close();
		public abstract void callActive();
		public abstract void callNonActive();
		public abstract bool isActive();
		public abstract void OnBackButton();
	}
