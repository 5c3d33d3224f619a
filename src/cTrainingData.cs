/*
 * Holds one training record as a Unity asset: a numeric ID, a name ID string, result character,
 * character detail and background IDs, and an order number. Each value lives in a private
 * [SerializeField] field so Unity saves it in the asset, and a public property reads and writes
 * it.
 */
using System;
using UnityEngine;

[Serializable]
public class cTrainingData : ScriptableObject
{
    [SerializeField]
    private int id;

    [SerializeField]
    private string nameId;

    [SerializeField]
    private int resultChrId;

    [SerializeField]
    private int resultChrDetailId;

    [SerializeField]
    private int resultBgId;

    [SerializeField]
    private int orderNo;

    /// <summary>
    /// None of the setters checks its value, so any int, including a negative one, is stored as
    /// given.
    /// </summary>
    public int Id
    {
        get
        {
            return this.id;
        }
        set
        {
            this.id = value;
        }
    }

    public string NameId
    {
        get
        {
            return this.nameId;
        }
        set
        {
            this.nameId = value;
        }
    }

    public int ResultChrId
    {
        get
        {
            return this.resultChrId;
        }
        set
        {
            this.resultChrId = value;
        }
    }

    public int ResultChrDetailId
    {
        get
        {
            return this.resultChrDetailId;
        }
        set
        {
            this.resultChrDetailId = value;
        }
    }

    public int ResultBgId
    {
        get
        {
            return this.resultBgId;
        }
        set
        {
            this.resultBgId = value;
        }
    }

    public int OrderNo
    {
        get
        {
            return this.orderNo;
        }
        set
        {
            this.orderNo = value;
        }
    }
}
