/*
 * Checks that starting the game shows the main menu, with the game's name and version and the
 * first entry selected.
 */
using Game.Entities;
using Game.Managers;
using Game.Scenes;
using Xunit;

namespace Game.Tests;

public class StartTests : TestGame
{
    [Fact]
    public void StartActivatesTheMainMenu()
    {
        AGameManager.CreateInstance().OnInitialize();
        Render();

        Assert.IsType<AMenuScene>(AGameManager.ActiveScene);
        Assert.Contains("UltimateMomoSimulator v0.0.2", Screen());
        Assert.Contains("► Nouvelle partie", Screen());
    }
}
