using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The parts of an inventory item's UI prefab that InventoryController moves and colours.
/// </summary>
public interface IInventoryItem
{
    GameObject ItemObject { get; }
    Image FlyImage { get; }
    GameObject Holder { get; }
    Vector3 Offset { get; }
}
