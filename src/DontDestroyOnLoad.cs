/*
 * Keeps one persistent GameObject per object name across scene loads. The first Awake for a name
 * records it in a static dictionary shared by every instance and calls DontDestroyOnLoad. Any
 * later object with that name destroys itself. OnDestroy clears the flag when no object of that
 * name can be found, so a new one may persist.
 */
using UnityEngine;
using System.Collections.Generic;

public class DontDestroyOnLoad : MonoBehaviour
{
    public static Dictionary<string, bool> mObjCreated = new Dictionary<string, bool>();
    
    void Awake()
    {
        string objectName = GetObjectName();
        Debug.Log("========== DontDestroyOnLoad-Awake(" + objectName + ") ==========");
        
        // Unseen names start as false so that the lookup below cannot throw KeyNotFoundException.
        if (!mObjCreated.ContainsKey(objectName))
        {
            mObjCreated[objectName] = false;
        }
        if (!mObjCreated[objectName])
        {
            DontDestroyOnLoad(gameObject);
            mObjCreated[objectName] = true;
            Debug.Log(objectName + " create");
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        string objectName = GetObjectName();
        Debug.Log("========== DontDestroyOnLoad-OnDestroy(" + objectName + ") ==========");
        // The lookup is by name. A destroyed duplicate therefore leaves the flag set while another
        // active object with that name exists.
        GameObject go = GameObject.Find(objectName);
        if (go == null)
        {
            mObjCreated[objectName] = false;
            Debug.Log(objectName + " not exist");
        }
    }
	
	private string GetObjectName()
    {
        return this.gameObject.name;
    }
}
