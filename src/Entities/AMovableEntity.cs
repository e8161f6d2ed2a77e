/*
 * Moves an entity one step and uses the target cell of the last drawn frame to decide between
 * blocking, moving or starting a fight. The cell's colors are matched back to a ParsingMap symbol.
 * When the player in an exploration scene meets ';' or ':', the matching preset enemy is built,
 * the game switches to ACombatScene and both fighters are handed to it. Every path requests a
 * render.
 */
using Game.Managers;
using Game.Scenes;
using System.Numerics;

namespace Game.Entities;

public class AMovableEntity : AEntity
{
    private int Velocity = 1;

    public void Move(Vector2 direction)
    {
        // With Velocity 1 a unit direction moves one cell, e.g. (1,0) from (5,3) gives (6,3).
        Vector2 offset = direction * Velocity;
        Vector2 newPosition = Position + offset;

        var parsingInf = AWindowManager.GetParsingInfFromScreen((int)newPosition.X, (int)newPosition.Y);
        bool isWalkable = parsingInf.bIsWalkable;

        // Check if this is an enemy entity (';' or ':')
        char enemySymbol = '\0';
        // The first entry whose foreground and background both match wins, so symbols sharing
        // colors resolve by enumeration order.
        foreach (var kvp in Globals.ParsingMap)
        {
            if (kvp.Value.Item1 == parsingInf.FGColor && kvp.Value.Item2 == parsingInf.BGColor)
            {
                enemySymbol = kvp.Key;
                break;
            }
        }

        // The enemy's cell is never entered; the position stays as it was.
        if (enemySymbol == ';' || enemySymbol == ':')
        {
            // Change to combat scene only if in exploration
            if (Owner is AExplorationScene explorationScene && this is APlayer player)
            {
                var enemy = enemySymbol == ';' ? AEnnemie.CreateEnnemi1() : AEnnemie.CreateEnnemi2();
                AGameManager.ChangeScene<ACombatScene>();
                
                // ActiveScene is read again after the switch, so whichever combat scene is now
                // active, cached or new, receives the enemy and player.
                if (AGameManager.ActiveScene is ACombatScene combatScene)
                {
                    combatScene.SetEnemy(enemy);
                    combatScene.SetPlayer(player);
                }
            }
            AWindowManager.RequestRender();
            return;
        }

        // Position changes only when the flag is false; off-screen or unlisted cells report true
        // and keep the entity where it is.
        if (!isWalkable)
            Position = newPosition;

        AWindowManager.RequestRender();
    }
}
