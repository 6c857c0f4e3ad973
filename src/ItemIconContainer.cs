using UnityEngine;

/// <summary>
/// An item's icon; itemData is the RifleData, BulletData or ArmData of its tab.
/// </summary>
public class ItemIconContainer : MonoBehaviour
{
    public object itemData;
}
