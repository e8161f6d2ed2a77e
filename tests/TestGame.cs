using Game.Entities;
using Game.Managers;
using Game.Scenes;
using System.Collections;
using System.Reflection;
using Xunit;

// Managers and the scene cache are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests;

/// <summary>
/// Base of every test class: puts the game's static state back to a fresh start before each test,
/// and reaches the private parts the tests drive, as the game loop and the keys would.
/// </summary>
public abstract class TestGame
{
    private const BindingFlags AnyMember = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

    protected TestGame()
    {
        if (Directory.Exists("Saves"))
            Directory.Delete("Saves", true);
        Directory.CreateDirectory("Saves");
        Restart();
    }

    /// <summary>
    /// What a new start of the game has: no scene built yet, an empty inventory, the default settings.
    /// </summary>
    protected static void Restart()
    {
        AWindowManager windowManager = AWindowManager.CreateInstance();
        Field(typeof(AWindowManager), "GameManager").SetValue(windowManager, AGameManager.CreateInstance());
        ((IDictionary)Field(typeof(AGameManager), "ScenesMap").GetValue(null)!).Clear();
        ANavigationManager.ClearHistory();
        AInventoryManager.CreateInstance().Clear();
        ASaveManager.GetPendingLoadData();
        Globals.GameMaxFPS = 90;
        Globals.GameMaxTPS = 1;
    }

    /// <summary>
    /// The frame's render, drawn only when something asked for it, as in the game loop.
    /// </summary>
    protected static void Render() => Call(AWindowManager.GetInstance, "RenderTick");

    protected static string Screen()
    {
        var buffers = (SConsoleBuffer[])Field(typeof(AWindowManager), "ConsoleBuffers").GetValue(null)!;
        char[,] symbols = buffers[(uint)Field(typeof(AWindowManager), "LastBufferIndex").GetValue(null)!].Symbols;
        var rows = Enumerable.Range(0, AWindowManager.BufferHeight)
            .Select(y => new string(Enumerable.Range(0, AWindowManager.BufferWidth).Select(x => symbols[y, x]).ToArray()).TrimEnd());
        return string.Join("\n", rows);
    }

    /// <summary>
    /// Starts the game and chooses "Nouvelle partie" on the main menu; returns Momo on the drawn map.
    /// </summary>
    protected static APlayer NewGame()
    {
        AGameManager.CreateInstance().OnInitialize();
        Press(AGameManager.ActiveScene, "HandleInput", ConsoleKey.Enter);
        Render();
        return AGameManager.ActiveScene.FindEntity<APlayer>()!;
    }

    protected static void Press(object scene, string handler, params ConsoleKey[] keys)
    {
        foreach (ConsoleKey key in keys)
            Call(scene, handler, new ConsoleKeyInfo('\0', key, false, false, false));
    }

    protected static object? Call(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, AnyMember)!.Invoke(target, args);

    protected static T Get<T>(object target, string field) => (T)Field(target.GetType(), field).GetValue(target)!;

    protected static void Set(object target, string field, object value) => Field(target.GetType(), field).SetValue(target, value);

    private static FieldInfo Field(Type type, string name) => type.GetField(name, AnyMember)!;
}
