using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// パラメーターの種別リスト
/// </summary>
public class ParameterTypeList
{
	private List<ParameterType> TypeList = new List<ParameterType>();

	public ParameterTypeList()
	{
	}

	public ParameterTypeList(string json)
	{
		// A null or empty JSON keeps the empty list. A JSON "null" would make TypeList null, and
		// that is why the getters check for null.
		if (!string.IsNullOrEmpty(json))
		{
			List<ParameterType> list = JsonMapper.ToObject<List<ParameterType>>(json);
			this.TypeList = list;
		}
	}
	
	/// <summary>
	/// リスト化した全種別名取得
	/// </summary>
	/// <returns>
	/// リスト化した全種別名
	/// </returns>
	public string GetTypeName()
	{
		// An empty list shows the localized "none" text instead of an empty string.
		if (this.TypeList == null || this.TypeList.Count <= 0)
		{
			return ParameterType.GetTypeNoneText();
		}
		
		string data = string.Empty;
		for (int i = 0; i < this.TypeList.Count; i++)
		{
			if (i > 0)
			{
				data += "/";
			}
			
			data += this.TypeList[i].GetTypeName();
		}
		return data;
	}
	
	/// <summary>
	/// 全種別別アイコン名
	/// </summary>
	/// <returns>
	/// The icon names.
	/// </returns>
	public List<string> GetIconNames()
	{
		// The list always has at least one entry. If there are no types, it holds the "none" icon.
		if (this.TypeList == null || TypeList.Count <= 0)
		{
			List<string> dammyList = new List<string>();
			dammyList.Add(ParameterType.GetIconNameTypeNone());
			return dammyList;
		}
		
		List<string> names = new List<string>();
		TypeList.ForEach(
			(ParameterType v) =>
			{
				names.Add(v.GetIconName());
			}
		);

		return names;
	}

	/// <summary>
	/// 種別が存在するかどうか
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance exists the specified name; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='name'>
	/// Name.
	/// </param>
	public bool Exists(string name)
	{
		if (string.IsNullOrEmpty(name) || this.TypeList == null)
		{
			return false;
		}
		// TypeList is null-checked here, as in the other methods.
		return TypeList.Exists(
			(ParameterType v) =>
			{
				return name.Equals(v.type);
			}
		);
	}

	/// <summary>
	/// 種別番号リスト取得
	/// </summary>
	/// <returns>
	/// 種別番号リスト
	/// </returns>
	public List<int> GetTypeNos()
	{
		if (this.TypeList == null || this.TypeList.Count <= 0)
		{
			return new List<int>();
		}
		
		List<int> nos = new List<int>();
		this.TypeList.ForEach(
			(ParameterType v) =>
			{
				nos.Add(v.GetTypeNo());
			}
		);
		return nos;
	}
}

/// <summary>
/// パラメーターの種別
/// </summary>
public class ParameterType
{
	private const string cTextKey = "param_type";
	private const string cTextKey2 = "Name";
	private const string cTextTypeNoneKey = "none";

	/// <summary>
	/// なし・スピード・スタミナ・パワー・根性・技術・偏差 => {a,s,t,p,r,h,g}
	/// </summary>
	public string type;

	/// <summary>
	/// 種別アイコン名取得
	/// </summary>
	/// <returns>
	/// 種別アイコン名
	/// </returns>
	public string GetIconName()
	{
		string val = this.type;
		
		switch (val)
		{
		case "a": return "para_01_ico";
		case "s": return "para_02_ico";
		case "t": return "para_03_ico";
		case "p": return "para_04_ico";
		case "r": return "para_05_ico";
		case "h": return "para_06_ico";
		case "g": return "para_07_ico";
		default: return string.Empty;
		}
	}

	/// <summary>
	/// Gets the type none icon name.
	/// </summary>
	/// <returns>
	/// The type none icon name.
	/// </returns>
	public static string GetIconNameTypeNone()
	{
		return "para_00_ico";
	}
	
	/// <summary>
	/// 種別名取得
	/// </summary>
	/// <returns>
	/// 種別名
	/// </returns>
	public string GetTypeName()
	{
		// Builds the key "param_type.Name_<type>", for example "param_type.Name_s".
		string typeText = string.Format("{0}.{1}_{2}", cTextKey, cTextKey2, this.type);
		return cText.get(typeText);
	}

	/// <summary>
	/// Gets the type none text.
	/// </summary>
	/// <returns>
	/// The type none text.
	/// </returns>
	public static string GetTypeNoneText()
	{
		string typeText = string.Format("{0}.{1}_{2}", cTextKey, cTextKey2, cTextTypeNoneKey);
		return cText.get(typeText);
	}

	/// <summary>
	/// 種別番号取得</summary>
	/// <returns>
	/// 種別番号</returns>
	public int GetTypeNo()
	{
		// The number comes from the icon name: "para_03_ico" gives 3. Unknown types and any "00"
		// number give 0.
		string name = this.GetIconName();
		int noneTypeNo = 0;
		if (!string.IsNullOrEmpty(name))
		{
			char[] sp = new char[]{ '_' };
			string[] values = name.Split(sp);
			if (values != null && values.Length == 3)
			{
				string num = values[1];
				char[] c;
				if (num != null) {
					c = num.ToCharArray();
					if (c != null && c.Length == 2 && c[0] == '0' && c[1] > '0' && c[1] <= '9')
					{
						noneTypeNo = c[1] - '0';
					}
				}
			}
		}
		return noneTypeNo;
	}
}
