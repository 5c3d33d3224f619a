using UnityEngine;
using System.Collections.Generic;
using EvviNix.Game.Const;

/// <summary>
/// アイコン表示ユーティリティ
/// Dress icons are textures from the dress bundles; every other item is a sprite of the general
/// icon atlas, whose names come from the general icon table.
/// </summary>
public class cIconUtl
{
    /// <summary>
    /// 汎用アイコンテーブル(初回使用時に読み込む)
    /// </summary>
    private static oGeneralIconTable s_generalIconTable = null;

    /// <summary>
    /// ドレスアイコンのキャッシュ. Keyed by asset name, so each size is kept apart.
    /// </summary>
    private static Dictionary<string, Texture2D> s_dressIconCache = new Dictionary<string, Texture2D>();

    private static oGeneralIconTable GeneralIconTable
    {
        get
        {
            if (s_generalIconTable == null)
            {
                s_generalIconTable = cDataContainerUtl.LoadOriginalData<oGeneralIconTable>();
                if (s_generalIconTable == null)
                {
                    Debug.LogError("no GeneralIconTable.");
                    return null;
                }
                s_generalIconTable.Init();
            }
            return s_generalIconTable;
        }
    }

    //
    //  汎用アイコンのアトラスを準備する
    //  Loads the atlas, or only its texture when that was deleted, from the bundle the table names.
    //
    public static void InitGeneralIconAtlas()
    {
        oGeneralIconTable table = GeneralIconTable;
        if (table == null)
        {
            return;
        }
        cAtlasManager man = cAtlasManager.GetManager();
        UIAtlas atlas = man.GetAtlas(cAtlasManager.eAtlasType.GeneralIcon);
        man.LoadAtlas(atlas, cAtlasManager.eAtlasType.GeneralIcon, table.AtlasPath, table.BundleName);
    }

    //
    //  汎用アイコンテーブルを破棄する
    //
    public static void RemoveGeneralIconTable()
    {
        if (s_generalIconTable != null)
        {
            s_generalIconTable.Remove();
            s_generalIconTable = null;
        }
    }

    //
    //  汎用アイコンのスプライト名(未登録なら空文字)
    //
    public static string GetGeneralIconName(string strKey)
    {
        oGeneralIconTable table = GeneralIconTable;
        return (table == null) ? string.Empty : table.GetIconName(strKey);
    }

    //
    //  レアリティ別の背景・枠のスプライト名 (nRarity is zero-based)
    //
    public static string GetIconBgName(int nRarity)
    {
        oGeneralIconTable table = GeneralIconTable;
        return (table == null) ? string.Empty : table.GetBgName(GetRarityKey(nRarity));
    }

    public static string GetIconFrameName(int nRarity)
    {
        oGeneralIconTable table = GeneralIconTable;
        return (table == null) ? string.Empty : table.GetFrameName(GetRarityKey(nRarity));
    }

    private static string GetRarityKey(int nRarity)
    {
        return ((oGeneralIconTable.eSprKey)((int)oGeneralIconTable.eSprKey.Rarity_0 + nRarity)).ToString();
    }

    //
    //  ドレスアイコンのテクスチャを読み込む
    //  For example parts 123405 at Icon128 is "icon_123405_3" in bundle "Parts_123".
    //
    public static Texture2D LoadDressIcon(int nItemNo, eIconSize size)
    {
        string strName = "icon_" + cChrId.MakePartsId(nItemNo) + "_" + (int)size;
        Texture2D tex = null;
        if (s_dressIconCache.TryGetValue(strName, out tex))
        {
            return tex;
        }
        FactoryAssetFromAssetBundle<Texture2D> factory = new FactoryAssetFromAssetBundle<Texture2D>();
        tex = factory.load(cFilename.MakeBundleName_Dress(nItemNo), strName);
        if (tex != null)
        {
            s_dressIconCache[strName] = tex;
        }
        return tex;
    }

    //
    //  アイコンキャッシュをクリアする
    //
    public static void ClearIconCache()
    {
        s_dressIconCache.Clear();
    }

    //
    //  アイコンを設定する
    //  The icon object carries both a UISprite and a UITexture; dresses use the texture and every
    //  other item the sprite, so exactly one of them is enabled.
    //
    public static void SetIcon(GameObject obj, cItemInfo info)
    {
        if (obj == null || info == null)
        {
            return;
        }
        cPartsInfo parts = info as cPartsInfo;
        bool is_sprite = (info.ItemType != eItemType.PART || parts == null);

        UISprite sprite = obj.GetComponent<UISprite>();
        if (sprite != null)
        {
            sprite.enabled = is_sprite;
        }
        UITexture texture = obj.GetComponent<UITexture>();
        if (texture != null)
        {
            texture.enabled = !is_sprite;
        }

        if (!is_sprite)
        {
            SetPartsIcon(obj, parts);
            return;
        }
        UIAtlas atlas = info.IconAtlas;
        if (atlas != null)
        {
            cSpriteUtl.SetAtlas(obj, atlas);
        }
        cSpriteUtl.SetSprite(obj, info.IconName);
    }

    //
    //  ドレスアイコンのテクスチャを設定する
    //
    public static void SetPartsIcon(GameObject obj, cPartsInfo info)
    {
        if (obj == null || info == null)
        {
            return;
        }
        UITexture texture = obj.GetComponent<UITexture>();
        if (texture == null)
        {
            return;
        }
        texture.mainTexture = LoadDressIcon((int)info.ItemNo, eIconSize.Icon128);
    }
}
