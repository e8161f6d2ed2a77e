using System;
using System.Collections.Generic;
using Game.Managers;

namespace Game
{
    /// <summary>
    /// Global settings shared by every scene and manager; setters push changes to the window
    /// manager if one exists.
    /// </summary>
    public static class Globals
    {
        public const string GameName = "UltimateMomoSimulator";
        public const string GameVersion = "0.0.2";

        /// <summary>
        /// Maximum number of ticks per second.
        /// </summary>
        public static int GameMaxTPS { get => GameMaxTickSpeed; set => SetGameMaxTPS(value); }
        /// <summary>
        /// Starts at one tick per second; FixedDT is initialised from this value, so both must
        /// agree.
        /// </summary>
        private static int GameMaxTickSpeed = 1;

        /// <summary>
        /// Gets the delta time between ticks.
        /// </summary>
        public static float DT { get; private set; } = 0;

        /// <summary>
        /// Gets the delta time for ticks. (this delta time is fixed and has the same value as 1/GameMaxTickrate).
        /// </summary>
        public static float FixedDT { get; private set; } = 1f / GameMaxTPS;

        /// <summary>
        /// Zero gives a FixedDT of positive infinity, because this is float division and does not
        /// throw.
        /// </summary>
        private static void SetGameMaxTPS(int InMaxTPS)
        {
            // The field is set before FixedDT and the window notification, so listeners read the
            // new rate.
            GameMaxTickSpeed = InMaxTPS;

            // Recalc dt
            FixedDT = 1f / InMaxTPS;

            // Update actual GameMaxTPS
            AWindowManager.GetInstance?.OnTPSUpdated(InMaxTPS);
        }

        /// <summary>
        /// Maximum framerate.
        /// </summary>
        public static int GameMaxFPS { get => GameMaxFramerate; set => SetGameMaxFPS(value); }
        private static int GameMaxFramerate = 90;

        /// <summary>
        /// The null-conditional call lets this run before the window manager is created, and the
        /// value is just stored.
        /// </summary>
        private static void SetGameMaxFPS(int InMaxFPS)
        {
            GameMaxFramerate = InMaxFPS;

            // Update actual GameMaxFPS
            AWindowManager.GetInstance?.OnFPSUpdated(InMaxFPS);
        }

        /// <summary>
        /// Meant for the frame loop to publish the measured delta; unlike FixedDT it is not derived
        /// from GameMaxTPS.
        /// </summary>
        public static void Internal_SetDT(float NewDT)
        {
            DT = NewDT;
        }

        /// <summary>
        /// The type of the starup scene.
        /// You can set it to your custom scene type.
        /// </summary>
        public static Type StartupScene { get; set; } = typeof(Game.Scenes.AMenuScene);

        /// <summary>
        /// Maps map characters to colours. Entries marked Transparent let the layer below show
        /// through when the map is drawn with transparency.
        /// </summary>
        public static readonly Dictionary<char, (ConsoleColor FGColor, ConsoleColor BGColor, bool Transparent)> ParsingMap = new()
        {
            { '_', (ConsoleColor.DarkGray, ConsoleColor.DarkGray, false) },
            { '=', (ConsoleColor.Gray, ConsoleColor.Gray, false) },
            { '#', (ConsoleColor.Red, ConsoleColor.Red, true) },
            { '+', (ConsoleColor.Green, ConsoleColor.Green, false) },
            { '%', (ConsoleColor.Blue, ConsoleColor.Blue, true) },
            { '?', (ConsoleColor.Yellow, ConsoleColor.Yellow, false) },
            { '^', (ConsoleColor.DarkGreen, ConsoleColor.DarkGreen, true) },
            { '!', (ConsoleColor.DarkYellow, ConsoleColor.DarkYellow, false) },
            { '/', (ConsoleColor.DarkBlue, ConsoleColor.DarkBlue, false) },
            { ':', (ConsoleColor.Cyan, ConsoleColor.Cyan, true) },
            { '~', (ConsoleColor.White, ConsoleColor.White, false) }, // Default
            { '\\', (ConsoleColor.Magenta, ConsoleColor.Magenta, false) },
            { '|', (ConsoleColor.DarkMagenta, ConsoleColor.DarkMagenta, false) },
            { 'C', (ConsoleColor.Yellow, ConsoleColor.DarkYellow, false) },
            { ';', (ConsoleColor.DarkCyan, ConsoleColor.Black, true) },
            { '@', (ConsoleColor.Red, ConsoleColor.Black, false) },
        };

        public static ConsoleColor DefaultFGColor { get; set; } = ConsoleColor.White;
        public static ConsoleColor DefaultBGColor { get; set; } = ConsoleColor.Black;
    }
}
