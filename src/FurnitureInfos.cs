using UnityEngine;

/// <summary>
/// The price a shop entry shows, copied from its template by ShopManager.
/// </summary>
public class FurnitureInfos : MonoBehaviour
{
    public int pricetag;
}
