/*
 * Stores the accepted present list in cTemporaryStorage and turns a present's category, type and
 * parameter into display text.
 */
using System.Collections.Generic;
using UnityEngine;

public class cPresentManager : MonoBehaviour 
{
	public const string KeyAcceptPresentList = "AcceptPresentList";
	public const string KeyCannotAcceptPresentList = "ExclusivePresentList";
	
	/// テキストID 接頭辞
	const int TextIdPrefix = 30;
	
	/// パラメータ区切り記号
	const char cParamDelimiter = ':';
	
	public static void SaveAcceptPresentList(List<cGiftGetInfo> giftList) {
		SingletonFactory<cTemporaryStorage>.getInstance(false).Save(cPresentManager.KeyAcceptPresentList, giftList);
	}
	
	public static List<cGiftGetInfo> LoadAcceptPresentList() {
		System.Object obj = SingletonFactory<cTemporaryStorage>.getInstance(false).Load(cPresentManager.KeyAcceptPresentList);
		// Nothing saved yields an empty list rather than null.
		if(obj == null) return new List<cGiftGetInfo>();
		return (List<cGiftGetInfo>)obj;
	}
	
	/// プレゼントIDと値からプレゼントメッセージを作成する
	public static string MakePresentMessage(uint category, uint type, string param) {
		if(category != 0u) {
			if( string.IsNullOrEmpty(param)) {
				return string.Empty;
			}
		
			var param_list = param.Split(cParamDelimiter);
			if((param_list == null) || (param_list.Length <= 0)) {
				return string.Empty;
			}
		
			// A nonzero category shows the last ':'-separated field, e.g. "5:Gold" gives "Gold".
			return param_list[ param_list.Length - 1];
		}
		
		int text_id = 0;
		if(! int.TryParse( param, out text_id) ) {
			text_id = 0;
		}
		
		// TEXTID作成
		int text_id_present = cPresentManager.TextIdPrefix * 100000 + (int)type * 100 + text_id;
		return cText.get( text_id_present);
	}
}
