/*
 * ScriptableObject holding a state ID string and a point integer, kept in private serialized
 * fields and read or written through unchecked properties.
 */
using System;
using UnityEngine;

[Serializable]
public class cSupporterData : ScriptableObject
{
    [SerializeField]
    private string stateId;

    [SerializeField]
    private int point;

    public string StateId
    {
        get
        {
            return this.stateId;
        }
        set
        {
            this.stateId = value;
        }
    }

    public int Point
    {
        get
        {
            return this.point;
        }
        set
        {
            this.point = value;
        }
    }
}
