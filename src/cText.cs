/*
 * Builds an id-to-text table from tab-separated text assets named in a "config" asset, using one
 * language column, and serves lookups by numeric id; string keys go to cTextBase. Line breaks and
 * [FixedWord.X] tokens are expanded once at load, while [SystemWord.X] tokens are expanded on
 * every get so they show current game values. Create must run before get(int), which returns empty
 * text until then. Delete drops the table so that a later Create reloads it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class cText
{
	/// <summary>
	/// Text keys of the home screen's clothes-change info, in the "file.key" form that
	/// get(string) reads; the file is the prefix of the name.
	/// </summary>
	public const string UI_INFO_GIRL_CLOTHE_CHANGE				= "UI.INFO_GIRL_CLOTHE_CHANGE";
	public const string UI_INFO_GIRL_CLOTHE_CHANGE_NOT_SUNDAY	= "UI.INFO_GIRL_CLOTHE_CHANGE_NOT_SUNDAY";
	public const string UI_INFO_GIRL_CLOTHE_CHANGE_SUNDAY		= "UI.INFO_GIRL_CLOTHE_CHANGE_SUNDAY";

	//使用する配列. ID⇒DataText
	static Dictionary<int,string> m_dic = null;

	/// <summary>
	/// Column index read from each row. Column 0 holds the numeric id, so 1 takes the first text
	/// column; Init sets it from the language passed to Create.
	/// </summary>
	static protected int	m_nLanguage	= 1;
	
	/// <summary>
	/// Strips a trailing ".txt" in any letter case, then loads the asset of that name from the
	/// "Data" bundle; callers treat a null result as a missing file.
	/// </summary>
	static TextAsset Load(string strFile)
	{
		TextAsset txt = null;
		
		//拡張子があったら外す.
		
		if ( strFile.ToLower().EndsWith(".txt") == true ) {
			strFile = strFile.Substring(0, strFile.Length - 4);
		}
		string isolateName = "Data";
		string assetName = strFile;
		FactoryAssetFromAssetBundle<TextAsset> textFactory = new FactoryAssetFromAssetBundle<TextAsset>();
		txt = textFactory.load(isolateName, assetName);
		return txt;
	}
	
	//辞書にStore
	static void StoreDic( TextAsset txt )
	{
		//言語の列番号
		int iLength = m_nLanguage;
		int iIndex;
		string strLine;
		
		// Rows are split on '\n' and trimmed of spaces and '\r', so either line ending parses
		// alike. Blank rows, rows with an empty first column and rows with id 0 are skipped.
		string[] aLines = txt.text.Split( new char[]{'\n'} );
		
		foreach(string strBuf in aLines) {
			strLine = strBuf.Trim( new char[] {' ', '\r', '\n'} );
			if ( strLine == string.Empty ) {
				continue;
			}
			
			string[] aCols = strLine.Split( new char[] {'\t'} );
			//[0]が空だったら何もしない
			if ( aCols[0] == string.Empty ) {
				continue;
			}
			// A non-numeric id makes int.Parse throw, a row with fewer columns than the language
			// index throws on the index, and a repeated id makes Dictionary.Add throw; any of
			// these ends loading at that row.
			iIndex = int.Parse(aCols[0]);
			if ( iIndex == 0 ) {
				continue;
			}
			
			string strBuffA = ReplacePre(aCols[iLength]);
			m_dic.Add( iIndex, strBuffA );
		}
	}
	
	static void Init(int nLanguage)
	{
		m_nLanguage = nLanguage;
		
		// Clearing here lets Init rebuild from scratch, since ids already loaded would otherwise
		// collide on Add.
		if ( m_dic == null ) {
			m_dic = new Dictionary<int, string>();
		}
		m_dic.Clear();
		
		string strFile;
		
		//コンフィグからファイル群を取得
		TextAsset txtBuff = null;
		TextAsset txtConfig = Load( "config" );
		
		if ( txtConfig == null ) {
			Debug.LogError( "no config!" );
			return ;
		}
			
			
		// The config lists one asset name per line, and the rows of every file are merged into the
		// same table, so ids must be unique across all listed files. Missing files are logged and
		// skipped.
		string[] aFiles = txtConfig.text.Split('\n');
		
		foreach (string strBuf in aFiles) {
			strFile = strBuf.Trim();
			if ( strFile == string.Empty ) {
				continue;
			}
			
			txtBuff = Load( strFile );
			if ( txtBuff == null ) {
				Debug.LogError( "no text-file : " + strFile );
				continue;
			}
			
			StoreDic( txtBuff );
			// Each text asset is unloaded once its rows are copied, because only the dictionary is
			// used afterwards.
			Resources.UnloadAsset(txtBuff);
		}
		Resources.UnloadAsset(txtConfig);
	}
	
	//staticを返す
	public static void Create( int nLanguage )
	{
		cTextBase.Create( nLanguage );
		
		// If a table already exists, Create returns here: a second call with another language
		// still passes it to cTextBase but leaves this table as loaded. Call Delete first to
		// switch.
		if ( m_dic != null ) {
			return ;
		}
		
		//静的インスタンスを作成
		m_dic = new Dictionary<int, string>();
		
		Init(nLanguage);
	}
	
	//staticを削除
	public static void Delete()
	{
		cTextBase.Delete();
		
		//配列をClear
		if ( m_dic != null ) {
			m_dic.Clear();
			m_dic = null;
		}
	}
	
	//呼び出しはここだけ
	public static string get( int nTextId )
	{
		// Unknown ids and a table not yet created both give an empty string, never null.
		if ( m_dic == null ) {
			return string.Empty;
		}
		
		//辞書に登録がなかったらかえる
		if ( m_dic.ContainsKey(nTextId) == false ) {
			return string.Empty;
		}
		// System words are expanded on each call, so the same id can return different text as game
		// values change.
		string strWord = ReplacePost( m_dic[nTextId] );
		return strWord;
	}
	
	//呼び出しはここだけ
	public static string get( string nTextId )
	{
		return cTextBase.get( nTextId );
	}
	
	static string ReplacePre( string nWord )
	{
		//改行の書き換え
		string strChange = ReplaceLineBreak( nWord );
		string strChangePrev = string.Empty;
		
		// Each pass replaces one token name, including all copies of it. The loop repeats until a
		// pass changes nothing, which also expands tokens that a replacement brings in.
		do {
			strChangePrev = strChange;
			strChange = ReplaceFixedWord( strChangePrev );
		} while (strChange != strChangePrev);
		
		return (strChange);
	}
	
	static string ReplacePost( string nWord )
	{
		string strChange = nWord;
		string strChangePrev = string.Empty;
		
		do {
			strChangePrev = strChange;
			strChange = ReplaceSystemWord( strChangePrev );
		} while (strChange != strChangePrev);
		
		return (strChange);
	}
	
	// 改行文字の書き換え.
	static string ReplaceLineBreak( string nWord )
	{
		string strChange = nWord.Replace( "\\n", "\n" );
		
		return (strChange);
	}
	
	// 定型文の書き換え.
	static string ReplaceFixedWord( string nWord )
	{
		string strChange = nWord;
		
		// Example: "Get [FixedWord.Gift]!" gives textId "Gift" and target "[FixedWord.Gift]". When
		// no token is found, textId is empty and the text comes back unchanged.
		string textId = FindWord( strChange, "(\\[FixedWord.)(?<{0}>.+?)(\\])" );
		
		string target = "[FixedWord."+textId+"]";
		
		if ( string.IsNullOrEmpty(textId) )
		{
			return (strChange);
		}
		
		string word =  cTextBase.get( textId );
		
		// A null lookup leaves the text as it is, which ends the loop in ReplacePre with that
		// token and any after it left unexpanded.
		if ( word != null ) {
			strChange = strChange.Replace( target, word );
		}
		
		return (strChange);
	}
	
	//システム変数による書き換え.
	static string ReplaceSystemWord( string nWord )
	{
		string strChange = nWord;
		
		// Example: "[SystemWord.Jem] gems" with a Jem count of 50 becomes "50 gems".
		// "[SystemWord.Dress.1001]" contains a dot, so it goes to GetSystemDataText.
		string textId = FindWord( strChange, "(\\[SystemWord.)(?<{0}>.+?)(\\])" );
		string target = "[SystemWord."+textId+"]";
		
		if ( string.IsNullOrEmpty(textId) )
		{
			return (strChange);
		}
		
		string word = string.Empty;
		
		//文字列のtextIdが[Dress.*1001]となっているかを判断する
		if ( textId.Contains(".") == true )
		{
			word = GetSystemDataText(textId);
		}else
		{
			word = GetSystemVariableText(textId);
		}
		
		// The helpers return an empty string for names they do not know, so an unknown token is
		// removed rather than kept.
		if ( word != null ) {
			strChange = strChange.Replace( target, word );
		}
		
		return (strChange);
	}
	
	static string FindWord( string word, string pattern )
	{
		// string.Format puts the group name into the "{0}" slot of the pattern, and the lazy ".+?"
		// stops at the first "]". With no match, the group's Value is an empty string.
		string name = "textId";
		pattern = string.Format(pattern, name);
		Match match = Regex.Match( word, pattern );
		
		return match.Groups[name].Value;
	}
	
	//システム変数から値を取得する.
	protected static string GetSystemVariableText(string textId)
	{
		string text = string.Empty;
		// Names must match exactly, including case; unknown names fall through to the empty
		// string.
		switch(textId)
		{
		case "Jem":
		{
			int val = cUserDataManager.GetManager().GetJem();
			text = val.ToString();
		}
			break;
		case "Coin":
		{
			int val = cUserDataManager.GetManager().GetCrystal();
			text = val.ToString();
		}
			break;
		case "GPoint":
		{
			int val = cUserDataManager.GetManager().GetGamePoint();
			text = val.ToString();
		}
			break;
		case "Energy":{
			int val = cUserDataManager.GetManager().GetStaminaNow();
			text = val.ToString();
		}
			break;
		case "InvCount":{
			int val = cUserDataManager.GetManager().GetItemCount();
			text = val.ToString();
		}
			break;
		case "InvMax":{
			int val = cUserDataManager.GetManager().GetInventoryLimit();
			text = val.ToString();
		}
			break;
		case "PDollName":{
			text = cMenuDollManager.GetManager().GetMainDoll().ParamInfo.Name;
		}
			break;
		case "PRank":{
			text = cMenuDollManager.GetManager().GetMainDoll().ParamInfo.RatingInfo.Type.ToString();
		}
			break;
		case "PBirthday":
		{
			text = cDollUtl.GetBirthday( cMenuDollManager.GetManager().GetMainDoll().ParamInfo.DollModelNo );
		}
			break;
		case "PAgeLiveTime":
		{
			int val = cMenuDollManager.GetManager().GetMainDoll().ParamInfo.TurnInfo.Turn;
			text = val.ToString();
		}
			break;
		case "GameMonth":
		{
			int val = cUserDataManager.GetManager().GetGameDateTimeInfoNow().Month;
			text = val.ToString();
		}
			break;
		case "GameWeek":{
			text = cUserDataManager.GetManager().GetGameDateTimeInfoNow().Week.ToString();
		}break;
		case "GameWeekType":{
			text = cUserDataManager.GetManager().GetGameDateTimeInfoNow().WeekTypeText;
		}
			break;

		// The five training names share one branch and are told apart again in
		// GetTrainingStatusText.
		case "TrainingParamPow":
		case "TrainingParamSpd":
		case "TrainingParamTec":
		case "TrainingParamSta":
		case "TrainingParamMen":
		{
			text = GetTrainingStatusText(textId);
		}
			break;

		case "TrainingSkill":
		{
			text = GetTrainingSkillText(textId);
		}
			break;
		}
		return text;
	}
	
	protected static string GetSystemDataText(string textId)
	{
		// Splits on '.', so "Dress.1001" gives data "Dress" and id "1001". A name with fewer than
		// two parts returns empty, and parts after the second are ignored.
		string[] ids = textId.Split('.');
		
		if ( ids.Length < 2 ) {
			return string.Empty;
		}
		
		string text = string.Empty;
		
		string dataId = ids[0];
		string id = ids[1];

		switch(dataId)
		{
			case "Dress":
			{
				text = cPartsUtl.GetName(id);
			}
			break;
			case "Material":
			{
				text = cMaterialUtl.GetName(id);
			}
			break;
		}
		
		return text;
	}

	protected static string GetTrainingStatusText(string textId)
	{
		// Reads the training status from temporary storage; if nothing is stored, every training
		// token expands to empty text.
		object val = SingletonFactory<cTemporaryStorage>.getInstance().Load(Common.Game.Const.eTemporaryStorage.TRAINING_PARAM);
		if ( val == null ) {
			return string.Empty;
		}
		
		string text = string.Empty;
		cStatusInfo status = val as cStatusInfo;

		switch(textId)
		{
		case "TrainingParamPow": {
			text = status.Power.ToString();
		}
			break;
		case "TrainingParamSpd":
		{
			text = status.Speed.ToString();
		}
			break;
		case "TrainingParamTec":
		{
			text = status.Technique.ToString();
		}
			break;
		case "TrainingParamSta":
		{
			text = status.Stamina.ToString();
		}
			break;
		case "TrainingParamMen":
		{
			text = status.Mental.ToString();
		}
			break;
		}
		
		return text;
	}
	
	protected static string GetTrainingSkillText(string textId)
	{
		object val = SingletonFactory<cTemporaryStorage>.getInstance().Load(Common.Game.Const.eTemporaryStorage.TRAINING_SKILL);
		if ( val == null ) {
			return string.Empty;
		}
		
		// Joins the stored skill names with commas and no spaces, so ["Dash","Guard"] becomes
		// "Dash,Guard"; an empty list gives an empty string.
		System.Text.StringBuilder text = new System.Text.StringBuilder();
		
		List<string> skills = val as List<string>;
		for(int idx = 0; idx < skills.Count; idx++)
		{
			if ( idx != 0 ) {
				text.Append(",");
			}
			
			text.Append(skills[idx]);
		}
		
		return text.ToString();
	}
}
