using Game.Scenes;
using System;
using System.Collections.Generic;

namespace Game.Managers;

/// <summary>
/// Single game manager. It caches one instance per scene type, so scene state survives leaving and
/// returning.
/// </summary>
public class AGameManager
{
    public static AGameManager GetInstance { get; private set; } = null!;
    public static AScene ActiveScene { get; private set; } = null!;

    /// <summary>
    /// Static cache shared by all instances; a scene is built and initialised only once per type.
    /// </summary>
    private static readonly Dictionary<Type, AScene> ScenesMap = [];

    public static AGameManager CreateInstance()
    {
        if (GetInstance != null)
            return GetInstance;

        GetInstance = new();
        return GetInstance;
    }

    public void OnInitialize()
    {
        // The startup scene comes from Globals.StartupScene; ActiveScene stays null until this
        // runs, and the tick methods depend on it.
        ChangeScene(Globals.StartupScene);
    }

    public void RenderTick()
    {
        ActiveScene.RenderTick();
    }

    public void Tick()
    {
        ActiveScene.Internal_Tick();
    }

    public void FixedTick()
    {
        ActiveScene.FixedTick();
    }

    public static T SpawnEntity<T>() where T : Entities.AEntity
    {
        return ActiveScene.SpawnEntity<T>();
    }

    public static void ChangeScene<T>() where T : AScene
    {
        ChangeScene(typeof(T));
    }

    /// <summary>
    /// Drops the cached instance, so the next ChangeScene builds and initialises the scene again.
    /// </summary>
    public static void ResetScene<T>() where T : AScene
    {
        ScenesMap.Remove(typeof(T));
    }

    private static void ChangeScene(Type InScene)
    {
        // Try to get scene from cache
        if (ScenesMap.TryGetValue(InScene, out var scene))
        {
            // A cached scene is reactivated without OnInitialize, and drawn again at once.
            ActiveScene = scene;
            AWindowManager.RequestRender();
            return;
        }
        
        // Create new scene instance
        ActiveScene = (AScene)Activator.CreateInstance(InScene)!;
        // The scene is added to the cache before OnInitialize, so a scene change made during
        // initialisation finds it already cached.
        ScenesMap.Add(InScene, ActiveScene);
        ActiveScene.OnInitialize();
        AWindowManager.RequestRender();
    }
}
