/*
 * Healing item whose Use heals the given player by Healing and returns a message quoting what Heal
 * reported. DisplayStats prints every field, with rarity shown out of 5.
 */
using Game.Entities;
using System;

namespace Game.Items;

public class APlant : AItem
{
    public int Healing { get; set; }
    public int Rarity { get; set; } = 1;
    public int Growth { get; set; }
    public string Effect { get; set; } = "Aucun";
    
    public virtual string Use(APlayer player)
    {
        // The message shows Heal's return value rather than Healing itself.
        int actualHealing = player.Heal(Healing);
        return $"Momo récupère {actualHealing} HP!";
    }
    
    public override void DisplayStats()
    {
        Console.WriteLine($"=== {Name} ===");
        Console.WriteLine($"Description: {Description}");
        Console.WriteLine($"Guérison: {Healing}");
        Console.WriteLine($"Rareté: {Rarity}/5");
        Console.WriteLine($"Croissance: {Growth}");
        Console.WriteLine($"Effet: {Effect}");
        Console.WriteLine($"Quantité: {Quantity}");
    }
}
