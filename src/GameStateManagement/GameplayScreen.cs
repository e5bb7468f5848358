/*
 * Runs a match. On load it empties the shared singleton managers, copies the planets, game type,
 * mutators and random-event setting chosen in GameMapMakerManager into the level, planet and event
 * managers, then sets up the players. Each Update steps every manager in a fixed order while the
 * screen is active and no controller is disconnected, then applies the current game type's win
 * rule, and once a win timer fires it pushes GameLevelCompleteScreen. Draw renders the
 * camera-space world into a 1280x720 render target, copies it to the back buffer, lets the random
 * event manager run its shader pass on it, and then draws screen-space player and HUD elements.
 * Subclasses change this by overriding CheckForWin, IsActive, LoadContent and Draw, and through
 * the startEffects and setGamePlayerPlanet flags.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using NorvoTra.System;
using Microsoft.Xna.Framework.Graphics;
using NorvoTra.Game;

namespace GameStateManagement
{
    /// <summary>
    /// This screen implements the actual game logic.
    /// </summary>
    class GameplayScreen : GameScreen
    {     

        protected GraphicsDevice graphics;
        /// <summary>
        /// Created only on the first LoadContent and reused after that; UnloadContent unloads
        /// everything loaded through it, including player portraits that subclasses load.
        /// </summary>
        protected ContentManager content;
        /// <summary>
        /// Taken from ScreenManager in LoadContent, then replaced by a sprite batch this screen
        /// creates itself and disposes in UnloadContent.
        /// </summary>
        protected SpriteBatch spriteBatch;

        // managers

        protected GameInputManager input = GameInputManager.Instance;

        /// <summary>
        /// These fields hold singleton instances, so state from an earlier screen stays in them
        /// until LoadContent clears it.
        /// </summary>
        protected FontManager fontManager = FontManager.Instance;
        /// <summary>
        /// Assigned in LoadContent, so it is null until the screen has been loaded.
        /// </summary>
        protected PhysicsSimulator physicsSimulator;
        protected ParticleManager particleManager = ParticleManager.Instance;
        protected GameShipManager shipManager = GameShipManager.Instance;
        protected GameLevelManager levelManager = GameLevelManager.Instance;
        protected Camera camera = Camera.Instance;
        protected GamePlanetManager planetManager = GamePlanetManager.Instance;
        protected GameStarsManager starsManager = GameStarsManager.Instance;
        protected PlayerManager playerManager = PlayerManager.Instance;
        protected HUDManager hudManager = HUDManager.Instance;
        protected RandomEventManager randomEventManager = RandomEventManager.Instance;

        // drawing
        protected bool drawHUD = true;
        /// <summary>
        /// Off-screen target that the world layers are drawn into each frame before the result is
        /// copied to the back buffer and handed to the random event shader.
        /// </summary>
        protected RenderTarget2D renderTarget;

        /// <summary>
        /// When false, LoadContent does not start the game music or hide the reticule.
        /// </summary>
        protected bool startEffects = true;

        // GamePlay

        protected bool isGamePlayActive = true;
        /// <summary>
        /// Cleared while a controller is disconnected. This both stops manager updates and keeps
        /// the pause menu from being added again on every frame until the controller returns.
        /// </summary>
        protected bool continueGamePlay = true;
        /// <summary>
        /// Player recorded by the win checks or by the F2 cheat; it is passed to
        /// GameLevelCompleteScreen when winTimeOut fires.
        /// </summary>
        protected GamePlayer winner;
        /// <summary>
        /// Win delay timer built with 2500. It stays inactive until a winner is found, and while it
        /// runs the win pop-up stays on screen over the game, which keeps updating.
        /// </summary>
        protected TimePair winTimeOut = new TimePair(2500);
        /// <summary>
        /// When true, LoadContent asks the level manager to assign starting planets to the players.
        /// </summary>
        protected bool setGamePlayerPlanet = true;


        public GameplayScreen()
        {
            // Two-second fade in and fade out; QuickGameplayScreen sets both to zero.
            TransitionOnTime = TimeSpan.FromSeconds(2);           
            TransitionOffTime = TimeSpan.FromSeconds(2);
        }

        // Load graphics content for the game.
        public override void LoadContent()
        {
            // make sure our main game content is loaded and ready to go
            if (content == null)
            {                
                // Built on the game's service provider so it can reach the graphics device
                // service; the null check keeps a single content manager for the life of the
                // screen.
                content = new ContentManager(ScreenManager.Game.Services);            
                content.RootDirectory = "Content";
            }

            // Switches off any win timer still running from before, so a fresh load cannot open
            // the level complete screen straight away.
            winTimeOut.Active = false;

            graphics = ScreenManager.GraphicsDevice;
            spriteBatch = ScreenManager.SpriteBatch;

            // Fixed at 1280x720 with the display's surface format and no depth buffer; Draw uses
            // the same size for its full-screen copy.
            renderTarget = new RenderTarget2D(this.graphics, 1280, 720, false, this.graphics.DisplayMode.Format, DepthFormat.None);
            
            physicsSimulator = PhysicsSimulator.Instance;
            
            levelManager.Initialize(physicsSimulator, this.content, this.graphics);
            
            this.camera.Initialize(graphics);
            hudManager.Initialize(physicsSimulator, content);
            randomEventManager.Initialize(physicsSimulator, content);

            // The singleton managers still hold particles, ships and messages from any earlier
            // match, so these are emptied before the new match starts.
            particleManager.ClearEmitters();
            particleManager.ClearParticles();
            shipManager.ClearShipList();
            fontManager.ClearMessages();

            // a spritebatch to draw the game

            this.spriteBatch = new SpriteBatch(this.graphics);

            starsManager.Initialize(physicsSimulator, content, new Vector2(1000, 700), 10);
            // load planets
            GamePlanetManager.Instance.ResetPlanets();
            // Planets are reset, the list is emptied and then refilled from the map maker, so the
            // planet manager holds exactly the planets the map maker lists.
            GamePlanetManager.Instance.PlanetList.Clear();
            foreach (GamePlanet planet in GameMapMakerManager.Instance.Planets)
            {
                GamePlanetManager.Instance.PlanetList.Add(planet);
            }
            // The game type and the three mutators are copied from the map maker; CheckForWin and
            // Draw read GameType from the level manager.
            GameLevelManager.Instance.GameType = GameMapMakerManager.Instance.GameType;

            GameLevelManager.Instance.StrategicPointVisibiltyMutator = GameMapMakerManager.Instance.StrategicPointVisibiltyMutator;
            GameLevelManager.Instance.DegradationMutator = GameMapMakerManager.Instance.DegradationMutator;
            GameLevelManager.Instance.ShipMovementMutator = GameMapMakerManager.Instance.ShipMovementMutator;

            RandomEventManager.Instance.IsActive = GameMapMakerManager.Instance.IsRandomEvents;

            // Players are initialized only after the planet list has been filled and the game type
            // copied.
            playerManager.Initialize(physicsSimulator, content);


            if (setGamePlayerPlanet)
            {
                GameLevelManager.Instance.SetPlayerPlanet(); 
            }

            // start the music

            GC.Collect();
            // Resetting the elapsed time after the garbage collection keeps the time spent loading
            // from being reported as one long first frame.
            this.ScreenManager.Game.ResetElapsedTime();

            if (startEffects) AudioManager.Instance.PlayWMA("Sound/Music/game", true);
            if (startEffects) Reticule.Instance.DrawReticule = false;
        }


        /// <summary>
        /// Unloads the content for the game.
        /// </summary>
        public override void UnloadContent()
        {
            // Frees everything loaded through this screen's content manager, plus the render
            // target and the sprite batch created in LoadContent.
            content.Unload();
            renderTarget.Dispose();
            spriteBatch.Dispose();
        }



        // Update the game.
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            Reticule.Instance.SwitchReticule(ReticuleType.Targetting);                
              
            // On a disconnect the pause menu is added once and continueGamePlay stays false; as
            // soon as the check reports no disconnected controller, play resumes by itself.
            if (playerManager.IsThereAControllerDisconnected())
            {
                if (continueGamePlay)
                {
                    ScreenManager.AddScreen(new PauseMenuScreen("normal"));
                    continueGamePlay = false;
                }
            }
            else continueGamePlay = true;
       
            // Cheat keys are read on every frame, even while play is paused or the screen is
            // covered.
            CheatButtons();


            // Managers advance only while the screen is active and no controller is missing. The
            // win check is skipped along with them, so a pause also freezes the win timer.
            if (IsActive && continueGamePlay)
            {
                // Update all managers
                planetManager.Update(gameTime);
                shipManager.Update(gameTime);
                physicsSimulator.Update(gameTime);
                randomEventManager.Update(gameTime);
                levelManager.Update(gameTime);
                starsManager.Update(gameTime);
                particleManager.Update(gameTime);
                camera.Update(gameTime);
                playerManager.Update(gameTime);
                hudManager.Update(gameTime, drawHUD);

                CheckForWin(gameTime);
            }
        }

        protected void CheatButtons()
        {
            // F1 replaces the match with a new GameplayScreen through LoadingScreen, which loads
            // again from the map maker's current settings.
            if (GameInputManager.Instance.WasKeyPressed(Keys.F1))
            {
                LoadingScreen.Load(ScreenManager, false, false, new GameplayScreen());
            }

            // F2 makes the first player the winner and starts the win timer, so the level complete
            // screen follows just as it does after a real win.
            if (GameInputManager.Instance.WasKeyPressed(Keys.F2))
            {
                winner = PlayerManager.Instance.Players[0];
                winTimeOut.Active = true;
            }
        }

        /// <summary>
        /// Each mode asks its own manager for a winner. The pop-up is added only while winTimeOut
        /// is still inactive, so it appears once, on the frame the win is first seen, while winner
        /// is refreshed on every frame.
        /// </summary>
        protected virtual void CheckForWin(GameTime gameTime)
        {
            switch (GameLevelManager.Instance.GameType)
            {
                case GameType.Conquest:
                    
                    GamePlayer conWinner = PlayerManager.Instance.GetWinningPlayer();

                    if (conWinner != null)
                    {
                        winner = conWinner;
                        if (!winTimeOut.Active) hudManager.AddTextPopUp(new Vector2(0, 200), conWinner.PlayerName + " conquered all planets", conWinner.PlayerColor, 1000, 1f, false, false);
                        winTimeOut.Active = true;
                    }
                      
                    break;

                case GameType.KingOfTheHill:


                    GamePlayer kothWinner = GameLevelManager.Instance.CheckForKingOfTheHillWin();

                    if (kothWinner != null)
                    {
                        winner = kothWinner;
                        if (!winTimeOut.Active) hudManager.AddTextPopUp(new Vector2(0, 200), kothWinner.PlayerName + " captured the Flag Planet", kothWinner.PlayerColor, 1000, 1f, false, false);
                        winTimeOut.Active = true;
                    }

                    break;

                case GameType.Domination:

                    GamePlayer domWinner = GameLevelManager.Instance.CheckForDominationWin();

                    if (domWinner != null)
                    {
                        winner = domWinner;
                        if (!winTimeOut.Active) hudManager.AddTextPopUp(new Vector2(0, 200), domWinner.PlayerName + " dominated the other players", domWinner.PlayerColor, 1000, 1f, false, false);
                        winTimeOut.Active = true;
                    }

                    break;

                // Demo never starts the win timer: when a player wins, the planets are reset and
                // handed out again, so the match keeps running.
                case GameType.Demo:
                    GamePlayer demoWinner = PlayerManager.Instance.GetWinningPlayer();

                    if (demoWinner != null)
                    {
                        // reset planets
                        GamePlanetManager.Instance.ResetPlanets();
                        GameLevelManager.Instance.SetPlayerPlanet();
                    }
 
                    break;
            }
              
            // The timer is advanced on every call whatever the mode. Once a win or F2 has
            // activated it and it reports triggered, the level complete screen is added with the
            // current winner.
            winTimeOut.Update(gameTime);
            if (winTimeOut.IsTriggered(true))
            {
                ScreenManager.AddScreen(new GameLevelCompleteScreen(winner));
            }
        }

        protected void DisableGamePlay()
        {
            isGamePlayActive = false;
        }

        // Handle user input
        public override void HandleInput(InputState input)
        {
            // Reads Start from GameInputManager rather than from the InputState argument.
            if (GameInputManager.Instance.WasButtonPressed(Buttons.Start))
            {
                ScreenManager.AddScreen(new PauseMenuScreen("normal"));
            }
        }

        /// <summary>
        /// Draws the game from background to foreground.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // World layers are drawn into renderTarget with camera.Transform and immediate
            // sorting. The blending alternates between alpha and additive so that glow layers add
            // light onto what lies beneath, and each layer lands on top of the one before it in
            // this order.
            graphics.SetRenderTarget(renderTarget);
            graphics.Clear(Color.Black);

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            levelManager.DrawBackground(spriteBatch);
            spriteBatch.End();

            // additive draws

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive, null, null, null, null, camera.Transform);
            starsManager.Draw(spriteBatch);
            spriteBatch.End();

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            planetManager.Draw(spriteBatch);
            spriteBatch.End();

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive, null, null, null, null, camera.Transform);
            planetManager.DrawAdditive(spriteBatch);
            playerManager.DrawInGameSpaceAdditive(spriteBatch);
            spriteBatch.End();

            // regular draws
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            playerManager.DrawInGameSpace(spriteBatch);
            shipManager.Draw(spriteBatch);
            spriteBatch.End();

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive, null, null, null, null, camera.Transform);
            shipManager.DrawAdditive(spriteBatch);
            particleManager.Draw(spriteBatch);
            spriteBatch.End();

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            hudManager.DrawGameSpace(spriteBatch);
            spriteBatch.End();

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            fontManager.Draw(spriteBatch);
            spriteBatch.End();

            // Switches back to the back buffer, where the finished world is stretched onto a
            // 1280x720 rectangle at the origin.
            graphics.SetRenderTarget(null);

            // draw its after
            Texture2D renderTexture = renderTarget;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            spriteBatch.Draw(renderTexture, new Rectangle(0, 0, 1280, 720), Color.White);
            spriteBatch.End();

            // The random event manager also receives the world texture for its shader pass.
            randomEventManager.DrawShader(spriteBatch,renderTexture);

            // Screen-space pass without the camera transform, so player panels and HUD stay put
            // while the camera moves; Domination shows only the planet control bar in place of the
            // regular screen HUD.
            graphics.SetRenderTarget(null);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            playerManager.Draw(spriteBatch);
            // hud
            if (drawHUD && GameLevelManager.Instance.GameType != GameType.Domination) hudManager.DrawScreenSpace(spriteBatch);
            else if (drawHUD && GameLevelManager.Instance.GameType == GameType.Domination) hudManager.DrawPlanetControlBar(spriteBatch);
            spriteBatch.End();

            // Random event visuals are drawn last, in world space with additive blending, above
            // the HUD.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive, null, null, null, null, camera.Transform);
            randomEventManager.Draw(spriteBatch);
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
