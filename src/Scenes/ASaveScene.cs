using Game.Managers;
using System;
using System.Linq;

namespace Game.Scenes
{
    /// <summary>
    /// Confirms a save with the newest save's name; Échap goes back to the previous scene.
    /// </summary>
    public class ASaveScene : AScene
    {
        public override void RenderTick()
        {
            base.RenderTick();

            // Read when drawn: the S key switches here before it writes the save.
            string saveName = ASaveManager.CreateInstance().GetAllSaves().FirstOrDefault()?.SaveName ?? "";

            AWindowManager.AddStringToBuffer(5, 2, "═══════════════ SAUVEGARDE ═══════════════", false);
            AWindowManager.AddStringToBuffer(5, 4, "Partie sauvegardée !", false);
            AWindowManager.AddStringToBuffer(5, 5, $"Nom : {saveName}", false);
            AWindowManager.AddStringToBuffer(5, 7, "ÉCHAP: Retour au jeu", false);
        }

        protected override void Tick()
        {
            if (!Console.KeyAvailable)
                return;

            if (Console.ReadKey(true).Key == ConsoleKey.Escape)
                ANavigationManager.GoBack();
        }
    }
}
