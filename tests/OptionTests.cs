/*
 * Checks the FPS max step and the way back from the options, both after a plain scene change and
 * after a navigation with history.
 */
using Game.Managers;
using Game.Scenes;
using Xunit;

namespace Game.Tests;

public class OptionTests : TestGame
{
    [Fact]
    public void FpsMaxChangesByTenNotBelowTen()
    {
        AGameManager.ChangeScene<AOptionScene>();
        AScene options = AGameManager.ActiveScene;

        // Down reaches FPS max, and Right adds 10 to the 90 set by Restart.
        Press(options, "HandleInput", ConsoleKey.DownArrow, ConsoleKey.RightArrow);
        Assert.Equal(100, Globals.GameMaxFPS);

        Globals.GameMaxFPS = 15;
        // 15 - 10 = 5 is raised to the floor of 10.
        Press(options, "HandleInput", ConsoleKey.LeftArrow);
        Assert.Equal(10, Globals.GameMaxFPS);
    }

    [Fact]
    public void ResumeGoesBackToTheMapWhetherOpenedWithEscapeOrO()
    {
        NewGame();
        AScene map = AGameManager.ActiveScene;

        // Échap on the map.
        AGameManager.ChangeScene<AOptionScene>();
        AScene options = AGameManager.ActiveScene;
        // Two Downs reach Reprendre.
        Press(options, "HandleInput", ConsoleKey.DownArrow, ConsoleKey.DownArrow, ConsoleKey.Enter);
        Assert.Same(map, AGameManager.ActiveScene);

        // O on the map.
        ANavigationManager.NavigateTo<AOptionScene>();
        // The same cached scene comes back with its selection still on Reprendre.
        Press(options, "HandleInput", ConsoleKey.Enter);
        Assert.Same(map, AGameManager.ActiveScene);
    }
}
