using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const ;


public abstract class ApiModuleBase : MonoBehaviour
{
	//
	public interface IMessageHandlerBase
	{
		void IHasComCanceledByUser(eApiResultCode err_code);
		void IHasFatalErrorCode(eApiResultCode err_code);
	}

	// ==================================
	// プロパティ

	/// <summary>
	/// 最後に呼ばれたAPIを取得します.
	/// </summary>
	public eApiInfo LastAPI
	{
		get
		{
			// Reads from the packet, so it needs Awake to have run first.
			return this.APIPacket.latestApiName;
		}
	}

	/// <summary>
	/// ServerApiのインスタンス.
	/// </summary>
	protected PacketBase APIPacket { private set; get; }

	/// <summary>
	/// 実行モード.
	/// </summary>
	protected int Mode { set; get; }

	/// <summary>
	/// 待機中フラグ.
	/// </summary>
	bool resWait = false ;
	protected bool ResWait
	{
		set
		{
			// Cleared by the response delegates to end the wait loops in CoMain.
			resWait = value ;
		}
		get
		{
			return resWait ;
		}
	}

	/// <summary>
	/// 成功フラグ.
	/// </summary>
	protected bool ResSuccess { set; get; }

	// ==================================
	// メソッド

	/// <summary>
	/// イニシャライズ.
	/// </summary>
	protected virtual void Awake()
	{
		// Each module owns its own packet component on the same GameObject, and OnDestroy removes
		// it.
		this.APIPacket = this.gameObject.AddComponent<PacketBase>();
	}

	/// <summary>
	/// デストロイ.
	/// </summary>
	protected virtual void OnDestroy()
	{
		Object.Destroy(this.APIPacket);
	}

	/// <summary>
	/// コール.
	/// </summary>
	public virtual void reqStart(int mode)
	{
		this.Mode = mode;
		// Started by name so the override in the derived class runs. A second call while the first
		// is still waiting starts another coroutine that shares ResWait and the packet.
		this.StartCoroutine("CoMain");
	}

	/// <summary>
	/// メイン処理.
	/// </summary>
	protected abstract IEnumerator CoMain() ;

	/// <summary>
	/// 規定のAPI応答待ちオブジェクト作成.
	/// </summary>
	protected static WaitForSeconds genDefaultApiResponceWaitObject(float wait_s = 0.1f)
	{
		// Polling interval while waiting for a reply; the default is 0.1 seconds.
		return new WaitForSeconds(wait_s) ;
	}
}
