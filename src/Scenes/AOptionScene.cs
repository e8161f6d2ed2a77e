/*
 * Shows the settings menu and applies each change as soon as its key is pressed. Tick reads at
 * most one waiting key per frame and hands it to HandleInput: Up and Down move the selection with
 * wrap-around, Left and Right pass a step of ten to ChangeSetting, and Enter or Escape leave the
 * scene. The volume is read back from the audio manager on each render and each change, so
 * AAudioManager.CreateInstance must have run before this scene is shown.
 */
using Game.Managers;
using System;

namespace Game.Scenes
{
    /// <summary>
    /// Settings: music volume and max FPS, changed with Left/Right and applied at once; back to the
    /// game, or quit.
    /// </summary>
    public class AOptionScene : AScene
    {
        /// <summary>
        /// The labels are compared by text in HandleInput and ChangeSetting, and their count bounds
        /// the selection, so they must stay in the same order as the lines RenderTick draws.
        /// </summary>
        private static readonly string[] Entries = { "Volume", "FPS max", "Reprendre", "Quitter" };
        private int _selectedIndex = 0;

        /// <summary>
        /// Whole percent, rounded: 0.5 gives 50. ChangeSetting steps from this rounded value, so a
        /// volume of 0.333 becomes 33 before the step is added.
        /// </summary>
        private static int VolumePercent => (int)MathF.Round(AAudioManager.GetInstance.Volume * 100);

        public override void RenderTick()
        {
            base.RenderTick();

            // Rebuilt on each render so the values follow ChangeSetting; each line's index matches
            // its label in Entries.
            string[] lines = { $"Volume : {VolumePercent}%", $"FPS max : {Globals.GameMaxFPS}", "Reprendre", "Quitter" };

            AWindowManager.AddStringToBuffer(5, 2, "═══════════════ OPTIONS ═══════════════", false);
            for (int i = 0; i < lines.Length; i++)
            {
                string prefix = i == _selectedIndex ? "► " : "  ";
                AWindowManager.AddStringToBuffer(5, 4 + i, prefix + lines[i], false);
            }
            // The help line sits one blank row below the last entry: 4 + 4 + 1 = row 9.
            AWindowManager.AddStringToBuffer(5, 4 + lines.Length + 1, "↑/↓: Naviguer | ←/→: Modifier | ENTRÉE: Valider | ÉCHAP: Retour", false);
        }

        protected override void Tick()
        {
            // Returning when no key waits keeps ReadKey from blocking the frame.
            if (!Console.KeyAvailable)
                return;

            HandleInput(Console.ReadKey(true));
        }

        private void HandleInput(ConsoleKeyInfo key)
        {
            switch (key.Key)
            {
                case ConsoleKey.UpArrow:
                    // Adding the length before the modulo keeps the index non-negative: from 0, Up
                    // gives (0 - 1 + 4) % 4 = 3, Quitter.
                    _selectedIndex = (_selectedIndex - 1 + Entries.Length) % Entries.Length;
                    AWindowManager.RequestRender();
                    break;

                case ConsoleKey.DownArrow:
                    _selectedIndex = (_selectedIndex + 1) % Entries.Length;
                    AWindowManager.RequestRender();
                    break;

                case ConsoleKey.LeftArrow:
                    // Left and Right also reach ChangeSetting on Reprendre or Quitter, where they
                    // change nothing but still redraw.
                    ChangeSetting(-10);
                    break;

                case ConsoleKey.RightArrow:
                    ChangeSetting(10);
                    break;

                case ConsoleKey.Enter:
                    // Enter does nothing on Volume or FPS max; those change only with Left and
                    // Right.
                    if (Entries[_selectedIndex] == "Reprendre")
                        ANavigationManager.GoBack();
                    else if (Entries[_selectedIndex] == "Quitter")
                        AWindowManager.GetInstance.Stop();
                    break;

                case ConsoleKey.Escape:
                    ANavigationManager.GoBack();
                    break;
            }
        }

        private void ChangeSetting(int delta)
        {
            // Volume is clamped to 0..100 percent and stored as a fraction: at 95%, Right gives
            // min(105, 100) / 100 = 1.0. FPS max has a floor of 10 and no ceiling: 15 with Left
            // gives max(10, 5) = 10.
            if (Entries[_selectedIndex] == "Volume")
                AAudioManager.GetInstance.SetVolume(Math.Clamp(VolumePercent + delta, 0, 100) / 100f);
            else if (Entries[_selectedIndex] == "FPS max")
                Globals.GameMaxFPS = Math.Max(10, Globals.GameMaxFPS + delta);

            // Asked for on every Left or Right, even when the selected entry has no setting.
            AWindowManager.RequestRender();
        }
    }
}
