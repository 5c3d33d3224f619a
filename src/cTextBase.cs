/*
 * Loads text tables once and answers lookups by file.key ids. Create builds the static dictionary,
 * and Init reads config_base, whose non-blank lines name text files. Each file is loaded from the
 * Data category, parsed by StoreDic into key-to-text pairs for the m_nLanguage column, and then
 * unloaded. get splits an id at dots and looks up the file, then the key, returning an empty
 * string when anything is missing. Delete drops everything so that Create can load again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common.Game;

public class cTextBase
{
	private static Dictionary<string, Dictionary<string, string>> m_dic;
	/// <summary>
	/// Column index into each tab-separated row; column 0 holds the key.
	/// </summary>
	private static int m_nLanguage = 1;	// 言語
	
	// (strFile)だけ読む
	private static TextAsset Load(string strFile)
	{
		TextAsset txt = null;
		
		// 拡張子削除
		if (strFile.ToLower().EndsWith(".txt"))
		{
			// Strips the extension, matched case-insensitively, e.g. menu.TXT becomes menu.
			strFile = strFile.Substring(0,strFile.Length - 4);
		}
		
		string category = "Data";
		
		var factory = new FactoryAssetFromAssetBundle<TextAsset>();
		txt = factory.load(category, strFile);
	        
		return txt;
	}
	
	private static void StoreDic(string strFile, TextAsset txt)
	{
		int nLangIdx = m_nLanguage;
		
		// 改行で区切る
		string[] lsLines = txt.text.Split('\n');
		// タブ区切りで言語切り替え
		string[] lsSpt;
		Dictionary<string, string> dic = new Dictionary<string, string>();
		// Stores under the name before the first dot, the same segment get uses as the file.
		strFile = strFile.Split('.')[0];
	    foreach(string strWork in lsLines)
	    {
	    	lsSpt = strWork.Split('\t');
	    	if (lsSpt[0] == string.Empty) continue;
	    	
	    	string str = ReplaceLineBreak(lsSpt[nLangIdx]);
	    	// Add throws if a key repeats within one file.
	    	dic.Add(lsSpt[0],str);
	    }
	    m_dic.Add(strFile, dic);
	}
    
    private static void Init(int nLanguage)
    {
    	// 未作成なら作成し、内容を削除
    	if (m_dic == null)
    	{
    		m_dic = new Dictionary<string, Dictionary<string, string>>();
    	}
    	m_dic.Clear();
        
       	// 初期化(config)
        string strWork;
		TextAsset txt;
		TextAsset config = Load("config_base");
        
        if (config == null)
        {
        	Debug.LogError("no config!");
        	return;
        }
        string[] lsLines = config.text.Split('\n');
        foreach(string str0 in lsLines)
        {
        	strWork = str0.Trim();
        	if (strWork == string.Empty) continue;
        	txt = Load(strWork);
        	if (txt == null)
        	{
        		Debug.LogError("no text-file : " + strWork);
        		continue;
        	}
        	StoreDic(strWork, txt);
        	// The text is already copied into strings, so the asset can be unloaded.
        	Resources.UnloadAsset(txt);
        }
        
		Resources.UnloadAsset(config);
    }
    
    // 作成(シーン開始だと思われ)
    public static void Create(int nLanguage)
    {
    	// 既に読み込んでいるなら終了
    	if (m_dic != null) return;
    	// m_dic is made non-null before Init, so later Create calls return early until Delete
    	// runs.
    	m_dic = new Dictionary<string, Dictionary<string, string>>();
        Init(nLanguage);
    }
    // 削除(シーン終了だと思われ)
    public static void Delete()
    {
    	if (m_dic != null)
    	{
    		m_dic.Clear();
			m_dic = null;
    	}
    }
    // 見つからなかったときはstring.Emptyを返します
    public static string get(string nTextId)
    {
    	if (m_dic == null) return string.Empty;
		if (string.IsNullOrEmpty(nTextId)) return string.Empty;
		// Only the first two segments count: a.b.c looks up file a, key b.
		string[] lsWord = nTextId.Split('.');
		if (lsWord.Length < 2) return string.Empty;
		string strFile = lsWord[0];
		string strLine = lsWord[1];
		// 対象ファイルが存在しない
		if (!m_dic.ContainsKey(strFile)) return string.Empty;
		
		Dictionary<string, string> pdic = m_dic[strFile];
		
		if (!pdic.ContainsKey(strLine)) return string.Empty;
		
		return pdic[strLine];
    }
    
    private static string ReplaceLineBreak(string nWord)
    {
    	// Turns the two characters backslash and n into a real line break.
    	return nWord.Replace("\\n", "\n");
    }
}
