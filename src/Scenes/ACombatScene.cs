/*
 * Runs a turn-based fight that is drawn straight onto the console. The player card is read from a
 * text file and the enemy card from the enemy, and both are shown side by side with names, HP and
 * a menu. Each tick reads at most one key, which moves through a two-level menu: a main choice in
 * selectedOption, then a sub-choice in selectedSubOption while inSubMenu is set. Enter on a
 * sub-choice attacks, defends, uses an item or flees. Attacks and defences end with an enemy turn
 * that can send the game to the menu scene, while victory and flight switch to the exploration
 * scene. Without SetEnemy and SetPlayer, attacks and enemy turns return at once and the screen
 * shows fallback names and 100/100 HP.
 */
using Game.Entities;
using Game.Managers;
using Game.Items;
using System;
using System.IO;

namespace Game.Scenes
{
    public class ACombatScene : AScene
    {
        /// <summary>
        /// Index into menuOptions; GetCurrentSubMenu and ExecuteSubOption both switch on it, so 0
        /// to 3 mean attack, defend, item and flee.
        /// </summary>
        private int selectedOption = 0;
        /// <summary>
        /// Index into whatever list GetCurrentSubMenu returns at the moment; it is reset to 0
        /// whenever the sub-menu is entered or left.
        /// </summary>
        private int selectedSubOption = 0;
        /// <summary>
        /// Chooses which of the two render methods draws the screen and how the arrow, Enter and
        /// Escape keys act.
        /// </summary>
        private bool inSubMenu = false;
        private AEnnemie? currentEnemy;
        private APlayer? currentPlayer;

        /// <summary>
        /// The order here is the order of the indices that GetCurrentSubMenu and ExecuteSubOption
        /// switch on, so reordering entries changes which action runs.
        /// </summary>
        private string[] menuOptions = new[] { "Attaquer", "Défendre", "Utiliser objet", "Fuir" };
        /// <summary>
        /// The first three entries line up with the names and multipliers in PerformAttack. The
        /// last entry is treated as "back" by ExecuteSubOption because it is last, not because of
        /// its text.
        /// </summary>
        private string[] attackOptions = new[] { "Coup de poing", "Coup de pied", "appelle a un ami", "Retour" };
        /// <summary>
        /// The first three entries line up with the names and multipliers in PerformDefense, and
        /// the last entry acts as "back".
        /// </summary>
        private string[] defendOptions = new[] { "Bouclier", "Parade", "kebab", "Retour" };
        /// <summary>
        /// ExecuteSubOption treats the last entry of any sub-menu as "back". With two entries here,
        /// index 1 just returns to the main menu, and only index 0 runs the flee branch.
        /// </summary>
        private string[] fleeOptions = new[] { "Oui je suis un lache", "Non j'appel les copian pour 5v1" };

        /// <summary>
        /// The first frame of a fight paints the window buffer over the menu drawn on the console,
        /// so the menu is drawn again on the next tick.
        /// </summary>
        private bool redrawOnNextTick = false;

        /// <summary>
        /// Besides storing the enemy, this arms the one-shot flag that Tick reads to ask the window
        /// manager for one more render.
        /// </summary>
        public void SetEnemy(AEnnemie enemy)
        {
            currentEnemy = enemy;
            redrawOnNextTick = true;
        }

        public void SetPlayer(APlayer player)
        {
            currentPlayer = player;
        }

        /// <summary>
        /// Clears the console and draws the main menu at once, so the fight is visible before the
        /// first render tick.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();
            Console.Clear();
            Console.CursorVisible = false;
            RenderMenu();
        }

        /// <summary>
        /// After the base render, the player art file is pushed into the window buffer as an opaque
        /// map. Then the console menu is drawn again over it, so the text menu is repainted on
        /// every render tick.
        /// </summary>
        public override void RenderTick()
        {
            base.RenderTick();

            // Afficher l'art ASCII si disponible
            AWindowManager.AddMapToBuffer("Files/ascii-art-5.txt", "Ascii_Art_5", transparent: false);

            if (inSubMenu)
                RenderSubMenu();
            else
                RenderMenu();
        }

        /// <summary>
        /// Draws the whole fight screen for the main menu. Worked layout with a 12-line art file
        /// and 8 lines of enemy art: maxHeight is 12, names go on row 15 and HP on row 16, the box
        /// fills rows 18 to 20, the four options sit on rows 22 to 25, and the hint goes on row 28.
        /// </summary>
        private void RenderMenu()
        {
            Console.Clear();
            AWindowManager.RequestRender();
            Console.CursorVisible = false;

            // Charger l'ASCII art
            var artPath = "Files/ascii-art-5.txt";
            // The player art is read from disk on every call, and each arrow key press calls this
            // method again.
            string[] artLines = File.ReadAllLines(artPath);

            // Récupérer l'art ASCII de l'ennemi
            var enemyArt = currentEnemy?.GetAsciiArtLines() ?? new[] { "[ ENNEMI ]" };

            // Afficher les deux cartes côte à côte
            int cardStartY = 2;
            // The loop covers the taller of the two cards, so the shorter card's rows are padded
            // or left empty.
            int maxHeight = Math.Max(artLines.Length, enemyArt.Length);
            int leftCardX = 5;

            for (int i = 0; i < maxHeight; i++)
            {
                // The cursor is set once per row, and the enemy art follows on the same line after
                // the player art and a 10-space gap.
                Console.SetCursorPosition(leftCardX, cardStartY + i);

                // Art du joueur
                if (i < artLines.Length)
                {
                    Console.ForegroundColor = ConsoleColor.Green;
                    Console.Write(artLines[i]);
                }
                else
                {
                    // When the player art runs out, 44 spaces stand in for it, the same width
                    // enemyCardX assumes. Player lines of any other length move the enemy art on
                    // those rows.
                    Console.Write(new string(' ', 44));
                }

                // Espace entre les cartes
                Console.Write(new string(' ', 10));

                // Art de l'ennemi
                if (i < enemyArt.Length)
                {
                    // Red is the fallback color when no enemy has been set.
                    Console.ForegroundColor = currentEnemy?.Color ?? ConsoleColor.Red;
                    Console.Write(enemyArt[i]);
                }

                Console.ResetColor();
            }

            // Afficher les noms sous les cartes
            int nameY = cardStartY + maxHeight + 1;
            
            Console.SetCursorPosition(leftCardX, nameY);
            Console.ForegroundColor = ConsoleColor.Green;
            // When no player is set, the name falls back to "Momo" and both HP values to 100.
            Console.Write($"{currentPlayer?.Name ?? "Momo"}");
            Console.SetCursorPosition(leftCardX, nameY + 1);
            Console.Write($"HP: {currentPlayer?.Health ?? 100}/{currentPlayer?.MaxHealth ?? 100}");
            
            Console.ResetColor();

            // Nom et HP de l'ennemi sous sa carte
            int enemyNameY = cardStartY + maxHeight + 1;
            // 5 + 44 + 10 = 59: the column where the enemy art starts, assuming 44-column player
            // lines and the 10-space gap.
            int enemyCardX = leftCardX + 44 + 10;
            
            Console.SetCursorPosition(enemyCardX, enemyNameY);
            Console.ForegroundColor = currentEnemy?.Color ?? ConsoleColor.Red;
            Console.Write($"{currentEnemy?.Name ?? "Ennemi"}");
            Console.SetCursorPosition(enemyCardX, enemyNameY + 1);
            Console.Write($"HP: {(currentEnemy?.Health ?? 100)}/{currentEnemy?.MaxHealth ?? 100}");
            
            Console.ResetColor();

            // Afficher le menu de combat sous les cartes
            int menuY = cardStartY + maxHeight + 4;
            // The box and options start at column 10, no matter how wide the cards are.
            int menuX = 10;
            
            Console.SetCursorPosition(menuX, menuY);
            Console.ForegroundColor = ConsoleColor.Red;
            Console.Write("╔════════════════════════════╗");
            Console.SetCursorPosition(menuX, menuY + 1);
            Console.Write("║    MENU DE COMBAT          ║");
            Console.SetCursorPosition(menuX, menuY + 2);
            Console.Write("╚════════════════════════════╝");
            Console.ResetColor();

            // Afficher les options
            for (int i = 0; i < menuOptions.Length; i++)
            {
                Console.SetCursorPosition(menuX + 2, menuY + 4 + i);
                // The selected option gets a yellow arrow, and the others are indented by two
                // spaces so the text stays aligned.
                if (i == selectedOption)
                {
                    Console.ForegroundColor = ConsoleColor.Yellow;
                    Console.Write("► " + menuOptions[i]);
                }
                else
                {
                    Console.ForegroundColor = ConsoleColor.Gray;
                    Console.Write("  " + menuOptions[i]);
                }
                Console.ResetColor();
            }

            // menuY + 10 sits below the four option rows, which start at menuY + 4.
            Console.SetCursorPosition(menuX, menuY + 10);
            Console.ForegroundColor = ConsoleColor.DarkGray;
            Console.Write("Utilisez ↑↓ pour naviguer, Entrée pour valider");
            Console.ResetColor();
        }

        /// <summary>
        /// Draws the same card layout as RenderMenu, but the box shows the chosen main option and
        /// lists that option's sub-choices.
        /// </summary>
        private void RenderSubMenu()
        {
            Console.Clear();
            AWindowManager.RequestRender();

            // Charger et afficher l'ASCII art du joueur à gauche
            var artPath = "Files/ascii-art-5.txt";
            string[] artLines = File.ReadAllLines(artPath);
            
            // Charger et afficher l'ASCII art de l'ennemi à droite
            var enemyArt = currentEnemy?.GetAsciiArtLines() ?? new[] { "[ ENNEMI ]" };
            
            int maxHeight = Math.Max(artLines.Length, enemyArt.Length);
            
            // Cartes positionnées à gauche et à droite
            int leftCardX = 5;
            int cardStartY = 2;

            // Afficher les deux cartes côte à côte
            for (int i = 0; i < maxHeight; i++)
            {
                Console.SetCursorPosition(leftCardX, cardStartY + i);

                // Art du joueur
                if (i < artLines.Length)
                {
                    Console.ForegroundColor = ConsoleColor.Green;
                    Console.Write(artLines[i]);
                }
                else
                {
                    Console.Write(new string(' ', 44));
                }

                // Espace entre les cartes
                Console.Write(new string(' ', 10));

                // Art de l'ennemi
                if (i < enemyArt.Length)
                {
                    Console.ForegroundColor = currentEnemy?.Color ?? ConsoleColor.Red;
                    Console.Write(enemyArt[i]);
                }

                Console.ResetColor();
            }

            // Afficher les noms sous les cartes
            int nameY = cardStartY + maxHeight + 1;
            
            Console.SetCursorPosition(leftCardX, nameY);
            Console.ForegroundColor = ConsoleColor.Green;
            Console.Write($"{currentPlayer?.Name ?? "Momo"}");
            Console.SetCursorPosition(leftCardX, nameY + 1);
            Console.Write($"HP: {currentPlayer?.Health ?? 100}/{currentPlayer?.MaxHealth ?? 100}");
            
            Console.ResetColor();

            // Nom et HP de l'ennemi
            int enemyNameY = cardStartY + maxHeight + 1;
            int enemyCardX = leftCardX + 44 + 10;
            
            Console.SetCursorPosition(enemyCardX, enemyNameY);
            Console.ForegroundColor = currentEnemy?.Color ?? ConsoleColor.Red;
            Console.Write($"{currentEnemy?.Name ?? "Ennemi"}");
            Console.SetCursorPosition(enemyCardX, enemyNameY + 1);
            Console.Write($"HP: {(currentEnemy?.Health ?? 100)}/{currentEnemy?.MaxHealth ?? 100}");
            
            Console.ResetColor();

            // Afficher le sous-menu sous les cartes
            int menuY = cardStartY + maxHeight + 4;
            int menuX = 10;
            
            Console.SetCursorPosition(menuX, menuY);
            Console.ForegroundColor = ConsoleColor.Cyan;
            Console.Write("╔════════════════════════════╗");
            Console.SetCursorPosition(menuX, menuY + 1);
            // The title is upper-cased and padded to 26 characters, so 2 spaces plus 26 characters
            // fill the box's 28-column interior and the right border lines up.
            Console.Write($"║  {menuOptions[selectedOption].ToUpper().PadRight(26)}║");
            Console.SetCursorPosition(menuX, menuY + 2);
            Console.Write("╚════════════════════════════╝");
            Console.ResetColor();

            // The list is fetched again here, so the item sub-menu always reflects the inventory
            // as it is now.
            string[] subOptions = GetCurrentSubMenu();
            for (int i = 0; i < subOptions.Length; i++)
            {
                Console.SetCursorPosition(menuX, menuY + 4 + i);
                if (i == selectedSubOption)
                {
                    Console.ForegroundColor = ConsoleColor.Cyan;
                    Console.Write("  ► " + subOptions[i]);
                }
                else
                {
                    Console.ForegroundColor = ConsoleColor.Gray;
                    Console.Write("    " + subOptions[i]);
                }
            }

            Console.SetCursorPosition(menuX, menuY + 10);
            Console.ForegroundColor = ConsoleColor.DarkGray;
            Console.Write("↑↓: naviguer | Entrée: valider | Échap: retour");
            Console.ResetColor();
        }

        /// <summary>
        /// Picks the sub-menu for the current main option. The item list is rebuilt on every call,
        /// so its length can change between two key presses.
        /// </summary>
        private string[] GetCurrentSubMenu()
        {
            return selectedOption switch
            {
                0 => attackOptions,
                1 => defendOptions,
                2 => GetInventoryItemsAsMenu(),
                3 => fleeOptions,
                _ => new[] { "Retour" }
            };
        }

        /// <summary>
        /// Lists the items in inventory order, so menu index i is items[i] in UseInventoryItem.
        /// "Retour" is always appended last. With no manager or no items it returns "Inventaire
        /// vide" plus "Retour"; choosing "Inventaire vide" calls UseInventoryItem(0), which finds
        /// no item and returns.
        /// </summary>
        private string[] GetInventoryItemsAsMenu()
        {
            var inventoryManager = AInventoryManager.GetInstance;
            if (inventoryManager == null)
                return new[] { "Inventaire vide", "Retour" };

            var items = inventoryManager.GetItems();
            if (items == null || items.Count == 0)
                return new[] { "Inventaire vide", "Retour" };

            var menuItems = new System.Collections.Generic.List<string>();
            
            foreach (var item in items)
            {
                menuItems.Add($"{item.Name} x{item.Quantity}");
            }
            
            menuItems.Add("Retour");
            return menuItems.ToArray();
        }

        /// <summary>
        /// The extra render request runs only once after SetEnemy, then the flag is cleared.
        /// </summary>
        protected override void Tick()
        {
            if (redrawOnNextTick)
            {
                redrawOnNextTick = false;
                AWindowManager.RequestRender();
            }
            HandleInput();
        }

        /// <summary>
        /// Reads at most one key per tick, and never blocks, because KeyAvailable is checked first.
        /// </summary>
        private void HandleInput()
        {
            if (Console.KeyAvailable)
            {
                var key = Console.ReadKey(true).Key;

                switch (key)
                {
                    case ConsoleKey.UpArrow:
                        if (inSubMenu)
                        {
                            var subOptions = GetCurrentSubMenu();
                            // The length is added before the modulo because C#'s % keeps the sign:
                            // with 4 entries, going up from 0 gives (0 - 1 + 4) % 4 = 3, which
                            // wraps to the bottom.
                            selectedSubOption = (selectedSubOption - 1 + subOptions.Length) % subOptions.Length;
                            RenderSubMenu();
                        }
                        else
                        {
                            selectedOption = (selectedOption - 1 + menuOptions.Length) % menuOptions.Length;
                            RenderMenu();
                        }
                        break;

                    case ConsoleKey.DownArrow:
                        if (inSubMenu)
                        {
                            var subOptions = GetCurrentSubMenu();
                            // Wraps from the last entry back to 0, for example (3 + 1) % 4 = 0.
                            selectedSubOption = (selectedSubOption + 1) % subOptions.Length;
                            RenderSubMenu();
                        }
                        else
                        {
                            selectedOption = (selectedOption + 1) % menuOptions.Length;
                            RenderMenu();
                        }
                        break;

                    case ConsoleKey.Enter:
                        if (inSubMenu)
                        {
                            ExecuteSubOption();
                        }
                        else
                        {
                            // Entering the sub-menu always starts on its first entry.
                            EnterSubMenu();
                            RenderSubMenu();
                        }
                        break;

                    // Escape does nothing in the main menu, so the player cannot leave the fight
                    // this way.
                    case ConsoleKey.Escape:
                        if (inSubMenu)
                        {
                            ExitSubMenu();
                            RenderMenu();
                        }
                        break;
                }
            }
        }

        private void EnterSubMenu()
        {
            inSubMenu = true;
            selectedSubOption = 0;
        }

        private void ExitSubMenu()
        {
            inSubMenu = false;
            selectedSubOption = 0;
        }

        /// <summary>
        /// Runs the chosen sub-option, or goes back when the last entry is chosen. Once an action
        /// has finished, ExitSubMenu runs so the next render draws the main menu.
        /// </summary>
        private void ExecuteSubOption()
        {
            string[] subOptions = GetCurrentSubMenu();
            
            // This check relies on position alone, so whatever entry comes last in a list behaves
            // as "back".
            if (selectedSubOption == subOptions.Length - 1) // "Retour"
            {
                ExitSubMenu();
                return;
            }

            // This label is used only by the flee message below.
            string action = subOptions[selectedSubOption];

            if (selectedOption == 0) // Attaquer
            {
                PerformAttack(selectedSubOption);
            }
            else if (selectedOption == 1) // Défendre
            {
                PerformDefense(selectedSubOption);
            }
            else if (selectedOption == 2) // Utiliser objet
            {
                UseInventoryItem(selectedSubOption);
            }
            else // Fuir
            {
                // Only the flee choice reaches here; it shows a message, then leaves for the map.
                Console.SetCursorPosition(0, 18);
                Console.ForegroundColor = ConsoleColor.Green;
                Console.Write($"Action exécutée: {action}".PadRight(50));
                Console.ResetColor();
                System.Threading.Thread.Sleep(1000);
                AGameManager.ChangeScene<AExplorationScene>();
            }

            ExitSubMenu();
        }

        /// <summary>
        /// Damage is max(1, (int)(player Attack x multiplier) - enemy Defense). With Attack 10 and
        /// a kick at 0.8, the base is 8; against Defense 3 that deals 5 damage, and against Defense
        /// 12 it still deals 1. Only indices 0 to 2 arrive here, because "Retour" is caught
        /// earlier.
        /// </summary>
        private void PerformAttack(int attackIndex)
        {
            if (currentPlayer == null || currentEnemy == null)
                return;

            string[] attackNames = { "Coup de poing", "Coup de pied", "appelle a un ami" };
            string attackName = attackNames[attackIndex];

            // Chaque attaque a une puissance différente
            float damageMultiplier = attackIndex switch
            {
                0 => 1.0f,   // Coup de poing: normal
                1 => 0.8f,   // Coup de pied: faible
                2 => 1.5f,   // appelle a un ami: fort
                _ => 1.0f
            };

            int baseDamage = (int)(currentPlayer.Attack * damageMultiplier);
            int damage = Math.Max(1, baseDamage - currentEnemy.Defense);
            // Health is clamped to 0 so the HP line never shows a negative value.
            currentEnemy.Health -= damage;
            if (currentEnemy.Health < 0)
                currentEnemy.Health = 0;

            Console.SetCursorPosition(0, 18);
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.Write($"Momo utilise {attackName}! {damage} dégâts infligés!".PadRight(70));
            Console.ResetColor();
            // The sleep blocks the tick so the message stays readable, and no input is read during
            // it.
            System.Threading.Thread.Sleep(1500);

            // Vérifier si l'ennemi est mort
            if (currentEnemy.IsDead())
            {
                Console.SetCursorPosition(0, 19);
                Console.ForegroundColor = ConsoleColor.Green;
                Console.Write($"Victoire! {currentEnemy.Name} a été vaincu!".PadRight(70));
                Console.ResetColor();
                System.Threading.Thread.Sleep(2000);
                // After a victory the method returns before the enemy turn, so a defeated enemy
                // never strikes back.
                AGameManager.ChangeScene<AExplorationScene>();
                return;
            }

            // Tour de l'ennemi
            EnemyTurn(defenseMultiplier: 1.0f);
            // After a defeat the main menu is shown and draws itself.
            if (AGameManager.ActiveScene == this)
                RenderMenu();
        }

        /// <summary>
        /// Passes the chosen factor to EnemyTurn, which multiplies the enemy's damage by it;
        /// Bouclier uses 0.3 and Parade uses 0.5. Unlike PerformAttack, only the player is checked
        /// here, and EnemyTurn itself returns early when no enemy is set.
        /// </summary>
        private void PerformDefense(int defenseIndex)
        {
            if (currentPlayer == null)
                return;

            string[] defenseNames = { "Bouclier", "Parade", "kebab" };
            string defenseName = defenseNames[defenseIndex];

            // Chaque défense applique un multiplicateur de dégâts différent
            float damageReduction = defenseIndex switch
            {
                0 => 0.3f,   // Bouclier: 70% réduction
                1 => 0.5f,   // Parade: 50% réduction
                2 => 0.6f,   // kebab: 40% réduction
                3 => 0.5f,   // Retour: 50% réduction (défaut)
                _ => throw new ArgumentOutOfRangeException(nameof(defenseIndex), defenseIndex, null)
            };

            Console.SetCursorPosition(0, 18);
            Console.ForegroundColor = ConsoleColor.Cyan;
            // The percentage shown is the complement of the multiplier, computed in float and then
            // truncated to an int.
            int percentage = (int)((1 - damageReduction) * 100);
            Console.Write($"Momo utilise {defenseName}! Dégâts réduits de {percentage}% ce tour!".PadRight(70));
            Console.ResetColor();
            System.Threading.Thread.Sleep(1500);

            EnemyTurn(defenseMultiplier: damageReduction);
            if (AGameManager.ActiveScene == this)
                RenderMenu();
        }

        /// <summary>
        /// Enemy damage is max(1, enemy Attack - player Defense), multiplied by defenseMultiplier,
        /// truncated, and floored at 1 again. With Attack 12 and Defense 4 the base is 8: Parade
        /// gives 4 and Bouclier gives (int)2.4 = 2. Even the strongest reduction still deals at
        /// least 1.
        /// </summary>
        private void EnemyTurn(float defenseMultiplier = 1.0f)
        {
            if (currentEnemy == null || currentPlayer == null)
                return;

            int baseDamage = Math.Max(1, currentEnemy.Attack - currentPlayer.Defense);
            int damage = (int)(baseDamage * defenseMultiplier);
            damage = Math.Max(1, damage);
            currentPlayer.Health -= damage;
            if (currentPlayer.Health < 0)
                currentPlayer.Health = 0;

            Console.SetCursorPosition(0, 20);
            Console.ForegroundColor = ConsoleColor.Red;
            
            // Any multiplier below 1 counts as an active defence for the message. Attacks pass
            // exactly 1.0, so they take the plain message.
            if (defenseMultiplier < 1.0f)
            {
                Console.Write($"{currentEnemy.Name} attaque! {damage} dégâts reçus (défense active!)".PadRight(70));
            }
            else
            {
                Console.Write($"{currentEnemy.Name} attaque! {damage} dégâts reçus!".PadRight(70));
            }
            Console.ResetColor();
            System.Threading.Thread.Sleep(1500);

            // Vérifier si le joueur est mort
            if (currentPlayer.Health <= 0)
            {
                Console.SetCursorPosition(0, 21);
                Console.ForegroundColor = ConsoleColor.DarkRed;
                Console.Write("Game Over! Momo a été vaincu...".PadRight(70));
                Console.ResetColor();
                System.Threading.Thread.Sleep(3000);
                // Defeat clears the fight's text and goes to the main menu; the caller then draws
                // nothing more.
                Console.Clear();
                AGameManager.ChangeScene<AMenuScene>();
            }
        }

        /// <summary>
        /// itemIndex is the position in the menu that GetInventoryItemsAsMenu built, which matches
        /// the list order of GetItems. An index past the end returns without doing anything. Using
        /// an item does not give the enemy a turn.
        /// </summary>
        private void UseInventoryItem(int itemIndex)
        {
            var inventoryManager = AInventoryManager.GetInstance;
            if (inventoryManager == null)
                return;

            var items = inventoryManager.GetItems();
            if (items == null || itemIndex >= items.Count)
                return;

            var item = items[itemIndex];
            string effect = "Item utilisé!";
            
            // Only plants have an effect, through Use with the player. Any other item just shows
            // "Item utilisé!" and is still used up.
            if (item is APlant plant && currentPlayer != null)
            {
                effect = plant.Use(currentPlayer);
            }

            Console.SetCursorPosition(0, 18);
            Console.ForegroundColor = ConsoleColor.Cyan;
            Console.Write(effect.PadRight(70));
            Console.ResetColor();

            // Retirer l'objet de l'inventaire (s'il reste)
            item.Quantity--;
            if (item.Quantity <= 0)
            {
                items.Remove(item);
            }

            System.Threading.Thread.Sleep(1500);
            RenderMenu();
        }
    }
}
