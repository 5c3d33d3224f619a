using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads doll icon textures from asset bundles and keeps a lazy static cache keyed by icon name.
/// </summary>
public class cDollImageUtl
{
	private static Dictionary<string, Texture2D> m_cacheIcon;
	private static Dictionary<string, Texture2D> IconCache
	{
		get
		{
			if( m_cacheIcon == null )
			{
				m_cacheIcon		= new Dictionary<string, Texture2D>();
			}
			return m_cacheIcon;
		}
	}
	public static Texture2D LoadTexture( string dollId, eIconSize type )
	{
		int iconId = GetDollIconId( dollId );		
		// Each bundle holds 20 icon ids: ids 0 to 19 go to bundle 1 and id 45 goes to bundle 3
		// ("IconChr_00003").
		int bundleId = (iconId / 20) + 1;
		string bundle = string.Format( "IconChr_{0:00000}", bundleId );
		string icon_name = GetIconName( iconId, type );
		
		Texture2D icon = null;

		Dictionary<string, Texture2D> cache = cDollImageUtl.IconCache;
		// The cache key is only the icon name, so one icon id and size is cached once whatever
		// doll asked for it.
		if( cache != null && cache.ContainsKey( icon_name ) )
		{
			return cache[icon_name];
		}
		
		FactoryAssetFromAssetBundle<Texture2D> fab = new FactoryAssetFromAssetBundle<Texture2D>();
		icon	= fab.load( bundle, icon_name );

		// Only sizes up to Icon128 in enum order are cached; larger sizes are loaded again on
		// every call. A failed load is not cached, so it is retried next time.
		if( type <= eIconSize.Icon128 && icon != null )//キャッシュに保存
		{
			cache.Add( icon_name, icon );
		}
		
		return icon;
	}

	private static int GetDollIconId( string dollId )
	{
		cCharacterData chr_info = cDollUtl.GetCharaDataFromCache( dollId );
		// An unknown doll maps to icon id 0, which lands in bundle 1.
		if( chr_info == null )
		{
			return 0;
		}
		
		return chr_info.IconId;
	}
	
	private static string GetIconName( int iconId, eIconSize type )
	{
		// For example, icon id 45 with size value 2 gives "chr_00045_02".
		string icon_name = string.Format( "chr_{0:00000}_{1:00}", iconId, (int)type );
		return icon_name;
	}
}
