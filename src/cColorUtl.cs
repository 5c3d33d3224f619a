using UnityEngine;

public class cColorUtl
{
    /// <summary>
    /// 補完
    /// </summary>
    /// <param name="col1"></param>
    /// <param name="col2"></param>
    /// <param name="t"></param>
    /// <returns></returns>
    public static Color Lerp(Color col1, Color col2, float t)
    {
        // Mathf.Lerp clamps t to 0..1, so for example t = 1.5 gives col2.
        float r = Mathf.Lerp(col1.r, col2.r, t);
        float g = Mathf.Lerp(col1.g, col2.g, t);
        float b = Mathf.Lerp(col1.b, col2.b, t);
        float a = Mathf.Lerp(col1.a, col2.a, t);

        return new Color(r, g, b, a);
    }
}
