/*
 * Drives a connecting indicator and, after a long wait, a waiting dialog from the connection state
 * and a display mode. StartConnect and EndConnect set the connection flag, and Update reads it
 * each frame. ConnectingDisplay turns the UI camera off or on once per change and starts a
 * coroutine that opens or closes the connecting scene after a delay. The static StartTime and
 * EndTime counters are shared by those coroutines.
 */
using System.Collections;
using UnityEngine;

public class ConnectServiceManager : SingletonBehaviour<ConnectServiceManager>
{
	public enum ServiceMode
	{
		Automatic,
		ManualON,
		ManualOFF,
		Silent
	}

	private ServiceMode _servicemode = ServiceMode.Automatic;
	[SerializeField]
	private float WaitingDialogTime = 45f;
	public static float DisplayDelayTime = 1f;
	/// <summary>
	/// Set to 1 by StartConnect and to 0 by EndConnect.
	/// </summary>
	private int _serviceconnect = 0;
	public static bool is_closing = false;
	public static bool is_starting = false;	
	public static float CloseDelayTime = 0f;
	public static float StartTime = 0;
	public static float EndTime = 0;	
	private float _serviceconnecttimer = 0;
	private bool _serviceconnecting = false;
	private bool _servicewaitdialog = false;

	protected override void AwakeImpl()
	{
		_servicemode = ServiceMode.Automatic;
		_serviceconnect = 0;
		_serviceconnecttimer = 0f;
		_serviceconnecting = false;
		_servicewaitdialog = false;
	}
	
	protected override void DestroyImpl()
	{
	}

	private void Update()
	{
		// ManualON forces the busy state and Silent forces idle. ManualOFF only hides the
		// indicator, so flag still follows the real connection and the wait timer keeps running.
		bool flag = _serviceconnect == 1;
		if (_servicemode == ServiceMode.ManualON)
		{
			flag = true;
			ConnectingDisplay(true);
		}
		else
		{
			if (_servicemode == ServiceMode.ManualOFF)
			{
				ConnectingDisplay(false);
			}
			else
			{
				if (_servicemode == ServiceMode.Automatic)
				{
					ConnectingDisplay(flag);
				}
				else
				{
					if (_servicemode == ServiceMode.Silent)
					{
						flag = false;
						ConnectingDisplay(false);
					}
				}
			}
		}
		if (flag)
		{
			_serviceconnecttimer += Time.deltaTime;
			// With the default of 45, the waiting dialog opens once 45 seconds of frame time have
			// built up while flag stays true.
			if (_serviceconnecttimer >= WaitingDialogTime)
			{
				WaitingDisplay(true);
			}
		}
		else
		{
			_serviceconnecttimer = 0f;
			WaitingDisplay(false);
		}
	}

	private void ConnectingDisplay(bool visible)
	{
		if (visible)
		{
			// _serviceconnecting makes show and hide fire once per change rather than every frame.
			if (!_serviceconnecting)
			{
				_serviceconnecting = true;
				cNguiUtl.EnableUICamera(false);
				StartCoroutine(DisplayDuration());
			}
		}
		else
		{
			if (_serviceconnecting)
			{
				_serviceconnecting = false;
				cNguiUtl.EnableUICamera(true);
				StartCoroutine(UnDisplayDuration());				
			}
			// While hidden, a UI camera found switched off is turned back on.
			if (!cNguiUtl.IsEnableUICamera())
			{
				cNguiUtl.EnableUICamera(true);
			}
		}
	}

	private IEnumerator DisplayDuration()
	{
		// With DisplayDelayTime 1, this waits until more than one second has passed. The scene
		// opens only if the connection is still active then, so brief connections show nothing.
		while (ConnectServiceManager.StartTime <= ConnectServiceManager.DisplayDelayTime)
		{
			ConnectServiceManager.StartTime += Time.deltaTime;
			yield return null;
		}
		ConnectServiceManager.StartTime = 0f;
		if (this._serviceconnecting && !cScrConnecting.IsActiveScene())
		{
			cScrConnecting.StartScene();
		}
	}
	
	private IEnumerator UnDisplayDuration()
	{
		// Because the test is <=, a CloseDelayTime of 0 still waits one frame.
		while (ConnectServiceManager.EndTime <= ConnectServiceManager.CloseDelayTime) {
			ConnectServiceManager.EndTime += Time.deltaTime;
			yield return null;
		}

		cScrConnecting.EndScene();

		ConnectServiceManager.StartTime = 0f;
		ConnectServiceManager.EndTime = 0f;
	}

	private void WaitingDisplay(bool visible)
	{
		if (visible)
		{
			if (!_servicewaitdialog)
			{
				cScrWaiting.StartScene();
				_servicewaitdialog = true;
			}
		}
		else if (_servicewaitdialog)
		{
			cScrWaiting.EndScene();
			_servicewaitdialog = false;
		}
	}

	public void SetMode(ServiceMode mode)
	{
		_servicemode = mode;
	}

	public ServiceMode GetMode()
	{
		return _servicemode;
	}
	
	public void StartConnect()
	{
		EndTime = 0f;
		_serviceconnect = 1;
		// In ManualON the timer is kept, so repeated connects add up toward the waiting dialog.
		if (_servicemode != ServiceMode.ManualON)
		{
			_serviceconnecttimer = 0f;
		}
	}

	public void EndConnect(bool iserror)
	{
		if (iserror)
		{
			// After an error, any forced mode falls back to Automatic.
			_servicemode = ServiceMode.Automatic;
		}
		_serviceconnect = 0;
		if (_servicemode != ServiceMode.ManualON)
		{
			_serviceconnecttimer = 0f;
		}
	}
}
