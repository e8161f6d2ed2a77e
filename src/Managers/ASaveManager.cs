/*
 * Stores player position, level, experience and inventory as indented JSON files in a Saves folder
 * and lists them newest first. Loading takes two steps: LoadGame only parks the chosen SaveData in
 * a static slot, and GetPendingLoadData hands it out once and clears it. Inventory entries record
 * each item's runtime type name, which CreateItemFromType maps back to a new plant object.
 */
using Game.Data;
using Game.Entities;
using Game.Items;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using Newtonsoft.Json;

namespace Game.Managers;

public class ASaveManager
{
    public static ASaveManager GetInstance { get; private set; } = null!;
    
    private const string SavesDirectory = "Saves";
    /// <summary>
    /// Static, so it survives scene changes; null when nothing is waiting to be loaded.
    /// </summary>
    private static SaveData? _pendingLoadData;

    public static ASaveManager CreateInstance()
    {
        if (GetInstance != null)
            return GetInstance;

        // The folder is created only on the first CreateInstance call.
        GetInstance = new();
        
        // Créer le dossier de sauvegardes s'il n'existe pas
        if (!Directory.Exists(SavesDirectory))
            Directory.CreateDirectory(SavesDirectory);
            
        return GetInstance;
    }

    // Retourne toutes les sauvegardes
    public List<SaveData> GetAllSaves()
    {
        var saves = new List<SaveData>();
        
        if (!Directory.Exists(SavesDirectory))
            return saves;

        // Only files ending in .json directly inside the folder are read.
        var saveFiles = Directory.GetFiles(SavesDirectory, "*.json");
        
        foreach (var file in saveFiles)
        {
            // Unreadable or invalid files are skipped, as is any file whose content deserializes
            // to null.
            try
            {
                var json = File.ReadAllText(file);
                var saveData = JsonConvert.DeserializeObject<SaveData>(json);
                if (saveData != null)
                    saves.Add(saveData);
            }
            catch
            {
                // Ignorer les fichiers corrompus
            }
        }
        
        // Order comes from SaveTime inside each file, not from the file name.
        return saves.OrderByDescending(s => s.SaveTime).ToList();
    }

    // Vérifie s'il existe des sauvegardes
    public bool HasSaveFile()
    {
        // Reads and parses every save file on each call.
        return GetAllSaves().Count > 0;
    }

    public void SaveGame(APlayer player, string saveName = "")
    {
        var saveData = CreateSaveData(player, saveName);
        // Names resolve to the second, and WriteAllText replaces an existing file with the same
        // name.
        var fileName = $"save_{DateTime.Now:yyyyMMdd_HHmmss}.json";
        var filePath = Path.Combine(SavesDirectory, fileName);
        
        var json = JsonConvert.SerializeObject(saveData, Formatting.Indented);
        File.WriteAllText(filePath, json);
    }

    // Prépare le chargement d'une sauvegarde spécifique
    public void LoadGame(SaveData saveData)
    {
        _pendingLoadData = saveData;
    }
    
    // Récupère les données à charger pour le jeu
    public static SaveData? GetPendingLoadData()
    {
        var data = _pendingLoadData;
        // Clearing on read makes the handoff one-shot: a second call returns null.
        _pendingLoadData = null; // Clear après récupération
        return data;
    }

    private SaveData CreateSaveData(APlayer player, string saveName)
    {
        // A null or empty name gets a default label built from the current day, month, hour and
        // minute.
        var saveData = new SaveData
        {
            SaveTime = DateTime.Now,
            SaveName = string.IsNullOrEmpty(saveName) ? $"Sauvegarde {DateTime.Now:dd/MM HH:mm}" : saveName,
            PlayerX = player.Position.X,
            PlayerY = player.Position.Y,
            PlayerLevel = player.Level,
            PlayerExperience = player.Experience
        };

        // Sauvegarder l'inventaire depuis le gestionnaire d'inventaire
        var inventoryManager = AInventoryManager.GetInstance;
        // If the inventory singleton was never created, no inventory entries are written.
        if (inventoryManager != null)
        {
            foreach (var item in inventoryManager.GetItems())
            {
                saveData.Inventory.Add(new ItemData
                {
                    Name = item.Name,
                    Quantity = item.Quantity,
                    Type = item.GetType().Name
                });
            }
        }

        return saveData;
    }

    private AItem? CreateItemFromType(string typeName)
    {
        // Any other name, including SaugeSacrée and plain AItem, yields null; the quantity is not
        // set here.
        return typeName switch
        {
            nameof(HerbeProvence) => new HerbeProvence(),
            nameof(LavandeSauvage) => new LavandeSauvage(),
            nameof(ThymDoré) => new ThymDoré(),
            nameof(RomarinAncien) => new RomarinAncien(),
            _ => null
        };
    }

    private APlayer? FindPlayer()
    {
        // Recherche du joueur dans la scène active
        var activeScene = AGameManager.ActiveScene;
        // The null-conditional gives null when no scene is active.
        return activeScene?.FindEntity<APlayer>();
    }
}
