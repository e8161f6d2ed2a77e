using Game.Data;
using Game.Managers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Game.Scenes
{
    /// <summary>
    /// Main menu: a new game, loading a save when one exists, quitting. Loading switches the list to
    /// the saves, newest first.
    /// </summary>
    public class AMenuScene : AScene
    {
        private int _selectedIndex = 0;
        private bool _showingSaves = false;
        private List<SaveData> _saves = new();

        /// <summary>
        /// Built again for each key and render, so a save made since the menu was opened is offered.
        /// </summary>
        private List<string> GetEntries()
        {
            var entries = new List<string> { "Nouvelle partie" };
            if (ASaveManager.CreateInstance().HasSaveFile())
                entries.Add("Charger une partie");
            entries.Add("Quitter");
            return entries;
        }

        /// <summary>
        /// The lines listed: the saves' names while choosing one, else the menu's entries.
        /// </summary>
        private List<string> GetLines() => _showingSaves ? _saves.Select(s => s.SaveName).ToList() : GetEntries();

        public override void RenderTick()
        {
            base.RenderTick();

            AWindowManager.AddStringToBuffer(5, 2, $"═══════════════ {Globals.GameName} v{Globals.GameVersion} ═══════════════", false);

            List<string> lines = GetLines();
            for (int i = 0; i < lines.Count; i++)
            {
                string prefix = i == _selectedIndex ? "► " : "  ";
                AWindowManager.AddStringToBuffer(5, 4 + i, prefix + lines[i], false);
            }

            string help = _showingSaves ? "↑/↓: Naviguer | ENTRÉE: Charger | ÉCHAP: Retour" : "↑/↓: Naviguer | ENTRÉE: Choisir";
            AWindowManager.AddStringToBuffer(5, 4 + lines.Count + 1, help, false);
        }

        protected override void Tick()
        {
            if (!Console.KeyAvailable)
                return;

            HandleInput(Console.ReadKey(true));
        }

        private void HandleInput(ConsoleKeyInfo key)
        {
            List<string> lines = GetLines();
            int count = lines.Count;

            switch (key.Key)
            {
                case ConsoleKey.UpArrow:
                    _selectedIndex = (_selectedIndex - 1 + count) % count;
                    AWindowManager.RequestRender();
                    break;

                case ConsoleKey.DownArrow:
                    _selectedIndex = (_selectedIndex + 1) % count;
                    AWindowManager.RequestRender();
                    break;

                case ConsoleKey.Enter:
                    if (_showingSaves)
                    {
                        // The exploration scene reads the pending save when it is built, so it is
                        // built again; the menu is back on its entries for the next time.
                        ASaveManager.CreateInstance().LoadGame(_saves[_selectedIndex]);
                        _showingSaves = false;
                        _selectedIndex = 0;
                        AGameManager.ResetScene<AExplorationScene>();
                        AGameManager.ChangeScene<AExplorationScene>();
                    }
                    else
                    {
                        ChooseEntry(lines[_selectedIndex]);
                    }
                    break;

                case ConsoleKey.Escape:
                    if (_showingSaves)
                    {
                        _showingSaves = false;
                        _selectedIndex = 0;
                        AWindowManager.RequestRender();
                    }
                    break;
            }
        }

        private void ChooseEntry(string entry)
        {
            switch (entry)
            {
                case "Nouvelle partie":
                    // An empty inventory gets the sample plants back, on a map built again.
                    AInventoryManager.GetInstance?.Clear();
                    AGameManager.ResetScene<AExplorationScene>();
                    AGameManager.ChangeScene<AExplorationScene>();
                    break;

                case "Charger une partie":
                    _saves = ASaveManager.CreateInstance().GetAllSaves();
                    _showingSaves = true;
                    _selectedIndex = 0;
                    AWindowManager.RequestRender();
                    break;

                case "Quitter":
                    AWindowManager.GetInstance.Stop();
                    break;
            }
        }
    }
}
