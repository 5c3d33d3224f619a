/*
 * Extension methods on Unity's Transform. One resets local position, rotation and scale,
 * optionally after reparenting. The others set the active state of a transform's own GameObject,
 * of each direct child, or of one child found by name.
 */
using UnityEngine;

/// <summary>
/// Transform用の便利メソッドを提供するクラス
/// </summary>
public static class TransformUtl
{
    /// <summary>
    /// 位置・回転・スケールをリセットする
    /// parentが指定された場合は親に設定する
    /// </summary>
    /// <param name="self">Transform</param>
    /// <param name="parent">親</param>
    public static void Reset(this Transform self, Transform parent = null)
    {
        if (self == null)
        {
            return;
        }
        if (parent != null)
        {
            // Reparenting comes before the reset so the identity values apply relative to the new
            // parent; the parent setter alone keeps the old world placement.
            self.parent = parent;
        }

        self.localRotation = Quaternion.identity;
        self.localScale = Vector3.one;
        self.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 自身のGameObjectのSetActiveを設定
    /// </summary>
    /// <param name="self"></param>
    /// <param name="bActive"></param>
    public static void SetActive(this Transform self, bool bActive)
    {
        self.gameObject.SetActive(bActive);
    }

    /// <summary>
    /// 子供全員にSetActiveを設定する
    /// </summary>
    /// <param name="self"></param>
    /// <param name="bActive"></param>
    public static void SetActiveChildren(this Transform self, bool bActive)
    {
        // Only direct children are visited, so deeper descendants keep their own active flags.
        int max = self.childCount;
        for (int i = 0; i < max; ++i)
        {
            Transform trChild = self.GetChild(i);
            if (trChild == null)
            {
                continue;
            }
            // This calls the SetActive extension above, which acts on the child's GameObject.
            trChild.SetActive(bActive);
        }
    }

    /// <summary>
    /// 名前指定で子供のSetActiveを設定する
    /// </summary>
    /// <param name="self"></param>
    /// <param name="childName"></param>
    /// <param name="bActive"></param>
    public static void SetActiveChild(this Transform self, string childName, bool bActive)
    {
        if (string.IsNullOrEmpty(childName))
        {
            return;
        }

        // FindChild looks among the children by name and also accepts a slash-separated path to
        // reach deeper ones.
        Transform target_transform = self.FindChild(childName);
        if (target_transform == null)
        {
            return;
        }

        target_transform.SetActive(bActive);
    }
}
