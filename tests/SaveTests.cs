/*
 * Checks what a save writes to disk, how saves are read back, and the save confirmation scene. The
 * TestGame constructor empties the Saves folder, so each test sees only its own files.
 */
using Game.Data;
using Game.Entities;
using Game.Managers;
using Game.Scenes;
using Newtonsoft.Json;
using Xunit;

namespace Game.Tests;

public class SaveTests : TestGame
{
    [Fact]
    public void SaveWritesOneJsonFileWithPositionLevelExperienceAndInventory()
    {
        APlayer momo = NewGame();
        momo.RestorePosition(5, 20);
        // 30 experience from a new game stays at level 1.
        momo.UpdateExperience(30);

        ASaveManager.CreateInstance().SaveGame(momo);

        string file = Assert.Single(Directory.GetFiles("Saves"));
        // The name carries a stamp of eight digits, an underscore, then six digits.
        Assert.Matches(@"save_\d{8}_\d{6}\.json$", file);
        SaveData save = JsonConvert.DeserializeObject<SaveData>(File.ReadAllText(file))!;
        Assert.Equal((5f, 20f, 1u, 30u), (save.PlayerX, save.PlayerY, save.PlayerLevel, save.PlayerExperience));
        // Each item keeps its type name and its display name; the first is the starting stack of
        // three Herbe de Provence.
        Assert.Equal(("HerbeProvence", "Herbe de Provence", 3), (save.Inventory[0].Type, save.Inventory[0].Name, save.Inventory[0].Quantity));
        Assert.Equal(4, save.Inventory.Count);
    }

    [Fact]
    public void GetAllSavesSkipsACorruptFileAndListsTheNewestFirst()
    {
        // The unreadable file is skipped, and the other two are listed by SaveTime, newest first,
        // whatever their file names.
        File.WriteAllText("Saves/broken.json", "{ not json");
        File.WriteAllText("Saves/old.json", JsonConvert.SerializeObject(new SaveData { SaveName = "Ancienne", SaveTime = new DateTime(2026, 1, 1) }));
        File.WriteAllText("Saves/new.json", JsonConvert.SerializeObject(new SaveData { SaveName = "Récente", SaveTime = new DateTime(2026, 6, 1) }));

        Assert.Equal(new[] { "Récente", "Ancienne" }, ASaveManager.CreateInstance().GetAllSaves().Select(s => s.SaveName));
    }

    [Fact]
    public void SaveSceneShowsTheNewestSaveAndEscapeGoesBackToTheMap()
    {
        APlayer momo = NewGame();

        // The S key's steps.
        AGameManager.ChangeScene<ASaveScene>();
        // As with the S key, the scene is switched before the save is written; it reads the name
        // only when drawn.
        ASaveManager.CreateInstance().SaveGame(momo, "Avant le combat");
        ANavigationManager.NavigateTo<ASaveScene>();
        Render();
        Assert.Contains("Nom : Avant le combat", Screen());

        ANavigationManager.GoBack();
        Assert.IsType<AExplorationScene>(AGameManager.ActiveScene);
    }
}
