using UnityEngine;

public class InventoryCombinations : ScriptableObject
{
    [System.Serializable]
    public class ItemsCombination
    {
        public InventoryController.InventoryItem.ItemTypes[] Items;
        public InventoryController.InventoryItem.ItemTypes ResultItem;
    }
    public ItemsCombination[] Combinations;

    /// <summary>
    /// Returns the index of the recipe that produces testItem, if searchItem is one of that
    /// recipe's ingredients; otherwise -1.
    /// </summary>
    public int HasItemInCombination(InventoryController.InventoryItem.ItemTypes testItem, InventoryController.InventoryItem.ItemTypes searchItem) // test is combination,then is exist item with testItem
    {
        int testIndex = isCombination(testItem);
        if (testIndex >= 0)
        {
            for (int i = 0; i < Combinations[testIndex].Items.Length; i++)
            {
                if (searchItem == Combinations[testIndex].Items[i])
                {
                    return testIndex; // return combination index
                }
            }
        }
        return -1;
    }

    public int HasItemInCombinations(InventoryController.InventoryItem.ItemTypes[] testItems, InventoryController.InventoryItem.ItemTypes searchItem)
    {
        for (int i = 0; i < testItems.Length; i++)
        {
            int com = HasItemInCombination(testItems[i],searchItem);
            // First match wins, following the order of testItems.
            if (com >= 0) return com;
        }
        return -1;
    }

    /// <summary>
    /// Finds a recipe by its result; if two recipes share a result, only the first is ever found.
    /// </summary>
    public int isCombination(InventoryController.InventoryItem.ItemTypes item) // if true return combination index
    {
        for (int i = 0; i < Combinations.Length; i++)
        {
            if (item == Combinations[i].ResultItem)
                return i;
        }
        return -1;
    }



    /// <summary>
    /// Returns the first recipe whose ingredients are all in allItems, so recipe order decides
    /// ties.
    /// </summary>
    public int HasItemsForCombination(InventoryController.InventoryItem.ItemTypes[] allItems)
    {
        for (int j = 0; j < Combinations.Length; j++)
        {
            // check all combinations items in alltoos list
            if (Helpers.IsSubsetOf(Combinations[j].Items, allItems))
            {
                return j; // retur index of combination
            }
        }
        return -1;
    }

    /// <summary>
    /// True when the inventory holds every ingredient of the recipe producing item.
    /// </summary>
    public bool HasItemsForCombination(InventoryController.InventoryItem.ItemTypes item)
    {
        // item combination result.
        int index = isCombination(item);
        if (index >= 0)
        {
            // has item queue for combination
         if(   Helpers.IsSubsetOf(Combinations[index].Items, InventoryController.Instance.GetItems()))
         {
             return true;
         }
        }
        return false;
    }
}
