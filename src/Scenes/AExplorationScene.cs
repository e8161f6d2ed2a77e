/*
 * Builds the exploration scene. It makes sure an inventory exists and seeds it with sample plants
 * if it is empty, then spawns the player and applies any pending save data. The save sets
 * position, level and experience, and replaces the inventory with items rebuilt from their saved
 * type names. Two enemies are then spawned at fixed positions. On each render tick, the map file
 * is added to the window buffer before the base render runs.
 */
using Game.Items;
using Game.Managers;
using System.Numerics;
using Game.Data;
using System;

namespace Game.Scenes
{
    public class AExplorationScene : AScene
    {
        public override void OnInitialize()
        {
            base.OnInitialize();

            // Load inventory first before spawning player
            var inventory = AInventoryManager.GetInstance ?? AInventoryManager.CreateInstance();
            if (inventory.GetItems().Count == 0)
            {
                inventory.InitializeWithSamplePlants();
            }

            // spawn player BEFORE ennemy
            var player = SpawnEntity<Game.Entities.APlayer>();
            player.Name = "Momo";
            Console.WriteLine(player.Name + " have been spawned and ready to deal.");

            // Restore saved data if pending
            var pendingData = ASaveManager.GetPendingLoadData();
            if (pendingData != null)
            {
                player.RestorePosition(pendingData.PlayerX, pendingData.PlayerY);
                player.RestoreData(pendingData.PlayerLevel, pendingData.PlayerExperience);
                
                // Restore inventory
                inventory.Clear();
                foreach (var itemData in pendingData.Inventory)
                {
                    var item = CreateItemFromType(itemData.Type);
                    if (item != null)
                    {
                        item.Quantity = itemData.Quantity;
                        inventory.AddItem(item);
                    }
                }
                Console.WriteLine($"Sauvegarde chargée: Position ({pendingData.PlayerX}, {pendingData.PlayerY})");
            }

            //ennemies
            var ennemy = SpawnEntity<Game.Entities.AEnnemie>();
            ennemy.Position = new Vector2(20, 19);
            
            var enemyWithCooldown = SpawnEntity<Game.Entities.AEnnemie>();
            enemyWithCooldown.Position = new Vector2(30, 10);
            enemyWithCooldown.SetSymbol(":");
        }

        /// <summary>
        /// Maps a saved type name to a new plant object with default values, whose quantity the
        /// caller then sets. Any name not listed gives null.
        /// </summary>
        private AItem? CreateItemFromType(string typeName)
        {
            return typeName switch
            {
                "HerbeProvence" => new HerbeProvence(),
                "LavandeSauvage" => new LavandeSauvage(),
                "ThymDoré" => new ThymDoré(),
                "RomarinAncien" => new RomarinAncien(),
                "SaugeSacrée" => new SaugeSacrée(),
                _ => null
            };
        }

        public override void RenderTick()
        {
            // Add terrain map to render buffer
            AWindowManager.AddMapToBuffer("Files/exploration_map.txt", "Exploration_Map", transparent: true);

            base.RenderTick();
        }
    }
}
