/*
 * A generic wrapper that creates an API module of type TAPIScript on a new GameObject and
 * registers itself as that module's message handler. Derived request classes call AttachComponent
 * first and then fill the module's Req_ properties, since mLoadModule is null until it runs.
 * GetAPIInfo reads the API number from the module type's attribute unless a derived class
 * overrides it.
 */
using UnityEngine;
using EvviNix.Game.Const;

/// <summary>
/// API用リクエストベースクラス
/// 
/// APIを更に簡単に使えるようにするラッピング用クラスです。
/// 
/// 使用する際にはModuleはGetComponentしない。(additive-moduleに記述されている)
/// 
/// IMessageHandlerが望ましいベースクラスのインターフェイスは、
/// 　　- ApiModuleBase.IMessageHandlerBase
/// 
/// API実行は下記のようにする
/// yield return StartCoroutine ( (new cSendDollStrengthenGiveUpRequest()).AttachComponent().Send () );
/// 
/// </summary>

public class cAPIModuleRequest<TAPIScript>
	: cModuleRequestBase
	, ApiModuleBase.IMessageHandlerBase
	where TAPIScript : ApiModuleBase
{
	protected TAPIScript	mLoadModule = null;

	public void AttachComponent()
	{
		GameObject Target = new GameObject("TargetObjectInApi");
		mLoadModule = cGameObjectUtl.AddComponentOnce<TAPIScript>( Target );
		mLoadModule.IMessageHandlerInterface = this;
	}

    //	API番号取得
	protected virtual eApiInfo	GetAPIInfo()
	{
		System.Type type = typeof(TAPIScript);

		object[] attrribute	= type.GetCustomAttributes( typeof(AttribApiModule), false );

		// Exactly one AttribApiModule declared on TAPIScript itself is required, because inherited
		// ones are not searched; zero or several return _INVALID_AND_UNUSE.
		if( 1 != attrribute.Length ) return eApiInfo._INVALID_AND_UNUSE;
		return (attrribute[0] as AttribApiModule).eApiInfo;
	}
}

/// <summary>
/// チェック時間付きAPIモジュールリクエスト
/// </summary>
public class cAPIModuleRequest_CheckTimeSpan<TAPIScript>
    : cAPIModuleRequest<TAPIScript>
    where TAPIScript : ApiModule_CheckTimeSpan
{
    /// チェック強制スキップ
    public virtual void ReqSkipCheck()
    {
        // Forwards to the attached module, so AttachComponent must have run first.
        mLoadModule.SkipTimeSpanChecking();
    }
}
