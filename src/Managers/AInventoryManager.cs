/*
 * Process-wide inventory singleton keeping items in a list merged by name. CreateInstance must run
 * before GetInstance is used, which is null until then. InitializeWithSamplePlants fills the
 * starter stacks through the same merge.
 */
using Game.Items;
using System.Collections.Generic;
using System.Linq;

namespace Game.Managers;

public class AInventoryManager
{
    public static AInventoryManager GetInstance { get; private set; } = null!;
    
    private readonly List<AItem> _items = new();

    public static AInventoryManager CreateInstance()
    {
        if (GetInstance != null)
            return GetInstance;

        GetInstance = new();
        return GetInstance;
    }

    public void AddItem(AItem item)
    {
        // Items stack by Name: the stored entry's quantity grows and the passed object is
        // discarded, e.g. adding 2 Herbe de Provence to a stack of 3 gives 5.
        var existingItem = _items.FirstOrDefault(i => i.Name == item.Name);
        if (existingItem != null)
        {
            existingItem.Quantity += item.Quantity;
        }
        else
        {
            _items.Add(item);
        }
    }

    public List<AItem> GetItems()
    {
        // This is the live list, so changes made by callers change the inventory itself.
        return _items;
    }

    public void Clear()
    {
        _items.Clear();
    }

    // Inventaire de départ avec plantes de l'exploration
    public void InitializeWithSamplePlants()
    {
        // Calling this a second time adds to the existing stacks, e.g. Herbe de Provence goes from
        // 3 to 6.
        AddItem(new HerbeProvence { Quantity = 3 });
        AddItem(new LavandeSauvage { Quantity = 2 });
        AddItem(new ThymDoré { Quantity = 1 });
        AddItem(new RomarinAncien { Quantity = 1 });
    }
}
