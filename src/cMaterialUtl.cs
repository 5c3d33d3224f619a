/*
 * Looks up material records by ID through cDataContainerUtl and reads their names.
 */
using UnityEngine;

//==============================================================
//@breif 素材データ取得用のユーティリティクラス
//==============================================================

internal static class cMaterialUtl {
	//
	// 素材IDからcMaterialDataを取得
	//
	public static cMaterialData GetData(string materialId) {
		object[]	param = new object[] { materialId }; //param[]内は順に必要なキーの順番で入れる

		return cDataContainerUtl.LoadData<cMaterialData>(param);
	}

	/// <summary>
	/// Returns null when no record exists for the ID.
	/// </summary>
	public static string GetName(string materialId) {
		cMaterialData	data = GetData(materialId);
		if (data == null) {
			return null;
		}
		return data.Name;
	}
}
