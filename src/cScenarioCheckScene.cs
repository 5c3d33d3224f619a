/*
 * Keyboard test harness for cScenarioManager: E loads the event scenario for eventId, S starts it
 * and Z does both, while R loads scenarioId, D starts it and X does both. Each start passes one
 * callback that deactivates the main camera and one that reactivates it. While a scenario is
 * playing, keys and the on-screen hints are ignored.
 */
using System;
using UnityEngine;

public class cScenarioCheckScene : MonoBehaviour
{
	public int eventId;
	public int scenarioId;
	public cAppear appear;

	GameObject mMainCamera;

    // Use this for initialization
    void Start()
    {
		SoundController.Instance.Init0();
		StartCoroutine( SoundController.Instance.DownloadResourse( false, false ) );
		cText.Create( 1 );

		// Cached because Camera.main finds only an active camera, so it could not be used to
		// reactivate this one.
		mMainCamera = Camera.main.gameObject;
    }

    // Update is called once per frame
    void Update()
    {
		// Checked first, so no key can load or start a scenario during playback.
		if( SingletonBehaviour<cScenarioManager>.Instance.Playing )
		{
			return;
		}

		//イベントシナリオ読み込み
		if( Input.GetKeyDown( KeyCode.E ) )
		{
			SingletonBehaviour<cScenarioManager>.Instance.LoadEventScenario( cScenarioManager.eScenarioEventType.Progress, eventId );
			
		}
		//イベントシナリオ再生
		if( Input.GetKeyDown( KeyCode.S ) )
		{
			SingletonBehaviour<cScenarioManager>.Instance.StartMenuEventScenario( false,
				delegate()
				{
					mMainCamera.SetActive( false );
				},
				delegate() 
				{
					mMainCamera.SetActive( true );
				}
			);
		}


		//両方
		if( Input.GetKeyDown( KeyCode.Z ) )
		{
			// Loads and starts in the same frame.
			SingletonBehaviour<cScenarioManager>.Instance.LoadEventScenario( cScenarioManager.eScenarioEventType.Progress, eventId );
			SingletonBehaviour<cScenarioManager>.Instance.StartMenuEventScenario( false,

				delegate()
				{
					mMainCamera.SetActive( false );
				},
				delegate() 
				{
					mMainCamera.SetActive( true );
				}
			);
		}

		//シナリオ読み込み
		if( Input.GetKeyDown( KeyCode.R ) )
		{
			SingletonBehaviour<cScenarioManager>.Instance.LoadScenarioAll( new int[] { scenarioId } );

		}
		if( Input.GetKeyDown( KeyCode.D ) )
		{
			SingletonBehaviour<cScenarioManager>.Instance.StartScenario(
				delegate()
				{
					mMainCamera.SetActive( false );
				},
				delegate() 
				{
					mMainCamera.SetActive( true );
				}
			);
		}

		if( Input.GetKeyDown( KeyCode.X ) )
		{
			SingletonBehaviour<cScenarioManager>.Instance.LoadScenarioAll( new int[] { scenarioId } );
			SingletonBehaviour<cScenarioManager>.Instance.StartScenario(
				delegate()
				{
					mMainCamera.SetActive( false );
				},
				delegate() 
				{
					mMainCamera.SetActive( true );
				}
			);
		}
    }
	void OnGUI()
	{
		if( SingletonBehaviour<cScenarioManager>.Instance.Playing )
		{
			return;
		}
		// Hints cover only the two combined keys.
		GUILayout.TextField( "Yarisugi push X" );
		GUILayout.TextField( "Event    push Z" );
	}
}
