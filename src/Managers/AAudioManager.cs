using SoundFlow.Abstracts.Devices;
using SoundFlow.Backends.MiniAudio;
using SoundFlow.Components;
using SoundFlow.Providers;
using SoundFlow.Structs;
using System;
using System.IO;

namespace Game.Managers;

/// <summary>
/// Single music player: one song on the default output, through SoundFlow's MiniAudio engine.
/// </summary>
public class AAudioManager : IDisposable
{
    public static AAudioManager GetInstance { get; private set; } = null!;

    private static readonly AudioFormat Format = AudioFormat.DvdHq;

    private readonly MiniAudioEngine _engine = new();
    private readonly AudioPlaybackDevice _device;
    private StreamDataProvider? _provider;
    private SoundPlayer? _player;

    /// <summary>
    /// Music volume, 1 being the file's own level; kept for a song started later.
    /// </summary>
    public float Volume { get; private set; } = 1f;

    public static AAudioManager CreateInstance()
    {
        if (GetInstance != null)
            return GetInstance;

        GetInstance = new();
        return GetInstance;
    }

    public AAudioManager()
    {
        // Opens the default playback device; this throws when no sound device or server answers.
        _device = _engine.InitializePlaybackDevice(null, Format);
        _device.Start();
    }

    public void PlayBackgroundMusic(string path, bool loop = false)
    {
        _provider = new StreamDataProvider(_engine, Format, File.OpenRead(path));
        _player = new SoundPlayer(_engine, Format, _provider) { IsLooping = loop, Volume = Volume };
        _device.MasterMixer.AddComponent(_player);
        _player.Play();
    }

    public void SetVolume(float volume)
    {
        Volume = volume;
        if (_player != null)
            _player.Volume = volume;
    }

    public void Dispose()
    {
        _player?.Stop();
        _player?.Dispose();
        _provider?.Dispose();
        _device.Stop();
        _device.Dispose();
        _engine.Dispose();
    }
}
