/*
 * Shows the inventory in the window buffer, one character per cell, and switches between a list
 * mode and a stats view for a single item. The items are taken from the global inventory when the
 * scene starts. Tick reads at most one key and sends it to the input handler for the current mode,
 * and every visible change requests a render.
 */
using Game.Items;
using Game.Managers;
using System;
using System.Collections.Generic;
using System.Numerics;

namespace Game.Scenes
{
    public class AInventoryScene : AScene
    {
        /// <summary>
        /// Starts as an empty list, so the scene still works when no inventory manager exists.
        /// </summary>
        private List<AItem> _items = new();
        private int _selectedIndex = 0;
        private bool _showingStats = false;
        private AItem? _selectedItem = null;

        public override void OnInitialize()
        {
            base.OnInitialize();
            
            // Récupérer les items depuis l'inventaire global
            var inventoryManager = AInventoryManager.GetInstance;
            if (inventoryManager != null)
            {
                _items = inventoryManager.GetItems();
            }
        }

        public override void RenderTick()
        {
            if (_showingStats)
            {
                RenderStats();
                return;
            }

            RenderInventory();
        }

        protected override void Tick()
        {
            if (!Console.KeyAvailable)
                return;

            var key = Console.ReadKey(true);

            if (_showingStats)
            {
                HandleStatsInput(key);
                return;
            }

            HandleInventoryInput(key);
        }

        private void HandleInventoryInput(ConsoleKeyInfo key)
        {
            switch (key.Key)
            {
                case ConsoleKey.UpArrow:
                    if (_items.Count > 0)
                    {
                        // Wraps around: going up from the first item selects the last one.
                        _selectedIndex = _selectedIndex > 0 ? _selectedIndex - 1 : _items.Count - 1;
                        AWindowManager.RequestRender();
                    }
                    break;

                case ConsoleKey.DownArrow:
                    if (_items.Count > 0)
                    {
                        _selectedIndex = (_selectedIndex + 1) % _items.Count;
                        AWindowManager.RequestRender();
                    }
                    break;

                case ConsoleKey.Enter:
                    if (_items.Count > 0)
                    {
                        // The item is stored when chosen, so the stats view keeps showing it even
                        // if the selection changes.
                        _selectedItem = _items[_selectedIndex];
                        _showingStats = true;
                        AWindowManager.RequestRender();
                    }
                    break;

                case ConsoleKey.Escape:
                case ConsoleKey.I:
                    ANavigationManager.GoBack();
                    break;
            }
        }

        private void HandleStatsInput(ConsoleKeyInfo key)
        {
            if (key.Key == ConsoleKey.Escape || key.Key == ConsoleKey.Enter)
            {
                _showingStats = false;
                AWindowManager.RequestRender();
            }
        }

        /// <summary>
        /// The clamp keeps the selection inside the list. With 0 items, Min gives -1 and Max lifts
        /// it back to 0; with 3 items and an old index of 5, it becomes 2.
        /// </summary>
        private void RenderInventory()
        {
            // A fight can use up the last items, so the selection is kept on the list.
            _selectedIndex = Math.Max(0, Math.Min(_selectedIndex, _items.Count - 1));
            WriteStringToBuffer(5, 2, "═══════════════ INVENTAIRE ═══════════════");
            
            if (_items.Count == 0)
            {
                WriteStringToBuffer(5, 4, "Inventaire vide");
            }
            else
            {
                for (int i = 0; i < _items.Count; i++)
                {
                    int row = 4 + i;
                    string prefix = i == _selectedIndex ? "► " : "  ";
                    string line = $"{prefix}{_items[i].Name} x{_items[i].Quantity}";
                    
                    WriteStringToBuffer(5, row, line);
                }
            }

            // The footer rows follow the list length. With 3 items the rule is on row 9 and the
            // help on row 10; with an empty list they are on rows 6 and 7, below "Inventaire vide"
            // on row 4.
            WriteStringToBuffer(5, 4 + _items.Count + 2, "═══════════════════════════════════════════");
            WriteStringToBuffer(5, 4 + _items.Count + 3, "↑/↓: Naviguer | ENTRÉE: Voir stats | I/ÉCHAP: Retour");
        }

        /// <summary>
        /// Only plants get the detail lines. Any other item shows just its title and the footer.
        /// </summary>
        private void RenderStats()
        {
            if (_selectedItem == null)
                return;

            WriteStringToBuffer(5, 2, $"=== {_selectedItem.Name} ===");

            if (_selectedItem is APlant plant)
            {
                WriteStringToBuffer(5, 4, $"Description: {plant.Description}");
                WriteStringToBuffer(5, 5, $"Guérison: {plant.Healing}");
                WriteStringToBuffer(5, 6, $"Rareté: {plant.Rarity}/5");
                WriteStringToBuffer(5, 7, $"Croissance: {plant.Growth}");
                WriteStringToBuffer(5, 8, $"Effet: {plant.Effect}");
                WriteStringToBuffer(5, 9, $"Quantité: {plant.Quantity}");
            }

            WriteStringToBuffer(5, 12, "═══════════════════════════════════════════");
            WriteStringToBuffer(5, 13, "ENTRÉE/ÉCHAP: Retour à l'inventaire");
        }

        /// <summary>
        /// Writes each character to its own cell at (x + i, y) as opaque. Nothing here wraps or
        /// clips a long string.
        /// </summary>
        private void WriteStringToBuffer(int x, int y, string content)
        {
            for (int i = 0; i < content.Length; i++)
            {
                AWindowManager.AddSymbolsToBuffer(content[i], new Vector2(x + i, y), false);
            }
        }
    }
}
