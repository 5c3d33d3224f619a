/*
 * Wires this object's press event to backToMenu, which registers a preload-end action and then
 * ends the TrainingResult scene. When that action runs later, it plays a tutorial step if the
 * tutorial is moving from training to an event. Otherwise it changes to the training menu, or to
 * the home menu when the tutorial goes home or the current in-game date is a normal race.
 */
using UnityEngine;

/// <summary>
/// リザルト用「OK」ボタンのビュークラス.
/// </summary>
public class cResultOkView : MonoBehaviour
{
	#region Function

	/// <summary>
	/// MonoBehaviourオーバーライド :
	/// </summary>
	void Start()
	{
		// ボタンの追加
		cButtonUtl.AddPressEvent( this.gameObject, this, "backToMenu" );
	}

	/// <summary>
	/// トレーニングメニューシーンに戻る処理
	/// </summary>
	private void	backToMenu()
	{

		cSceneLoader.SetPreloadEndAction( () => 
		{
			// Stays false when there is no user data manager or no date info, which leads to the
			// training menu unless the tutorial goes home.
			bool isNormalRace = false;
			cUserDataManager userMan = cUserDataManager.GetManager();
			if ( userMan != null )
			{
				cInGameDateTimeInfo inGameDate = userMan.GetGameDateTimeInfoNow();
				if ( inGameDate != null )
					isNormalRace = inGameDate.IsNormalRace( true );
			}

			if( SingletonBehaviour<cTutorial>.Instance.IsTrainingToEvent() )
			{
				SingletonBehaviour<cTutorial>.Instance.PlayTutorial( cTutorial.enmType.TrainingResultEnd );
			}
			else if( !SingletonBehaviour<cTutorial>.Instance.IsTrainingToHome() && !isNormalRace )
				cSceneLoader.GetMan().ChangeScene( cSceneGroup.Group.Training, "TrainingMenu", false, true );
			else
				cSceneLoader.GetMan().ChangeScene( cSceneGroup.Group.Home,"Menu", false, true);

			return;
		});

		// トレーニングリザルトシーン終了
		cSceneLoader.GetMan().EndScene( cSceneGroup.Group.Training, "TrainingResult", false );
	}

	#endregion
}
