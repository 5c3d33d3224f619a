/*
 * A ScriptableObject that holds two serialized strings, an id and a name id, and exposes them
 * read-only to other classes.
 */
using UnityEngine;

/// <summary>
/// Mission data.
/// </summary>
public class cMissionData : ScriptableObject
{
    #region SERIALIZED_FIELD
    [SerializeField]
    private string id;
    [SerializeField]
    private string nameId;

	#endregion

    #region PROPERTY
    public string Id
    {
        get{ return this.id; }
        private set { this.id = value; }
    }
    /// <summary>
    /// Returns the stored name id as it is; no text lookup happens here.
    /// </summary>
    public string Name
    {
        get { return this.nameId; }
        private set { this.nameId = value; }
    }

	#endregion
}
