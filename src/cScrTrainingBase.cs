/*
 * At scene start, builds a training master record in memory with a wide open and close range and a
 * fixed schedule string. If IsOpening reports it open for the current game turn and the main
 * doll's turn, a yes/no dialog with race info texts is shown, and its yes action changes to the
 * MissionSelect scene.
 */
using UnityEngine;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using nLibAccess;

public class cScrTrainingBase : cScene {

	public override void SceneStartNortifyMessage (IWaitListener listener) {
		base.SceneStartNortifyMessage(listener);


		MstTraining mtr = new MstTraining();
		DateTime dtfrom = new  DateTime();
		dtfrom.date = "2000-01-01 00:00:00";
		DateTime dtto = new  DateTime();
		dtto.date = "2100-01-01 00:00:00";
		
		mtr.openedAt = dtfrom;
		mtr.closedAt = dtto;
		mtr.schedule = "{\"gdow\":[6]}";
		// Called after schedule is assigned, so it parses that string before IsOpening runs.
		mtr.DeserializeScheduleDecs();
		
		cGameTurnInfo gameTurnInfo = new cGameTurnInfo(cUserDataManager.GetManager().GetGameDateTimeInfoNowTurn());
		cDollTurnInfo dollTurnInfo = cMenuDollManager.GetManager().GetMainDoll().ParamInfo.TurnInfo;
		
		if(mtr.IsOpening(gameTurnInfo, dollTurnInfo)){
			string[] texts = cMenuTextManager.GetManager().GetMenuTexts("RaceInfo");
			
			// Index 1 is the title and index 2 the description, so the RaceInfo text list must
			// hold at least three entries.
			string title = texts[1];
			
			string description = texts[2];
			
			cScrCommon.ShowDialogYesNo (title, description, 
			                            string.Empty, 
			                            IgniteInfoButoon, 
			                            null, 
			                            13);
		}

	}
	public void IgniteInfoButoon ()
	{
		Debug.Log("==== IgniteInfoButoon");

		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Mission, "MissionSelect", false, true);
	}
}
