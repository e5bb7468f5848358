/*
 * Two variants of the match screen. TutorialGameplayScreen keeps the game running under any
 * overlay by always reporting itself active and uncovered. It never ends on a win, goes back to
 * the tutorial menu on Back, and draws an image over the game. QuickGameplayScreen fills
 * GameMapMakerManager with a fixed Conquest setup, one human player and one randomly picked
 * Masterful AI opponent before calling the base LoadContent, which copies those settings into the
 * level.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using NorvoTra.System;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using NorvoTra.Game;

namespace GameStateManagement
{
    /// <summary>
    /// This screen implements the tutorial game logic.
    /// </summary>
    class TutorialGameplayScreen : GameplayScreen
    {
        // Properties

        PlayerIndex playerIndex;

        public PlayerIndex PlayerIndex
        {
            set
            {
                playerIndex = value;
            }
            get
            {
                return playerIndex;
            }
        }

        protected Texture2D backgroundImage;

        /// <summary>
        /// Always true, so the base Update keeps stepping the managers even when another screen has
        /// focus.
        /// </summary>
        public override bool IsActive
        {
            get
            {
                return true;
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Reports the screen to the base update as never covered, whatever lies over it.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        /// <summary>
        /// Empty, so no win is ever detected and the win timer is never advanced; even the F2 cheat
        /// cannot end the tutorial, which runs until Back is pressed.
        /// </summary>
        protected override void CheckForWin(GameTime gameTime)
        {
        }
         
        public override void HandleInput(InputState input)
        {
            // Back loads the background gameplay screen with the tutorial menu over it.
            if (GameInputManager.Instance.WasButtonPressed(Buttons.Back))
            {
                LoadingScreen.Load(ScreenManager, false, false, new BackgroundGameplayScreen(),new TutorialMenuScreen());
            }
        }

        /// <summary>
        /// Draws the game from background to foreground.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // The overlay image is drawn after, and so on top of, the whole game and HUD, starting
            // at the screen origin.
            base.Draw(gameTime);

            spriteBatch.Begin();
            spriteBatch.Draw(backgroundImage, Vector2.Zero, Color.White);
            spriteBatch.End();
        }
    }

    class QuickGameplayScreen : GameplayScreen
    {
        // Properties

        PlayerIndex playerIndex;

        /// <summary>
        /// Gamepad index given to the human player created in LoadContent, so it has to be set
        /// before the screen loads.
        /// </summary>
        public PlayerIndex PlayerIndex
        {
            set
            {
                playerIndex = value;
            }
            get
            {
                return playerIndex;
            }
        }

        public override void LoadContent()
        {
            // Quick play uses no fade transitions.
            this.TransitionOnTime = TimeSpan.FromSeconds(0);
            this.TransitionOffTime = TimeSpan.FromSeconds(0);

            // set up gameplay
            GameMapMakerManager.Instance.GameType = GameType.Conquest;
            GameMapMakerManager.Instance.MapType = MapType.Normal;
            GameMapMakerManager.Instance.PlanetDensity = PlanetDensity.Medium;
            GameMapMakerManager.Instance.DegradationMutator = DegradationMutator.Normal;
            GameMapMakerManager.Instance.ShipMovementMutator = ShipMovementMutator.Normal;
            GameMapMakerManager.Instance.StrategicPointVisibiltyMutator = StrategicPointVisibiltyMutator.Show;

            // Players from any earlier match are removed before the two new ones are added.
            playerManager.ClearPlayers(); 

            // load new level
            GameMapMakerManager.Instance.GenerateLevelPreview(2);
            GamePlanetManager.Instance.ClearPlanets();

            // disable random events
            RandomEventManager.Instance.IsActive = false;

            // create human player
            GamePlayerHuman humanPlayer = new GamePlayerHuman();
            humanPlayer.PlayerIndex = this.PlayerIndex;
            humanPlayer.PlayerColor = Color.Red;
            humanPlayer.PlayerName = "Player";
            playerManager.AddPlayer(humanPlayer);

            // randomly choose a bot to play against            

            GamePlayer opPlayer = null;

            // Next(0, 4) returns 0 to 3, so exactly one case runs and opPlayer is never null
            // below. Each case picks a different AI type and colour, all at Masterful.
            int rand = RandomManager.Instance.Random.Next(0, 4);
            switch (rand)
            {
                case 0:
                    opPlayer = new GamePlayerAIDefensive();
                    opPlayer.PlayerColor = Color.Yellow;
                    opPlayer.PlayerName = "Bill Abama";
                    opPlayer.AIDifficulty = AIDifficulty.Masterful;
                    playerManager.AddPlayer(opPlayer);
                    break;
                case 1:
                    opPlayer = new GamePlayerAIExpansive();
                    opPlayer.PlayerColor = Color.Violet;
                    opPlayer.PlayerName = "Jane Way";
                    opPlayer.AIDifficulty = AIDifficulty.Masterful;
                    playerManager.AddPlayer(opPlayer);
                    break;
                case 2:
                    opPlayer = new GamePlayerAITechnology();
                    opPlayer.PlayerColor = Color.Turquoise;
                    opPlayer.PlayerName = "Jean Luke";
                    opPlayer.AIDifficulty = AIDifficulty.Masterful;
                    playerManager.AddPlayer(opPlayer);
                    break;
                case 3:
                    opPlayer = new GamePlayerAIAggresive();
                    opPlayer.PlayerColor = Color.YellowGreen;
                    opPlayer.PlayerName = "Jim Quirk";
                    opPlayer.AIDifficulty = AIDifficulty.Masterful;
                    playerManager.AddPlayer(opPlayer);
                    break;
            }
           
            // The base load creates the content manager on the first load, so the portraits can be
            // loaded only after this call.
            base.LoadContent();

            opPlayer.LoadPlayerPortrait(content);
            humanPlayer.LoadPlayerPortrait(content);
                       
            // get gamertag from gamerprofile
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                if (gamer.PlayerIndex == humanPlayer.PlayerIndex)
                {
                    humanPlayer.PlayerName = gamer.Gamertag;
                    humanPlayer.PlayerPortrait = gamer.GetProfile().GamerPicture;
                }
            }
        }
    }
}
