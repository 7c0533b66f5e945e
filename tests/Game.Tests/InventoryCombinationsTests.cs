/*
 * Checks the inventory's combination rules against the asset from Resources:
 * HasItemsForCombination returns an index into Combinations for held items, or -1, and
 * HasItemInCombination returns the held result's recipe index when the other item belongs to that
 * recipe, or -1.
 */
using UnityEngine;
using Xunit;
using Item = InventoryController.InventoryItem.ItemTypes;

/// <summary>
/// The inventory's combination rules, over the data asset the inventory loads.
/// </summary>
public class InventoryCombinationsTests
{
    private static InventoryCombinations Load()
    {
        return Resources.Load<InventoryCombinations>("Data/InventoryCombinations");
    }

    [Fact]
    public void TwoPearlsMakePearl2xButOneDoesNotAndTheFirstCompleteRecipeWins()
    {
        var data = Load();

        int index = data.HasItemsForCombination(new[] { Item.Eye, Item.Pearl, Item.Pearl });
        // Extra items beyond a recipe still allow a match; the expected result is Pearl3x.
        int first = data.HasItemsForCombination(new[] { Item.Bugeye, Item.Pearl2x, Item.Pearl, Item.Bugeye });

        Assert.Equal(Item.Pearl2x, data.Combinations[index].ResultItem);
        // A single pearl completes no recipe.
        Assert.Equal(-1, data.HasItemsForCombination(new[] { Item.Eye, Item.Pearl }));
        Assert.Equal(Item.Pearl3x, data.Combinations[first].ResultItem);
    }

    [Fact]
    public void AnItemIsFoundOnlyInTheRecipeOfTheItemHeld()
    {
        var data = Load();

        // A match returns the same index isCombination gives for the held item.
        Assert.Equal(data.isCombination(Item.Pearl3x), data.HasItemInCombination(Item.Pearl3x, Item.Pearl));
        Assert.Equal(-1, data.HasItemInCombination(Item.Pearl3x, Item.Bugeye));
        // Pearl is not a combination result, so it has no recipe to search.
        Assert.Equal(-1, data.HasItemInCombination(Item.Pearl, Item.Pearl));
        Assert.Equal(-1, data.isCombination(Item.Ticket));
    }
}
