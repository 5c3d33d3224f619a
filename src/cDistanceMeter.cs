/*
 * Turns a signed distance to the opponent into what the distance display needs: which UI object to
 * use, an icon scale and a text. InRange classifies the distance against plus and minus 3.
 * ObjectName, SpriteName and LabelName build object paths from that class. ImageSize shrinks the
 * icon linearly as the gap grows, and DistanceText formats whole meters. ChangableImageSize and
 * DistanceText query the player at cPlayerManager.cPlayerCom.
 */
using System;
using UnityEngine;

[Serializable]
public class cDistanceMeter
{
    public enum eRelation
    {
        Superior,       // あいてが先行
        Inferior,       // 自分が先行
        Narrow,         // 差がない
    }

    private const float cSuperiorDistance = 3f;   // 先行基準距離
    private const float cInferiorDistance = -3f;  // 後続基準距離
    private const float MaxScale = 1.0f;          // 最大スプライトサイズ
    private const float MinScale = 0.5f;          // 最小スプライトサイズ

    public float[][] IconSizes = new float[][] { new float[2], new float[2] };

    /// <summary>
    /// Comparisons are strict, so exactly 3 or -3 counts as Narrow.
    /// </summary>
    public eRelation InRange(float dist)
    {
        if (dist > cSuperiorDistance)
        {
            return eRelation.Superior;
        }
        if (dist < cInferiorDistance)
        {
            return eRelation.Inferior;
        }
        return eRelation.Narrow;
    }

    public string ObjectName(eRelation relation)
    {
        switch (relation)
        {
            case eRelation.Superior:
                return "EnemyBack";   // 相手が前
            case eRelation.Inferior:
                return "EnemyFront";  // 相手が後
        }
        // Narrow has no object name and gives null.
        return null;
    }

    public string SpriteName(eRelation relation)
    {
        // With a null name, concatenation yields just "/Sprite", because C# treats a null string
        // operand as empty. LabelName behaves the same way.
        return ObjectName(relation) + @"/Sprite";
    }

    public string LabelName(eRelation relation)
    {
        return ObjectName(relation) + @"/Sprite/DistanceLabel";
    }

    public bool ChangableImageSize()
    {
        cRaceDoll player = cPlayerManager.GetManager().GetPlayer(cPlayerManager.cPlayerCom);
        if (player.IsGoal())
        {
            return false;
        }
        return true;
    }

    public float ImageSize(float dist)
    {
        // 距離に応じて画像サイズを変更していきます (最小で1/2になるまで)
        eRelation relation = InRange(dist); // 何処に居るか範囲を取得する

        float ratio = 0; // 一時場所

        switch (relation) // relationをswitchでそれぞれの計算等で時の処理を起す
        {
            case eRelation.Superior: // Superiorの時
                // Scale falls linearly from 1.0 at 3 to 0.5 at 20 and stays at 0.5 beyond. For
                // example, dist 11.5 gives ratio (11.5 - 3) / 17 = 0.5 and scale 0.5 * 0.5 + 0.5 =
                // 0.75.
                ratio = (dist - cSuperiorDistance) / (20.0f - cSuperiorDistance); // 一時データに(指定して計算した距離- 定数の3) / (20 - 3 = 17)；
                ratio = Mathf.Clamp01(ratio);  // 0と1に収まるようにクランプ（その値が指定した範囲におかれるように処理）
                return (1.0f - ratio) * (MaxScale - MinScale) + MinScale; // 計算した値を返す

            case eRelation.Inferior:
                // Mirror of the case above. For example, dist -11.5 gives (-11.5 + 3) / -17 = 0.5
                // and scale 0.75. At -20 and beyond, the scale is 0.5.
                ratio = (dist - cInferiorDistance) / (-20f - cInferiorDistance);
                ratio = Mathf.Clamp01(ratio); // 0と1に収まるようにクランプ（その値が指定した範囲におかれるように処理）
                return (1.0f - ratio) * (MaxScale - MinScale) + MinScale;
            default: // それ以外は
                return 1f; // 返す 1を。
        }
    }

    public string DistanceText(float dist)
    {
        eRelation relation = InRange(dist);
        // The cast truncates toward zero before the sign is dropped, so -7.8 becomes 7.
        int meter = Mathf.Abs((int)(dist));
        switch (relation)
        {
            case eRelation.Superior:
                return meter.ToString() + "m";
            case eRelation.Inferior:
                // Only in the Inferior case is "GOAL!" shown once that player has reached the
                // goal. The other cases always show meters.
                var player = cPlayerManager.GetManager().GetPlayer(cPlayerManager.cPlayerCom);
                if (player.IsGoal())
                {
                    return "GOAL!";
                }
                return meter.ToString() + "m";
            default:
                return meter.ToString() + "m";
        }
    }
}
