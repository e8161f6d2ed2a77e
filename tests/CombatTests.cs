/*
 * Drives the fight scene through its private fields and methods, as its keys would, and checks
 * damage, defence, healing, winning, losing and fleeing. The constructor starts a new game and
 * walks Momo into Fati, so each test begins in that fight. Choose sets the menu position fields
 * and calls ExecuteSubOption directly, skipping the key handling. After a loss, the tests go on
 * through the main menu to check that a new game or a loaded save starts fresh.
 */
using Game.Entities;
using Game.Managers;
using Game.Scenes;
using System.Numerics;
using Xunit;

namespace Game.Tests;

public class CombatTests : TestGame
{
    private readonly APlayer momo;
    private readonly ACombatScene fight;

    /// <summary>
    /// Each test starts in the fight against Fati, entered by walking into her at (20,19).
    /// </summary>
    public CombatTests()
    {
        // RestorePosition puts Momo just left of Fati, and Render draws that frame before the
        // move, as the game loop does between keys.
        momo = NewGame();
        momo.RestorePosition(19, 19);
        Render();
        momo.Move(new Vector2(1, 0));
        // The move itself switches the active scene, so the fight is taken from the game manager
        // rather than built here.
        fight = (ACombatScene)AGameManager.ActiveScene;
    }

    /// <summary>
    /// Read again on each use, so it follows SetEnemy when a test swaps the opponent.
    /// </summary>
    private AEnnemie Enemy => Get<AEnnemie>(fight, "currentEnemy");

    /// <summary>
    /// Entrée on a submenu entry: option is the fight menu's line, choice the submenu's.
    /// </summary>
    private void Choose(int option, int choice)
    {
        // Setting inSubMenu by hand skips the key that opens the submenu; both values are indexes,
        // so Choose(2, 3) is the fourth line of the plant menu.
        Set(fight, "selectedOption", option);
        Set(fight, "inSubMenu", true);
        Set(fight, "selectedSubOption", choice);
        Call(fight, "ExecuteSubOption");
    }

    [Fact]
    public void AttackTakesAttackTimesMultiplierLessDefenseAtLeastOneAndTheEnemyAnswers()
    {
        // Coup de pied: 15 x 0.8 = 12, less Fati's defense 5; Fati answers 12 - 10.
        Choose(0, 1);
        // Fati loses 12 - 5 = 7, and Momo loses 2 from his 100.
        Assert.Equal((73, 98), (Enemy.Health, momo.Health));

        // Defense is written through its backing field. At 50 the blow would be negative, so the
        // one point kept at least takes Fati from 73 to 72.
        Set(Enemy, "<Defense>k__BackingField", 50);
        Choose(0, 0);
        Assert.Equal(72, Enemy.Health);
        Assert.False(Get<bool>(fight, "inSubMenu"));
    }

    [Fact]
    public void DefenceReducesTheEnemysBlow()
    {
        fight.SetEnemy(AEnnemie.CreateEnnemi2());

        // Parade halves Les baceux's 15 - 10 = 5, down to 2.
        Choose(1, 1);

        Assert.Equal((98, 120), (momo.Health, Enemy.Health));
    }

    [Fact]
    public void PlantHealsAndIsUsedUp()
    {
        // Low enough that the first plant's heal is not capped.
        momo.Health = 30;

        Choose(2, 0);
        // 30 + 15 = 45, and the first stack, the three starting Herbe de Provence, drops to 2.
        Assert.Equal(45, momo.Health);
        Assert.Equal(2, AInventoryManager.GetInstance.GetItems()[0].Quantity);

        // Romarin Ancien, the last one: healed up to the maximum and gone from the inventory.
        Choose(2, 3);
        Assert.Equal(100, momo.Health);
        Assert.DoesNotContain(AInventoryManager.GetInstance.GetItems(), i => i.Name == "Romarin Ancien");
    }

    [Fact]
    public void WinReturnsToTheMapAndLossToTheMainMenu()
    {
        // One point left, so the first attack wins, since it takes at least one.
        Enemy.Health = 1;
        Choose(0, 0);
        Assert.IsType<AExplorationScene>(AGameManager.ActiveScene);

        // The same fight scene is reused; with Momo at 1, the enemy's answer of 5 ends the fight.
        fight.SetEnemy(AEnnemie.CreateEnnemi2());
        momo.Health = 1;
        Choose(0, 0);
        Assert.IsType<AMenuScene>(AGameManager.ActiveScene);
    }

    [Fact]
    public void AfterALossNewGameStartsAfresh()
    {
        // A plant is used first, so the fresh start has to bring back the full sample stock, not
        // the two Herbe de Provence left.
        Choose(2, 0);
        momo.Health = 1;
        Choose(0, 0);

        // Enter on the menu's first entry, Nouvelle partie.
        Press(AGameManager.ActiveScene, "HandleInput", ConsoleKey.Enter);

        APlayer newMomo = AGameManager.ActiveScene.FindEntity<APlayer>()!;
        Assert.Equal((new Vector2(2, 18), 100, 1u), (newMomo.Position, newMomo.Health, newMomo.Level));
        Assert.Equal(
            new[] { "Herbe de Provence x3", "Lavande Sauvage x2", "Thym Doré x1", "Romarin Ancien x1" },
            AInventoryManager.GetInstance.GetItems().Select(i => $"{i.Name} x{i.Quantity}"));
    }

    [Fact]
    public void AfterALossTheChosenSaveIsReadAndTheMenuIsBackOnItsEntries()
    {
        // Level 3 and 70 experience are saved while Momo is still at (19,19), beside Fati.
        momo.RestoreData(3, 70);
        ASaveManager.CreateInstance().SaveGame(momo);
        momo.Health = 1;
        Choose(0, 0);

        AScene menu = AGameManager.ActiveScene;
        // Down reaches Charger une partie, the first Enter lists the saves, and the second loads
        // the first one, the newest.
        Press(menu, "HandleInput", ConsoleKey.DownArrow, ConsoleKey.Enter, ConsoleKey.Enter);

        APlayer loaded = AGameManager.ActiveScene.FindEntity<APlayer>()!;
        // The map is built again, so the loaded player is a new object, back at full health.
        Assert.NotSame(momo, loaded);
        Assert.Equal((new Vector2(19, 19), 100, 3u), (loaded.Position, loaded.Health, loaded.Level));
        Assert.False(Get<bool>(menu, "_showingSaves"));
    }

    [Fact]
    public void FleeingReturnsToTheMapAndRefusingBackToTheFight()
    {
        // Choice 1 refuses to flee: the same fight stays active, out of the submenu. Choice 0
        // returns to the map.
        Choose(3, 1);
        Assert.Same(fight, AGameManager.ActiveScene);
        Assert.False(Get<bool>(fight, "inSubMenu"));

        Choose(3, 0);
        Assert.IsType<AExplorationScene>(AGameManager.ActiveScene);
    }
}
