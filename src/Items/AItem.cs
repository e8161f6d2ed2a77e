/*
 * Base inventory item with a name, description and stack quantity; DisplayStats is an empty hook
 * for subclasses.
 */
using Game.Entities;

namespace Game.Items;

public class AItem
{
    public string Name { get; set; } = "Item";
    public string Description { get; set; } = "Un objet mystérieux";
    public int Quantity { get; set; } = 1;
    
    public virtual void DisplayStats()
    {
        // Affiche les infos de l'objet
    }
}
