/*
 * Loads the oTensionBehaviourText asset named strFile from the Data category, logging an error and
 * returning null if it is absent.
 */
using UnityEngine;

public class cTensionBehaviourText
{
	public static oTensionBehaviourText Load(string strFile)
	{
		oTensionBehaviourText tbl = null;
		var factory = new FactoryAssetFromAssetBundle<oTensionBehaviourText>();
		var category = "Data";
		tbl = factory.load(category, strFile);
		if (tbl == null)
		{
			Debug.LogError("no-data : " + strFile);
		}
		return tbl;
	}
}
