/*
 * Starts the game by creating the window and audio managers and looping the main song at half
 * volume. It then blocks in the window manager's Run loop and disposes the audio manager once Run
 * returns.
 */
using Game;
using Game.Managers;
using Game.Data;

internal abstract class Program
{
    private static void Main()
    {
        AWindowManager windowManager = AWindowManager.CreateInstance();
        AAudioManager audioManager = AAudioManager.CreateInstance();
        // Diffusion de la chanson principale au démarrage
        audioManager.PlayBackgroundMusic("Files/Main_song.mp3", loop: true);
        audioManager.SetVolume(0.5f); // 50% de volume
        windowManager.Run();
        audioManager.Dispose();
    }
}
