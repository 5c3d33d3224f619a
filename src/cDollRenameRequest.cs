/*
 * Wraps the DollRename module as a request component. It sends the doll number, new name and
 * word-check flag, and maps name rejections to custom State codes with optional callbacks instead
 * of Error.
 */
using UnityEngine;


public class cDollRenameRequest
	: cAPIModuleRequest<DollRename>
	, DollRename.IMessageHandler
{
	/// <summary>
	/// Custom State codes for a name that is too short (3), a name that is too long (4) and a
	/// rejected word (5).
	/// </summary>
	public const int StateNicknameIsTooShortDoll = 3;
	public const int StateNicknameIsTooLongDoll = 4;
	public const int StateNegativeWord = 5;

	/// <summary>
	/// Each callback may be null and runs after State has been set to its matching code.
	/// </summary>
	public System.Action NicknameIsTooShortDollCallback { get; set; }
	public System.Action NicknameIsTooLongDollCallback { get; set; }

	public System.Action NegativeWordCallback { get; set; }


	/// <summary>
	/// The name and wordCheck flag are stored on the module as given; nothing is stored if no
	/// module was attached.
	/// </summary>
	public void AttachComponent( uint dollNo, string dollName, bool wordCheck  )
	{
		base.AttachComponent();

		if ( mLoadModule != null )
		{
			mLoadModule.Req_DollNo = dollNo;
			mLoadModule.Req_NickName = dollName;
			mLoadModule.Req_WordCheck = wordCheck;
		}
	}


    public void IDollRenameSucceeded()
    {
		Debug.Log( "********************** DOLL RENAME SUCCEEDED ************************" );
		this.DollRenameSucceeded();
    }


	/// <summary>
	/// A name rejection ends in a State code, not in Error, so callers have to check State or set
	/// the callback.
	/// </summary>
	public void INicknameIsTooShortDoll( EvviNix.Game.Const.eApiResultCode err_code )
	{
        Debug.Log("********************** INicknameIsTooShortDoll [ " + err_code + " ]  ************************");
        NicknameIsTooShortDoll();
    }

    public void INicknameIsTooLongDoll( EvviNix.Game.Const.eApiResultCode err_code )
    {
        Debug.Log("********************** INicknameIsTooLongDoll [ " + err_code + " ]  ************************");
        NicknameIsTooLongDoll();
    }


    public void IHasNegativeWord(EvviNix.Game.Const.eApiResultCode err_code)
    {
        Debug.Log("********************** IHasNegativeWord [ " + err_code + " ]  ************************");
        NegativeWord();
    }
	
	
	/// <summary>
	/// Rename success is reported with no result value.
	/// </summary>
	private void DollRenameSucceeded()
	{
		Succeeded();
	}

	/// <summary>
	/// State is set before the callback runs, so the callback already sees
	/// StateNicknameIsTooShortDoll.
	/// </summary>
	private void NicknameIsTooShortDoll()
	{
		State = StateNicknameIsTooShortDoll;

		if( NicknameIsTooShortDollCallback != null )
		{
			NicknameIsTooShortDollCallback();
		}
	}

	/// <summary>
	/// State is set before the callback runs, so the callback already sees
	/// StateNicknameIsTooLongDoll.
	/// </summary>
	private void NicknameIsTooLongDoll()
	{
		State = StateNicknameIsTooLongDoll;

		if( NicknameIsTooLongDollCallback != null )
		{
			NicknameIsTooLongDollCallback();
		}
	}
	
	/// <summary>
	/// State is set before the callback runs, so the callback already sees StateNegativeWord.
	/// </summary>
	private void NegativeWord()
	{
		State = StateNegativeWord;

		if( NegativeWordCallback != null )
		{
			NegativeWordCallback();
		}
	}
	
	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		return EvviNix.Game.Const.eApiInfo.DollRename;
	}
}
