/*
 * Narrows item lists by a filter type in two forms. GetFilterItemList builds a list of cItemInfo
 * data, and FilterItemList shows or hides existing GameObjects with SetActive according to their
 * attached view component. Both send each filter type either to a parts path that tests the dress
 * type or to a materials path that tests the absorbed type, with the same rules in each. One
 * static filter type is also kept program-wide, set directly or derived from a dress type, and
 * GetFilterName maps each type to a display label.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アイテムフィルタクラス.
/// アイテムのリストを、条件で絞り込むクラス
/// </summary>
public class cItemFilter
{
    // 絞り込みの種類
    public enum eFilterType
    {
        /// <summary>
        /// Every value here has a case in GetFilterItemList, FilterItemList and GetFilterName, so
        /// adding a value means extending all three switches.
        /// </summary>
        All,        // 全部
        PartsAll,   // パーツ全部
        MaterialAll,// マテリアル全部
        Hair,       // 髪型
        Ribbon,     // 髪飾
        Glasses,	// 眼鏡
        Body,       // 胴体部
        Arm,        // 腕部
        Leg,        // 脚部
		MaterialEdit, // マテリアル編集用
        MaterialDress, // ドレス強化用
        MaterialDoll, // ドール強化用
    };

	// フィルターの種別
	private static eFilterType mFilterType;

	/// <summary>
	/// フィルター種別の登録
	/// </summary>
	public static void SetFilterType( eFilterType filterType )
	{
        // This static state is shared by every caller. It holds All, the enum's first value, until
        // something sets it.
        mFilterType = filterType;
	}


    /// <summary>
    /// フィルター種別の取得
    /// </summary>
    public static eFilterType GetFilterType()
    {
        // Returns the last value stored by SetFilterType or SelectFilterType.
        return( mFilterType );
    }


	/// <summary>
	/// 選択しているパーツに応じてフィルター種別を変化させる
	/// </summary>
	public static void SelectFilterType( cDressType.eDressType type )
	{
		// Resets to All first, so a dress type without a matching case, such as Max, leaves All in
		// place.
		SetFilterType( eFilterType.All );

		switch( type )
		{
		case cDressType.eDressType.Hair:
            SetFilterType(eFilterType.Hair);
			break;
		case cDressType.eDressType.Body:
            SetFilterType(eFilterType.Body);
			break;
		case cDressType.eDressType.Arm:
            SetFilterType(eFilterType.Arm);
			break;
		case cDressType.eDressType.Leg:
            SetFilterType(eFilterType.Leg);
			break;
		case cDressType.eDressType.Ribbon:
            SetFilterType(eFilterType.Ribbon);
			break;
		case cDressType.eDressType.Glasses:
            SetFilterType(eFilterType.Glasses);
			break;
		}
	}


    /// <summary>
    /// フィルタ種別ごとに、アイテムリストを取得（パーツ部, マテリアルは他のメソッドに分けます）
    /// アイテムリストを受け取って、フィルター種別にあったリストを返します。
    /// 新しいリストが作成されます。
    /// </summary>
    public static List< cItemInfo > GetFilterItemList( List< cItemInfo > itemInfoList, eFilterType filterType )
    {
        List< cItemInfo > filteredList = null;

        // Every filter value has a case, so the result is null only for a value cast from outside
        // the enum.
        switch ( filterType )
        {
            case eFilterType.All:
                // All returns the caller's list itself rather than a copy, so later changes to the
                // result also change the input.
                filteredList = itemInfoList;
                break;
            case eFilterType.PartsAll:
                // PartsAll relies on the Max default, which GetPartsItemList treats as any dress
                // type.
                filteredList = GetPartsItemList(itemInfoList);
                break;
            case eFilterType.Hair:
                filteredList = GetPartsItemList(itemInfoList, cDressType.eDressType.Hair);
                break;
            case eFilterType.Ribbon:
                filteredList = GetPartsItemList(itemInfoList, cDressType.eDressType.Ribbon);
                break;
            case eFilterType.Glasses:
                filteredList = GetPartsItemList(itemInfoList, cDressType.eDressType.Glasses);
                break;
            case eFilterType.Body:
                filteredList = GetPartsItemList(itemInfoList, cDressType.eDressType.Body);
                break;
            case eFilterType.Arm:
                filteredList = GetPartsItemList(itemInfoList, cDressType.eDressType.Arm);
                break;
            case eFilterType.Leg:
                filteredList = GetPartsItemList(itemInfoList, cDressType.eDressType.Leg);
                break;
            case eFilterType.MaterialAll:
                // Material filter types are passed through unchanged so that GetMaterialItemList
                // can choose its branch.
                filteredList = GetMaterialItemList(itemInfoList, eFilterType.MaterialAll);
                break;
            case eFilterType.MaterialEdit:
                filteredList = GetMaterialItemList(itemInfoList, eFilterType.MaterialEdit);
                break;
            case eFilterType.MaterialDress:
                filteredList = GetMaterialItemList(itemInfoList, eFilterType.MaterialDress);
                break;
            case eFilterType.MaterialDoll:
                filteredList = GetMaterialItemList(itemInfoList, eFilterType.MaterialDoll);
                break;
        }

        return filteredList;
    }


    /// <summary>
    /// 絞り込んだアイテム一覧を取得（在庫）.
    /// 引数にとったアイテムリストから、
    /// パーツでフィルタされたものを返します。
    /// </summary>
    /// <returns>フィルタがかかったもの</returns>
    private static List< cItemInfo > GetPartsItemList (List< cItemInfo > itemInfoList, cDressType.eDressType partsType = cDressType.eDressType.Max)
    {
        // Always a new list, even when nothing matches, so callers get an empty list rather than
        // null.
        List< cItemInfo > partsList = new List< cItemInfo >();

        foreach( cItemInfo itemInfo in itemInfoList )
        {
            // Null entries and entries that are not cPartsInfo fail this test and are dropped.
            if( itemInfo is cPartsInfo )
            {
                // Max acts as a wildcard that keeps every part regardless of its dress type.
                if( partsType == cDressType.eDressType.Max )
                {   
                    partsList.Add(itemInfo);
                }
                else
                {
                    cPartsInfo partsInfo = itemInfo as cPartsInfo;

                    // The cast cannot give null here, because the is check above passed.
                    if( partsInfo.DressType == partsType )
                    {
                        partsList.Add(itemInfo);
                    }
                }
            }
        }

        return partsList;
    }

    /// <summary>
    /// 絞り込んだマテリアル一覧 を取得（在庫）
    /// </summary>
    /// <returns>フィルタがかかったもの</returns>
    private static List< cItemInfo > GetMaterialItemList ( List< cItemInfo > itemInfoList, eFilterType filterType = eFilterType.MaterialAll )
    {
        // A fresh list is returned even when no entry qualifies.
        List<cItemInfo> filteredList = new List<cItemInfo>();

        foreach (cItemInfo itemInfo in itemInfoList)
        {
            if (itemInfo is cMaterialInfo)
            {
                // MaterialAll keeps every cMaterialInfo and uses continue to skip the
                // absorbed-type checks.
                if (filterType == eFilterType.MaterialAll)
                {
                    filteredList.Add( itemInfo );
                    continue;
                }

                cMaterialInfo materialInfo = itemInfo as cMaterialInfo;

                // MaterialEdit keeps materials with no absorbed effect, MaterialDoll keeps DollExp
                // or DollParam, and MaterialDress keeps DressParam. Any other filter type keeps no
                // materials.
                if (filterType == eFilterType.MaterialEdit)
                {
                    if (materialInfo.AbsorbedType == cMaterialType.eAbsorbedType.None)
                    {   // 吸収効果なし
                        filteredList.Add(itemInfo);
                    }
                }
                else if (filterType == eFilterType.MaterialDoll)
                {
                    if ((materialInfo.AbsorbedType == cMaterialType.eAbsorbedType.DollExp)||
                        (materialInfo.AbsorbedType == cMaterialType.eAbsorbedType.DollParam))
                    {   // ドール経験値 or ドールパラメータ(チャーム)
                        filteredList.Add(itemInfo);
                    }
                }
                else if (filterType == eFilterType.MaterialDress)
                {
                    if (materialInfo.AbsorbedType == cMaterialType.eAbsorbedType.DressParam)
                    {   // ドレスパラメータ(ドレス強化用C)
                        filteredList.Add(itemInfo);
                    }
                }
            }
        }

        return filteredList;
    }


    /// <summary>
    /// ゲームオブジェクトのリストを受け取って、フィルターにかける
    /// </summary>
    public static void FilterItemList ( List< GameObject > itemObjList, eFilterType filterType ) 
    {
        // Changes visibility in place and returns nothing; the list's order and contents are not
        // touched.
        switch ( filterType )
        {
        case eFilterType.All:
            FilterItem ( itemObjList );
            break;
        case eFilterType.PartsAll:
            FilterPartsItem ( itemObjList );
            break;
        case eFilterType.Hair:
            FilterPartsItem ( itemObjList, cDressType.eDressType.Hair );
            break;
        case eFilterType.Ribbon:
            FilterPartsItem ( itemObjList, cDressType.eDressType.Ribbon );
            break;
        case eFilterType.Glasses:
            FilterPartsItem ( itemObjList, cDressType.eDressType.Glasses );
            break;
        case eFilterType.Body:
            FilterPartsItem ( itemObjList, cDressType.eDressType.Body );
            break;
        case eFilterType.Arm:
            FilterPartsItem ( itemObjList, cDressType.eDressType.Arm );
            break;
        case eFilterType.Leg:
            FilterPartsItem ( itemObjList, cDressType.eDressType.Leg );
            break;
        case eFilterType.MaterialAll:
            FilterMaterialItem ( itemObjList, eFilterType.MaterialAll );
            break;
        case eFilterType.MaterialEdit:
            FilterMaterialItem ( itemObjList, eFilterType.MaterialEdit );
            break;
        case eFilterType.MaterialDress:
            FilterMaterialItem ( itemObjList, eFilterType.MaterialDress );
            break;
        case eFilterType.MaterialDoll:
            FilterMaterialItem ( itemObjList, eFilterType.MaterialDoll );
            break;
    }
    }

    /// <summary>
    /// アイテムのリストを、すべて表示
    /// </summary>
    private static void FilterItem ( List< GameObject > itemObjList )
    {
        // All activates every object. Entries are used directly here, so the list must hold no
        // null entries.
        foreach ( GameObject itemObj in itemObjList )
        {
            itemObj.SetActive ( true );
        }
    }

    /// <summary>
    /// アイテムのリストを、
    /// パーツでフィルタ。
    /// </summary>
    private static void FilterPartsItem ( List< GameObject > itemObjList, 
        cDressType.eDressType partsType = cDressType.eDressType.Max )
    {
        cDressInfoViewSimple partsScript = null;
        cPartsInfo partsInfo = null;

        bool show = false;

        foreach ( GameObject itemObj in itemObjList )
        {   
            // Unity's == also treats destroyed objects as null, so those are skipped and keep
            // their current active state.
            if( itemObj == null )
                continue;

            show = false;
            // Objects without a cDressInfoViewSimple component are hidden, because show stays
            // false.
            partsScript = itemObj.GetComponent<cDressInfoViewSimple>();
            if (partsScript != null)
            {
                if( partsType == cDressType.eDressType.Max )
                {
                    show = true;
                }
                else
                {
                    // The info is read only when a specific dress type is wanted. The Max wildcard
                    // shows every object that has the component.
                    partsInfo = partsScript.GetInfo();
                    if( partsType == partsInfo.DressType )
                    {
                        show = true;                    
                    }
                }
            }
            // Every non-null object is set explicitly, so an object hidden by an earlier filter
            // becomes visible again when it matches.
            itemObj.SetActive( show );
        }
    }

    /// <summary>
    /// アイテムのリストを、
    /// マテリアルでフィルタ。
    /// </summary>
    private static void FilterMaterialItem ( List< GameObject > itemObjList, eFilterType filterType = eFilterType.MaterialAll )
    {
        cMaterialInfoViewSimple materialScript = null;
		cMaterialInfo materialInfo = null;

        bool show = false;

        foreach ( GameObject itemObj in itemObjList )
        {
            if( itemObj == null )
                continue;

            // Reset for each object so that a previous match never carries over.
            show = false;
            // Objects without a cMaterialInfoViewSimple component end up hidden.
            materialScript = itemObj.GetComponent<cMaterialInfoViewSimple>();
            if (materialScript != null)
            {
				// MaterialAll shows any object with the component without reading its info.
				if (filterType == eFilterType.MaterialAll)
				{
					show = true;
				}
				else
				{
                    materialInfo = materialScript.GetInfo();

					// Uses the same absorbed-type rules as GetMaterialItemList, so a data list and
					// its displayed objects agree for a given filter type.
					if (filterType == eFilterType.MaterialEdit)
					{
						if (materialInfo.AbsorbedType == cMaterialType.eAbsorbedType.None)
						{	// 吸収効果なし
							show = true;
						}
					}
					else if (filterType == eFilterType.MaterialDoll)
					{
                        if ((materialInfo.AbsorbedType == cMaterialType.eAbsorbedType.DollExp)||
                            (materialInfo.AbsorbedType == cMaterialType.eAbsorbedType.DollParam))
						{	// ドール経験値 or ドールパラメータ(チャーム)
							show = true;
						}
					}
                    else if (filterType == eFilterType.MaterialDress)
                    {
                        if (materialInfo.AbsorbedType == cMaterialType.eAbsorbedType.DressParam)
                        {   // ドレスパラメータ
                            show = true;
                        }
                    }
				}
            }
            // As in the parts path, each visited object's state is overwritten, so filters do not
            // build up across calls.
            itemObj.SetActive( show );
        }
    }


    /// <summary>
    /// フィルターの名前を取得
    /// </summary>
    public static string GetFilterName(eFilterType filterType)
    {
        string filterName = string.Empty;

        // MaterialAll and MaterialEdit share one label, and a value outside the enum gives an
        // empty string.
        switch (filterType)
        {
            case eFilterType.All:
                filterName = "全部";
                break;
            case eFilterType.PartsAll:
                filterName = "ドレス";
                break;
            case eFilterType.MaterialAll:
                filterName = "マテリアル";
                break;
            case eFilterType.Hair:
                filterName = "髪型";
                break;
            case eFilterType.Ribbon:
                filterName = "髪飾";
                break;
            case eFilterType.Glasses:
                filterName = "装飾";
                break;
            case eFilterType.Body:
                filterName = "胴部ドレス";
                break;
            case eFilterType.Arm:
                filterName = "腕部ドレス";
                break;
            case eFilterType.Leg:
                filterName = "脚部ドレス";
                break;
			case eFilterType.MaterialDress:
                filterName = "ドレス強化用Ｃ";
                break;
			case eFilterType.MaterialDoll:
                filterName = "ドール強化用Ｃ";
                break;
			case eFilterType.MaterialEdit:
                filterName = "マテリアル";
                break;
        }

        return filterName;
    }
}
