/*
 * Holds a flat snapshot of a save: metadata, the player's name, position, level and experience,
 * and inventory entries, each defaulted so a fresh instance is complete without further setup.
 */
namespace Game.Data
{
    public class SaveData
    {
        // Métadonnées
        public DateTime SaveTime   { get; set; } = DateTime.Now;
        public int      GameVersion { get; set; } = 1;
        public string   SaveName   { get; set; } = "Sauvegarde";

        // Joueur
        public string PlayerName       { get; set; } = "Momo";
        public float  PlayerX          { get; set; } = 0;
        public float  PlayerY          { get; set; } = 0;
        public uint   PlayerLevel      { get; set; } = 1;
        public uint   PlayerExperience { get; set; } = 0;

        // Inventaire
        public List<ItemData> Inventory { get; set; } = new List<ItemData>();
    }

    /// <summary>
    /// One inventory entry; Name and Type start as empty strings rather than null.
    /// </summary>
    public class ItemData
    {
        public string Name     { get; set; } = "";
        public string Type     { get; set; } = "";
        public int    Quantity { get; set; } = 0;
    }
}
