/*
 * Checks the main menu: a new game, loading a save, Charger une partie offered only when a save
 * exists, and Quitter stopping the game loop. Most tests drive the menu's private HandleInput with
 * made-up key presses and read the drawn screen. The quit test instead runs the real loop on a
 * worker task, with a startup scene that presses the keys itself.
 */
using Game.Entities;
using Game.Items;
using Game.Managers;
using Game.Scenes;
using System.Numerics;
using Xunit;

namespace Game.Tests;

public class MenuTests : TestGame
{
    [Fact]
    public void NewGameOpensTheMapWithMomoAndTheSamplePlants()
    {
        APlayer momo = NewGame();

        Assert.IsType<AExplorationScene>(AGameManager.ActiveScene);
        Assert.Equal(new Vector2(2, 18), momo.Position);
        // Row 18, column 2 of the screen shows Momo as '@'.
        Assert.Equal('@', Screen().Split('\n')[18][2]);
        Assert.Equal(4, AInventoryManager.GetInstance.GetItems().Count);
    }

    [Fact]
    public void ChosenSaveRestoresPositionLevelExperienceAndInventory()
    {
        APlayer momo = NewGame();
        momo.RestorePosition(40, 12);
        momo.RestoreData(3, 70);
        AInventoryManager.GetInstance.AddItem(new SaugeSacrée());
        ASaveManager.CreateInstance().SaveGame(momo);

        // A new start: the map is built again, from the save.
        Restart();
        // The scene cache is empty after Restart, so the exploration scene is built anew and reads
        // the pending save.
        AGameManager.CreateInstance().OnInitialize();
        AScene menu = AGameManager.ActiveScene;
        // Down reaches Charger une partie, and Enter lists the single save.
        Press(menu, "HandleInput", ConsoleKey.DownArrow, ConsoleKey.Enter);
        Render();
        Assert.Contains("► Sauvegarde ", Screen());
        Press(menu, "HandleInput", ConsoleKey.Enter);

        APlayer loaded = AGameManager.ActiveScene.FindEntity<APlayer>()!;
        Assert.Equal(new Vector2(40, 12), loaded.Position);
        Assert.Equal((3u, 70u), (loaded.Level, loaded.Experience));
        // The inventory is the one saved, with the added Sauge Sacrée last.
        Assert.Equal(
            new[] { "Herbe de Provence x3", "Lavande Sauvage x2", "Thym Doré x1", "Romarin Ancien x1", "Sauge Sacrée x1" },
            AInventoryManager.GetInstance.GetItems().Select(i => $"{i.Name} x{i.Quantity}"));
    }

    [Fact]
    public void LoadIsOfferedOnlyWithASaveAndEscapeLeavesTheList()
    {
        AGameManager.CreateInstance().OnInitialize();
        AScene menu = AGameManager.ActiveScene;
        Render();
        // With no save, the menu has only Nouvelle partie and Quitter.
        Assert.DoesNotContain("Charger une partie", Screen());

        ASaveManager.CreateInstance().SaveGame(new APlayer());
        // The save is made after the menu was opened. Down still reaches Charger une partie
        // because the entries are rebuilt on each key, and Escape puts the selection back on the
        // first entry.
        Press(menu, "HandleInput", ConsoleKey.DownArrow, ConsoleKey.Enter, ConsoleKey.Escape);
        Render();
        Assert.Contains("► Nouvelle partie", Screen());
        Assert.Contains("Charger une partie", Screen());
    }

    [Fact]
    public async Task QuitEndsTheGameLoopSoRunReturns()
    {
        Globals.StartupScene = typeof(QuitFromMenuScene);
        try
        {
            Task run = Task.Run(AWindowManager.GetInstance.Run);
            // Ten seconds bound the wait, so a loop that never stops fails the test instead of
            // hanging it.
            Assert.Same(run, await Task.WhenAny(run, Task.Delay(TimeSpan.FromSeconds(10))));
        }
        finally
        {
            // Restored so later tests start on the main menu.
            Globals.StartupScene = typeof(AMenuScene);
        }
    }

    /// <summary>
    /// Startup scene whose first tick chooses the main menu's last entry, "Quitter", by wrapping up.
    /// </summary>
    private class QuitFromMenuScene : AScene
    {
        /// <summary>
        /// A new menu is built on each tick; with no save, Up from the first entry wraps to
        /// Quitter.
        /// </summary>
        protected override void Tick() => Press(new AMenuScene(), "HandleInput", ConsoleKey.UpArrow, ConsoleKey.Enter);
    }
}
