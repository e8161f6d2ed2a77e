/*
 * Player entity driven by three engine callbacks. Tick reads at most one pending key and routes it
 * to a scene change, a save, a debug experience or stamina change, a move followed by a chest
 * check, or a dialogue step. FixedTick accumulates fixed-step time and recharges stamina once per
 * whole second. RenderTick draws the dialogue panel and then the HUD. The chest pickup and
 * DialogueTrigger share one dialogue manager, and the opened-chest set keeps a chest from paying
 * out twice for this instance.
 */
using Game.Data;
using Game.Items;
using Game.Managers;
using Game.Scenes;
using System.Numerics;
using Game.Systems;

namespace Game.Entities
{
    public class APlayer : AMovableEntity
    {
        public int Health {get; set;} = 100;
        public int MaxHealth {get; private set;} = 100;
        public int Attack {get; private set;} = 15;
        public int Defense {get; private set;} = 10;
        /// <summary>
        /// Level and Experience change only through UpdateExperience and RestoreData.
        /// </summary>
        public uint Level {get; private set;} = 1;
        public uint Experience {get; private set;} = 0;

        private int mStamina = 100;

        /// <summary>
        /// Chest messages and the greeting share this one instance, so DialogueTrigger advances
        /// whichever dialogue is active.
        /// </summary>
        private readonly ADialogueManager DialogueManager = new ADialogueManager();

        // Session 3: coffres déjà ouverts (en mémoire persistante tant que le programme tourne)
        private readonly HashSet<Vector2> _openedChests = new HashSet<Vector2>();

        /// <summary>
        /// Starts the player at column 2, row 18.
        /// </summary>
        public APlayer()
        {
            Name = "Momo";
            Position = new Vector2(2,18);
        }

        /// <summary>
        /// Name is not set here, unlike the parameterless constructor.
        /// </summary>
        public APlayer(Vector2 startPosition) 
        {
            Position = startPosition;
        }

        public int Stamina
        {
            get { return mStamina; }
            private set
            {
                // Keeps stamina in 0..100: 95 + 10 gives 100, and 5 - 10 gives 0.
                mStamina = Math.Clamp(value, 0, 100);
            }
        }
        // Restore position without triggering events/rendering (used for save/load)
        public void RestorePosition(float x, float y)
        {
            // No CheckChestCollision follows, so restoring onto a chest cell does not open it.
            Position = new Vector2(x, y);
        }

        // Session 3: restauration silencieuse depuis la sauvegarde
        public void RestoreData(uint level, uint experience)
        {
            // Bypasses UpdateExperience, so there is no level-up rollover and no render request;
            // an experience of 100 or more stays until the next UpdateExperience call.
            Level      = level;
            Experience = experience;
        }

        /// <summary>
        /// Also serves as the HUD bar width and the per-segment threshold in DrawHUD.
        /// </summary>
        public const int StaminaPerSecond = 10;
        public float StaminaRechargeProgress = 0.0f;
        public override void FixedTick()
        {
            base.FixedTick();

            StaminaRechargeProgress += Globals.FixedDT;

            if (StaminaRechargeProgress >= 1.0f) //recharge par seconde
            {
                // Subtracting rather than resetting keeps the remainder: with a step of 0.3, the
                // sum reaches 1.2, recharges, and carries 0.2 forward.
                StaminaRechargeProgress -= 1.0f;
                UpdateStamina(StaminaPerSecond);
            }
        }
        
        public int Heal(int amount)
        {
            // Returns the health actually gained: at 95 of 100, healing 10 sets 100 and returns 5.
            int Health0 = Health;
            Health += amount;
            if (Health > MaxHealth) Health = MaxHealth;
            return Health - Health0;
        }

        public override void Tick()
        {
            base.Tick();

            // ReadKey blocks when no key is pending, so this return keeps the game loop running.
            if (!Console.KeyAvailable)
            {
                return;
            }

            // Passing true keeps the key from being echoed onto the console.
            ConsoleKeyInfo Key = Console.ReadKey(true);

            if (Key.Key == ConsoleKey.I)
            {
                ANavigationManager.NavigateTo<AInventoryScene>();
                AGameManager.ChangeScene<AInventoryScene>();
                return;
            }
            if (Key.Key == ConsoleKey.Escape)
            {
                AGameManager.ChangeScene<AOptionScene>();
                return;
            }
            // Plus and minus change experience and stamina, then fall through; the movement vector
            // stays zero, so no move happens.
            if (Key.Key == ConsoleKey.Add)
            {
                UpdateExperience(10);
            }
            if (Key.Key == ConsoleKey.Subtract)
            {
                UpdateStamina(-10);
            }
            if (Key.Key == ConsoleKey.S)
            {
                // Changes to the save scene, saves with an empty name, and only then navigates.
                ASaveManager SaveManager = ASaveManager.CreateInstance();
                
                AGameManager.ChangeScene<ASaveScene>();
                SaveManager.SaveGame(this, "");

                ANavigationManager.NavigateTo<ASaveScene>();
                return;
            }

            // Only navigates; Escape uses ChangeScene instead.
            if (Key.Key == ConsoleKey.O)
            {
                ANavigationManager.NavigateTo<AOptionScene>();
                return;
            }


            // Only one key is read per tick, so a move changes one axis; Y grows downward.
            Vector2 movementVector = Vector2.Zero;

            if (Key.Key == ConsoleKey.RightArrow)       movementVector.X = 1;
            if (Key.Key == ConsoleKey.LeftArrow)      movementVector.X = -1;
            if (Key.Key == ConsoleKey.UpArrow)          movementVector.Y = -1;
            if (Key.Key == ConsoleKey.DownArrow)        movementVector.Y = 1;
            
            if (movementVector != Vector2.Zero)
            {
                Move(movementVector);
                // Runs after Move, so the check reads the cell at the new Position.
                CheckChestCollision();
            }

            // Enter, Space and D trigger dialogue only while the owner is an exploration scene.
            if (Owner is AExplorationScene)
            {
                if (Key.Key == ConsoleKey.Enter || Key.Key == ConsoleKey.Spacebar || Key.Key == ConsoleKey.D)
                {
                    DialogueTrigger();
                }
                else
                {
                    return;
                }
            }

        }

        // Session 3: détecte si le joueur est sur la couleur du coffre (Yellow)
        private void CheckChestCollision()
        {
            // Finds the first ParsingMap key whose pair matches the screen cell's two values;
            // bgChar stays '\0' when none matches.
            var parsingInfo = AWindowManager.GetParsingInfFromScreen((int)Position.X, (int)Position.Y);
            char bgChar = '\0';
            foreach (var kvp in Globals.ParsingMap)
            {
                if (kvp.Value.Item1 == parsingInfo.Item1 && kvp.Value.Item2 == parsingInfo.Item2)
                {
                    bgChar = kvp.Key;
                    break;
                }
            }

            // A position pays out at most once per player instance, and the set is kept only in
            // memory.
            if (bgChar == 'C' && !_openedChests.Contains(Position))
            {
                _openedChests.Add(Position);
                var gm = AInventoryManager.GetInstance;
                if (gm != null)
                {
                    gm.AddItem(new Game.Items.SaugeSacrée { Quantity = 1 });
                    var dialogue = new Game.Systems.DialogueSystems(new[]
                    {
                        "Tu as trouvé un coffre !",
                        "Tu as obtenu : Sauge Sacrée x1"
                    });
                    DialogueManager.StartDialogue(dialogue);
                }
            }
        }

        public override void RenderTick()
        {
            base.RenderTick();

            int DialoguePanelHeight = 5;     // borders + 3 lines
            int ScreenHeight = 45;
            // 45 - (5 + 1) places the panel at row 39, the same row as the HUD's top border.
            int DialogueY = ScreenHeight - (DialoguePanelHeight + 1);

            DialogueManager.RenderAt(DialogueY);
            // Called after the panel, so the HUD strings enter the buffer after the dialogue's.
            DrawHUD();
        }

        public void DialogueTrigger()
        {
            // When a dialogue is active, the key advances it; otherwise the greeting starts.
            if (DialogueManager.IsDialogueActive)
            {
                DialogueManager.NextDialogueMessage();
            }
            else
            {
                var dialogue = new Game.Systems.DialogueSystems(new[]
                {
                    "Bonjour, je suis Momo !",
                    "Utilise les flèches pour te déplacer.",
                    "Bonne exploration !"
                });
                DialogueManager.StartDialogue(dialogue);
            }
        }

        protected override string RenderString()
        {
            return "@"; 
        }
        
        public void UpdateExperience(uint InExpDelta)
        {
            // Rolls over at most once per call: 95 + 10 gives level +1 with 5 left, while 0 + 250
            // gives one level with 150 left. Level caps at 100, but experience still wraps.
            Experience += InExpDelta;
            AWindowManager.RequestRender();
            if (Experience >= 100)
            {
                Experience -= 100;
                Level++;
                if (Level >= 100) Level = 100;
            }
        }
        public void UpdateStamina(int InStaminaDelta)
        {
            // Goes through the clamping setter, so the stored value stays within 0..100.
            Stamina += InStaminaDelta;
            AWindowManager.RequestRender();
        }
        public void DrawHUD()
        {
            string PlayerInfo = $"Player: {Name}";
            string PlayerLevel = $"Level: {Level}";
            string PlayerStamina = $"Stamina:";

            Vector2 UITopLeft = new Vector2(72, 39);
            int PlayerLevelProgressBarWidth = StaminaPerSecond;
            // The bar begins one column after its label: "Level: 1" is 8 characters, so "[" falls
            // at column 81, segments fill 82..91 and "]" sits at 92. A two-digit level moves the
            // bar one column right.
            int PlayerLevelProgressBarStart = (int)UITopLeft.X + PlayerLevel.Length + 1;
            int PlayerLevelProgressBarY = (int)UITopLeft.Y + 2;

            int PlayerStaminaProgressBarWidth = StaminaPerSecond;
            int PlayerStaminaProgressBarStart = (int)UITopLeft.X + PlayerStamina.Length + 1;
            int PlayerStaminaProgressBarY = (int)UITopLeft.Y + 3;

            // The box spans columns 70 to 95 and rows 39 to 43; the side bars are at X-2 and X+23.
            AWindowManager.AddStringToBuffer((int)UITopLeft.X - 2, (int)UITopLeft.Y, $"+------------------------+", false);
            AWindowManager.AddStringToBuffer((int)UITopLeft.X - 2, (int)UITopLeft.Y + 1, $"|", false);
            AWindowManager.AddStringToBuffer((int)UITopLeft.X - 2, (int)UITopLeft.Y + 2, $"|", false);
            AWindowManager.AddStringToBuffer((int)UITopLeft.X - 2, (int)UITopLeft.Y + 3, $"|", false);
            AWindowManager.AddStringToBuffer((int)UITopLeft.X - 2 + 25, (int)UITopLeft.Y + 1, $"|", false);
            AWindowManager.AddStringToBuffer((int)UITopLeft.X - 2 + 25, (int)UITopLeft.Y + 2, $"|", false);
            AWindowManager.AddStringToBuffer((int)UITopLeft.X - 2 + 25, (int)UITopLeft.Y + 3, $"|", false);
            AWindowManager.AddStringToBuffer((int)UITopLeft.X - 2, (int)UITopLeft.Y + 4, $"+------------------------+", false);

            AWindowManager.AddStringToBuffer((int)UITopLeft.X, (int)UITopLeft.Y + 1, PlayerInfo, false);
            AWindowManager.AddStringToBuffer((int)UITopLeft.X, PlayerLevelProgressBarY, PlayerLevel, false);
            AWindowManager.AddStringToBuffer(PlayerLevelProgressBarStart, PlayerLevelProgressBarY, "[", false);
            AWindowManager.AddStringToBuffer(PlayerLevelProgressBarStart + PlayerLevelProgressBarWidth + 1, PlayerLevelProgressBarY, "]", false);
            AWindowManager.AddStringToBuffer((int)UITopLeft.X, PlayerStaminaProgressBarY, PlayerStamina, false);
            AWindowManager.AddStringToBuffer(PlayerStaminaProgressBarStart, PlayerStaminaProgressBarY, "[", false);
            AWindowManager.AddStringToBuffer(PlayerStaminaProgressBarStart + PlayerStaminaProgressBarWidth + 1, PlayerStaminaProgressBarY, "]", false);

            PlayerLevelProgressBarStart += 1;
            PlayerStaminaProgressBarStart += 1;
            // Segment i lights when the value is above 10*i: a stamina of 35 lights four segments.
            // Experience uses the same scale, so 0..99 maps onto ten segments.
            for (int i = 0;i < StaminaPerSecond;i++)
            {
                AWindowManager.AddSymbolsToBuffer(
                    'I',
                    new Vector2(PlayerLevelProgressBarStart + i, PlayerLevelProgressBarY),
                    Experience > StaminaPerSecond * i ? ConsoleColor.Green : ConsoleColor.DarkGray,
                    ConsoleColor.Black
                       );
                AWindowManager.AddSymbolsToBuffer(
                    'I',
                    new Vector2(PlayerStaminaProgressBarStart + i, PlayerStaminaProgressBarY),
                    Stamina > StaminaPerSecond * i ? ConsoleColor.Yellow : ConsoleColor.DarkGray,
                    ConsoleColor.Black
                    );
            }
        }

    }
}
