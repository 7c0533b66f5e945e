using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The inventory's assets and scene data, as the asset folder and the location scenes would hold
/// them. Assets (RegisterPrefabs, at registration): one item prefab per ItemTypes value at
/// Prefabs/UI/Items/&lt;ItemType&gt; (an InventoryItemView on a RectTransform root with the bar
/// picture, hidden, and the flying picture, blank art) and one bubble per item at
/// Prefabs/UI/ItemBubbles/&lt;ItemType&gt; (a TexRefsHolder with a blank texture, which the bubble's
/// SingleMovie loads). Scene (Build, from the location builder): the bar (Holder, closed at y 45)
/// with the pawl (a button that opens it) and its slots (200 px apart, each a button that shows its
/// item's bubble), the fly-in holder, and the info bubble Pip shows.
/// </summary>
public static class InventoryScene
{
    public const int SlotCount = 10;
    public const string BubblePath = "Prefabs/UI/ItemBubbles/";

    public static void RegisterPrefabs()
    {
        Simulation.Build(() =>
        {
            foreach (InventoryController.InventoryItem.ItemTypes type in Enum.GetValues(typeof(InventoryController.InventoryItem.ItemTypes)))
            {
                var item = new GameObject(type.ToString());
                item.AddComponent<RectTransform>();
                var view = item.AddComponent<InventoryItemView>();
                view.ItemObject = UIChild(item, "Item", typeof(Image)).gameObject;
                view.ItemObject.GetComponent<Image>().sprite = new Sprite();
                view.ItemObject.SetActive(false);
                view.FlyImage = (Image)UIChild(item, "Fly", typeof(Image));
                view.FlyImage.sprite = new Sprite();
                Simulation.RegisterPrefab("Prefabs/UI/Items/" + type, item);

                var bubble = new GameObject(type + "Bubble");
                bubble.AddComponent<TexRefsHolder>().Textures = new[] { new Texture2D(1, 1) };
                Simulation.RegisterPrefab(BubblePath + type, bubble);
            }
        });
    }

    public static void Build(InventoryController inventory)
    {
        inventory.Holder = (RectTransform)UIChild(inventory.gameObject, "Holder", typeof(RectTransform));
        inventory.Holder.anchoredPosition = new Vector2(0, 45);
        inventory.Holder.gameObject.AddComponent<InventoryDragArea>().Inventory = inventory;

        inventory.Pawl = (RectTransform)UIChild(inventory.Holder.gameObject, "Pawl", typeof(Button)).transform;
        inventory.Pawl.GetComponent<Button>().onClick.AddListener(inventory.OpenInventoryByPawlTap);

        inventory.ItemHolders = new RectTransform[SlotCount];
        for (int i = 0; i < SlotCount; i++)
        {
            int id = i;
            var slot = (Button)UIChild(inventory.Holder.gameObject, "Slot" + (i + 1), typeof(Button));
            slot.onClick.AddListener(() => inventory.ShowInventoryBubble(id));
            inventory.ItemHolders[i] = (RectTransform)slot.transform;
            inventory.ItemHolders[i].localPosition = new Vector3(100 + i * 200, -100, 0);
            slot.gameObject.SetActive(false);
        }

        inventory.AddItemHolder = (RectTransform)UIChild(inventory.gameObject, "AddItemHolder", typeof(RectTransform));
        inventory.AddItemRays = (Image)UIChild(inventory.AddItemHolder.gameObject, "AddItemRays", typeof(Image));
        inventory.AddItemContent = (RectTransform)UIChild(inventory.AddItemHolder.gameObject, "AddItemContent", typeof(RectTransform));
        inventory.AddItemHolder.gameObject.SetActive(false);

        var infoBubble = new GameObject("InfoBubble");
        infoBubble.transform.SetParent(inventory.transform);
        var bubble = new GameObject("bubble");
        bubble.transform.SetParent(infoBubble.transform);
        var info = new GameObject("info");
        info.transform.SetParent(bubble.transform);
        info.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Placeholder"));
        info.AddComponent<SingleMovie>().LoadType = SingleMovie.LoadTypes.Tex;
        var hide = new GameObject("HideBubbleCA");
        hide.transform.SetParent(infoBubble.transform);
        hide.SetActive(false);
        bubble.SetActive(false);
        inventory.InfoBubble = infoBubble.AddComponent<MultiObjectAnimation>();
        inventory.InfoBubble.Sprites = new[] { bubble.AddComponent<tk2dSprite>(), info.AddComponent<tk2dSprite>() };
        inventory.InfoBubble.Objects = new[] { hide };

        string[] types = Enum.GetNames(typeof(InventoryController.InventoryItem.ItemTypes));
        inventory.InfoBubbleLinks = new string[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            inventory.InfoBubbleLinks[i] = BubblePath + types[i];
        }
    }

    private static Component UIChild(GameObject parent, string name, Type type)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return typeof(RectTransform) == type ? go.AddComponent<RectTransform>() : SceneFiller.AddWithRequired(go, type);
    }
}

/// <summary>
/// Stands in for the bar's drag trigger in the scene: a drag that starts on the bar (the top fifth
/// of the screen) moves it with the finger and drops it when the finger lifts.
/// </summary>
public class InventoryDragArea : MonoBehaviour
{
    public InventoryController Inventory;

    private bool _onBar;

    void OnEnable()
    {
        InputController.OnDragGesture += OnDrag;
    }

    void OnDisable()
    {
        InputController.OnDragGesture -= OnDrag;
    }

    void OnDrag(DragGesture gesture)
    {
        if (gesture.State == GestureRecognitionState.Started)
        {
            _onBar = gesture.StartPosition.y > Screen.height * 0.8f;
        }
        if (!_onBar)
        {
            return;
        }
        if (gesture.State == GestureRecognitionState.Ended)
        {
            _onBar = false;
            Inventory.DropInventory();
        }
        else
        {
            Inventory.DragInventory();
        }
    }
}
