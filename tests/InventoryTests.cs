/*
 * Checks how the inventory merges items and how the inventory scene answers its keys. The scene is
 * driven through its two private handlers: HandleInventoryInput for the list and HandleStatsInput
 * for an item's details. The screen is read after each Render, starting from a new game's four
 * sample plants.
 */
using Game.Items;
using Game.Managers;
using Game.Scenes;
using Xunit;

namespace Game.Tests;

public class InventoryTests : TestGame
{
    [Fact]
    public void AddItemMergesItemsOfTheSameName()
    {
        AInventoryManager inventory = AInventoryManager.CreateInstance();

        inventory.AddItem(new HerbeProvence { Quantity = 3 });
        inventory.AddItem(new HerbeProvence { Quantity = 2 });
        inventory.AddItem(new SaugeSacrée());

        // Items with the same name merge: 3 + 2 = 5, and that stack keeps its place before the
        // Sauge Sacrée.
        Assert.Equal(new[] { ("Herbe de Provence", 5), ("Sauge Sacrée", 1) }, inventory.GetItems().Select(i => (i.Name, i.Quantity)));
    }

    [Fact]
    public void SelectionWrapsBothWaysAndEnterShowsTheSelectedItemsStats()
    {
        NewGame();
        ANavigationManager.NavigateTo<AInventoryScene>();
        AScene scene = AGameManager.ActiveScene;

        // Up from the first line wraps to the last, Romarin Ancien.
        Press(scene, "HandleInventoryInput", ConsoleKey.UpArrow);
        Render();
        Assert.Contains("► Romarin Ancien x1", Screen());

        // Two Downs from the last line wrap to the second, Lavande Sauvage, and Enter opens its
        // details.
        Press(scene, "HandleInventoryInput", ConsoleKey.DownArrow, ConsoleKey.DownArrow, ConsoleKey.Enter);
        Render();
        Assert.Contains("=== Lavande Sauvage ===", Screen());
        Assert.Contains("Guérison: 25", Screen());

        Press(scene, "HandleStatsInput", ConsoleKey.Escape);
        Press(scene, "HandleInventoryInput", ConsoleKey.I);
        Assert.IsType<AExplorationScene>(AGameManager.ActiveScene);
    }

    [Fact]
    public void SelectionStaysOnTheListWhenTheSelectedLastItemIsUsedUp()
    {
        NewGame();
        ANavigationManager.NavigateTo<AInventoryScene>();
        AScene scene = AGameManager.ActiveScene;
        // The selection is left on the last line, Romarin Ancien, and the scene is closed.
        Press(scene, "HandleInventoryInput", ConsoleKey.UpArrow, ConsoleKey.Escape);

        // A fight uses up the last Romarin Ancien.
        List<AItem> items = AInventoryManager.GetInstance.GetItems();
        // Removing the item from the list GetItems returns has the same effect as using it up in a
        // fight.
        items.Remove(items[^1]);

        ANavigationManager.NavigateTo<AInventoryScene>();
        Render();
        // When the scene is reopened, the selection is held to the new last line.
        Assert.Contains("► Thym Doré x1", Screen());
        Press(scene, "HandleInventoryInput", ConsoleKey.Enter);
        Render();
        Assert.Contains("=== Thym Doré ===", Screen());
    }
}
