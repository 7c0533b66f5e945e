/*
 * Keeps the player's held items as an ordered list and shows them in a bar of fixed slots, where
 * entry i of Items sits in ItemHolders[i]. Add and Remove either change the list and rebuild every
 * slot at once, or change the list and append an AddItem to AddQueue or RemoveQueue. Entries added
 * with animation stay flagged unfinished, so Rebuild leaves their slot empty until
 * PlayAddAnimation marks them done. The bar's Holder is tweened by Open and Close and dragged by
 * touch, which sets _dragState; CanOpen and CanClose read that state and _openTimer. The
 * combinations asset loaded in Start lets removal, HasItem and counting look inside combined
 * items, so Start must run before those calls.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class InventoryController : MonoBehaviour
{
    /// <summary>
    /// Set in Start and cleared in OnDestroy, so it is null before this component has started and
    /// after it is destroyed.
    /// </summary>
    public static InventoryController Instance;

    /// <summary>
    /// Order matters: the index of an entry is the index of the slot it is drawn in.
    /// </summary>
    [NonSerialized]
    public List<InventoryItem> Items = new List<InventoryItem>();
    [NonSerialized]
    public List<AddItem> AddQueue = new List<AddItem>(); 
    [NonSerialized]
    public List<AddItem> RemoveQueue = new List<AddItem>();

    /// <summary>
    /// Seconds of CanClose polling before the bar may close. ShowInventoryBubble and SetCloseDelay
    /// overwrite it.
    /// </summary>
    private float _closeWait = 0.5f;
    private float _openTime = 0.430f;
    private float _closeTime = 0.300f;
    /// <summary>
    /// Anchored Y of Holder when open and when closed. Dragging clamps between -137.5 and 45, a
    /// little past the open position.
    /// </summary>
    private float _openY = -121;
    private float _closeY = 45;

    public enum States
    {
        Disabled,
        Hiden,
        Opened,
        Add,
        Remove
    }

    public States CurrentState;

    /// <summary>
    /// Animator hashes of the state names, filled in Start.
    /// </summary>
    [NonSerialized]
    public Int32 StateDisabled;

    [NonSerialized]
    public Int32 StateHiden;

    [NonSerialized]
    public Int32 StateOpened;

    [NonSerialized]
    public Int32 StateAdd;

    [NonSerialized]
    public Int32 StateRemove;

    public RectTransform Holder;

    public RectTransform Pawl;
    public Image Amulet1;
    public Image Amulet2;
    public Image Amulet3;
    public Image Hand;
    public Image Amulet1on;
    public Image HandOn;

    public GameObject ItemPrefab;

    public RectTransform[] ItemHolders;
    public RectTransform AddItemHolder;
    public RectTransform AddItemContent;
    public Image AddItemRays;

    /// <summary>
    /// Starts at 0.5, but Start sets it to 2, so the bubble uses 2 seconds.
    /// </summary>
    [NonSerialized]
    public float defaultCloseDelay = 0.5f;

    [NonSerialized]
    public float rmbCloseDelay = 2f;

    /// <summary>
    /// 0 means no request, 1 means an open request (a drop low enough or a pawl tap), and 2 means a
    /// close request. Open and Close reset it to 0.
    /// </summary>
    private byte _dragState = 0;
    /// <summary>
    /// Grows only inside CanClose. PlayAddAnimation sets it to 3, so the next poll closes the bar
    /// whenever _closeWait is below 3.
    /// </summary>
    private float _openTimer = 0;

    private bool _isOnDrag;
    public bool isOnDrag
    {
        get { return _isOnDrag; }
    }

    /// <summary>
    /// Kept so that a new Open or Close can kill the running tween; otherwise two tweens would
    /// drive Holder's position at once.
    /// </summary>
    private Tweener _openTween;

    private bool _enabled = false;

    private InventoryCombinations _combinationsData;

    public bool Enabled
    {
        get { return _enabled; }
        set
        {
            _enabled = value;
            Debug.Log("ENGINE= Inventora enable::" + value);
        }
    }

    /// <summary>
    /// Each GetBehaviour call hands this controller to one Animator state behaviour, which is why
    /// the Animator must carry all five behaviours.
    /// </summary>
    private void Start()
    {
        Instance = this;
        StateDisabled = Animator.StringToHash("Disabled");
        StateHiden = Animator.StringToHash("Hiden");
        StateOpened = Animator.StringToHash("Opened");
        StateAdd = Animator.StringToHash("Add");
        StateRemove = Animator.StringToHash("Remove");

        var anim = GetComponent<Animator>();

        anim.GetBehaviour<State_Inventory_Disabled>().Controller = this;
        anim.GetBehaviour<State_Inventory_Hiden>().Controller = this;
        anim.GetBehaviour<State_Inventory_Opened>().Controller = this;
        anim.GetBehaviour<State_Inventory_Add>().Controller = this;
        anim.GetBehaviour<State_Inventory_Remove>().Controller = this;

        _combinationsData = Resources.Load<InventoryCombinations>("Data/InventoryCombinations");

        // Overrides the field initializer, so the info bubble's close delay is 2 seconds.
        defaultCloseDelay = 2f;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    #region Inventory

    /// <summary>
    /// Copies the item types in slot order; an empty inventory gives an empty array.
    /// </summary>
    public InventoryItem.ItemTypes[] GetItems()
    {
        var types = new InventoryItem.ItemTypes[Items.Count];

        for (int i = 0; i < Items.Count; i++)
        {
            types[i] = Items[i].ItemType;
        }
        
        return types;
    }

    public void Add(InventoryItem.ItemTypes itemType, bool playAnim = false, Action callback = null)
    {
        // Always appends, so a new item takes the next slot index. With playAnim the entry is
        // flagged unfinished, so Rebuild skips it.
        Items.Add(new InventoryItem(){ItemType = itemType, ItemObject = null, isAddAnimFinished = !playAnim});

        if (playAnim == true)
        {
            AddQueue.Add(new AddItem() { ItemType = itemType, PlayAnim = playAnim, Callback = callback });
        }
        else
        {
            // Without animation every slot is rebuilt, and the callback runs at once.
            Rebuild();
            Helpers.InvokeIfNotNull(callback);
        }
    }

    public void Remove(InventoryItem.ItemTypes itemType, bool playAnim = false, Action callback = null)
    {
        int index = -1;

        // Searches from the end, so the latest matching entry goes: for [Pearl, Eye, Pearl],
        // removing Pearl drops index 2.
        for (int i = Items.Count - 1; i >= 0; i--)
        {
            if (Items[i].ItemType == itemType)
            {
                index = i;
                break;
            }
        }

        if (index < 0)
        {
            // No direct match, so it tries to split a held combined item. The error is logged only
            // if that also fails.
            if (!TryRemoveFromCombinations(itemType, callback))
            {
                Debug.LogError("Can`t find item to remove::" + itemType);
            }

            return;
        }

        if (playAnim == true)
        {
            // The slot's holder object is taken before the entry is removed, because Items shrinks
            // at once while the visual removal happens later.
            RemoveQueue.Add(new AddItem { Holder = Items[index].ItemObject.Holder, Callback = callback });
            Items.RemoveAt(index);
        }
        else
        {
            Items.RemoveAt(index);
            Rebuild();
            Helpers.InvokeIfNotNull(callback);
        }
    }

    private void DeleteItem(int index)
    {
        if (ItemHolders[index] != null && ItemHolders[index].GetChild(0) != null)
        {
            Destroy(ItemHolders[index].GetChild(0).gameObject);
            Items.RemoveAt(index);
        }
    }

    /// <summary>
    /// Loads the prefab named after the enum value, instantiates it and moves its Holder into slot
    /// index at the item's Offset. Needs index to be below ItemHolders.Length.
    /// </summary>
    private void BuildItem(int index)
    {
        var itemPrefab = Resources.Load<GameObject>("Prefabs/UI/Items/" + Items[index].ItemType);

        var itemObject = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity);
        itemObject.name = Items[index].ItemType.ToString();
        var item = itemObject.GetComponent<IInventoryItem>();

        Items[index].ItemObject = item;

        ItemHolders[index].gameObject.SetActive(true);

        item.ItemObject.gameObject.SetActive(true);
        item.FlyImage.gameObject.SetActive(false);

        item.Holder.transform.parent = ItemHolders[index];
        item.Holder.transform.localScale = new Vector3(1, 1, 1);
        item.Holder.transform.localPosition = item.Offset;
        Items[index].isAddAnimFinished = true;
        // The slot's own image is made fully transparent, so only the item shows.
        ItemHolders[index].GetComponent<Image>().color = new Color(1, 1, 1, 0);
    }

    public void Rebuild()
    {
        // The first pass hides every slot and destroys its children. Destroy takes effect at the
        // end of the frame, so childCount stays stable while this loop walks the children.
        for (int i = 0; i < ItemHolders.Length; i++)
        {
            ItemHolders[i].gameObject.SetActive(false);

            if (ItemHolders[i].childCount != 0)
            {
                for (int j = 0; j < ItemHolders[i].childCount; j++)
                {
                    Destroy(ItemHolders[i].GetChild(j).gameObject);
                }
            }
        }

        // The second pass builds each finished entry into the slot with its own index, so later
        // entries keep their positions even when an unfinished one leaves a gap.
        for (int i = 0; i < Items.Count; i++)
        {
            // Entries still waiting for their add animation are built by PlayAddAnimation.
            if (!Items[i].isAddAnimFinished)
            {
                continue;
            }

            ItemHolders[i].gameObject.SetActive(true);
            BuildItem(i);
        }
    }

    private bool TryRemoveFromCombinations(InventoryItem.ItemTypes itemType, Action callback)
    {
        for (int i = 0; i < Items.Count; i++)
        {
            // Looks for a held item whose combination contains itemType; the other parts of that
            // combination (a second itemType of Pearl2x too) go back in without animation, and the
            // combined item is removed.
            int combIndex = _combinationsData.HasItemInCombination(Items[i].ItemType, itemType);

            if (combIndex >= 0)
            {
                bool taken = false;
                for (int j = 0; j < _combinationsData.Combinations[combIndex].Items.Length; j++)
                {
                    if (_combinationsData.Combinations[combIndex].Items[j] != itemType || taken)
                    {
                        // Add appends behind index i, so the RemoveAt(i) below still removes the
                        // combined entry. Each non-animated Add also rebuilds the slots.
                        Add(_combinationsData.Combinations[combIndex].Items[j], false, null);
                    }
                    else
                    {
                        taken = true;
                    }
                }

                Items.RemoveAt(i);
                // The callback runs before the final Rebuild.
                Helpers.InvokeIfNotNull(callback);
                Rebuild();

                return true;
            }
        }

        return false;
    }

    private void RemoveEmptySpaces()
    {
    }

    /// <summary>
    /// Every check sits inside the loop, so an empty inventory always gives false.
    /// </summary>
    public bool HasItem(InventoryItem.ItemTypes itemType)
    {
        for (int i = 0; i < Items.Count; i++)
        {
            if (Items[i].ItemType == itemType || 
                _combinationsData.HasItemInCombination(Items[i].ItemType, itemType) >= 0 || 
                _combinationsData.HasItemsForCombination(itemType))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Sums PartsCount over all held entries; for example, [Pearl, Pearl3x] counted for Pearl gives
    /// 1 + 3 = 4.
    /// </summary>
    public int ItemsCount(InventoryItem.ItemTypes itemType)
    {
        int itemsNum = 0;

        for (int i = 0; i < Items.Count; i++)
        {
            itemsNum += PartsCount(Items[i].ItemType, itemType);
        }

        return itemsNum;
    }

    /// <summary>
    /// How many of itemType a held item stands for: one for itself, else the count inside its
    /// combination (Pearl3x holds three pearls), as the bar stacks them.
    /// </summary>
    private int PartsCount(InventoryItem.ItemTypes heldType, InventoryItem.ItemTypes itemType)
    {
        if (heldType == itemType)
        {
            return 1;
        }
        // Parts that are themselves combinations expand recursively. A type that neither matches
        // nor is combined adds 0.
        int parts = 0;
        int combIndex = _combinationsData.isCombination(heldType);
        if (combIndex >= 0)
        {
            foreach (InventoryItem.ItemTypes part in _combinationsData.Combinations[combIndex].Items)
            {
                parts += PartsCount(part, itemType);
            }
        }
        return parts;
    }

    #endregion // Inventory

    #region InfoBubble

    public Vector2 OnPipOffset;
    public MultiObjectAnimation InfoBubble;
    public string[] InfoBubbleLinks;

    private bool _infoBubbleShow;

    /// <summary>
    /// id is a slot index. The call is ignored while a bubble is showing, when Pip is inactive, or
    /// when id is past the last item. InfoBubbleLinks is indexed by the enum's ordinal.
    /// </summary>
    public void ShowInventoryBubble(int id)
    {
        if (_infoBubbleShow || !Pip.Instance.isActive)
        {
            return;
        }

        if (id >= Items.Count)
        {
            return;
        }

        string bubbleLink = InfoBubbleLinks[(int) Items[id].ItemType];

        if (string.IsNullOrEmpty(bubbleLink))
        {
            Debug.LogError("ENGINE= Link is empty");
            return;
        }

        _closeWait = defaultCloseDelay;

        // The sequence below runs for 7 seconds: a 0.5-second scale-in, a 6-second hold and a
        // 0.5-second scale-out. OnComplete then hides the bubble and clears the flag.
        FollowingCamera.Instance.MoveToPip(0, 3, 1.5f, 1, Ease.InOutQuad);

        _infoBubbleShow = true;

        InfoBubble.GetSprite("info").gameObject.GetComponent<SingleMovie>().Path = bubbleLink;
        InfoBubble.ActivateSprite("bubble").transform.localScale = Vector3.zero;
        var bubbleT = InfoBubble.GetSprite("bubble").transform;

        InfoBubble.GetObject("HideBubbleCA").SetActive(true);

        // Declared before the sequence so the OnUpdate closure can capture it; it is assigned
        // right after creation, before Play.
        Sequence _seq = null;

        var seq = DOTween.Sequence()
            .OnComplete(() =>
            {
                bubbleT.gameObject.SetActive(false);
                _infoBubbleShow = false;
            })
            .OnUpdate(() =>
            {
                // Each update keeps the bubble 0.425 units to the right of Pip, at z -200.
                bubbleT.position = new Vector3(Pip.Instance.transform.position.x + 0.425f,
                    Pip.Instance.transform.position.y, -200);

                if (!bubbleT.gameObject.activeSelf || Globals.Instance.GameMode != Globals.GameModes.Game)
                {
                    if (_seq != null)
                    {
                        // Kill does not fire OnComplete, so the flag is cleared here and
                        // HideInventoryBubble scales the bubble out.
                        _seq.Kill();

                        _infoBubbleShow = false;
                        HideInventoryBubble();
                    }
                }
            });

        _seq = seq;

        seq.Append(bubbleT.DOScale(Vector3.one, 0.5f));
        seq.AppendInterval(6f);
        seq.Append(bubbleT.DOScale(Vector3.zero, 0.5f));
        
        seq.Play();
    }

    /// <summary>
    /// Turns off the HideBubbleCA object, then scales the bubble to zero over 0.5 seconds and
    /// deactivates it.
    /// </summary>
    public void HideInventoryBubble()
    {
        Debug.Log("Hide info bubble");

        InfoBubble.GetObject("HideBubbleCA").SetActive(false);

        InfoBubble.GetSprite("bubble").transform.DOScale(Vector3.zero, 0.5f).OnComplete(() =>
        {
            InfoBubble.GetSprite("bubble").gameObject.SetActive(false);
        });
    }

    #endregion // InfoBubble

    #region Holder

    public void SetCloseDelay(float time)
    {
        _closeWait = time;
    }


    /// <summary>
    /// True only in Game mode, while no drag is in progress, with an open request pending.
    /// </summary>
    public bool CanOpen()
    {
        if (Globals.Instance.GameMode == Globals.GameModes.Game && !_isOnDrag && _dragState == 1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Polled repeatedly, adding the frame time each call. It becomes true once the total exceeds
    /// _closeWait or a close was requested, and it resets the timer only then; with _closeWait at 2
    /// that takes about 2 seconds of polls.
    /// </summary>
    public bool CanClose()
    {
        _openTimer += Time.deltaTime;

        if (_openTimer > _closeWait || _dragState == 2)
        {
            Debug.Log("Inventory can close::" + _openTimer + "::" + _dragState + "::" + _closeWait);
            _openTimer = 0;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Tweens Holder to the open position in 0.43 seconds with an OutBack overshoot. If a later
    /// Open or Close kills this tween, the callback does not run.
    /// </summary>
    public void Open(Action callback = null)
    {
        _dragState = 0;

        if (_openTween != null)
        {
            _openTween.Kill();
        }

        _openTween = Holder.DOAnchorPos(new Vector2(0, _openY), _openTime).SetEase(Ease.OutBack).OnComplete(() =>
        {
            Helpers.InvokeIfNotNull(callback);
        });
    }

    /// <summary>
    /// Mirrors Open: tweens to the closed position in 0.3 seconds with InBack.
    /// </summary>
    public void Close(Action callback = null)
    {
        _dragState = 0;

        if (_openTween != null)
        {
            _openTween.Kill();
        }

        _openTween = Holder.DOAnchorPos(new Vector2(0, _closeY), _closeTime).SetEase(Ease.InBack).OnComplete(() =>
        {
            Helpers.InvokeIfNotNull(callback);
        });
    }

    #endregion // Holder

    #region Animations

    public void PlayAddAnimation(InventoryItem.ItemTypes itemType, Action callback)
    {
        // Takes the first unfinished entry of this type, or index 0 if there is none.
        int targetIndex = 0;

        for (int i = 0; i < Items.Count; i++)
        {
            if (Items[i].ItemType == itemType && !Items[i].isAddAnimFinished)
            {
                targetIndex = i;
                break;
            }
        }

        #region Shake, rays & item scale 0, animate move

        AddItemHolder.gameObject.SetActive(true);

        AddItemRays.rectTransform.localScale = Vector3.zero;
        AddItemContent.localScale = Vector3.zero;
        AddItemHolder.rotation = Quaternion.Euler(0f, 0f, 0f);
        AddItemRays.rectTransform.rotation = Quaternion.Euler(0f, 0f, 0f);

        #endregion // Shake, rays & item scale 0, animate move

        #region Add and colorize item

        var itemPrefab = Resources.Load<GameObject>("Prefabs/UI/Items/" + itemType);

        var itemObject = Instantiate(itemPrefab, Vector3.zero, Quaternion.identity);
        itemObject.transform.parent = AddItemContent;
        itemObject.name = itemType.ToString();
        var rectComp = itemObject.GetComponent<RectTransform>();
        var item = itemObject.GetComponent<IInventoryItem>();

        // The entry gets its object now, and Rebuild still skips it until it is marked finished.
        Items[targetIndex].ItemObject = item;

        rectComp.anchoredPosition = Vector3.zero;
        rectComp.localScale = Vector3.one;
        item.FlyImage.color = new Color(0, 0, 0, 1);

        #endregion // Add and colorize item

        // Keeps the overlay over Pip in screen pixels: a viewport point of (0.5, 0.5) on a
        // 1920x1080 screen gives (960, 540) plus OnPipOffset. The 2.75 seconds match the moment
        // the move to the slot starts.
        Delay.Instance.InvokeWithUpdate(() =>
        {
            var vp = Camera.main.WorldToViewportPoint(Pip.Instance.transform.position);
            AddItemHolder.position = new Vector3(vp.x * Screen.width + OnPipOffset.x, vp.y * Screen.height + OnPipOffset.y);
        }, 2.75f, null);

        var seq = DOTween.Sequence();

        // Timeline: content scales in from 0 to 0.8 s, rays from 0 to 0.35 s, and the image
        // flashes red from 0 to 0.5 s and back to black from 0.5 to 1.0 s. Rays rotate from 0.8 to
        // 2.3 s and shrink by 2.75 s, then the holder moves to the slot from 2.75 to 3.75 s.
        seq.Append(AddItemContent.DOScale(Vector3.one, 0.8f));

        seq.Insert(0, AddItemRays.rectTransform.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBack));

        // Color fade
        seq.Insert(0, item.FlyImage.DOColor(new Color(1, 0, 0, 1), 0.5f));
        seq.Insert(0.5f, item.FlyImage.DOColor(new Color(0, 0, 0, 1), 0.5f));

        seq.Append(AddItemRays.rectTransform.DOLocalRotate(new Vector3(0, 0, 60), 1.5f, RotateMode.Fast));
        seq.Append(AddItemRays.rectTransform.DOScale(Vector3.zero, 0.45f));
        seq.Append(AddItemHolder.DOLocalMove(ItemHolders[targetIndex].transform.localPosition + item.Offset, 1.0f));

        seq.Insert(2.75f, AddItemHolder.DOScale(new Vector3(1,1,1), 1));
        seq.Insert(2.75f, AddItemHolder.DOLocalRotate(new Vector3(0, 0, 360), 1, RotateMode.FastBeyond360));
        
        seq.AppendCallback(() =>
        {
            // targetIndex can pass the slot count when Items outgrows ItemHolders.
            if (targetIndex < ItemHolders.Length)
            {
                ItemHolders[targetIndex].gameObject.SetActive(true);
                ItemHolders[targetIndex].GetComponent<Image>().color = new Color(1, 1, 1, 0);
            }

            item.ItemObject.gameObject.SetActive(true);
            item.ItemObject.GetComponent<Image>().color = Color.white;
        });

        // The image fades from 3.75 to 4.0 s, and the holder rescales until 5.0 s.
        seq.Append(item.FlyImage.DOColor(new Color(1, 0, 0, 0), 0.25f));

        seq.Append(AddItemHolder.DOScale(Vector3.one, 1.0f));

        seq.AppendCallback(() =>
        {
            item.FlyImage.gameObject.SetActive(false);

            if (targetIndex < ItemHolders.Length)
            {
                item.Holder.transform.parent = ItemHolders[targetIndex];
            }

            AddItemHolder.gameObject.SetActive(false);

            // A Remove during the roughly 5-second animation can shrink Items, hence the bound
            // check.
            if (targetIndex < Items.Count)
            {
                Items[targetIndex].isAddAnimFinished = true;
            }

            Helpers.InvokeIfNotNull(callback);
            _openTimer = 3;
        });

        seq.Play();


        SoundManager.Instance.PlaySound("chimes");
        // The second sound plays at 4 s, when the flying image has faded.
        SoundManager.Instance.PlaySoundWithDelay("add_to_inventar", 4f);
    }

    /// <summary>
    /// The shrink tween is not part of the sequence: it starts at once and ends at 0.6 s. The
    /// sequence's two intervals delay cleanup to 1 s, and the pop sound comes at 0.65 s.
    /// </summary>
    public void PlayRemoveAnimation(GameObject itemHolder, Action callback)
    {
        var seq = DOTween.Sequence();

        seq.AppendInterval(0.5f);

        itemHolder.transform.DOScale(Vector3.zero, 0.6f).SetEase(Ease.InBack).OnStart(() =>
        {
            SoundManager.Instance.PlaySoundWithDelay("pop", 0.650f);
        });

        seq.AppendInterval(0.5f);

        seq.OnComplete(() =>
        {
            itemHolder.transform.parent.gameObject.SetActive(false);
            Destroy(itemHolder);

            // Closes only the first gap. With five slots, items in slots 0 to 3 and slot 1 just
            // hidden, slot 2's item moves into slot 1 and slot 3's into slot 2, and slot 3 is
            // hidden because slot 4 is empty.
            for (int i = 0; i < ItemHolders.Length - 1; i++)
            {
                if (!ItemHolders[i].gameObject.activeSelf && ItemHolders[i + 1].gameObject.activeSelf)
                {
                    ItemHolders[i].gameObject.SetActive(true);

                    for (int j = i; j < ItemHolders.Length - 1; j++)
                    {
                        if (ItemHolders[j + 1].childCount != 0)
                        {
                            var item = ItemHolders[j + 1].GetChild(0).GetComponent<IInventoryItem>();

                            item.Holder.transform.parent = ItemHolders[j];
                            item.Holder.transform.DOLocalMove(item.Offset, 0.5f).SetEase(Ease.OutBounce);
                        }
                        else
                        {
                            ItemHolders[j].gameObject.SetActive(false);
                        }
                    }

                    break;
                }
            }

            // Waits 0.5 seconds, the length of the bounce moves.
            Delay.Instance.InvokeWithDelay(() =>
            {
                Helpers.InvokeIfNotNull(callback);
            }, 0.5f);
        });

        seq.Play();
    }

    public void CheckForCombinations()
    {
        // Looks for a combination whose parts are all held. Each part is removed with animation,
        // and only the last removal's callback adds ResultItem, also animated.
        int combIndex = _combinationsData.HasItemsForCombination(GetItemsTypes());

        Debug.Log("ENGINE= check comb::" + combIndex);

        if (combIndex >= 0)
        {
            for (int i = 0; i < _combinationsData.Combinations[combIndex].Items.Length; i++)
            {
                if (i == _combinationsData.Combinations[combIndex].Items.Length - 1)
                {
                    Remove(_combinationsData.Combinations[combIndex].Items[i], true,
                        () => { Add(_combinationsData.Combinations[combIndex].ResultItem, true, null); });
                }
                else
                {
                    Remove(_combinationsData.Combinations[combIndex].Items[i], true, null);
                }
            }
        }
    }

    /// <summary>
    /// Same result as GetItems.
    /// </summary>
    private InventoryItem.ItemTypes[] GetItemsTypes()
    {
        var itemsTypes = new InventoryItem.ItemTypes[Items.Count];

        for (int i = 0; i < Items.Count; i++)
        {
            itemsTypes[i] = Items[i].ItemType;
        }

        return itemsTypes;
    }

    #endregion //Animations

    #region Coordinates

    /// <summary>
    /// Uses the index of the first unfinished entry, or Items.Count if every entry is finished.
    /// Cells are 200 wide from x = 100 at y = -100, so two finished items give x = 500 + offset.x.
    /// </summary>
    private Vector2 GetFreeCell(Vector2 offset)
    {
        int targetIndex = 0;

        for (int i = 0; i < Items.Count; i++)
        {
            if (!Items[i].isAddAnimFinished)
            {
                targetIndex = i;
                break;
            }

            targetIndex = i + 1;
        }

        return new Vector2(100 + targetIndex * 200 + offset.x
            , -100 + offset.y);
    }

    /// <summary>
    /// Same grid for a given index: index 1 gives (300 + offset.x, -100 + offset.y).
    /// </summary>
    private Vector3 CellCoord(int index, Vector2 offset)
    {
        return new Vector3(100 + index * 200 + offset.x
            , -100 + offset.y, 0);
    }

    /// <summary>
    /// Viewport x steps by 0.075 from 0.035, so index 2 gives 0.185, at y 0.95.
    /// </summary>
    private Vector3 CellViewportCoord(int index, Vector2 offset)
    {
        return new Vector3(0.035f + index * 0.075f, 0.95f, 0);
    }

    #endregion //Coordinates

    #region TouchInput

    public void DragInventory()
    {
        _isOnDrag = true;

        // Adds this frame's touch speed to the bar's Y, clamped between just past open (-137.5)
        // and closed (45).
        var newY = Mathf.Clamp(Holder.anchoredPosition.y + InputController.Instance.TouchSpeed.y, -137.5f, 45f);

        Holder.anchoredPosition = new Vector2(0, newY);
    }

    public void DropInventory()
    {
        Debug.Log("Drop inv" + Holder.transform.position.y + ":anchoredPOs::" + Holder.anchoredPosition);

        _isOnDrag = false;

        // Above -50 the bar counts as pulled toward closed. Outside the Hiden state this sets a
        // close request for CanClose; in Hiden it tweens closed directly.
        if (Holder.anchoredPosition.y > -50)
        {
            if (CurrentState != States.Hiden)
            {
                _dragState = 2;
            }
            else
            {
                Close(null);
            }
        }
        else
        {
            // Released lower down, the drop becomes an open request that CanOpen reports.
            _dragState = 1;
        }
    }

    public void OpenInventoryByPawlTap()
    {
        // A tap only requests opening from Hiden; other states ignore it.
        if (CurrentState == States.Hiden)
        {
            _dragState = 1;
        }
    }


    #endregion // TouchInput


    //------------------------------------------------------------
    public class AddItem
    {
        public InventoryItem.ItemTypes ItemType;
        public Boolean PlayAnim;
        public Action Callback;
        public GameObject Holder;
    }

    /// <summary>
    /// ItemObject stays null until the entry is built; isAddAnimFinished is false while an add
    /// animation is pending.
    /// </summary>
    public class InventoryItem
    {
        /// <summary>
        /// Ordinals index InfoBubbleLinks, and names form prefab paths under Prefabs/UI/Items/, so
        /// renaming or reordering values breaks both lookups.
        /// </summary>
        public enum ItemTypes
        {
            Mashroom,
            Eye,
            Crystal,
            Rollers,
            Shipastik,
            Ruchka,
            Flowers,
            Fish,
            LampSnow,
            Drum,
            LampTech,
            LampForest,
            Bugeye,
            Pearl,
            Electrug,
            Fruit,
            Energon,
            Hand,
            Seed,
            Wrench,
            LampSpace,
            Weapon,
            Pearl2x,
            Pearl3x,
            Pearl4x,
            Pearl5x,
            Bugeye2x,
            Bugeye3x,
            Bugeye4x,
            Bugeye5x,
            Ticket
        }

        public ItemTypes ItemType;
        public IInventoryItem ItemObject;

        public bool isAddAnimFinished;
    }
}
