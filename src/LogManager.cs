using UnityEngine;


public class LogManager : SingletonBehaviour<LogManager> {
	/// <summary>
	/// Values rise from DEBUG to ALL, and the default level is ALL.
	/// </summary>
	public enum LEVEL{
		DEBUG = 0,	// デバック用	
		ERROR = 1,	// エラー通知	
		INFO = 2,	// 通知程度の物	
		ALL	= 3,	// 全部を表示
	}
	
	// デバック レベル	
	public LEVEL level = LEVEL.ALL;
	/// <summary>
	/// Sealed, so subclasses cannot hook initialisation or teardown.
	/// </summary>
	protected sealed override void AwakeImpl() {
	}
	protected sealed override void DestroyImpl() {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
