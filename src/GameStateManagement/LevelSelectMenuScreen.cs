#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using NorvoTra.Game;
using NorvoTra.System;
#endregion

namespace GameStateManagement
{
    /// <summary>
    /// The select level screen.
    /// </summary>
    class LevelSelectMenuScreen : MenuScreen
    {
        #region Fields

        //UI Fields
        MenuEntry mainMenuEntry = new MenuEntry ("  Menu");
        MenuEntry playGameMenuEntry = new MenuEntry("Play");
        MenuEntry randomMenuEntry = new MenuEntry("Randomize");
        /// <summary>
        /// One seat per PlayerIndex. Both arrays are indexed with (int)PlayerIndex, so their length
        /// must stay 4.
        /// </summary>
        MenuEntryPlayer[] players = new MenuEntryPlayer[4];
        MenuEntryPlayerAI[] ais = new MenuEntryPlayerAI[4];
        MenuEntryMultiSelect planetDensity = new MenuEntryMultiSelect();
        MenuEntryMultiSelect mapType = new MenuEntryMultiSelect();
        MenuEntryMultiSelect gameType = new MenuEntryMultiSelect();
        MenuEntryMultiSelect randomEvents = new MenuEntryMultiSelect();
        MenuEntryMultiSelectAI[] aiDifficulty = new MenuEntryMultiSelectAI[4];
        MenuEntryMultiSelect strategicPointVisibiltyMultiSelect = new MenuEntryMultiSelect();
        MenuEntryMultiSelect degradationMultiSelect = new MenuEntryMultiSelect();
        MenuEntryMultiSelect shipMovementMultiSelect = new MenuEntryMultiSelect();
        /// <summary>
        /// Indices into menuEntries that some connected pad's cursor overlaps this frame. Draw
        /// highlights every one of them, so several pads can highlight entries at once.
        /// </summary>
        List<int> selectedEntries = new List<int>();
        MenuEntryMap miniMap = new MenuEntryMap("");
        

        Texture2D background;

        /// <summary>
        /// Each name is the AI seat's label and also the text its entry goes back to when that AI
        /// is removed. The seat label never reads "Add Computer" once the constructor has run.
        /// </summary>
        string[] AINames = new string[4];

        List<GamePlayer> playerList = new List<GamePlayer>();

        Texture2D cursorTexture;

        #endregion

        #region Initialization
        /// <summary>
        /// Constructor.
        /// </summary>
        public LevelSelectMenuScreen()
            : base("", false)
        {
            // Set the PlayGame MenuEntry controls
            playGameMenuEntry.Selected += PlayGameMenuEntrySelected;
            playGameMenuEntry.ManualPosition = true;
            // The button is centred on Position, so X here is 990 minus half the button width,
            // which puts its centre at 990.
            playGameMenuEntry.Position = new Vector2 (900 - playGameMenuEntry.Dimensions.X/2 + 90, 640);
            
            // Set the MainMenu MenuEntry controls
            mainMenuEntry.Selected += MainMenuEntrySelected;
            mainMenuEntry.ManualPosition = true;
            mainMenuEntry.Position = new Vector2 (900 - mainMenuEntry.Dimensions.X / 2 - 130, 610 );

            // Set the RandomizeEntry controls
            randomMenuEntry.Selected += RandomizeEntrySelected;
            randomMenuEntry.ManualPosition = true;
            randomMenuEntry.Position = new Vector2(802, 238);

            // Create our Planet Density MuliSelectEntry
            planetDensity.ManualPosition = true;
            planetDensity.Position = new Vector2 (900, 300);
            planetDensity.AddEntry("Medium", "Heavy", "Light");
            planetDensity.AdditionalText = "Planet Density";
            planetDensity.TextColor = Color.WhiteSmoke;

            // Create our Map Type MultiSelectEntry
            mapType.ManualPosition = true;
            mapType.Position = new Vector2(900, 340);
            mapType.AddEntry("Normal", "Left Vs Right", "One Line", "Empty Middle");
            mapType.AdditionalText = "Map Type";
            mapType.TextColor = Color.WhiteSmoke;

            // Create our Game Mode MultiSelectEntry
            gameType.ManualPosition = true;
            gameType.Position = new Vector2(900, 380);
            gameType.AddEntry("Conquest", "Domination");
            gameType.AdditionalText = "Game Type";
            gameType.TextColor = Color.WhiteSmoke;
          
            // Create our Strategic Point Selection MultiSelectEntry
            strategicPointVisibiltyMultiSelect.ManualPosition = true;
            strategicPointVisibiltyMultiSelect.Position = new Vector2(900, 420);
            strategicPointVisibiltyMultiSelect.AddEntry("Show", "Hide");
            strategicPointVisibiltyMultiSelect.AdditionalText = "Strategic Point Visibilty";
            strategicPointVisibiltyMultiSelect.TextColor = Color.WhiteSmoke;

            // Create our Degradation Selection MultiSelectEntry
            degradationMultiSelect.ManualPosition = true;
            degradationMultiSelect.Position = new Vector2(900, 460);
            degradationMultiSelect.AddEntry("Normal", "None", "Fast");
            degradationMultiSelect.AdditionalText = "Ship Degradation";
            degradationMultiSelect.TextColor = Color.WhiteSmoke;

            // Create our Ship Movement Selection MultiSelectEntry
            shipMovementMultiSelect.ManualPosition = true;
            shipMovementMultiSelect.Position = new Vector2(900, 500);
            shipMovementMultiSelect.AddEntry("Normal", "Slow", "Fast");
            shipMovementMultiSelect.AdditionalText = "Ship Speed";
            shipMovementMultiSelect.TextColor = Color.WhiteSmoke;

            // Set our Random Events MultiSelectEntry
            randomEvents.ManualPosition = true;
            randomEvents.Position = new Vector2(900, 540);
            randomEvents.AddEntry("No", "Yes");
            randomEvents.AdditionalText = "Solar Flare";
            randomEvents.TextColor = Color.WhiteSmoke;

            //minmimap
            miniMap.ManualPosition = true;
            miniMap.Position = new Vector2(800, 150);
            miniMap.Selected += MiniMapMenuEntrySelected;

            // Set our MultiSelectEntry controls
            planetDensity.Right.Selected += MultiSelectMenuEntrySelected;
            mapType.Right.Selected += MultiSelectMenuEntrySelected;
            gameType.Right.Selected += MultiSelectMenuEntrySelected;
            strategicPointVisibiltyMultiSelect.Right.Selected += MultiSelectMenuEntrySelected;
            degradationMultiSelect.Right.Selected += MultiSelectMenuEntrySelected;
            shipMovementMultiSelect.Right.Selected += MultiSelectMenuEntrySelected;
            randomEvents.Right.Selected += MultiSelectMenuEntrySelected;

            // Are we in trial mode?
            if (Guide.IsTrialMode)
            {
                // Disable our random events
                randomEvents.Locked = true;
                // A locked option keeps its current value. Its arrow stays in menuEntries, but it
                // is inactive and scaled to 0, so it cannot be seen or used.
                randomEvents.Right.Active = false;
                randomEvents.Right.Scale = 0;

                // Disable our ship speed
                shipMovementMultiSelect.Locked = true;
                shipMovementMultiSelect.Right.Active = false;
                shipMovementMultiSelect.Right.Scale = 0;

                // Disable our ship degradation
                degradationMultiSelect.Locked = true;
                degradationMultiSelect.Right.Active = false;
                degradationMultiSelect.Right.Scale = 0;

                // Disable our strategic point visibility
                strategicPointVisibiltyMultiSelect.Locked = true;
                strategicPointVisibiltyMultiSelect.Right.Active = false;
                strategicPointVisibiltyMultiSelect.Right.Scale = 0;

                // Disable our game type
                gameType.Locked = true;
                gameType.Right.Active = false;
                gameType.Right.Scale = 0;
            }
            
            // The order of these Add calls fixes each entry's index. Hit testing, selection and
            // the top-to-bottom draw all use that index, so reordering changes all three.
            menuEntries.Add(miniMap);

            // Are we not in trial mode?
            if (!Guide.IsTrialMode)
            {
                // Add our random selection button
                menuEntries.Add(randomMenuEntry);
            }

            // Add our game settings MultiSelectEntries
            menuEntries.Add(planetDensity);
            menuEntries.Add(planetDensity.Right);
            menuEntries.Add(mapType);
            menuEntries.Add(mapType.Right);
            menuEntries.Add(gameType);
            menuEntries.Add(gameType.Right);
            menuEntries.Add(strategicPointVisibiltyMultiSelect);
            menuEntries.Add(strategicPointVisibiltyMultiSelect.Right);
            menuEntries.Add(degradationMultiSelect);
            menuEntries.Add(degradationMultiSelect.Right);
            menuEntries.Add(shipMovementMultiSelect);
            menuEntries.Add(shipMovementMultiSelect.Right);
            menuEntries.Add(randomEvents);
            menuEntries.Add(randomEvents.Right);

            // Add our menu navigation entries
            menuEntries.Add(playGameMenuEntry);
            menuEntries.Add(mainMenuEntry);

            // Create our player controls
            for (int i = 0; i < players.Length; i++)
            {
                // Add in a default entry
                players[i] = new MenuEntryPlayer("Press Here");
                // Player rows are 155 px apart: y = 120, 275, 430, 585.
                players[i].Position = new Vector2(200, 120 + (i * 155));
                players[i].ManualPosition = true;
                menuEntries.Add(players[i]);
            }

            // Set the cursuor positions
            for (int i = 0; i < cursorPosition.Length; i++)
                cursorPosition[i] = new Vector2(300, 120 + (i * 155));

            // Set the PlayerMenu controls
            players[(int)PlayerIndex.One].Selected += AddPlayer1;
            players[(int)PlayerIndex.Two].Selected += AddPlayer2;
            players[(int)PlayerIndex.Three].Selected += AddPlayer3;
            players[(int)PlayerIndex.Four].Selected += AddPlayer4;

            // Create our AI controls
            for (int i = 0; i < ais.Length; i++)
            {
                // Add in a default entry
                ais[i] = new MenuEntryPlayerAI("Add Computer");
                // AI boxes sit 13 px above their player row: y = 107, 262, 417, 572.
                ais[i].Position = new Vector2(400, 107 + (i * 155));
                ais[i].ManualPosition = true;
                menuEntries.Add(ais[i]);
            }

            // Are we in trial mode?
            if (Guide.IsTrialMode)
            {
                // Only allow two players
                players[(int)PlayerIndex.Three].Locked = true;
                players[(int)PlayerIndex.Four].Locked = true;

                // only allow two AI
                ais[(int)PlayerIndex.Three].Locked = true;
                ais[(int)PlayerIndex.Four].Locked = true;
            }
            
            // Set the AI menu controls
            ais[(int)PlayerIndex.One].Selected += AddAI1;
            ais[(int)PlayerIndex.Two].Selected += AddAI2;
            ais[(int)PlayerIndex.Three].Selected += AddAI3;
            ais[(int)PlayerIndex.Four].Selected += AddAI4;
            AINames[(int)PlayerIndex.One] = "Bill Abama";
            AINames[(int)PlayerIndex.Two] = "Jane Way";
            AINames[(int)PlayerIndex.Three] = "Jean Luke";
            AINames[(int)PlayerIndex.Four] = "Jim Quirk";
            ais[(int)PlayerIndex.One].Text = AINames[(int)PlayerIndex.One];
            ais[(int)PlayerIndex.Two].Text = AINames[(int)PlayerIndex.Two];
            ais[(int)PlayerIndex.Three].Text = AINames[(int)PlayerIndex.Three];
            ais[(int)PlayerIndex.Four].Text = AINames[(int)PlayerIndex.Four];

            // Create our AI Difficulty MultiSelect
            for (int i = 0; i < aiDifficulty.Length; i++)
            {
                // Create a default entry
                aiDifficulty[i] = new MenuEntryMultiSelectAI();
                aiDifficulty[i].ManualPosition = true;
                // The difficulty selector sits 66 px below its AI box. For seat 0 that is (400,
                // 107) giving (400, 173). This is read before any trial realignment, so seats 3
                // and 4 keep their unshifted selector positions.
                Vector2 newpos = ais[i].Position;
                newpos.Y += 66;
                aiDifficulty[i].ButtonTextDistance = 60;
                aiDifficulty[i].Position = newpos;
                // The first entry is the starting value, so every AI starts at "Medium". These
                // strings must match the cases in AIDifficultyDataConverter.
                aiDifficulty[i].AddEntry("Medium", "Hard", "Crazy", "Insane", "Very Easy", "Easy");
                aiDifficulty[i].AdditionalText = "";


                // Do we not in trial?
                if (!Guide.IsTrialMode || (Guide.IsTrialMode && i < 2))
                {
                    // Add our ai difficulty entries
                    menuEntries.Add(aiDifficulty[i]);
                    menuEntries.Add(aiDifficulty[i].Right);
                }
            }

            // Are we in trial mode?
            if (Guide.IsTrialMode)
            {
                // Align our ai position with that of our player to prevent confusion
                ais[(int)PlayerIndex.Three].Position = new Vector2(ais[(int)PlayerIndex.Three].Position.X, players[(int)PlayerIndex.Three].Position.Y);
                ais[(int)PlayerIndex.Four].Position = new Vector2(ais[(int)PlayerIndex.Four].Position.X, players[(int)PlayerIndex.Four].Position.Y);
            }


            // Create our settings
            SetGameData();

        }

        #region Menu Entry Selected Methods

        /// <summary>
        /// Every option change rebuilds the preview from the current texts.
        /// </summary>
        void MultiSelectMenuEntrySelected(object sender, EventArgs e)
        {
            SetGameData();
        }


        void MiniMapMenuEntrySelected(object sender, EventArgs e)
        {

            SetGameData();
        }


        /// <summary>
        /// Event handler for when the Main Menu menu entry is selected.
        /// </summary>
        void MainMenuEntrySelected(object sender, EventArgs e)
        {
            this.ExitScreen();

        }

        void RandomizeEntrySelected(object sender, EventArgs e)
        {
            // Randomize each of our game settings
            planetDensity.Random();
            mapType.Random();
            gameType.Random();
            randomEvents.Random();
            strategicPointVisibiltyMultiSelect.Random();
            degradationMultiSelect.Random();
            shipMovementMultiSelect.Random();

            SetGameData();
        }

        /// <summary>
        /// Event handler for when the Play Game menu entry is selected.
        /// </summary>
        void PlayGameMenuEntrySelected(object sender, EventArgs e)
        {
            // Do we not have enough players?
            if (playerList.Count < 2)
            {
                // We need at least two players to play the game
                ScreenManager.AddScreen(new ConfirmationScreenOK("Neo Terra needs at least 2 players to start"));
            }
            else
            {
                //Clear the players first
                PlayerManager.Instance.ClearPlayers();
                // Go through our players and add each one to our game
                foreach (GamePlayer player in playerList)
                {
                    // Is this an ai player
                    if (player.AIDifficultyMenuEntry != null)
                    {
                        // Get our difficulty from the menu
                        player.AIDifficulty = AIDifficultyDataConverter(player.AIDifficultyMenuEntry.Text);
                    }

                    // Add in our player
                    PlayerManager.Instance.AddPlayer(player);
                }

                // Clear the planets on the game board
                GamePlanetManager.Instance.ClearPlanets();

                // Load a game session screen
                LoadingScreen.Load(ScreenManager, false, true, new GameplayScreen());
            }

        }

        #endregion

        #region Map Creation Code

        /// <summary>
        /// Sets the data for our game.
        /// </summary>
        void SetGameData()
        {
            // Set our map type
            switch (mapType.Text)
            {
                // Each case must match an AddEntry string exactly. Text that matches no case
                // leaves the manager's previous value in place.
                case "Normal": GameMapMakerManager.Instance.MapType = MapType.Normal; break;
                case "Left Vs Right": GameMapMakerManager.Instance.MapType = MapType.LeftVsRight; break;
                case "One Line": GameMapMakerManager.Instance.MapType = MapType.OneLine; break;
                // The "Empty Middle" label maps to MapType.Donut.
                case "Empty Middle": GameMapMakerManager.Instance.MapType = MapType.Donut; break;
            }

            // Set our planet density
            switch (planetDensity.Text)
            {
                case "Light": GameMapMakerManager.Instance.PlanetDensity = PlanetDensity.Light; break;
                case "Medium": GameMapMakerManager.Instance.PlanetDensity = PlanetDensity.Medium; break;
                case "Heavy": GameMapMakerManager.Instance.PlanetDensity = PlanetDensity.Heavy; break;
            }

            // Set our game type
            switch (gameType.Text)
            {
                case "Conquest": GameMapMakerManager.Instance.GameType = GameType.Conquest; break;
                // The "Domination" label maps to GameType.KingOfTheHill.
                case "Domination": GameMapMakerManager.Instance.GameType = GameType.KingOfTheHill; break;
            }

            // Set our strategic point visibility
            switch (strategicPointVisibiltyMultiSelect.Text)
            {
                case "Show": GameMapMakerManager.Instance.StrategicPointVisibiltyMutator = StrategicPointVisibiltyMutator.Show; break;
                case "Hide": GameMapMakerManager.Instance.StrategicPointVisibiltyMutator = StrategicPointVisibiltyMutator.Hide; break;
            }

            // Set our degradation type
            switch (degradationMultiSelect.Text)
            {
                case "Normal": GameMapMakerManager.Instance.DegradationMutator = DegradationMutator.Normal; break;
                case "None": GameMapMakerManager.Instance.DegradationMutator = DegradationMutator.None; break;
                case "Fast": GameMapMakerManager.Instance.DegradationMutator = DegradationMutator.Fast; break;
            }

            // Set ship speed
            switch (shipMovementMultiSelect.Text)
            {
                case "Normal": GameMapMakerManager.Instance.ShipMovementMutator = ShipMovementMutator.Normal; break;
                case "Slow": GameMapMakerManager.Instance.ShipMovementMutator = ShipMovementMutator.Slow; break;
                case "Fast": GameMapMakerManager.Instance.ShipMovementMutator = ShipMovementMutator.Fast; break;
            }

            // Do we have random events?
            switch (randomEvents.Text)
            {
                case "Yes": GameMapMakerManager.Instance.IsRandomEvents = true; break;
                case "No" : GameMapMakerManager.Instance.IsRandomEvents = false; break;
            }

            // Generate a map
            GameMapMakerManager.Instance.GenerateLevelPreview(playerList.Count);
        }

        /// <summary>
        /// Returns a difficuly enum after converstion for menu data text.
        /// </summary>
        AIDifficulty AIDifficultyDataConverter(string data)
        {
            switch (data)
            {
                // The menu labels sit one step off the enum names. For example, "Easy" gives
                // Mediocre and "Medium" gives Casual.
                case "Very Easy": return AIDifficulty.Easy;
                case "Easy": return AIDifficulty.Mediocre;
                case "Medium": return AIDifficulty.Casual;
                case "Hard": return AIDifficulty.Skilled;
                case "Crazy": return AIDifficulty.Masterful;
                case "Insane": return AIDifficulty.Expert;
                // Unknown text falls back to Casual, the same value "Medium" gives.
                default: return AIDifficulty.Casual;
            }
        }

        #endregion

        #region AI Menu Selected Methods

        /// <summary>
        /// Event Handler for when a AI entry is selected from the menu.
        /// </summary>
        void AddAI1(object sender, EventArgs e)
        {
            MenuEntryPlayerAI currMenuEntry = (MenuEntryPlayerAI)sender;

            // Check our current menu entry, remove any existing entries and exit if needed
            if (CheckIfMenuEntryHasAI(currMenuEntry, AINames[(int)PlayerIndex.One])) return;

            // Each seat always gets the same AI class, colour and name. The difficulty comes from
            // that seat's selector.
            GamePlayer player = new GamePlayerAIDefensive();
            player.PlayerName = AINames[(int)PlayerIndex.One];
            player.PlayerColor = Color.Yellow;
            player.LoadPlayerPortrait(content);
            player.AIDifficultyMenuEntry = aiDifficulty[(int)PlayerIndex.One];
            currMenuEntry.Text = player.PlayerName;
            AddAI(player, currMenuEntry);
            SetGameData();
        }

        void AddAI2(object sender, EventArgs e)
        {
            MenuEntryPlayerAI currMenuEntry = (MenuEntryPlayerAI)sender;

            // Check our current menu entry, remove any existing entries and exit if needed
            if (CheckIfMenuEntryHasAI(currMenuEntry, AINames[(int)PlayerIndex.Two])) return;

            GamePlayer player = new GamePlayerAIExpansive();
            player.PlayerName = AINames[(int)PlayerIndex.Two];
            player.PlayerColor = Color.Violet;
            player.LoadPlayerPortrait(content);
            player.AIDifficultyMenuEntry = aiDifficulty[(int)PlayerIndex.Two];
            currMenuEntry.Text = player.PlayerName;
            AddAI(player, currMenuEntry);
            SetGameData();
        }

        void AddAI3(object sender, EventArgs e)
        {
            MenuEntryPlayerAI currMenuEntry = (MenuEntryPlayerAI)sender;

            // Check our current menu entry, remove any existing entries and exit if needed
            if (CheckIfMenuEntryHasAI(currMenuEntry, AINames[(int)PlayerIndex.Three])) return;

            GamePlayer player = new GamePlayerAITechnology();
            player.PlayerName = AINames[(int)PlayerIndex.Three];
            player.PlayerColor = Color.Turquoise;
            player.AIDifficultyMenuEntry = aiDifficulty[(int)PlayerIndex.Three];
            currMenuEntry.Text = player.PlayerName;
            player.LoadPlayerPortrait(content);
            AddAI(player, currMenuEntry);
            SetGameData();
        }

        void AddAI4(object sender, EventArgs e)
        {
            MenuEntryPlayerAI currMenuEntry = (MenuEntryPlayerAI)sender;

            // Check our current menu entry, remove any existing entries and exit if needed
            if (CheckIfMenuEntryHasAI(currMenuEntry, AINames[(int)PlayerIndex.Four])) return;

            GamePlayer player = new GamePlayerAIAggresive();
            player.PlayerName = AINames[(int)PlayerIndex.Four];
            player.PlayerColor = Color.YellowGreen;
            player.AIDifficultyMenuEntry = aiDifficulty[(int)PlayerIndex.Four];
            currMenuEntry.Text = player.PlayerName;
            player.LoadPlayerPortrait(content);
            AddAI(player, currMenuEntry);
            SetGameData();
        }

        #endregion
        #region Player Menu Methods
        void AddPlayer1(object sender, EventArgs e)
        {
            ProcessAddPlayerHuman("Player 1", Color.Red, sender);
            SetGameData();
        }
        void AddPlayer2(object sender, EventArgs e)
        {
            ProcessAddPlayerHuman("Player 2", Color.Green, sender);
            SetGameData();
        }
        void AddPlayer3(object sender, EventArgs e)
        {
            ProcessAddPlayerHuman("Player 3", Color.SkyBlue, sender);
            SetGameData();
        }
        void AddPlayer4(object sender, EventArgs e)
        {
            ProcessAddPlayerHuman("Player 4", Color.Orange, sender);
            SetGameData();
        }

        /// <summary>
        /// The process for adding a player
        /// </summary>
        void ProcessAddPlayerHuman (string defaultPlayerName, Color color, object sender)
        {
            MenuEntryPlayer currMenu = (MenuEntryPlayer)sender;

            // See if the player already has a player 
            if (CheckIfMenuEntryHasPlayer(currMenu, "Press Here")) return;
            // Another pad's seat stays as it is.
            if (currMenu.Player != null) return;
            // This stops a controller index that already has a human in playerList from joining a
            // second seat.
            if (IsPlayerIndexCommited(currMenu.PlayerIndex)) return;

            // Get our player
            GamePlayerHuman player = new GamePlayerHuman();

            // Set our default player name
            player.PlayerName = defaultPlayerName;
            
            // Load our default portrait
            player.LoadPlayerPortrait(content);

            // Go through our players and look to see if we can obtain a 
            // more accurate player name from another player
            foreach (SignedInGamer gamer in SignedInGamer.SignedInGamers)
            {
                // The gamertag and gamer picture replace the defaults only when a signed-in gamer
                // has the entry's index. Otherwise the seat keeps "Player N" and the default
                // portrait.
                if (gamer.PlayerIndex == currMenu.PlayerIndex)
                {
                    player.PlayerName = gamer.Gamertag;
                    player.PlayerPortrait = gamer.GetProfile().GamerPicture;
                    player.PlayerJoined(currMenu.PlayerIndex);
                }
            }

            // Set our player color
            player.PlayerColor = color;

            // Set our player index
            player.PlayerIndex = currMenu.PlayerIndex;

            // Set our menu entry text
            currMenu.Text = player.PlayerName;

            // Add our player to the list
            AddPlayer (player, currMenu);

        }


        #endregion

        #region Player and AI Management
        /// <summary>
        /// Checks incoming menu entry player for an existing player, if it has one of said players the player is destroyed
        /// and the incoming text for the entry is set to the argument default text
        /// </summary>
        bool CheckIfMenuEntryHasPlayer (MenuEntryPlayer menuEntryPlayer, string defaultText)
        {
            // Do we already have a player of the pad that pressed?
            if (menuEntryPlayer.Player != null && ((GamePlayerHuman)menuEntryPlayer.Player).PlayerIndex == menuEntryPlayer.PlayerIndex)
            {
                // Remove our previous player from the list
                playerList.Remove(menuEntryPlayer.Player);

                // Clear our data
                menuEntryPlayer.RegularColor = Color.Gray;
                menuEntryPlayer.Active = true;
                menuEntryPlayer.Player = null;
                menuEntryPlayer.Text = defaultText;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks incoming menu entry AI for an existing AI, if it has one of said AIs the AI is destroyed
        /// and the incoming text for the entry is set to the argument default text
        /// </summary>
        bool CheckIfMenuEntryHasAI(MenuEntryPlayerAI menuEntryPlayer, string defaultText)
        {
            // Do we already have a player?
            if (menuEntryPlayer.Player != null && menuEntryPlayer.PlayerIndex == menuEntryPlayer.PlayerIndex)
            {
                // Remove our previous player from the list
                playerList.Remove(menuEntryPlayer.Player);

                // Clear our data
                menuEntryPlayer.RegularColor = Color.Gray;
                menuEntryPlayer.Active = true;
                menuEntryPlayer.Player = null;
                menuEntryPlayer.Text = defaultText;

                return true;
            }

            return false;
        }


        /// <summary>
        /// Is the player index already commited.
        /// </summary>
        public bool IsPlayerIndexCommited(PlayerIndex index)
        {
            // Check our player list
            for (int i = 0; i < playerList.Count; i++)
            {
                // Is this player of a human type?
                if (playerList[i].GetType() == typeof(GamePlayerHuman))
                {
                    // Check our player
                    if (((GamePlayerHuman)playerList[i]).PlayerIndex == index)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds a player to our list of players and sets the MenuEntry data
        /// </summary>
        void AddPlayer (GamePlayer player, MenuEntryPlayer entry)
        {
            // Set our entry and color
            entry.RegularColor = player.PlayerColor;
            entry.Player = player;

            // Add to our game play list
            playerList.Add(player);
        }


        /// <summary>
        /// Adds an AI to our list of players and sets the MenuEntry data
        /// </summary>
        void AddAI(GamePlayer player, MenuEntryPlayerAI entry)
        {
            // Set our entry and color
            entry.RegularColor = player.PlayerColor;
            entry.Player = player;

            // Add to our game play list
            playerList.Add(player);
        }
        #endregion

        #region Control Methods

        /// <summary>
        /// This method checks to see if a position is currently colliding with a specified menu selection.
        /// </summary>
        /// <param name="menuEntry">The index of the menu entry</param>
        /// <returns>Bool value to show if the position lies within the entry.</returns>
        protected bool isMenuCollision(int menuEntry, Vector2 position)
        {
            // Is the number out of bounds?
            if (menuEntry < 0) return false;

            // Create a bounding box around our menu entry
            Rectangle rect = new Rectangle((int)menuEntries[menuEntry].Position.X - (int)menuEntries[menuEntry].Dimensions.X / 2, (int)menuEntries[menuEntry].Position.Y - (int)menuEntries[menuEntry].Dimensions.Y / 2, (int)menuEntries[menuEntry].Dimensions.X, (int)menuEntries[menuEntry].Dimensions.Y);
            return rect.Contains(new Point((int)position.X, (int)position.Y));
        }

        #endregion

        #endregion
        #region Update and Draw

        /// <summary>
        /// Loads graphics content for this screen.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            // Set our menu settings
            randomMenuEntry.LoadButtonContents(content, "menu/button_small", "menu/button_small_down");
            playGameMenuEntry.LoadButtonContents(content, "menu/button_up", "menu/button_down");
            mainMenuEntry.LoadButtonContents(content, "menu/menu_btn_UP", "menu/menu_btn_down");

            // Set our convert buttons
            planetDensity.LoadButtonContents(content, "menu/options_bg", "");
            mapType.LoadButtonContents(content, "menu/options_bg", "");
            gameType.LoadButtonContents(content, "menu/options_bg", "");
            miniMap.LoadButtonContents(content, "", "");
            strategicPointVisibiltyMultiSelect.LoadButtonContents(content, "menu/options_bg", "");
            degradationMultiSelect.LoadButtonContents(content, "menu/options_bg", "");
            shipMovementMultiSelect.LoadButtonContents(content, "menu/options_bg", "");
            randomEvents.LoadButtonContents(content, "menu/options_bg", "");

            // Load our background
            background = content.Load<Texture2D>("menu/levelselectBG");

            // Enable our big font 
            playGameMenuEntry.BigFont = true;

            // Load our player controls
            for (int i = 0; i < players.Length; i++)
                players[i].LoadButtonContents(content, "menu/playerbox_active_noface", "");

            // Load our ai controls
            for (int i = 0; i < ais.Length; i++)
                ais[i].LoadButtonContents(content, "menu/computerbox_top", "");

            // Load our ai difficulty menus
            for (int i = 0; i < aiDifficulty.Length; i++)
                aiDifficulty[i].LoadButtonContents(content, "menu/computerbox_bottom", "");

            // load our cursor textures
            cursorTexture = content.Load<Texture2D>("HUD/reticule3");
        }
        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Clear our selected entries
            selectedEntries.Clear();

            // Go through each of our paddles
            for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four; index++)
            {
                // Is the controller connected?
                if (GamePad.GetState(index).IsConnected)
                {
                    // Check all of our menu entries and collect each of the collisions
                    for (int i = 0; i < menuEntries.Count; i++)
                    {
                        // Are we overlapping this menu entry
                        if (isMenuCollision(i, cursorPosition[(int)index]))
                        {
                            // Add to our menu list
                            selectedEntries.Add(i);
                        }
                    }

                    // Speed loop (no nested loops) for each of the collision responses
                    foreach (int selectedEntry in selectedEntries)
                    {
                        // Are we pressing "select"?
                        if (inputs[(int)index].IsNewButtonPress(Buttons.A) && isMenuCollision(selectedEntry, cursorPosition[(int)index]))
                        {
                            OnSelectEntry(selectedEntry, index);
                        }
                    }

                    // Are we pressing "cancel"?
                    if (GameInputManager.Instance.WasButtonPressed(Buttons.B) || GameInputManager.Instance.WasButtonPressed(Buttons.Back))
                    {
                        OnCancel();
                    }
                }
            }
        }


        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Reset our selected entry
            selectedEntry = -1;

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Fade our background
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // Get our spritebatch and font
            spriteBatch = ScreenManager.SpriteBatch;
            font = ScreenManager.Font;
            bigFont = ScreenManager.BigFont;

            // Set our starting position
            position = new Vector2(ResolutionManager.Instance.ScreenWidth / 2, 150);

            spriteBatch.Begin();

            // Draw our background image
            spriteBatch.Draw(background, Vector2.Zero, new Color((byte)255, (byte)255, (byte)255, TransitionAlpha));

            // Go through each of our menu entries to set our positions
            for (int i = 0; i < menuEntries.Count; i++)
            {
                // Get our current entry
                MenuEntry entry = menuEntries[i];

                bool isSelected = false;

                // Go through all of the selected entries to see if we need to set
                // the entry as selected for the draw
                foreach (int index in selectedEntries)
                {
                    // If this is an active entry and the numbers match, we set our
                    // selected flag to true
                    if (IsActive && i == index)
                    {
                        isSelected = true;
                        break;
                    }
                }

                // Draw our menu entry
                entry.Draw(this, position, isSelected, gameTime);

                // Move our position down
                position.Y += entry.GetHeight(this) + 10;
            }

            // Calculate our title position
            Vector2 titleSize = bigFont.MeasureString(menuTitle);

            // Set the title position
            titlePosition = new Vector2((ResolutionManager.Instance.ScreenWidth / 2 - (titleSize.X / 2)), 50);

            // Set our draw color
            titleColor = new Color((byte)255, (byte)255, (byte)255, TransitionAlpha);

            // At full transition offset the title slides 100 px upward.
            titlePosition.Y -= transitionOffset * 100;

            // Draw our title
            DrawText(bigFont, menuTitle, titlePosition, titleColor, 0, Vector2.Zero, titleScale);

            spriteBatch.End();
            
            // A second batch draws the cursors over every entry. They use titleColor, so they fade
            // in and out with the screen transition.
            spriteBatch.Begin();
            // Draw our cursors
            for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four; index++)
            {
                // Is the controller connected?
                if (GamePad.GetState(index).IsConnected)
                {
                    spriteBatch.Draw(cursorTexture, cursorPosition[(int)index], titleColor);
                }
            }
            spriteBatch.End();
        }
        #endregion
    }
}
