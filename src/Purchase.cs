/*
 * Plain data holders for product listings and purchase transaction results.
 */
using UnityEngine;

public class ProductData
{
    public string Label;
    public string Price;
}

public class PurchaseData
{
    public string TransactionID;
    public string Receipt;
}
