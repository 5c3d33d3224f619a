using UnityEngine;


/// <summary>
/// Supplies parameter display colors from a ParameterColorContainer asset, loaded from the "Data"
/// asset bundle on first use and kept in a static field until RemoveResources unloads it.
/// </summary>
public static class cParameterColorContainerUtl
{
    //==============================================================
    /// @brief ParameterColorContainer本体
    //==============================================================
    private static ParameterColorContainer m_color;
    //==============================================================
    /// @brief 読み込み済みのParameterColorContainerを解放する
    //==============================================================
    public static void RemoveResources()
    {
        if (m_color == null) {
			return;
		}
        // Clearing the field lets the next GetColor load the asset again.
        Resources.UnloadAsset(m_color);
        m_color = null;
    }

    //==============================================================
    /// @brief ParameterColorContainerを取得する（未読み込みなら読み込む）
    //==============================================================
    private static ParameterColorContainer getColorContainer()
    {
        // A failed load leaves m_color null, so every later call tries the load again and logs
        // again.
        if (m_color != null) {
			return m_color;
		}
        var     factory = new FactoryAssetFromAssetBundle<ParameterColorContainer>();
        m_color = factory.load("Data", "ParameterColorContainer");
        if (m_color == null) {
			Debug.LogError("no ParameterColorContainer.");
		}
        return m_color;
    }
    //==============================================================
    /// @brief 指定種別のパラメータ色を取得する
    //==============================================================
    public static Color GetColor(eParamColor col0)
    {
        var         con = getColorContainer();
        if (con == null) {
			// White is the fallback when the container cannot be loaded; enum values without a
			// case get the normal color.
			return Color.white;
		}
        switch (col0) {
        case eParamColor.Normal:
            return  con.GetNormalColor();
        case eParamColor.Normal2:
            return  con.GetNormalColor2();
        case eParamColor.Up:
            return  con.GetUpColor();
        case eParamColor.Down:
            return  con.GetDownColor();
        }
		return con.GetNormalColor();
    }

    public static Color GetColor(int nDiff)
    {
        // Maps a difference to a color: positive gives Up, negative gives Down and zero gives
        // Normal. For example, +3 gives the Up color.
        eParamColor col = eParamColor.Normal;
        if (nDiff > 0) {
            col = eParamColor.Up;
        }
        else if (nDiff < 0) {
            col = eParamColor.Down;
        }
        return GetColor(col);
    }
    public static Color GetColor2(int nDiff)
    {
        // Differs from GetColor(int) only for zero, which uses Normal2.
        eParamColor col = eParamColor.Normal2;
        if (nDiff > 0) {
            col = eParamColor.Up;
        }
        else if (nDiff < 0) {
            col = eParamColor.Down;
        }
        return GetColor(col);
    }
}
