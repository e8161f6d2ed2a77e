/*
 * Defines five preset plants, each setting name, description, healing, rarity, growth and effect
 * in its constructor. Four of them override Use only to change the returned message; every Use
 * calls APlayer.Heal with the plant's Healing value and nothing else. SaugeSacrée keeps the base
 * APlant message.
 */
using Game.Entities;

namespace Game.Items;

public class HerbeProvence : APlant
{
    public HerbeProvence()
    {
        // The Name doubles as the stacking key in AInventoryManager.AddItem.
        Name = "Herbe de Provence";
        Description = "Plante aromatique méditerranéenne";
        Healing = 15;
        Rarity = 2;
        Growth = 3;
        Effect = "Régénération lente";
    }
    
    public override string Use(APlayer player)
    {
        // Heals 15 through the same call as the base class; only the wording differs.
        int healingAmount = player.Heal(Healing);
        return $"L'Herbe de Provence soigne {healingAmount} HP!";
    }
}

public class LavandeSauvage : APlant
{
    public LavandeSauvage()
    {
        Name = "Lavande Sauvage";
        Description = "Fleur violette aux propriétés calmantes";
        Healing = 25;
        Rarity = 3;
        Growth = 2;
        Effect = "Anti-stress";
    }
    
    public override string Use(APlayer player)
    {
        // Heals 25.
        int healingAmount = player.Heal(Healing);
        return $"La Lavande Sauvage calme Momo et restaure {healingAmount} HP!";
    }
}

public class ThymDoré : APlant
{
    public ThymDoré()
    {
        Name = "Thym Doré";
        Description = "Herbe dorée aux vertus magiques";
        Healing = 40;
        Rarity = 4;
        Growth = 1;
        Effect = "Boost d'énergie";
    }
    
    public override string Use(APlayer player)
    {
        // Heals 40; the attack boost named in the message is not applied by this method.
        int healingAmount = player.Heal(Healing);
        return $"Le Thym Doré donne de l'énergie! +{healingAmount} HP et boost d'attaque!";
    }
}

public class RomarinAncien : APlant
{
    public RomarinAncien()
    {
        Name = "Romarin Ancien";
        Description = "Plante légendaire très rare";
        Healing = 60;
        Rarity = 5;
        Growth = 1;
        Effect = "Guérison complète";
    }
    
    public override string Use(APlayer player)
    {
        // Passes the fixed 60 to Heal, the same path as every other plant.
        int healingAmount = player.Heal(Healing);
        return $"Le Romarin Ancien libère une énergie mystique! Guérison complète: +{healingAmount} HP!";
    }
}

/// <summary>
/// Without a Use override it returns the base message; ASaveManager.CreateItemFromType has no
/// branch for its type name, which therefore yields null.
/// </summary>
public class SaugeSacrée : APlant
{
    public SaugeSacrée()
    {
        Name = "Sauge Sacrée";
        Description = "Plante mystique trouvée dans un coffre";
        Healing = 50;
        Rarity = 4;
        Growth = 2;
        Effect = "Protection divine";
    }
}
