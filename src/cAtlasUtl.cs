/// <summary>
/// Atlas関係のメソッドを集めたUtilクラス
/// </summary>
public class cAtlasUtl
{
	/// <summary>
	/// AtLasをセットする
	/// </summary>
	/// <param name="atlases">Atlas情報配列</param>
	public static void InitAtlas( cAtlasInfo[] atlases )
	{
		// A null array is a no-op. An empty array simply runs the loop zero times.
		if( atlases == null ) { return; }

		// アトラスをセット
		int len = atlases.Length;
		for( int i=0; i < len; ++i )
		{
			// Entries are handled in array order. Null entries are skipped, and
			// cAtlasInfo.SetAtlas applies its own null and range checks to each remaining entry.
			cAtlasInfo atInfo = atlases[i];
			// null対策
			if( atInfo == null ) { continue; }

			// アトラス登録
			atInfo.SetAtlas();
		}
	}
}
