/*
 * Handles Google Play Games sign-in and achievement reporting through Unity's Social API. A marker
 * file named "gpgslogout" in the document folder records that sign-in failed or the user signed
 * out; AutoLogin skips sign-in while the file exists, and a successful Login deletes it. Each
 * authentication callback overwrites the shared static isLogged flag. Scenario IDs are mapped to
 * achievement IDs, which are then reported at full progress.
 */
using UnityEngine;

using GooglePlayGames;

public class GooglePlayGameInterface {


	///<summmary>
	///	ログイン情報。
	///</summmary>
	public static bool isLogged = false;

	///<summmary>
	///	外部ログイン用コールバック定義。
	///</summmary>
	public delegate void OnLoginCallbackDelegate(bool success);
	/// <summary>
	/// Backing field for OnLoginCallback. Login calls it at most once per assignment and then
	/// clears it, so callers must assign it again before each Login.
	/// </summary>
	static OnLoginCallbackDelegate onLoginCallcack = null;
	public static OnLoginCallbackDelegate OnLoginCallback{get{return onLoginCallcack;}set{onLoginCallcack=value;}}


	/// <summary>
	/// GPGl ユーザーのログアウト処理.ユーザーが認証をキャンセルしたとき以外は常にこの処理を実行し、ローカルユーザーの認証処理がされたときにこの処理を行わない。
	/// </summary>
	///
	static void LogoutWithUsersOperation()
	{
		byte[] bytes = System.Text.Encoding.ASCII.GetBytes(string.Empty);
		// Only the file's existence matters, and AutoLogin checks it with fileExists. Writing the
		// file stops automatic sign-in on later launches until an explicit Login succeeds and
		// removes it.
		SecureSaveData.binarySave("gpgslogout", bytes, SecureSaveData.eTargetDir.Document);
	}
	public static void CheckLogoutWithUsersOperation()
	{
		// Catches a sign-out made outside this class: an earlier callback set isLogged, but the
		// platform no longer reports the user as authenticated.
		if( isLogged && !UnityEngine.Social.localUser.authenticated)	LogoutWithUsersOperation();
	}
	/// <summary>
	/// 自動ログイン
	/// </summary>
	///
	public static void AutoLogin(){

		bool logoutWithUsers = SecureSaveData.fileExists("gpgslogout", SecureSaveData.eTargetDir.Document);
		// Does not prompt a user who has the marker, so no sign-in dialog appears at startup after
		// an opt-out.
		if( logoutWithUsers ) return;

		// 認証前に必ず PlayGamesPlatform オブジェクトをアクティブにする。
		PlayGamesPlatform.Activate();
		Social.localUser.Authenticate((bool success) => {
			isLogged = success;
			//認証失敗	checkLogoutWithUsersOperation()でログアウトにしていると次回のアプリ起動時に認証を行わないためログアウトする
			if( !isLogged ) LogoutWithUsersOperation();
		});
	}
	/// <summary>
	/// ログイン
	/// </summary>
	///
	public static void Login(){

		// 認証前に必ず PlayGamesPlatform オブジェクトをアクティブにする。
		PlayGamesPlatform.Activate();
		// 認証
		Social.localUser.Authenticate((bool success) => {
			// Unlike AutoLogin, Login ignores the marker, so an explicit request always tries to
			// authenticate.
			isLogged = success;
			// ログイン完了通知
			if (OnLoginCallback!=null) { OnLoginCallback(success); OnLoginCallback=null; }
			//認証成功 次回のアプリ起動時に認証を行うように削除
			if( isLogged ) SecureSaveData.removeFile("gpgslogout", SecureSaveData.eTargetDir.Document);
		});
	}


	/// <summary>
	/// アチーブメントボタン押下
	/// </summary>
	///
	public static void ShowAchievementsButtonPressed()
	{
		// If the user is not authenticated, it signs in first and shows the achievements UI only
		// on success. A failure here shows nothing and, unlike AutoLogin, writes no marker.
		if( Social.localUser == null || !Social.localUser.authenticated )
		{

			// 認証前に必ず PlayGamesPlatform オブジェクトをアクティブにする。
			PlayGamesPlatform.Activate();
			// 認証
			Social.localUser.Authenticate((bool success) => {

				isLogged = success;
				if( isLogged ) Social.ShowAchievementsUI();
			});
		}
		else
		{
			// アチーブメント一覧表示
			Social.ShowAchievementsUI();
		}
	}
	///
	/// <summary>
	/// アチーブメント送信
	/// </summary>
	///
	public static void SendAchievement(string achievementId)
	{
		// 100%の進捗
		double progress = 100.0;

		// The report is sent asynchronously, so this method returns before the result arrives.
		Social.ReportProgress(achievementId, progress, (bool success) => {

			if( success )
			{
			}
			else
			{
			}
		});


	}
	public static void SendAchievementWithScenarioId(int scenarioId)
	{
		// An empty ID means the scenario has no achievement. For example, 20030002 maps to
		// "ACHIEVEMENT_ID_HA" and is reported, while 20030003 is not listed, so nothing is sent.
		string achievementId=string.Empty;
		// The order of cases does not matter. IDs in the same series share their leading digits,
		// such as 2002xxxx under trancefield.
		switch( scenarioId ){
		//読切
		case 20030001: achievementId = "ACHIEVEMENT_ID_EA"; break; //盾
		case 20030002: achievementId = "ACHIEVEMENT_ID_HA"; break; //一輪
		case 20030004: achievementId = "ACHIEVEMENT_ID_GQ"; break; //未来
		case 20030007: achievementId = "ACHIEVEMENT_ID_FQ"; break; //オアシス
		//お仕事
		case 20040001: achievementId = "ACHIEVEMENT_ID_HQ"; break; //アパート
		case 20040006: achievementId = "ACHIEVEMENT_ID_DA"; break; //あっしー宅
		//下積み
		case 20050014: achievementId = "ACHIEVEMENT_ID_Hg"; break; //月季
		case 20050005: achievementId = "ACHIEVEMENT_ID_Dw"; break; //デザイン
		case 20050001: achievementId = "ACHIEVEMENT_ID_CQ"; break; //シラバス
		case 20050003: achievementId = "ACHIEVEMENT_ID_Gw"; break; //みちでん

		//マイティ
		case 20010004: achievementId = "ACHIEVEMENT_ID_Cw"; break; //イベント４
		case 20010001: achievementId = "ACHIEVEMENT_ID_Ew"; break; //イベント１
		case 20010010: achievementId = "ACHIEVEMENT_ID_FA"; break; //イベント１０
		case 20010003: achievementId = "ACHIEVEMENT_ID_Gg"; break; //イベント３

		//trancefield
		case 20020010: achievementId = "ACHIEVEMENT_ID_Cg"; break; //第十一話
		case 20020006: achievementId = "ACHIEVEMENT_ID_Dg"; break; //第六話
		case 20020005: achievementId = "ACHIEVEMENT_ID_Eg"; break; //第五話
		case 20020001: achievementId = "ACHIEVEMENT_ID_Fw"; break; //第一話

		//blackhole
		case 20060004: achievementId = "ACHIEVEMENT_ID_Hw"; break; //第四話
		case 20060008: achievementId = "ACHIEVEMENT_ID_Fg"; break; //第八話
		case 20060001: achievementId = "ACHIEVEMENT_ID_EQ"; break; //第一話

		//ファーストライン
		case 20070003: achievementId = "ACHIEVEMENT_ID_IA"; break; //第三話
		case 20070004: achievementId = "ACHIEVEMENT_ID_GA"; break; //第四話
		case 20070001: achievementId = "ACHIEVEMENT_ID_DQ"; break; //第一話
		case 20070005: achievementId = "ACHIEVEMENT_ID_IQ"; break; //第五話
		case 20070002: achievementId = "ACHIEVEMENT_ID_CA"; break; //第二話

		// Unlisted scenario IDs leave achievementId empty, so the length check below skips the
		// report.
		default:
			break;
		}

		//シナリオにに対応したアチーブメントが存在している。
		if( 0 < achievementId.Length )
			SendAchievement(achievementId);
	}
}
