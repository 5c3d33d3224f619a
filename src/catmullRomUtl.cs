using UnityEngine;

/// <summary>
/// Catmull-Romのスプライン補間処理クラス
/// </summary>
public class CatmullRomUtl
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CatmullRomUtl() { }

    /// <summary>
    /// p1-p2 を結んだ直線上の t の位置を求める (t は 0～1)
    /// </summary>
    /// <param name="p0">p0の座標ベクトル</param>
    /// <param name="p1">p1の座標ベクトル</param>
    /// <param name="p2">p2の座標ベクトル</param>
    /// <param name="p3">p3の座標ベクトル</param>
    /// <param name="t">0～1の比率</param>
    /// <returns>補間座標ベクトル</returns>
    public static Vector3 getPosByCatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        // Each tangent is half the chord between its neighbours. The curve passes through p1 at t
        // = 0 and p2 at t = 1; p0 and p3 only shape it.
        Vector3 v0 = (p2 - p0)*0.5f;
        Vector3 v1 = (p3 - p1)*0.5f;
        return (2.0f*p1 - 2.0f*p2 + v0 + v1)*t*t*t + 
            (-3.0f*p1 + 3.0f*p2 - 2.0f*v0 - v1)*t*t + v0*t + p1;
    }

    /// <summary>
    /// Catmull-Romスプライン補完を行う関数
    /// </summary>
    /// <param name="points">補完する座標ベクトルの配列</param>
    /// <param name="t">補完位置。配列内の時刻を指定するのでなくて、配列全体の時刻であることに注意。</param>
    /// <returns>補完された位置ベクトル</returns>
    public static Vector3 Interp(Vector3[] points, float t)
    {
        // There are Length - 3 segments, so at least four points are needed. With six points, t =
        // 0.5 gives segment 1 at tn = 0.5. At t = 1, n is clamped to 2 and tn = 1, which ends on
        // points[4]. A t outside 0 to 1 indexes outside the array.
        int p = points.Length - 3;
        int n = Mathf.Min(Mathf.FloorToInt(t * p), p - 1);    // times[n] <= v < times[n+1] になるn
        float tn = t * p - n;                                        // tn:times[n]～times[n+1]の正規化された時刻(0～1)
        Vector3 p0 = points[n];
        Vector3 p1 = points[n + 1];
        Vector3 p2 = points[n + 2];
        Vector3 p3 = points[n + 3];
        return getPosByCatmullRom(p0, p1, p2, p3, tn);
    }
}
