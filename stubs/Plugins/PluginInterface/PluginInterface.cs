// Stand-in for the game's native plug-in bridge: real compression, paths and free space; billing that answers unpaid; notifications kept in a list and never shown.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine;

public class PluginInterface {

	/// <summary>
	/// A local notification as the game hands it over; alarmEpochTime is in milliseconds since
	/// 1970-01-01 UTC.
	/// </summary>
	public class AndroidNotification {
		public int id;
		public string tag;
		public long alarmEpochTime;
		public string title;
		public string message;
		public bool sound;
		public string data;
		public int repeatInterval;
	}

	/// <summary>
	/// Billing switches, set only by a test's own call. Unset, the device can make no purchases;
	/// set, a purchase still buys nothing: it ends cancelled when TestPurchaseCancels is set,
	/// otherwise failed with the product reported invalid.
	/// </summary>
	public static bool TestCanMakePurchases = false;
	public static bool TestPurchaseCancels = false;

	private static bool mPurchaseLastError;
	private static bool mPurchaseLastCancel;
	private static List<string> mLastInvalidProducts = new List<string>();

	private static List<AndroidNotification> mScheduledNotifications = new List<AndroidNotification>();

	#region Compression
	/// <summary>
	/// Raw deflate (no zlib or gzip header) of the first srcLength bytes of src into dst, with a
	/// zlib level 0 to 9. Returns the number of bytes written, or 0 when the result does not fit.
	/// </summary>
	public static int GZDeflate( byte[] dst, byte[] src, int srcLength, int level ) {
		ZLibCompressionOptions options = new ZLibCompressionOptions();
		options.CompressionLevel = level;
		MemoryStream output = new MemoryStream();
		using ( DeflateStream deflate = new DeflateStream( output, options ) ) {
			deflate.Write( src, 0, srcLength );
		}
		byte[] deflated = output.ToArray();
		if ( dst.Length < deflated.Length ) {
			return 0;
		}
		Array.Copy( deflated, dst, deflated.Length );
		return deflated.Length;
	}

	/// <summary>
	/// Inflates the first srcLength bytes of src into dst until dst is full or the data ends:
	/// raw deflate when nowrap is true, zlib-wrapped otherwise. Returns the number of bytes
	/// written, 0 for data that is not deflate.
	/// </summary>
	public static int GZInflate( byte[] dst, byte[] src, int srcLength, bool nowrap ) {
		MemoryStream input = new MemoryStream( src, 0, srcLength );
		Stream inflate = nowrap ? (Stream)new DeflateStream( input, CompressionMode.Decompress ) : new ZLibStream( input, CompressionMode.Decompress );
		int total = 0;
		try {
			int read;
			while ( total < dst.Length && 0 < ( read = inflate.Read( dst, total, dst.Length - total ) ) ) {
				total += read;
			}
		} catch ( InvalidDataException ) {
			total = 0;
		} finally {
			inflate.Dispose();
		}
		return total;
	}
	#endregion

	#region Device
	/// <summary>
	/// The app's files folder: the engine's persistent data folder.
	/// </summary>
	public static string GetFilesDirPath() {
		return CreatedDirectory( Application.persistentDataPath );
	}

	/// <summary>
	/// The app's cache folder: the engine's temporary cache folder.
	/// </summary>
	public static string GetCacheDirPath() {
		return CreatedDirectory( Application.temporaryCachePath );
	}

	/// <summary>
	/// The app's temporary folder: "tmp" in the persistent data folder.
	/// </summary>
	public static string GetTmpDirPath() {
		return CreatedDirectory( Application.persistentDataPath + "/tmp" );
	}

	private static string CreatedDirectory( string path ) {
		Directory.CreateDirectory( path );
		return path;
	}

	/// <summary>
	/// Free bytes on the drive that holds path: the mounted drive with the longest root that the
	/// path starts with.
	/// </summary>
	public static ulong GetStorageFreeSpace( string path ) {
		string fullPath = Path.GetFullPath( path ).TrimEnd( Path.DirectorySeparatorChar ) + Path.DirectorySeparatorChar;
		DriveInfo found = null;
		int foundLength = 0;
		foreach ( DriveInfo drive in DriveInfo.GetDrives() ) {
			string root = drive.RootDirectory.FullName.TrimEnd( Path.DirectorySeparatorChar ) + Path.DirectorySeparatorChar;
			if ( foundLength < root.Length && fullPath.StartsWith( root, StringComparison.Ordinal ) ) {
				found = drive;
				foundLength = root.Length;
			}
		}
		return ( found != null ) ? (ulong)found.AvailableFreeSpace : 0;
	}

	/// <summary>
	/// The version name of the build: that of the Android release configuration, which
	/// ConfigStatic.CONFIG_OBJECT_PATH loads.
	/// </summary>
	public static string GetAppVersion() {
		return "1.08.01";
	}

	/// <summary>
	/// The serial code of the link that launched the app, set only by a test's own call; unset, the
	/// app is never launched from a link, so there is no serial code.
	/// </summary>
	public static string TestLaunchSerialCode = null;

	public static string GetSerialCodeFromURLSchemeLaunch() {
		return TestLaunchSerialCode;
	}

	/// <summary>
	/// There is no screen to keep awake.
	/// </summary>
	public static void IdleTimerDisabled( bool disabled ) {
	}
	#endregion

	#region In-app purchase
	public static void SetupParam_Android( string publicKey ) {
	}

	public static void SetupInAppPurchaseManager() {
		ClearPurchaseLastError();
		ClearPurchaseLastCancel();
	}

	public static void ReleaseInAppPurchaseManager() {
		ClearPurchaseLastError();
		ClearPurchaseLastCancel();
	}

	public static bool CanMakePurchases() {
		return TestCanMakePurchases;
	}

	public static void SetPurchaseTestMode( bool testMode ) {
	}

	/// <summary>
	/// The store answers at once and knows none of the products, so no price comes back.
	/// </summary>
	public static bool RequestProductDetails( string[] productIds ) {
		return CanMakePurchases();
	}

	public static int GetTestProductPrice( string productId ) {
		return -1;
	}

	/// <summary>
	/// Starts a purchase that ends at once, cancelled or failed, and leaves no transaction.
	/// </summary>
	public static bool RequestProductData( string productId ) {
		if ( !CanMakePurchases() ) {
			return false;
		}
		if ( TestPurchaseCancels ) {
			mPurchaseLastCancel = true;
		} else {
			mLastInvalidProducts.Add( productId );
			mPurchaseLastError = true;
		}
		return true;
	}

	public static bool IsPurchaseProcessing() {
		return false;
	}

	public static bool IsPaymenting() {
		return false;
	}

	public static int GetTransactionCount() {
		return 0;
	}

	public static string GetTransactionIds() {
		return string.Empty;
	}

	public static bool FinishTransaction( string transactionId ) {
		return false;
	}

	public static int GetReceiptListSize() {
		return 0;
	}

	public static string GetReceiptListAtIndex_TransactionId( int index ) {
		return null;
	}

	public static string GetReceiptListAtIndex_ReceiptStr( int index ) {
		return null;
	}

	public static bool IsPurchaseLastDeferred() {
		return false;
	}

	public static void ClearPurchaseLastDeferred() {
	}

	public static bool IsPurchaseLastCancel() {
		return mPurchaseLastCancel;
	}

	public static void ClearPurchaseLastCancel() {
		mPurchaseLastCancel = false;
	}

	public static bool IsPurchaseLastError() {
		return mPurchaseLastError;
	}

	public static void ClearPurchaseLastError() {
		mPurchaseLastError = false;
		mLastInvalidProducts.Clear();
	}

	public static int GetLastErrorTransactionListSize() {
		return 0;
	}

	public static string GetLastErrorTransactionListAtIndex( int index ) {
		return null;
	}

	public static int GetLastInvalidProductListSize() {
		return mLastInvalidProducts.Count;
	}

	public static string GetLastInvalidProductListAtIndex( int index ) {
		return mLastInvalidProducts[index];
	}
	#endregion

	#region Local notification
	/// <summary>
	/// An entry replaces the one with the same tag and id.
	/// </summary>
	public static void ScheduleLocalNotification( AndroidNotification param ) {
		CancelLocalNotification( param.tag, param.id );
		mScheduledNotifications.Add( param );
	}

	public static void CancelLocalNotification( string tag, int id ) {
		mScheduledNotifications.RemoveAll( ( n ) => { return n.tag == tag && n.id == id; } );
	}

	public static void CancelAllLocalNotifications( int[] ids ) {
		mScheduledNotifications.RemoveAll( ( n ) => { return 0 <= Array.IndexOf( ids, n.id ); } );
	}

	public static bool CheckScheduledNotification( string tag, int id ) {
		return FindScheduledNotification( tag, id ) != null;
	}

	/// <summary>
	/// Nothing is ever shown, so nothing is ever received.
	/// </summary>
	public static bool CheckReceivedNotification( string tag, int id ) {
		return false;
	}

	public static void ClearLocalNotifications() {
	}

	public static string GetScheduledNotificationData( string tag, int id ) {
		AndroidNotification found = FindScheduledNotification( tag, id );
		return ( found != null ) ? found.data : null;
	}

	private static AndroidNotification FindScheduledNotification( string tag, int id ) {
		return mScheduledNotifications.Find( ( n ) => { return n.tag == tag && n.id == id; } );
	}
	#endregion
}
