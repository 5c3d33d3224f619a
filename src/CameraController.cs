/*
 * Drives a camera from a chain of camera commands each frame. Start checks the serialized
 * translation layer and camera, seeds the chain with a root command, and asks an ancestor for the
 * finder delegate used for '@' names. In LateUpdate every command first gets preUpdate, then the
 * chain folds position, rotation, look-at and field of view in list order, and the result moves
 * the translation layer and aims the camera. String command events from a provider on this object
 * or a child build new commands that are appended to the chain's tail.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 仮想カメラ.
/// 指定カメラを追従制御する.
/// </summary>
public class CameraController : MonoBehaviour, StrCommandEventProvider.IMessageHandler
{
	/// <summary>
	/// イベントメッセージ応答デリゲート.
	/// </summary>
	public interface IMessageHandler
	{
		/// <summary>
		/// Add message.
		/// </summary>
		/// <param name="_opt">Opt.</param>
		void SpecificNameObjectFinderDelegateNortifyMessage( ReferenceWrapper<SpecificNameObjectFinder> _opt );
	}
	
	/// <summary>
	/// User target objects.
	/// </summary>
	public GameObject[] userTargetObjects;

	/// <summary>
	/// The translation layer.
	/// </summary>
	[SerializeField]
	private GameObject translationLayer = null;

	/// <summary>
	/// トランスレーションレイヤーの取得.
	/// </summary>
	/// <returns></returns>
	public GameObject getTranslationLayer()
	{
		return( this.translationLayer );
	}
	
	/// <summary>
	/// The controlled camera.
	/// </summary>
	[SerializeField]
	private Camera controlledCamera = null;
	
	/// <summary>
	/// 有効なカメラの取得.
	/// </summary>
	/// <returns></returns>
	public Camera getControlledCamera()
	{
		return( this.controlledCamera );
	}
	
	/// <summary>
	/// Command chain list.
	/// </summary>
	private LinkedList<CameraCommandBase>	commandChain = new LinkedList<CameraCommandBase>();

	/// <summary>
	/// 前フレームの EyePos.
	/// </summary>
	public Vector3 prevEyePos{ get; private set; }

	/// <summary>
	/// 前フレームの EyeRot.
	/// </summary>
	public Quaternion prevEyeRot{ get; private set; }

	/// <summary>
	/// 前フレームの LookAt.
	/// </summary>
	public Vector3 prevLookAt{ get; private set; }

	/// <summary>
	/// 前フレームの FieldOfView.
	/// </summary>
	public float  prevFOV{ get; private set; }

	/// <summary>
	/// The object finder delegate.
	/// </summary>
	private SpecificNameObjectFinder spObjectFinderDelegate = null;
	
	/// <summary>
	/// 初期化
	/// </summary>
	private void Start()
	{
		if( null == this.translationLayer )
		{
			Debug.LogError( "TranslationLayer がアサインされていません!!" );
			return;
		}
		
		if( null == this.controlledCamera )
		{
			Debug.LogError( "ControlledCamera がアサインされていません!!" );
			return;
		}
		// The root command is created first, so it heads the chain and is the first contributor to
		// every fold. If creation fails, Start returns before the previous-frame values and the
		// finder are set, and the chain stays empty.
		CameraCommandBase rootCommand = SingletonFactory< CameraCommandFactory >.getInstance().instantiateCommandWithStrParams( "_THE_ROOT_", null, this );
		if( null == rootCommand )
		{
			Debug.LogError( "ルートコマンドの生成に失敗" );
			return;
		}
		this.commandChain.AddLast( rootCommand );
		
		//前フレームの情報保存
		this.prevEyePos  = this.translationLayer.transform.position;
		this.prevEyeRot  = this.translationLayer.transform.rotation;
		this.prevLookAt  = this.translationLayer.transform.position;
		this.prevFOV	 = this.controlledCamera.fieldOfView;
		
		// ボーン取得のデリゲートメッセージ送信
		ReferenceWrapper< SpecificNameObjectFinder > opt = new ReferenceWrapper< SpecificNameObjectFinder >( this.spObjectFinderDelegate );
		// A receiver on this object or an ancestor is expected to store a finder in the wrapper,
		// which is read back afterwards. RequireReceiver makes Unity log an error when nothing
		// handles the message.
		SendMessageUpwards( "SpecificNameObjectFinderDelegateNortifyMessage", opt, SendMessageOptions.RequireReceiver );
		this.spObjectFinderDelegate = opt.wrapObject;
		
		if( null == this.spObjectFinderDelegate )
		{
			Debug.LogError( "特殊指定名GameObject検索メソッドが設定されませんでした!!" );
		}
	}

	/// <summary>
	/// カメラ座標更新.
	/// LateUpdate でカメラを上書きする様にします.
	/// </summary>
	private void LateUpdate()
	{
		if( this.enabled )
		{
			this.CameraUpdate();
		}
	}

	/// <summary>
	/// カメラの更新.
	/// </summary>
	private void CameraUpdate()
	{
		if( null == this.translationLayer || null == this.controlledCamera )
		{
			return;
		}

		do
		{
			//前処理
			if( this.commandChain != null )
			{
				foreach( CameraCommandBase element in this.commandChain )
				{
					if( null != element )
					{
						element.preUpdate( this );
					}
				}
			}

			// 追従値の計算用 ワーキングバッファ
			Vector3 ret_follow_pos = Vector3.zero;
			Quaternion ret_follow_rot = Quaternion.identity;
			Vector3 ret_look_at = Vector3.zero;
			float ret_fov = 0.0f;

			//更新.
			//コマンドチェインの値を順次合成する.
			if( this.commandChain != null )
			{
				// Each command receives the running value and returns the next one, so later
				// commands have the final say. For example, a root returning (0,1,-5) followed by
				// a command that adds (0,0,2) yields (0,1,-3).
				foreach( CameraCommandBase element in this.commandChain )
				{
					if( null != element )
					{
						ret_follow_pos = element.calcGoalFollowPos( this, ret_follow_pos );	// 座標値
						ret_follow_rot = element.calcGoalFollowRot( this, ret_follow_rot );	// 回転値

						ret_look_at = element.calcGoalLookat( this, ret_look_at );			// 座標値
						ret_fov = element.calcGoalFov( this, ret_fov );						// 角度値
					}
				}
			}

			// 座標反映
			this.translationLayer.transform.position = ret_follow_pos;

			// 角度反映
			this.translationLayer.transform.rotation = ret_follow_rot;

			// カメラ補正
			Vector3 viewpos = (this.translationLayer.transform.position - this.controlledCamera.transform.position);
			// viewpos runs from the camera to the layer, and the compensation vector has the same
			// length along the camera's current forward. For example, a camera at the origin
			// facing +x with the layer at (0,0,10) gives an adjustment of (10,0,-10); it is zero
			// when the layer is straight ahead.
			Vector3 vCameraCompensationPos = this.controlledCamera.transform.forward * viewpos.magnitude;

			Vector3 vCameraToAdjust = vCameraCompensationPos - viewpos;

			// LookAt補正
			Vector3 vLookAtToAdjust = ret_look_at - this.translationLayer.transform.position;

			// 角度退避
			float bef_angle = this.controlledCamera.transform.localEulerAngles.z;

			// The layer position cancels out, so the aim point is ret_look_at shifted by
			// vCameraToAdjust.
			Vector3 lookAtpos = this.translationLayer.transform.position + vLookAtToAdjust + vCameraToAdjust;

			// LookAt rebuilds the rotation with world up and drops the z angle saved just before.
			// Rotate then turns the camera by that angle about the world z axis.
			this.controlledCamera.transform.LookAt( lookAtpos );
			this.controlledCamera.transform.Rotate( 0.0f, 0.0f, bef_angle, Space.World );

			//fovを計算.
			this.controlledCamera.fieldOfView = ret_fov;

			//mark and sweep.
			if( this.commandChain != null )
			{
				// Runs after this frame's values are applied, so every command has contributed
				// before the chain is swept.
				CameraCommandBase.markAndSweepDeactivatedCommand( this.commandChain );
			}

			// 次フレームのために保存
			this.prevEyePos = this.translationLayer.transform.position;
			// These are saved only after the camera is placed. Commands receive this controller
			// and can read these public values next frame.
			this.prevEyeRot = this.translationLayer.transform.rotation;
			this.prevLookAt = lookAtpos;
			this.prevFOV = ret_fov;

		} while( false );
	}
	
	/// <summary>
	/// 指定された名前のゲームオブジェクトを取得する.
	/// </summary>
	/// <returns>The target object by name.</returns>
	/// <param name="_name">Name.</param>
	public GameObject FindTargetObjectByName( string _name )
	{
		// Names starting with '@' go only to the finder from Start. A failed lookup falls through
		// to the warning below.
		if( _name.StartsWith( "@" ) )
		{
			// '@'が最初に来てる場合は特殊指定
			GameObject ret = null;
			ret = spObjectFinderDelegate( _name );
			if( ret != null )
			{
				return( ret );
			}
		}
		else
		{
			// 通常指定
			foreach( GameObject element in this.userTargetObjects )
			{
				// Null entries are skipped, and the first exact, case-sensitive name match wins.
				if( null != element )
				{
					if( element.name.Equals( _name ) )
					{
						return( element );
					}
				}
			}
		}
		// 該当するゲームオブジェクトが見つからない
		Debug.LogWarning( "指定された名前のオブジェクトが見つかりませんでした  [name]" + _name );
		return( null );
	}

	/// <summary>
	/// 特定名オブジェクト探索デリゲート.
	/// </summary>
	public delegate GameObject SpecificNameObjectFinder( string _sp_name);
	
	/// <summary>
	/// メッセージ受信時に渡された(向こうから受け取った)デリゲートインスタンスを登録する形になります
	/// </summary>
	/// <param name="_opt"></param>
	public void StrCommandEventProviderNortifyMessage( ReferenceWrapper< OnStrCommandEventDelegate > _opt )
	{
		// デリゲートを更新（イベントから呼ばれる処理を追加している）
		_opt.wrapObject += this.OnStrCommondEventDelegateImpl;
	}
	
	/// <summary>
	/// StrCommandEventのメインスレッド処理
	/// </summary>
	/// <param name="_sender">Sender object.</param>
	/// <param name="_command_name">Command name.</param>
	/// <param name="_args">Arguments.</param>
	private void OnStrCommondEventDelegateImpl( GameObject _sender, string _command_name, string[] _args )
	{
		// カメラコマンドの生成
		CameraCommandBase commamd_instance = SingletonFactory< CameraCommandFactory >.getInstance().instantiateCommandWithStrParams( _command_name, _args, this );
		
		// A null result means the factory built no command for this name. On success the command
		// is appended at the tail and folds after every existing command.
		if( null == commamd_instance )
		{
			// 生成失敗
			Debug.LogError( string.Format( "カメラコマンドの生成に失敗  [sender]{0} [receiver]{1} [command name]{2}",
			 (!_sender)?"(Unknown)":_sender.name,
				base.gameObject.name,	// レシーバー
				_command_name
			) );
			return;
		}
		
		// チェインリストに追加
		this.commandChain.AddLast( commamd_instance );
	}
}
