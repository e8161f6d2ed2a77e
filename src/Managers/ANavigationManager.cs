/*
 * Keeps a stack of previously active scene types so a scene can be left and returned to.
 * NavigateTo records the current scene type before switching, and GoBack pops one entry, falling
 * back to AExplorationScene when the stack is empty. Going back reaches AGameManager's private
 * ChangeScene(Type) through reflection, so a cached scene is reactivated without a new
 * OnInitialize.
 */
using Game.Scenes;
using System;
using System.Collections.Generic;

namespace Game.Managers;

public static class ANavigationManager
{
    private static readonly Stack<Type> SceneHistory = new();

    public static void NavigateTo<T>() where T : AScene
    {
        var currentScene = AGameManager.ActiveScene?.GetType();
        // Navigating to the scene already active pushes nothing, so repeated calls add no
        // duplicate entries.
        if (currentScene != null && currentScene != typeof(T))
        {
            SceneHistory.Push(currentScene);
        }
        AGameManager.ChangeScene<T>();
    }

    public static void GoBack()
    {
        if (SceneHistory.Count > 0)
        {
            var previousSceneType = SceneHistory.Pop();
            ChangeSceneByType(previousSceneType);
        }
        else
        {
            // Si pas d'historique, aller au menu principal
            AGameManager.ChangeScene<AExplorationScene>();
        }
    }

    private static void ChangeSceneByType(Type sceneType)
    {
        // Utiliser la méthode de réflexion pour changer de scène
        var method = typeof(AGameManager).GetMethod("ChangeScene", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static, new[] { typeof(Type) });
        method?.Invoke(null, new object[] { sceneType });
    }

    public static void ClearHistory()
    {
        SceneHistory.Clear();
    }
}
