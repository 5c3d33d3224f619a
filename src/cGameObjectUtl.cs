using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// GameObject用の便利メソッドを提供するクラス
/// FindInChildren, AddComponentOnce and Component can also be called on a GameObject directly.
/// </summary>
public static class cGameObjectUtl
{
    /// <summary>
    /// 子孫から名前(またはパス)で検索する
    /// A plain name matches any descendant; a path such as "a/b" matches below any descendant.
    /// The search is depth first, so the nearest match in hierarchy order wins.
    /// </summary>
    /// <param name="root">検索元</param>
    /// <param name="name">名前 / パス</param>
    /// <returns>見つからなければnull</returns>
    public static GameObject FindInChildren(this GameObject root, string name)
    {
        if (root == null || string.IsNullOrEmpty(name))
        {
            return null;
        }
        Transform found = FindInChildren(root.transform, name);
        return (found == null) ? null : found.gameObject;
    }

    private static Transform FindInChildren(Transform parent, string name)
    {
        Transform found = parent.Find(name);
        if (found != null)
        {
            return found;
        }
        int max = parent.childCount;
        for (int i = 0; i < max; ++i)
        {
            found = FindInChildren(parent.GetChild(i), name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// コンポーネントが無ければ追加する
    /// </summary>
    /// <returns>既存または追加したコンポーネント</returns>
    public static T AddComponentOnce<T>(this GameObject obj) where T : Component
    {
        if (obj == null)
        {
            return null;
        }
        T comp = obj.GetComponent<T>();
        if (comp == null)
        {
            comp = obj.AddComponent<T>();
        }
        return comp;
    }

    /// <summary>
    /// コンポーネントを取得する(無ければ追加する)
    /// </summary>
    public static T Component<T>(this GameObject obj) where T : Component
    {
        return AddComponentOnce<T>(obj);
    }

    /// <summary>
    /// プレハブをインスタンス化して親の下に置く
    /// The clone keeps the prefab's name and local position, rotation and scale, so it can be
    /// found again by the prefab's name. A null parent leaves it at the root.
    /// </summary>
    public static GameObject CreateGameObject(Object prefab, Transform parent)
    {
        GameObject src = prefab as GameObject;
        if (src == null)
        {
            return null;
        }
        GameObject obj = Object.Instantiate(src) as GameObject;
        if (obj == null)
        {
            return null;
        }
        obj.name = src.name;

        Transform t = obj.transform;
        if (parent != null)
        {
            t.parent = parent;
        }
        t.localPosition = src.transform.localPosition;
        t.localRotation = src.transform.localRotation;
        t.localScale = src.transform.localScale;
        return obj;
    }

    /// <summary>
    /// Resourcesのパスからプレハブを読み込んでインスタンス化する
    /// </summary>
    public static GameObject CreateGameObject(string path, Transform parent)
    {
        return CreateGameObject(Resources.Load(path), parent);
    }

    /// <summary>
    /// 空のGameObjectを名前とレイヤーを指定して親の下に作る
    /// </summary>
    public static GameObject CreateGameObjectName(string name, Transform parent, int layer)
    {
        GameObject obj = new GameObject(name);
        obj.layer = layer;
        TransformUtl.Reset(obj.transform, parent);
        return obj;
    }

    /// <summary>
    /// 親を設定する
    /// With worldPositionStays false the local position, rotation and scale are kept instead of
    /// the world pose. A null parent moves the object to the root.
    /// </summary>
    public static void SetParent(GameObject obj, GameObject parent, bool worldPositionStays = true)
    {
        if (obj == null)
        {
            return;
        }
        Transform t = obj.transform;
        Transform p = (parent == null) ? null : parent.transform;
        if (worldPositionStays)
        {
            t.parent = p;
            return;
        }
        Vector3 pos = t.localPosition;
        Quaternion rot = t.localRotation;
        Vector3 scale = t.localScale;
        t.parent = p;
        t.localPosition = pos;
        t.localRotation = rot;
        t.localScale = scale;
    }

    /// <summary>
    /// 子供を全て削除する
    /// Children are detached first, so the parent counts none at once even though Destroy only
    /// takes effect at the end of the frame.
    /// </summary>
    public static void RemoveChildren(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in obj.transform)
        {
            if (child == null)
            {
                continue;
            }
            children.Add(child.gameObject);
        }
        obj.transform.DetachChildren();
        foreach (GameObject child in children)
        {
            Object.Destroy(child);
        }
    }

    /// <summary>
    /// オブジェクトを差し替える
    /// The new object takes the old one's parent and local position, rotation and scale, and the
    /// old object is destroyed.
    /// </summary>
    public static void ReplaceObject(Transform oldObj, Transform newObj)
    {
        if (oldObj == null || newObj == null)
        {
            return;
        }
        newObj.parent = oldObj.parent;
        newObj.localPosition = oldObj.localPosition;
        newObj.localRotation = oldObj.localRotation;
        newObj.localScale = oldObj.localScale;

        oldObj.parent = null;
        Object.Destroy(oldObj.gameObject);
    }

    /// <summary>
    /// コライダーの有効・無効を切り替える(子供を含む)
    /// Turning the colliders off keeps a button visible but stops it taking touches.
    /// </summary>
    public static void ChangeColiderActive(GameObject obj, bool bActive)
    {
        if (obj == null)
        {
            return;
        }
        Collider[] colliders = obj.GetComponentsInChildren<Collider>(true);
        foreach (Collider c in colliders)
        {
            c.enabled = bActive;
        }
    }

    /// <summary>
    /// レイヤーを設定する(子供を含む)
    /// </summary>
    public static void SetLayer(Transform trans, int layer)
    {
        if (trans == null)
        {
            return;
        }
        trans.gameObject.layer = layer;
        int max = trans.childCount;
        for (int i = 0; i < max; ++i)
        {
            SetLayer(trans.GetChild(i), layer);
        }
    }
}
