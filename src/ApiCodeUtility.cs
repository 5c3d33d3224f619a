using EvviNix.Game.Const;


/// <summary>
/// API情報の参照. ApiInternalData.defines holds one entry per eApiInfo value, in the same order.
/// </summary>
public static class ApiCodeUtility
{
	/// <summary>
	/// 表示用エラーコード. The API's UID and the result number, e.g. "N01.003LI-40007".
	/// </summary>
	public static string GetErrorCode(eApiInfo api, eApiResultCode result_code)
	{
		return ApiInternalData.defines[(int)api].UID + "-" + (int)result_code;
	}

	/// <summary>
	/// 再送可能なAPIか.
	/// </summary>
	public static bool isApiRepeatable(eApiInfo api)
	{
		return ApiInternalData.defines[(int)api].isRepeatable;
	}
}
