/*
 * Drives the UserRename module with a nickname and a word-check flag and maps its messages:
 * success goes to Succeeded. The too-short, too-long and negative-word results each set a State
 * constant before their optional callback, while the only-space result only invokes its callback.
 */
using System;
using UnityEngine;

using EvviNix.Game.Const;
using GameSys.Data;

public class cUserRenameRequest : cAPIModuleRequest<UserRename>, UserRename.IMessageHandler
{
	//
	//  定数
	//

	public const int StateNicknameIsTooShort = 3;
	public const int StateNicknameIsTooLong = 4;
	public const int StateNegativeWord = 5;

	//
	//  プロパティ
	//

	public System.Action NicknameIsTooShortCallback { set; get; }
	public System.Action NicknameIsTooLongCallback { set; get; }
	public System.Action NegativeWordCallback { set; get; }
	public System.Action NicknameIsOnlySpaceCallback { set; get; }

	/// <summary>
	/// The nickname and flag are copied after base.AttachComponent and skipped when mLoadModule is
	/// null.
	/// </summary>
	public void AttachComponent(string nickName, bool wordCheck)
	{
		base.AttachComponent();
		//ニックネーム情報をAPIに渡す
		if(mLoadModule != null){
			mLoadModule.Req_NickName = nickName;
			mLoadModule.Req_WordCheck = wordCheck;
		}
	}

	//
	//  メソッド
	//

	public void IUserRenameSucceeded()
	{
		Debug.Log( "********************** USER RENAME SUCCEEDED ************************" );
		UserRenameSucceeded();
	}

	public void INicknameIsTooShort(eApiResultCode err_code)
	{
		Debug.Log( "********************** INicknameIsTooShort [ " + err_code + " ]  ************************" );
		NicknameIsTooShort();
	}

	public void INicknameIsTooLong(eApiResultCode err_code)
	{
		Debug.Log( "********************** INicknameIsTooLong [ " + err_code + " ]  ************************" );
		NicknameIsTooLong();
	}

	public void INicknameIsOnlySpace(eApiResultCode err_code)
	{
		Debug.Log( "********************** INicknameIsOnlySpace [ " + err_code + " ]  ************************" );
		// Unlike the other failures, this sets no State value, and no State constant exists for
		// this case.
		if ( NicknameIsOnlySpaceCallback != null )
			NicknameIsOnlySpaceCallback();
	}

	/// <summary>
	/// Receives all three negative-character and negative-word server codes, logged here, and sets
	/// StateNegativeWord for each of them.
	/// </summary>
	public void IHasNegativeWord(eApiResultCode err_code)
	{
		Debug.Log( "********************** IHasNegativeWord [ " + err_code + " ]  ************************" );
		NegativeWord();
	}
	//
	//  内部メソッド
	//

	private void UserRenameSucceeded()
	{
		Succeeded();
	}

	private void NicknameIsTooShort()
	{
		State = StateNicknameIsTooShort;

		if ( NicknameIsTooShortCallback != null )
			NicknameIsTooShortCallback();
	}

	private void NicknameIsTooLong()
	{
		State = StateNicknameIsTooLong;

		if ( NicknameIsTooLongCallback != null )
			NicknameIsTooLongCallback();
	}

	private void NegativeWord()
	{
		// State is set before the callback so that the callback sees it.
		State = StateNegativeWord;

		if ( NegativeWordCallback != null )
			NegativeWordCallback();
	}

	//
	//  基底メソッド
	//

	protected override eApiInfo GetAPIInfo()
	{
		return eApiInfo.UserRename;
	}
}
