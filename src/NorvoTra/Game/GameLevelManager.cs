/*
 * Holds the settings and state for one match: game type, mutators, the domination threshold, a
 * background texture, an elapsed-time counter, and the timer for how long one player holds the
 * control planet. The static constructor builds a single instance, shared through Instance.
 * Initialize picks a random background and clears the control timer and tracked owner. Update
 * advances the clocks each frame. The two win checks read the planet and player managers and
 * return a winner or null. SetPlayerPlanet gives each player a start planet of the type
 * StartPlanetType chooses.
 */
namespace NorvoTra.Game
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Diagnostics;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using NorvoTra.System;
    
    public class GameLevelManager
    {
        /// <summary>
        /// Built in the static constructor, which the runtime runs once before first use, so
        /// Instance never returns null.
        /// </summary>
        private static readonly GameLevelManager instance;

        private ContentManager content;
        private ParticleManager particleManager = ParticleManager.Instance;
        private PhysicsSimulator physicsSimulator;
        private FontManager fontManager = FontManager.Instance;

        private GraphicsDevice graphics;

        private Texture2D background;

        private Color baseColor = Color.Black;
        private Vector2 upperLeft = new Vector2(-500, -200);
        private Vector2 lowerRight = new Vector2(500, 200);

        /// <summary>
        /// Elapsed milliseconds, summed in Update and set back to 0 by ResetGamePlayComponents.
        /// </summary>
        private int currentTime = 0;

        /// <summary>
        /// Hold timer for the control planet. DrawGrid divides its value by 1000 to show seconds,
        /// and Update restores a length of 20000 for KingOfTheHill.
        /// </summary>
        private TimePair planetControlTime = new TimePair(20000);

        private GameType gameType;

        /// <summary>
        /// The fraction of planets a player must own to win Domination. Planets are counted without
        /// one per player.
        /// </summary>
        private float dominationWinPercentage = .5f;

        private DegradationMutator degradationMutator = DegradationMutator.Normal;

        private ShipMovementMutator shipMovementMutator = ShipMovementMutator.Normal;

        /// <summary>
        /// Shared by both win checks: the last owner seen on the control planet in KingOfTheHill,
        /// or the player last announced in Domination.
        /// </summary>
        private GamePlayer winningPlanetOwner;

        private StrategicPointVisibiltyMutator strategicPointVisibiltyMutator;

        static GameLevelManager()
        {
            instance = new GameLevelManager();

        }

        public static GameLevelManager Instance
        {
            get
            {
                return instance;
            }
        }

        public StrategicPointVisibiltyMutator StrategicPointVisibiltyMutator
        {
            get { return this.strategicPointVisibiltyMutator; }
            set { this.strategicPointVisibiltyMutator = value; }
        }

        public DegradationMutator DegradationMutator
        {
            get { return this.degradationMutator; }
            set { this.degradationMutator = value; }
        }

        public ShipMovementMutator ShipMovementMutator
        {
            get { return this.shipMovementMutator; }
            set { this.shipMovementMutator = value; }
        }

        public TimePair PlanetControlTime
        {
            get { return planetControlTime; }
            set { planetControlTime = value; }
        }

        public float DominationWinPercentage
        {
            get { return this.dominationWinPercentage; }
            set { this.dominationWinPercentage = value; }
        }


        public Color BaseColor
        {
            get { return this.baseColor; }
            set { this.baseColor = value; }
        }

        public int CurrentTime
        {
            get { return currentTime; }
        }

        public GameType GameType
        {
            get { return this.gameType; }
            set { this.gameType = value; }
        }

        public void Initialize(PhysicsSimulator physicsSimulator, ContentManager content, GraphicsDevice graphics)
        {
            this.content = content;
            this.physicsSimulator = physicsSimulator;
            this.graphics = graphics;
                
            // Random.Next(1, 8) gives 1 to 7, so one of seven background assets numbered 01 to 07
            // is loaded.
            background = content.Load<Texture2D>("level/0"+RandomManager.Instance.Random.Next(1,8));

            // Clearing the timer and the tracked owner means a new match starts with no holder and
            // an inactive timer.
            planetControlTime.CurrentTime = 0;
            planetControlTime.Reset();
            planetControlTime.Active = false;
            winningPlanetOwner = null;
            
        }

        private void SetMutatorToDefault()
        {
            strategicPointVisibiltyMutator = StrategicPointVisibiltyMutator.Show;
            degradationMutator = DegradationMutator.Normal;
            shipMovementMutator = ShipMovementMutator.Normal;
        }

        private void ResetGamePlayComponents()
        {
            currentTime = 0;
            if (gameType == GameType.KingOfTheHill)
                GamePlanetManager.Instance.PlanetList[0].NoZergRush(11000);
        }

        #region Update And Draw Methods
        public void Update(GameTime gameTime)
        {
            // The cast to int drops each frame's fraction, so a 16.67 ms frame adds 16.
            currentTime += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
            planetControlTime.Update(gameTime);
            fontManager.DisplayDebugText("Num of Players: " + PlayerManager.Instance.Players.Count);

            if (gameType == GameType.KingOfTheHill)
            {
                // An inactive timer is rewound to 0 of 20000 every frame, so the hold only counts
                // once CheckForKingOfTheHillWin activates it.
                if (!planetControlTime.Active)
                {
                    planetControlTime.CurrentTime = 0;
                    planetControlTime.MaxTime = 20000;
                    planetControlTime.Reset();
                }
                FontManager.Instance.DisplayDebugText( GamePlanetManager.Instance.PlanetList[0].CanBeConverted.ToString()+GamePlanetManager.Instance.PlanetList[0].unoccupiableTimer.CurrentTime.ToString());
            }

        }

        public void DrawBackground(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(background, Vector2.Zero, null, Color.White, 0, new Vector2(background.Width / 2, background.Height / 2),
                1, SpriteEffects.None, 0);
        }

        public void DrawGrid(SpriteBatch spriteBatch)
        {
            Vector2 start = upperLeft;
            Vector2 end = new Vector2(upperLeft.X, lowerRight.Y);

            Vector2 start2 = new Vector2(upperLeft.X, upperLeft.Y); ;
            Vector2 end2 = new Vector2(lowerRight.X, upperLeft.Y);

            // i only counts iterations. This loop draws 23 vertical lines at x = -500, -450, ...
            // 600, each running from y = -200 to 200.
            for (int i = 0; i < 1150; i += 50)
            {
                HUDManager.Instance.Line.Draw(spriteBatch, start, end, new Color((byte)255, (byte)255, (byte)255, (byte)200));
                start.X += 50;
                end.X += 50;
            }
            // This loop draws 13 horizontal lines at y = -200, -150, ... 400, each running from x
            // = -500 to 500.
            for (int i = 0; i < 650; i += 50)
            {
                HUDManager.Instance.Line.Draw(spriteBatch, start2, end2, new Color((byte)255, (byte)255, (byte)255, (byte)200));
                start2.Y += 50;
                end2.Y += 50;
            }
            // Shows whole seconds held (12500 shows 12), or 0 while the timer is inactive.
            int seconds = 0;
            if (planetControlTime.Active)
            {
                seconds = planetControlTime.CurrentTime / 1000;
            }
            FontManager.Instance.DisplayGameText(seconds.ToString(), new Vector2(0, 100), 1, Justification.Center, Color.Tomato);

        }
        #endregion 

        /// <summary>
        /// Domination and Demo players start on GamePlanetStart; every other mode starts them on
        /// the locked GamePlanetUnoccupiable type. The map maker makes one such planet a player.
        /// </summary>
        public static Type StartPlanetType(GameType gameType)
        {
            if (gameType == GameType.Domination || gameType == GameType.Demo)
                return typeof(GamePlanetStart);
            return typeof(GamePlanetUnoccupiable);
        }

        public void SetPlayerPlanet()
        {
            Type type = StartPlanetType(GameType);
            
            foreach (GamePlayer player in PlayerManager.Instance.Players)
            {
                
                // A random unoccupied planet of the chosen type is requested separately for each
                // player, in list order.
                player.SetStartingPlanet(GamePlanetManager.Instance.StartingGetRandomUnoccupiedPlanet(type));
            }
        }

        #region Check Win Cases

        public GamePlayer CheckForDominationWin()
        {
            

            float controlPercentage = 0f;
            // The divisor counts the planets beyond one per player. With 12 planets and 2 players
            // it is 10, so owning 5 planets is 50%.
            int numOfUnoccupied = GamePlanetManager.Instance.PlanetList.Count - PlayerManager.Instance.Players.Count;
            foreach (GamePlayer player in PlayerManager.Instance.Players)
            {
                controlPercentage = player.NumPlanets / (float)numOfUnoccupied;
                FontManager.Instance.DisplayDebugText(player.PlayerName + ": " + (controlPercentage * 100).ToString() + "%");
                // Players are checked in list order, and the first one at or above the threshold
                // wins.
                if (controlPercentage >= dominationWinPercentage)
                {
                    return player;
                }
                else if(winningPlanetOwner != player && controlPercentage >= .6f)
                {
                    // The 60% announcement can only be reached when DominationWinPercentage is
                    // above 0.6. winningPlanetOwner keeps it from repeating for the same player
                    // until another player is announced.
                    winningPlanetOwner = player;
                    HUDManager.Instance.AddTextPopUp(Vector2.Zero, player.PlayerName + " has "+((int)(controlPercentage *  100)).ToString()+"% of planets!", player.PlayerColor, 2500, 1, false,true);
                }
            }
            return null;
        }
        
        public GamePlayer CheckForKingOfTheHillWin()
        {
            //get flagplanet in the list
            GamePlanet controlPlanet = null;
            foreach (GamePlanet planet in GamePlanetManager.Instance.PlanetList)
            {
                // Only a planet whose exact type is GamePlanetControlPoint matches, and the first
                // one in the list is used.
                if (planet.GetType() == typeof(GamePlanetControlPoint))
                {
                    controlPlanet = planet;
                    break;
                }
            }
            //if somehow there wasn't one exit out of for loop
            if (controlPlanet == null)
                return null;

            if (winningPlanetOwner != null)
            {
                // The warning fires only on a call where CurrentTime equals exactly half or three
                // quarters of MaxTime. With 20000, those are 10000 and 15000, announcing 10 and 5
                // seconds left.
                if (planetControlTime.CurrentTime == planetControlTime.MaxTime / 2 || planetControlTime.CurrentTime == planetControlTime.MaxTime - (planetControlTime.MaxTime / 4))
                {


                    HUDManager.Instance.AddTextPopUp(Vector2.Zero, winningPlanetOwner.PlayerName + " is about to win in " + ((planetControlTime.MaxTime - planetControlTime.CurrentTime) / 1000).ToString() + " secs!", winningPlanetOwner.PlayerColor, 3000, 1, false, true);
                }
            }
            // if the winning owner is null meaning that the planet was unoccupied, set the owner and time
            if (winningPlanetOwner == null)
            {
                // A held planet starts a fresh, active timer. An unowned one leaves the tracked
                // owner null, so this branch runs again on the next call.
                winningPlanetOwner = controlPlanet.PlayerOwner;
                planetControlTime.Reset();
                if (winningPlanetOwner != null)
                {
                    planetControlTime.Active = true;
                    HUDManager.Instance.AddTextPopUp(Vector2.Zero, winningPlanetOwner.PlayerName + " has taken the flag planet!", winningPlanetOwner.PlayerColor, 3000, 1, false, true);
                }
            }
            // if the winning owner is not the same as the flag planet owner then reset
            else if (controlPlanet.PlayerOwner != winningPlanetOwner)
            {
                // A new owner, or the planet falling empty, restarts the timer. An empty planet
                // leaves the owner null for the first branch to pick up later.
                winningPlanetOwner = controlPlanet.PlayerOwner;
                if (winningPlanetOwner != null)
                    HUDManager.Instance.AddTextPopUp(Vector2.Zero, winningPlanetOwner.PlayerName + " has taken the flag planet!", winningPlanetOwner.PlayerColor, 3000, 1, false, true);
                planetControlTime.Reset();
            }
            // check if the winning player has control for the time needed else just update time
            else if (winningPlanetOwner != null && controlPlanet != null && controlPlanet.PlayerOwner == winningPlanetOwner)
            {
                // The winner is returned once the timer reports triggered while the same player
                // still holds the planet.
                if (planetControlTime.IsTriggered(false))
                    return winningPlanetOwner;
            }
            return null;
        }

        #endregion
    }
}
