using UnityEngine;
using System;

/// <summary>
/// 文字コマンドイベント提供.
/// AnimationEvent(box)に対して文字列コマンドを発行する為のデリゲートを提供する
/// </summary>
public class StrCommandEventProvider : MonoBehaviour
{
	/// <summary>
	/// イベントメッセージ応答デリゲート.
	/// </summary>
	public interface IMessageHandler
	{
		/// <summary>
		/// メッセージ群.
		/// </summary>
		/// <param name="_opt">Opt.</param>
		void StrCommandEventProviderNortifyMessage( ReferenceWrapper< OnStrCommandEventDelegate > _opt );
	}
	
	/// <summary>
	/// コマンド文字列のキャラクターセパレータ.
	/// </summary>
	private static	char[]	COMM_SPLIT_SEPARATOR = new char[]{ ':' };
	
	/// <summary>
	/// パラメータ文字列のキャラクターセパレータ.
	/// </summary>
	private static	char[]	PARAM_SPLIT_SEPARATOR = new char[]{ '/' };
	
	/// <summary>
	/// The event delegate.
	/// </summary>
	private event OnStrCommandEventDelegate	eventDelegate = null;
	
	/// <summary>
	/// 文字列コマンドイベント監視登録
	/// </summary>
	private void Start()
	{
		// デリゲート登録のメッセージ送信
		ReferenceWrapper< OnStrCommandEventDelegate > opt = new ReferenceWrapper< OnStrCommandEventDelegate >( this.eventDelegate );
		// Handlers above this object add themselves to the wrapped delegate; with no receiver the
		// delegate stays null and commands are dropped.
		base.SendMessageUpwards( "StrCommandEventProviderNortifyMessage", opt, SendMessageOptions.DontRequireReceiver );
		// The result is copied back because handlers change the wrapper's object, not this event
		// field.
		this.eventDelegate = opt.wrapObject;
	}
	
	/// <summary>
	/// そうね 文章から発行します
	/// </summary>
	/// <param name="_command_sentence">Command sentence.</param>
	public void TriggerCommandEventFromSentence( string _command_sentence )
	{
		// An empty sentence from an animation event is logged and ignored before parsing.
		if( true == string.IsNullOrEmpty( _command_sentence ) )
		{
			Debug.LogError(
				string.Format( "アニメーションイベントにコマンド名が指定されていません!!  [owner]{0}  [animation]{1}",
					this.gameObject.name,	// オーナー
					this.name				// アニメーション名
				)
			);
			return;
		}
		
		if( null != this.eventDelegate )
		{
			// パーサ
			string command_name = null;
			string[] arg_list = null;
			converteCommandSentence2CommandArgs( _command_sentence, out command_name, out arg_list );
			// コールバックの実行
			this.eventDelegate( this.gameObject, command_name, arg_list );
		}
	}
	
	/// <summary>
	/// Converte command sentence to command arguments.
	/// 文章コマンドを コマンドと引数に変換する 
	/// </summary>
	/// <param name="_command_sentence">[I] Command sentence.</param>
	/// <param name="_command_name">[O] Command name.</param>
	/// <param name="_param_list">[O] Parameter list.</param>
	public static void converteCommandSentence2CommandArgs( string _command_sentence, out string _command_name, out string[] _param_list )
	{
		// ':'区切りの第一要素＝コマンド名 第二要素＝パラメータ群
		string[] args = _command_sentence.Split( COMM_SPLIT_SEPARATOR );
		string[] params_ary = null;
		// With no ':' the parameter list stays null rather than empty, so commands must accept
		// null args.
		if( 1 < args.Length )
		{
			// コマンドセンテンスの正規表現 <cmdname>:<param0>/<param1>/<param2>... の想定 セパレータ'/'を切り分ければパラメータリストになる
			params_ary = args[1].Split( PARAM_SPLIT_SEPARATOR, StringSplitOptions.RemoveEmptyEntries );
		}
		_command_name = args[0];	// コマンド名はこっち
		_param_list = params_ary;	// パラメータ名はこっち
	}
}
