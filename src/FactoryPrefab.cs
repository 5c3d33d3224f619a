using UnityEngine;
using System.Linq;

public class FactoryPrefab
{
    /// <summary>
    /// Shortcut method to Create a Game Object from a resource path.
    /// </summary>
    public static GameObject Create(string path)
    {
        // Passing a null parent leaves the copy at the scene root, and a failed load passes null
        // on to Instantiate.
        return FactoryPrefab.Create(FactoryPrefab.Load<GameObject>(path), (GameObject)null);
    }
    
    /// <summary>
    /// Shortcut method to Create a Game Object from a resource path.
    /// </summary>
    public static GameObject Create(string path, GameObject parent)
    {
        return FactoryPrefab.Create(FactoryPrefab.Load<GameObject>(path), parent);
    }
    
    /// <summary>
    /// Shortcut method to Create a Game Object from a resource path.
    /// </summary>
    public static GameObject Create(string path, GameObject parent, string name, bool awake)
    {
        return FactoryPrefab.Create(FactoryPrefab.Load<GameObject>(path), FactoryPrefab.getTransform(parent), name, awake);
    }

    /// <summary>
    /// Shortcut method to Create a Game Object from another existing Game Object.
    /// </summary>
    public static GameObject Create(GameObject original)
    {
        // The copy goes under the same parent as the original, so it lands beside it in the
        // hierarchy.
        return FactoryPrefab.Create(original, FactoryPrefab.getParentTransform(original), original.name, true);
    }

    /// <summary>
    /// Shortcut method to Create a Game Object from another existing Game Object.
    /// </summary>
    public static GameObject Create(GameObject original, string name)
    {
        return FactoryPrefab.Create(original, FactoryPrefab.getParentTransform(original), name, true);
    }
    
    /// <summary>
    /// Shortcut method to Create a Game Object from another existing Game Object.
    /// </summary>
    public static GameObject Create(GameObject original, GameObject parent)
    {
        return FactoryPrefab.Create(original, FactoryPrefab.getTransform(parent), original.name, true);
    }

    /// <summary>
    /// The original is also used to copy scale, position, rotation, layer and tag onto the new
    /// object.
    /// </summary>
    public static GameObject Create(GameObject original, Transform parent, string name, bool awake)
    {
        // Unity adds "(Clone)" to the name, so name is reassigned in Initialize when given.
        var go = Object.Instantiate( original ) as GameObject;
        return FactoryPrefab.Initialize(go, original, parent, name, awake);
    }

    public static GameObject Initialize(GameObject go, GameObject parent)
    {
        // With no original, the object is reset to unit scale at the local origin, and its
        // rotation is left as it is.
        return FactoryPrefab.Initialize(go, null, FactoryPrefab.getTransform(parent), null, true);
    }
    
    public static GameObject Initialize(GameObject go, GameObject original, Transform parent)
    {
        return FactoryPrefab.Initialize(go, original, parent, null, true);
    }
    
    public static GameObject Initialize(GameObject go, GameObject original, Transform parent, string name, bool awake)
    {
        if(name != null) go.name = name;
        // Activation is set before reparenting, so an inactive object does not run Awake on the
        // new parent.
        go.SetActive(awake);
        
        // Local values are copied after reparenting because setting the parent keeps world
        // placement and changes the local values.
        if(parent != null) go.transform.parent = parent;
        if(original != null)
        {
            go.transform.localScale    = original.transform.localScale;
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localRotation = original.transform.localRotation;
            go.layer = original.layer;
            go.tag = original.tag;
        }else{
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
        }
        
        return go;
    }

    static Transform getTransform(GameObject original)
    {
        return ( original != null ) ? original.transform : null;
    }

    static Transform getParentTransform(GameObject original)
    {
        // Returns null for a root object, which keeps the copy at the scene root.
        return ( original != null && original.transform.parent != null ) ? original.transform.parent : null;
    }
    
    public static T Load<T>(string filename) where T : Object
    {
        try{
            // A missing resource, or one of another type, gives null through "as". Callers get
            // null after an error log rather than an exception.
            var getObj =  Resources.Load(filename) as T;
            if(getObj == null)
            {
                Debug.LogError("! missing file  ...name: " + filename );
            }
            return getObj;
        }catch( System.Exception e ){
        System.Console.WriteLine("{0} Exception caught.", e);
            Debug.LogError("! missing file  ...name: " + filename );
            return null;
        }
    }
}
