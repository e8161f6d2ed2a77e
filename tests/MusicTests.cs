using Game.Managers;
using SoundFlow.Components;
using SoundFlow.Enums;
using Xunit;

namespace Game.Tests;

/// <summary>
/// Needs a sound server: the stand-in of stubs/audio-device.sh.
/// </summary>
public class MusicTests : TestGame
{
    [Fact]
    public void SongPlaysAgainPastItsEndAtTheVolumeSetUntilDisposed()
    {
        AAudioManager audio = AAudioManager.CreateInstance();
        audio.PlayBackgroundMusic("Files/Main_song.mp3", loop: true);
        audio.SetVolume(0.5f);
        SoundPlayer player = Get<SoundPlayer>(audio, "_player");

        // The song lasts about three seconds.
        Thread.Sleep(4000);
        Assert.Equal((PlaybackState.Playing, 0.5f), (player.State, player.Volume));

        audio.Dispose();
        Assert.Equal(PlaybackState.Stopped, player.State);
    }
}
