/*
 * Builds resource names and paths for background maps from a map id and situation id, padding the
 * map id to three digits and the situation id to two. Prefab and icon paths share one root folder,
 * "Prefabs/BG/BG_mmm_ss".
 */
using UnityEngine;

//------------------ マップユーティリティ ------------------//

public	class	cMapUtl {
	
	static	string	GetMapPrefabRootPath(int mapId, int situationId) {
		return string.Format("Prefabs/BG/BG_{0:000}_{1:00}", mapId, situationId);
	}
	
	static	public string GetMapAssetBundleName(int mapId, int situationId)
	{
		return string.Format("BG_{0:000}_{1:00}", mapId, situationId);
	}
	
	static	public string	GetMapIconName(int mapId , int situationId , eIconSize nSize = eIconSize.Icon128)
	{
		return string.Format("Icon_BG_{0:000}_{1:00}_{2:00}", mapId, situationId, (int)nSize);
	}
	
	static	public string	GetMapIconPath(int mapId , int situationId)
	{
		return GetMapPrefabRootPath(mapId, situationId) + "/" + GetMapIconName(mapId, situationId, eIconSize.Icon128);
	}

	static	public string	GetMapPrefabPath(int mapId, int situationId , string mapTypePrefix , int index)
	{
		   // "Prefabs/BG/BG_001_01/bg_001_n_01"
		string  rootPath = GetMapPrefabRootPath(mapId, situationId);
		// Map 1, prefix "n", index 2 gives "bg_001_n_02", under "Prefabs/BG/BG_001_01".
		string	fileName = string.Format("bg_{0:000}_{1}_{2:00}", mapId, mapTypePrefix, index);
		return	rootPath + "/" + fileName;
	}

}
