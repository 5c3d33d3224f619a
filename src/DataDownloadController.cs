/*
 * Singleton that runs two Common-group scenes, a download check and a data download, and limits
 * how often the check runs. DownloadCheckStart compares the adjusted UTC clock with downloadTime
 * against a one-hour interval and opens the check scene. A coroutine then waits until that scene
 * is active before handing the caller's callback to its component. The DataDownloadCheck and
 * DataDownload components are found on first use and cached, so calls through them need those
 * scene objects to exist. Finish is only a flag that other code sets through DownloadFinish and
 * reads through IsDownloadFinish.
 */
using UnityEngine;
using System.Collections;
using System;

public class DataDownloadController : SingletonBehaviour<DataDownloadController>
{
	/// <summary>
	/// Minimum gap in hours between checks started without bChange; isCheckTiming uses the same
	/// threshold.
	/// </summary>
	private const float		downloadIntevelHour			= 1.0f;
	/// <summary>
	/// Adjusted UTC time of the last started check. Until something assigns it, it holds
	/// default(DateTime), so the first elapsed-hours test passes.
	/// </summary>
	private DateTime		downloadTime;

	private cScrDataDownloadCheck _datadownLoadCheck = null;
	private cScrDataDownloadCheck DataDownLoadCheck 
	{
		get
		{
			// A failed lookup is not cached, so the next access searches the scene again.
			if( _datadownLoadCheck == null )
			{
				GameObject datadownLoadCheckObj = GameObject.Find( "Scene/Common/DataDownloadCheck" );
				if( datadownLoadCheckObj == null )
				{
					return null;
				}
				cScrDataDownloadCheck scrDataDownloadCheck = datadownLoadCheckObj.GetComponent< cScrDataDownloadCheck >();
				if( scrDataDownloadCheck == null )
				{
					return null;
				}
				_datadownLoadCheck = scrDataDownloadCheck;
			}
			return _datadownLoadCheck;
		}
	}

	private cScrDataDownload _datadownLoad = null;
	private cScrDataDownload DataDownLoad 
	{
		get
		{
			if( _datadownLoad == null )
			{
				GameObject datadownLoadObj = GameObject.Find( "Scene/Common/DataDownload" );
				if( datadownLoadObj == null )
				{
					return null;
				}
				cScrDataDownload scrDataDownload = datadownLoadObj.GetComponent< cScrDataDownload >();
				if( scrDataDownload == null )
				{
					return null;
				}
				_datadownLoad = scrDataDownload;
			}
			return _datadownLoad;
		}
	}

	private bool Finish { get; set; }

	public UILabel GetDownloadNumLabel()
	{
		return DataDownLoad.GetDownloadNumLabel();
	}

	protected override void AwakeImpl()
	{
		Finish		= false;							//終わりましたステート
	}

	protected override void DestroyImpl()
	{
	}

	public bool IsDownloadActive()
	{
		return cSceneLoader.GetMan().IsActiveScene( cSceneGroup.Group.Common, "DataDownload" );
	}
	public bool IsDownloadFinish()
	{
		return Finish;
	}
	public void DownloadTimeClear()
	{
		// Moves the last-check time to a fixed early value, so the next elapsed-hours test passes
		// whenever the adjusted clock reads later than it.
		downloadTime = new DateTime( 2000, 1, 1 ); 
	}

	public void DownloadCheckStart( Action callback, bool bChange = true )
	{
		// Example: 30 minutes since downloadTime gives 0.5 hours, below 1.0, so without bChange
		// the callback runs at once. 90 minutes gives 1.5 hours, and the check scene opens. With
		// bChange true the scene opens regardless of elapsed time.
		if( nLibAccess.DateTime.AdjustUtcNow.Subtract( downloadTime ).TotalHours >= downloadIntevelHour ||
			bChange == true )
		{
			downloadTime = nLibAccess.DateTime.AdjustUtcNow;

			if( bChange == true )
			{
				cScrDataDownloadCheck.ChangeScene();
			}
			else
			{
				cScrDataDownloadCheck.StartScene();
				// Chains DownloadCheckEnd after the caller's callback so the check scene started
				// here is closed when the callback list runs; a null callback combines into just
				// DownloadCheckEnd.
				callback += DownloadCheckEnd;
			}

			DownloadCheckCallback( callback );
		}
		else
		{
			if( callback != null )
				callback();
		}
	}

	public void DownloadCheckEnd()
	{
		cScrDataDownloadCheck.EndScene();
	}

	private void DownloadCheckCallback( Action callback )
	{
		// Started by name, which lets the coroutine take its single callback argument.
		StartCoroutine( "co_DownloadCheckCallback" , callback );
	}

	public void DownloadCheckUISetActive( bool bActive )
	{
		DataDownLoadCheck.SetActive( bActive );
	}

	private IEnumerator co_DownloadCheckCallback( Action callback )
	{
		// Polls once per frame; the callback is handed over only once the check scene reports
		// active.
		while( false == cScrDataDownloadCheck.IsActiveScene() )
		{
			yield return null;
		}

		DataDownLoadCheck.SetCallback( callback );
	}

	public void DownloadStart()
	{
		cSceneLoader.GetMan().StartScene( cSceneGroup.Group.Common, "DataDownload", false );
	}

	public void DownloadEnd()
	{
		cSceneLoader.GetMan().EndScene( cSceneGroup.Group.Common, "DataDownload", false );
	}

	public void DownloadFinish( bool flag )
	{
		Finish = flag;
	}

	public void Loading( int num, int max )
	{
		DataDownLoad.Loading( num, max );
	}

	public bool isCheckTiming()
	{
		return nLibAccess.DateTime.AdjustUtcNow.Subtract( downloadTime ).TotalHours >= downloadIntevelHour;
	}

	public void UpdateLastTime()
	{
		downloadTime = nLibAccess.DateTime.AdjustUtcNow;
	}
}
