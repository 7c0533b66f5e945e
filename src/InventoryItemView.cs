using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on the root of an inventory item's UI prefab (Prefabs/UI/Items/&lt;ItemType&gt;): the
/// root is the Holder moved into a slot, ItemObject the picture shown in the bar, FlyImage the
/// picture that flies in from Pip, Offset the item's place inside its slot.
/// </summary>
public class InventoryItemView : MonoBehaviour, IInventoryItem
{
    public GameObject ItemObject;
    public Image FlyImage;
    public Vector3 Offset;

    GameObject IInventoryItem.ItemObject
    {
        get { return ItemObject; }
    }

    Image IInventoryItem.FlyImage
    {
        get { return FlyImage; }
    }

    GameObject IInventoryItem.Holder
    {
        get { return gameObject; }
    }

    Vector3 IInventoryItem.Offset
    {
        get { return Offset; }
    }
}
