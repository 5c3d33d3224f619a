/// <summary>
/// ダイアログの呼び出し元情報
/// </summary>
public class MessageBoxTransferData
{
	/// <summary>
	/// 呼び出し元の種別
	/// </summary>
	public enum CALLER_TYPE
	{
		ADD_CRYSTAL,	// クリスタル不足からの購入
	}
}
