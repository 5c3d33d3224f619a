/*
 * Moves this GameObject along a Catmull-Rom path built from points passed to SetPath. Progress is
 * kept as percentage. Each FixedUpdate converts Speed into a change of percentage using the local
 * spacing of the generated points, then places the object at the interpolated point. SetPath must
 * come before movement, because every position is read from the tween's generated points.
 */
using UnityEngine;

public class TracePath : MonoBehaviour
{
    public float Speed;                         // 一秒間に進む距離に変換する
    /// <summary>
    /// Kept in 0..1 by Clamp01 unless Loop is set.
    /// </summary>
    public float percentage;                    // 道の終わり 0〜1
    public bool LookForward;                    // 道を進む前を向くかどうか
    public bool Loop;
    
    CatmullRomTween tween;
    
    
    void Awake()
    {
        tween = new CatmullRomTween();
    }
    
    void Start()
    {
        // Copied once in Start. Move still reads this component's own Loop field on every step.
        tween.Loop = Loop;
    }
    
    // Update is called once per frame
    void Update()
    {
    }

    public void SetPath(Vector3[] path)
    {
        tween.Set(path);
    }

    void FixedUpdate()
    {
        // Speed is applied per fixed step without multiplying by deltaTime.
        Move(Speed);
    }

    /// <summary>
    /// 移動
    /// </summary>
    void Move(float distOneFrame)
    {
        if (distOneFrame == 0) {
            return;
        }
        Vector3 prevPosition = GetPosition(percentage);
        // 生成点の距離
        var dist = Vector3.Distance(GetPosition(percentage), GetPosition(percentage + 0.1f));
        
        // 生成点の距離vs進む距離
        var len = tween.pathLength * 0.1f;
        // Example: pathLength 100 and a world distance of 8 between percentage and percentage +
        // 0.1 give len 10 and tempRatio 1.25. Speed 2 then gives frameToDist 0.02, so percentage
        // grows by 0.025, which is about 0.025 * 8 / 0.1 = 2 world units.
        var tempRatio = len / dist;
        var frameToDist = distOneFrame / tween.pathLength;
        // 割合更新
        percentage = frameToDist * tempRatio + this.percentage; // 生成点の距離よりも速く、AIが進めなくなる現象が発生
        if (!Loop) {
            percentage = Mathf.Clamp01(percentage);
        }
        
        transform.position = GetPosition(percentage);
        // Facing is updated only after moving more than 0.01, so LookRotation never gets a
        // near-zero vector.
        var diff = transform.position - prevPosition;
        // 自分の進んでいる道を見つめる
        if (LookForward && diff.magnitude > 0.01f) {
            transform.rotation = Quaternion.LookRotation(diff);
        }
    }
    
    /// <summary>
    /// 点取得
    /// </summary>
    public Vector3[] GetPath()
    {
        return tween.m_PointList.ToArray();
    }
    
    /// <summary>
    /// 座標取得
    /// </summary>
    public Vector3 GetPosition(float percentage)
    {
        return tween.Interp(tween.m_GeneratePointList, percentage);
    }
    
    public Vector3 GetPositionByLength(float length)
    {
        // A path of zero length returns the origin instead of dividing by zero.
        if(tween.pathLength == 0) {
            return Vector3.zero;
        }
        // Example: length 25 on a path 100 long reads the point at 0.25.
        float percentage = length / tween.pathLength;
        return tween.Interp(tween.m_GeneratePointList, percentage);
    }
}
