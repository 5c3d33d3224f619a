/*
 * Converts material categories between the master-data enums (eMaterialComposedType,
 * eMaterialAbsorbedType) and this class's own enums, and builds material icon sprite names. Each
 * conversion is a switch with a fallback, so unmapped values become Max, non, None or DKEY instead
 * of failing. For every mapped member the bonus and absorbed conversions are inverses, so
 * converting there and back returns the original value.
 */
using System;
using EvviNix.Game.Const;

/// <summary>
/// 素材タイプ
/// </summary>
public class cMaterialType
{
    /// <summary>
    /// ボーナスタイプ
    /// </summary>
    public enum eBonusType
    {
        Power,          // パワー
        Speed,          // スピード
        Stamina,        // スタミナ
        Cute,           // キュート

        Deceleration,   // 減衰
        Heat,           // 熱血
        Radiation,      // 冷静
        /// <summary>
        /// Skill has no composed-type counterpart, so it converts to non and never comes back from
        /// master data.
        /// </summary>
        Skill,          // スキル
        /// <summary>
        /// Max equals the count of real bonus types, and None shares its value, so a test for None
        /// also matches Max.
        /// </summary>
        Max,
        None = Max
    }

    /// <summary>
    /// 吸収タイプ
    /// </summary>
    public enum eAbsorbedType
    {
        /// <summary>
        /// None is also the fallback for DKEY and for any unknown master value.
        /// </summary>
        None,           // 不明
        DollExp,        // ドールのキャラ経験値を増やす素材
        DollParam,      // ドールのパラメータを増やす素材
        DressParam,     // 強化ドレスのパラメータを増やす素材
    }

    /// <summary>
    /// 素材ボーナスタイプからマスデバの素材ボーナスタイプへの変換
    /// </summary>
    public static eBonusType ConvertComposedTypeToBonusType( eMaterialComposedType type )
    {
        eBonusType bonus = eBonusType.Max;
        switch ( type )
        {
            case eMaterialComposedType.SPD: bonus = eBonusType.Speed; break;
            case eMaterialComposedType.POW: bonus = eBonusType.Power; break;
            case eMaterialComposedType.DEC: bonus = eBonusType.Deceleration; break;
            case eMaterialComposedType.STM: bonus = eBonusType.Stamina; break;
            case eMaterialComposedType.HEA: bonus = eBonusType.Heat; break;
            case eMaterialComposedType.RAD: bonus = eBonusType.Radiation; break;
            case eMaterialComposedType.CUT: bonus = eBonusType.Cute; break;
            // Covers non and any composed type outside the seven listed.
            default:                        bonus = eBonusType.Max; break; 
        }
        return bonus;
    }

    /// <summary>
    /// マスデバの素材ボーナスタイプから素材ボーナスタイプへの変換
    /// </summary>
    public static eMaterialComposedType ConvertBonusTypeToComposedType( eBonusType type )
    {
        eMaterialComposedType composed = eMaterialComposedType.non;
        switch ( type )
        {
            case eBonusType.Speed:      composed = eMaterialComposedType.SPD; break;
            case eBonusType.Power:      composed = eMaterialComposedType.POW; break;
            case eBonusType.Deceleration:composed = eMaterialComposedType.DEC; break;
            case eBonusType.Stamina:    composed = eMaterialComposedType.STM; break;
            case eBonusType.Heat:       composed = eMaterialComposedType.HEA; break;
            case eBonusType.Radiation:  composed = eMaterialComposedType.RAD; break;
            case eBonusType.Cute:       composed = eMaterialComposedType.CUT; break;
            default:                    composed = eMaterialComposedType.non; break; 
        }
        return composed;
    }

    /// <summary>
    /// マスデバの素材吸収タイプを素材吸収タイプへの変換
    /// </summary>
    public static eAbsorbedType ConvertMaterialAbsorbedTypeToAbsorbedType( eMaterialAbsorbedType type )
    {
        eAbsorbedType absorbed = eAbsorbedType.None;
        switch ( type )
        {
            case eMaterialAbsorbedType.DEXP: absorbed = eAbsorbedType.DollExp; break;
            case eMaterialAbsorbedType.DPRM: absorbed = eAbsorbedType.DollParam; break;
            case eMaterialAbsorbedType.PPRM: absorbed = eAbsorbedType.DressParam; break;
            default: absorbed = eAbsorbedType.None; break;
        }
        return absorbed;
    }

    /// <summary>
    /// 素材吸収タイプをマスデバの素材吸収タイプへの変換
    /// </summary>
    public static eMaterialAbsorbedType ConvertAbsorbedTypeToMaterialAbsorbedType( eAbsorbedType type )
    {
        // DKEY is both the starting value and the default, mirroring None in the other direction.
        eMaterialAbsorbedType absorbed = eMaterialAbsorbedType.DKEY;
        switch ( type )
        {
            case eAbsorbedType.DollExp:     absorbed = eMaterialAbsorbedType.DEXP; break;
            case eAbsorbedType.DollParam:   absorbed = eMaterialAbsorbedType.DPRM; break;
            case eAbsorbedType.DressParam:  absorbed = eMaterialAbsorbedType.PPRM; break;
            default:                        absorbed = eMaterialAbsorbedType.DKEY; break;
        }
        return absorbed;
    }

    //============================================================
    /// <summary>
    /// 素材アイコン名返却
    /// </summary>
    //============================================================
    public static string GetMaterialSpriteName(eMaterialAbsorbedType type, string colorName)
    {
        string typeStr   = "mate";
        // A null or empty colour falls back to pink.
        string colorStr  = (String.IsNullOrEmpty(colorName))?"pink":colorName;

        // 基本素材のアイコンのパスのみ
        switch (type)
        {
            // Only PPRM materials use the chip icon; all other absorbed types, DKEY included, use
            // mate. Example: PPRM with blue gives icon_chip_blue, and DEXP with no colour gives
            // icon_mate_pink.
            case eMaterialAbsorbedType.PPRM:
                typeStr = "chip";
                break;
            default:
                typeStr = "mate";
                break;
        }

        return string.Format("icon_{0}_{1}", typeStr, colorStr);
    }
}
