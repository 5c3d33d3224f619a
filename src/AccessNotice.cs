using System;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;


/// <summary>
/// Mainframe Access Notice Delegate
/// </summary>
public delegate void AccessNoticeDelegate();

/// <summary>
/// Mainframe Update Task Interface.
/// </summary>
public interface IMainframeUpdateTask
{
	/// <summary>
	/// This is a coroutine body; the optional args are passed through unchanged to the task.
	/// </summary>
	System.Collections.IEnumerator play( object[] args = null );
}

/// <summary>
/// out property.
/// </summary>
public interface IOutNotificatableProperty<out T>
{
	T Val{ get; }
}

/// <summary>
/// In-App Purchase Notification.
/// </summary>
public interface IPaymentNotification
{
	/// <summary>
	/// The process has been.
	/// </summary>
	/// <param name="manager">Manager.</param>
	/// <param name="paymenting">If set to <c>true</c> paymenting.</param>
	void processing( InAppPurchaseManager manager, bool paymenting );

	/// <summary>
	/// Payment infomation.
	/// </summary>
	/// <param name="manager">Manager.</param>
	/// <param name="payments">Payments.</param>
	/// <param name="transactionIds">Transaction identifiers.</param>
	void paymentInfo( InAppPurchaseManager manager, PurchaseData[] payments, string transactionIds );

	/// <summary>
	/// Occured default error infomation.
	/// </summary>
	/// <param name="manager">Manager.</param>
	/// <param name="errorcode">code.</param>
	bool defaultErrorInfo( InAppPurchaseManager manager, int errorcode );

	/// <summary>
	/// Occured last error information.
	/// If you finished the error handling at the call origin, return a true.
	/// </summary>
	/// <returns>If set to <c>true</c> error.</returns>
	/// <param name="manager">Manager.</param>
	/// <param name="lastErrorMessages">Last error messages.</param>
	/// <param name="lastErrorInvalidProductIds">Last error invalid product identifiers.</param>
	bool lastErrorInfo( InAppPurchaseManager manager, string[] lastErrorMessages, string[] lastErrorInvalidProductIds );

	/// <summary>
	/// Occured last cancel information.
	/// If you finished the error handling at the call origin, return a true.
	/// </summary>
	/// <returns>If set to <c>true</c> cancel.</returns>
	/// <param name="manager">Manager.</param>
	bool lastCancelInfo( InAppPurchaseManager manager );

	/// <summary>
	/// Occured last deferred information.
	/// If you finished the error handling at the call origin, return a true.
	/// </summary>
	/// <returns>If set to <c>true</c> deferred.</returns>
	/// <param name="manager">Manager.</param>
	bool lastDeferredInfo( InAppPurchaseManager manager );
}









/// <summary>
/// Period decision.
/// </summary>
public interface IPeriodDecision
{
	bool IsInside( cCalendarBase calendar );

	cCalendarBase GetEndDateTime( cCalendarBase calendar );
}


/// <summary>
/// This is a queued unit of work, run by calling Execute.
/// </summary>
public interface IQueEntity
{
	void Execute();
}






/// <summary>
/// Save data encrypt.
/// </summary>
public interface ISaveEncrypt
{
	/// <summary>
	/// Encode.
	/// </summary>
	/// <returns>The encode.</returns>
	/// <param name="dec">Dec.</param>
	byte[] encode( byte[] dec );

	/// <summary>
	/// Decode.
	/// </summary>
	/// <returns>The decode.</returns>
	/// <param name="enc">Enc.</param>
	byte[] decode( byte[] enc );
}


public interface ISaveSerializer
{
	/// <summary>
	/// The parameter names suggest Deserialize takes the encrypted bytes that come from Serialize.
	/// </summary>
	byte[] Serialize<T>( T data ) where T:class;

	T Deserialize<T>( byte[] encryptbytes ) where T:class;

	void createSaveData( string path, string _data );
	string readSaveData( string path );
	void deleteSaveData( string path );

}
////////////////////////////////////////////////////////////////////////////////
//
//  SINGLETON_STRUCTURE
//
////////////////////////////////////////////////////////////////////////////////
interface ISingletonStructure
{
	/// <summary>
	/// These are lifecycle hooks called when the singleton instance is created and when it is
	/// released.
	/// </summary>
	void onInstanciate();
	void onRelease();
}



public interface IWaitListener
{
	void Enter( cSceneBase _this );

	void Exit( cSceneBase _this );
}
