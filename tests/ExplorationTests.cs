/*
 * Checks walking on the map, transparent map drawing, Momo's dialogue, the chest, experience,
 * stamina, scene caching and entering fights. Before each move, a test places Momo with
 * RestorePosition and calls Render, so the drawn frame matches his spot, as the game loop draws
 * between key presses. The expected positions come from the map: Momo starts at (2,18), the chest
 * is at (10,18), Fati is at (20,19) and Les baceux is just above (30,11).
 */
using Game.Entities;
using Game.Managers;
using Game.Scenes;
using System.Numerics;
using Xunit;

namespace Game.Tests;

public class ExplorationTests : TestGame
{
    [Fact]
    public void MomoWalksOntoWalkableCellsAndBlankOrOffMapCellsStopHim()
    {
        APlayer momo = NewGame();

        // Right from the start cell (2,18) lands on (3,18).
        momo.Move(new Vector2(1, 0));
        Assert.Equal(new Vector2(3, 18), momo.Position);

        // The map is 100 columns wide: the blank cell beyond its edge blocks.
        momo.RestorePosition(99, 18);
        Render();
        // From column 99, Right would reach column 100, past the map's edge, so Momo stays put.
        momo.Move(new Vector2(1, 0));
        Assert.Equal(new Vector2(99, 18), momo.Position);

        momo.RestorePosition(0, 18);
        Render();
        // Column 0 is the left edge, so a step to -1 is refused the same way.
        momo.Move(new Vector2(-1, 0));
        Assert.Equal(new Vector2(0, 18), momo.Position);
    }

    [Fact]
    public void MapDrawnWithTransparencyLeavesItsTransparentCellsOut()
    {
        // A one-line map of two cells is drawn over a row that already holds CC, so any cell left
        // out shows the C below it.
        string map = Path.GetTempFileName();
        File.WriteAllText(map, "#_");
        AWindowManager.AddStringToBuffer(0, 0, "CC");

        // With transparency on, the '#' cell is skipped and the C stays, while '_' is drawn; with
        // it off, both cells overwrite.
        AWindowManager.AddMapToBuffer(map, "Transparent_Test", transparent: true);
        Assert.StartsWith("C_", Screen());

        AWindowManager.AddMapToBuffer(map, "Transparent_Test", transparent: false);
        Assert.StartsWith("#_", Screen());
    }

    [Fact]
    public void DialogueShowsMomosThreeMessagesThenCloses()
    {
        APlayer momo = NewGame();

        // Each press shows the next message in the dialogue box.
        foreach (string message in new[] { "Bonjour, je suis Momo !", "Utilise les flèches pour te déplacer.", "Bonne exploration !" })
        {
            momo.DialogueTrigger();
            Render();
            Assert.Contains($"| {message}", Screen());
        }

        // A fourth press closes the dialogue, so its continue prompt is gone.
        momo.DialogueTrigger();
        Render();
        Assert.DoesNotContain("Appuyez sur D pour continuer...", Screen());
    }

    [Fact]
    public void ChestGivesOneSaugeSacreeOnlyTheFirstTime()
    {
        APlayer momo = NewGame();
        // One cell left of the chest at (10,18).
        momo.RestorePosition(9, 18);
        Render();

        // The key's tick: the move onto the chest at (10,18), then the chest check.
        momo.Move(new Vector2(1, 0));
        // Called by hand, as the key's tick does after the move.
        Call(momo, "CheckChestCollision");
        Render();
        Assert.Contains("| Tu as trouvé un coffre !", Screen());
        Assert.Equal(1, AInventoryManager.GetInstance.GetItems().Single(i => i.Name == "Sauge Sacrée").Quantity);

        // The dialogue is advanced twice, then Momo steps off and back onto the chest; the count
        // stays at 1.
        momo.DialogueTrigger();
        momo.DialogueTrigger();
        momo.Move(new Vector2(-1, 0));
        Render();
        momo.Move(new Vector2(1, 0));
        Call(momo, "CheckChestCollision");
        Assert.Equal(1, AInventoryManager.GetInstance.GetItems().Single(i => i.Name == "Sauge Sacrée").Quantity);
    }

    [Fact]
    public void ExperienceLevelsUpAtHundredAndKeepsTheRest()
    {
        APlayer momo = NewGame();
        // 95 + 10 = 105 reaches 100: level 2, with the 5 left over kept.
        momo.RestoreData(1, 95);

        momo.UpdateExperience(10);

        Assert.Equal((2u, 5u), (momo.Level, momo.Experience));
    }

    [Fact]
    public void StaminaStaysWithinZeroAndHundredAndRechargesTenASecond()
    {
        APlayer momo = NewGame();

        // A drop of 150 is held at 0.
        momo.UpdateStamina(-150);
        Assert.Equal(0, momo.Stamina);

        // With GameMaxTPS set to 1 by Restart, one fixed tick stands for one second and adds 10.
        AGameManager.CreateInstance().FixedTick();
        Assert.Equal(10, momo.Stamina);

        // 10 + 250 is held at 100.
        momo.UpdateStamina(250);
        Assert.Equal(100, momo.Stamina);
    }

    [Fact]
    public void CachedSceneThatBecomesActiveAgainIsDrawn()
    {
        NewGame();
        AGameManager.ChangeScene<AInventoryScene>();
        Render();
        AGameManager.ChangeScene<AExplorationScene>();
        Render();
        Assert.DoesNotContain("INVENTAIRE", Screen());

        // The inventory scene comes back from the cache and must be drawn again, not left hidden
        // behind the map.
        AGameManager.ChangeScene<AInventoryScene>();
        Render();
        Assert.Contains("INVENTAIRE", Screen());
    }

    [Fact]
    public void WalkingIntoAnEnemyOpensTheFightAgainstIt()
    {
        APlayer momo = NewGame();
        // From (19,19), one step right reaches Fati at (20,19); the move alone opens the fight.
        momo.RestorePosition(19, 19);
        Render();

        momo.Move(new Vector2(1, 0));

        ACombatScene fight = Assert.IsType<ACombatScene>(AGameManager.ActiveScene);
        Assert.Equal("Fati", Get<AEnnemie>(fight, "currentEnemy").Name);
        // The fight holds the same player object as the map.
        Assert.Same(momo, Get<APlayer>(fight, "currentPlayer"));

        // Back on the map, a step up from (30,11) meets the second enemy.
        AGameManager.ChangeScene<AExplorationScene>();
        momo.RestorePosition(30, 11);
        Render();
        momo.Move(new Vector2(0, -1));
        Assert.Equal("Les baceux", Get<AEnnemie>(AGameManager.ActiveScene, "currentEnemy").Name);
    }
}
