using System;
using System.Text.RegularExpressions;
using Common.Game;

public static class cStringUtl
{
	/// <summary>
	/// Private-use ranges for carrier emoji; some ranges appear twice, which only costs an extra
	/// match.
	/// </summary>
	private static string[] c_emojis = new string[] {
	"[\uE63E-\uE6A5]", // docomo (絵文字用シンボルマーク(絵文字専用))

	"[\uE6AC-\uE6AE]", // docomo (国旗マーク(絵文字専用))
	"[\uE6B1-\uE6BA]", // docomo (国旗マーク(絵文字専用))

	"[\uE6CE-\uE757]", // docomo (携帯マーク(絵文字専用))

	"[\uE468-\uE5DF]", // docomo (顔文字) ※これを使えばマーカー用も顔文字用(マルチメディア色版)も全て取れるようです
	"[\uEA80-\uEB88]", // SoftBank (顔マーク)

	"[\uE001-\uE05A]", // SoftBank (記号)及び(マーカー用)
	"[\uE101-\uE15A]", // SoftBank (記号・顔/手/あたま)
	"[\uE201-\uE253]", // SoftBank (卵)
	"[\uE301-\uE34D]", // SoftBank (配布用サンリオキャラクター)
	"[\uE401-\uE44C]", // SoftBank (携帯)
	"[\uE501-\uE537]", // SoftBank (乗物・家電)

	"[\uE63E-\uE6A5]", // KDDI (絵文字用シンボルマーク(絵文字専用))
	"[\uE6AC-\uE6AE]", // KDDI (国旗マーク(絵文字専用))
	"[\uE6B1-\uE6BA]", // KDDI (国旗マーク(絵文字専用))
	"[\uE6CE-\uE757]", // KDDI (携帯マーク(絵文字専用))
	"[\uE600-\uE619]", // KDDI (顔絵文字)
 	}; 
	
	public static string Price(int nPrice)
	{
		// Group separators follow the current culture; 1234567 becomes "1,234,567" in en-US.
		return string.Format("{0:#,###0}",nPrice);
	}
	
	public static string MaterialId(uint nMatNum)
	{
		// Zero-padded to five digits, e.g. 42 gives "M00042"; larger numbers are not truncated.
		return "M" + (string.Empty + nMatNum).PadLeft(5,'0');		
	}
	
	public static string CommaString(int nNum)
	{
		return string.Format("{0:#,###0}",nNum);
	}
	
	public static string DateString(DateTime dateTime)
	{
		// カルチャを日本に基づくものに設定
		System.Globalization.CultureInfo cc = System.Threading.Thread.CurrentThread.CurrentCulture;
		// Culture is swapped for the thread and restored; an exception in ToString would leave
		// ja-JP set.
		System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ja-JP");
		// 文字列に変換
		string result = dateTime.ToString("d");
		// カルチャをもとに戻す
		System.Threading.Thread.CurrentThread.CurrentCulture = cc;
		return result;
	}
	
	// 直近の時間を文字列で取得
	public static string LatestDateTimeByHourString(DateTime now, DateTime dateTime)
	{
		// 時間差を計算
		TimeSpan span = now - dateTime;
		// Truncates toward zero, so 23h59m shows 23 hours; a future dateTime gives a negative or
		// zero hour.
		int hour = (int)span.TotalHours;
		
		string ret = string.Empty;
		if (hour < 24)
		{
			ret = string.Format("{0}時間前",hour);
		}
		else
		{
			// ７日以上は７日以上と表示
			int sevenDay = 7;
			int dayCnt = (int)span.TotalDays;
			// Seven days or more collapse into one fixed label.
			if (dayCnt >= sevenDay)
			{
				ret = string.Format("{0}日以上前",sevenDay);
			}
			else
			{
				ret = string.Format("{0}日前",dayCnt);
			}
		}
		return ret;
	}
	/// <summary>
	/// 絵文字削除
	/// </summary>
	/// <param name="strInput">入力文字列（変換前）.</param>
	/// <returns>出力文字列（変換後）.</returns>
	public static string RemoveEmoji(string strInput)
	{
		// 変数宣言
		string strOutput;	// 出力文字列（変換後）
		string strPattern;	// 正規化パターン
		int i;				// ループカウンター
				
		// 処理開始
		// 出力文字列
		strOutput = strInput;
		
		// 絵文字削除
		for (i = 0; i < c_emojis.Length; i++)
		{
			// 正規化パターン取得
			strPattern = c_emojis[i];
			
			// 一致するとき
			if (Regex.IsMatch(strOutput, strPattern))
			{
				// 絵文字削除
				strOutput = Regex.Replace(strOutput, strPattern, string.Empty); 
				
				Debug.LogError("--- emoji.(idx:" + i + ")");
			}
		}
		return strOutput;
	}
	public static bool IsNullOrWhiteSpace(string value)
	{
		// Whitespace-only strings count as empty, matching string.IsNullOrWhiteSpace.
		return (value == null || value.Trim() == string.Empty);
	}
	/// 入力文字が該当する文字列を含むか判定する
	public static bool IsFindWord(string word, string pattern)
	{
		// pattern is a regular expression, not a literal word.
		return Regex.IsMatch(word, pattern);
	}
	/// 入力文字が英数字以外を含むか判定する
	public static bool IsFindAlphaNumber(string word)
	{
		// True if any character is outside ASCII letters and digits, including spaces and
		// non-ASCII letters.
		string pattern = "[^a-zA-Z0-9]";
		return IsFindWord(word, pattern);
	}
}
