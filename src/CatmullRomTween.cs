using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Catmull-Romスプラインで点列をなぞる
/// Set takes the points to pass through; m_GeneratePointList adds the control points at both ends
/// (the neighbours across the join when Loop is set), so the curve runs through every point.
/// </summary>
public class CatmullRomTween
{
    /// <summary>
    /// 長さを測る時の1区間の分割数
    /// </summary>
    private const int LENGTH_DIVISION = 10;

    private bool m_loop;
    public List<Vector3> m_PointList = new List<Vector3>();
    public Vector3[] m_GeneratePointList = new Vector3[0];
    public float pathLength;

    /// <summary>
    /// ループするか. Changing it rebuilds the control points of the points already set.
    /// </summary>
    public bool Loop
    {
        get { return m_loop; }
        set
        {
            if (m_loop == value) return;
            m_loop = value;
            Build();
        }
    }

    /// <summary>
    /// 通過点を設定する
    /// </summary>
    public void Set(Vector3[] path)
    {
        m_PointList = new List<Vector3>(path);
        Build();
    }

    private void Build()
    {
        m_GeneratePointList = GeneratePoints(m_PointList, m_loop);
        pathLength = CalcLength(m_GeneratePointList);
    }

    /// <summary>
    /// 補間位置を求める
    /// t runs from 0 to 1 over the whole path; with Loop a t past 1 wraps round, otherwise it is
    /// clamped. Fewer than two points give the single point or zero.
    /// </summary>
    public Vector3 Interp(Vector3[] points, float t)
    {
        if (points == null || points.Length == 0)
        {
            return Vector3.zero;
        }
        if (points.Length < 4)
        {
            return points[0];
        }
        t = Loop ? t - Mathf.Floor(t) : Mathf.Clamp01(t);
        return CatmullRomUtl.Interp(points, t);
    }

    /// <summary>
    /// 制御点を作る
    /// </summary>
    private static Vector3[] GeneratePoints(List<Vector3> points, bool bLoop)
    {
        int cnt = points.Count;
        if (cnt < 2)
        {
            return points.ToArray();
        }
        List<Vector3> list = new List<Vector3>();
        if (bLoop)
        {
            // p[n-1], p[0] .. p[n-1], p[0], p[1]: n segments, the last one closing the loop.
            list.Add(points[cnt - 1]);
            list.AddRange(points);
            list.Add(points[0]);
            list.Add(points[1]);
        }
        else
        {
            // The end points are doubled, so the curve starts and ends on them.
            list.Add(points[0]);
            list.AddRange(points);
            list.Add(points[cnt - 1]);
        }
        return list.ToArray();
    }

    /// <summary>
    /// 曲線の長さ(折れ線近似)
    /// </summary>
    private float CalcLength(Vector3[] points)
    {
        if (points.Length < 4)
        {
            return 0.0f;
        }
        int div = (points.Length - 3) * LENGTH_DIVISION;
        float length = 0.0f;
        Vector3 prev = CatmullRomUtl.Interp(points, 0.0f);
        for (int i = 1; i <= div; ++i)
        {
            Vector3 pos = CatmullRomUtl.Interp(points, (float)i / div);
            length += Vector3.Distance(prev, pos);
            prev = pos;
        }
        return length;
    }
}
