/*
 * Holds one shared HUD that keeps pooled floating text popups, updates them and returns expired
 * ones to the pool. It shows an objective line for the current game type and draws a horizontal
 * control bar split into player colours. Initialize must run first because it stores the content
 * manager that popups are initialised with and loads the bar textures. The draw methods reuse the
 * same scratch fields and reset them at the start of each call.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using NorvoTra.System;

namespace NorvoTra.Game
{
    public class HUDManager
    {
        #region Fields

        ContentManager content;
        PhysicsSimulator physicsSimulator;
        TextPopUp tempPopUp;
        float playerControl;
        int lineSize;
        float totalPlayerControl;
        float neutralPlanets;

        /// <summary>
        /// Pool of reusable popups, filled in Initialize; popups go back here when their time runs
        /// out.
        /// </summary>
        SmartPool<TextPopUp> textPopUpPool = new SmartPool<TextPopUp>();
        List<TextPopUp> textPopUps = new List<TextPopUp>();
        FontManager fontManager = FontManager.Instance;
        /// <summary>
        /// Created once by the static constructor and returned by Instance.
        /// </summary>
        static readonly HUDManager instance;


        //Lines
        LineBrush lineOfPower = new LineBrush();
        LineBrush lineOfAttack = new LineBrush();
        /// <summary>
        /// Left x of the bar; each draw method resets it to 100 and moves it right segment by
        /// segment, with 1100 pixels as the full width.
        /// </summary>
        int lineCursor = 100;

        const int lineOfPowerY = 650;
        Texture2D lineOfPowerBackground;

        #endregion

        #region Initialization

        static HUDManager()
        {
            instance = new HUDManager();
        }

        public static HUDManager Instance
        {
            get { return instance; }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Exposes the attack line brush, which Initialize loads with a particle line texture.
        /// </summary>
        public LineBrush Line
        {
            get { return lineOfAttack; }
            set { lineOfAttack = value; }
        }
        #endregion

        #region Methods
        public void AddTextPopUp(Vector2 position, string text, Color color, int time, float scale, Boolean isScaling,Boolean isFading)
        {
            // The popup is fetched from the pool instead of being allocated; tempPopUp is only
            // scratch for this call.
            tempPopUp = textPopUpPool.Fetch(typeof(TextPopUp));
            tempPopUp.Initialize(content, position, text, color, time, scale,isScaling,isFading);
            textPopUps.Add(tempPopUp);
        }
        public void Initialize(PhysicsSimulator physicsSimulator, ContentManager content)
        {
            this.content = content;
            this.physicsSimulator = physicsSimulator;
            textPopUps.Clear();
            // Each call adds 20 new popups to the pool on top of any already there, while the
            // active list was just emptied.
            for (int i = 0; i < 20; i++)
            {
                textPopUpPool.Insert(new TextPopUp());
            }

            lineOfAttack.Load(content, "Particles/line3");
            lineOfPower.Load(content);
            lineOfPowerBackground = content.Load<Texture2D>("HUD/lineOfPowerBackground");
        }

        public void Update(GameTime gameTime, bool updateHUD)
        {
            for (int i = 0; i < textPopUps.Count; i++)
            {
                textPopUps[i].Update(gameTime);
                if (textPopUps[i].TimeOver == true)
                {
                    textPopUpPool.Insert(textPopUps[i]);
                    textPopUps.RemoveAt(i);
                    // Steps back after RemoveAt because the next popup has shifted into index i
                    // and would otherwise be skipped.
                    i--;
                }
            }
            if (updateHUD == true)
            {
                switch (GameLevelManager.Instance.GameType)
                {
                    case NorvoTra.Game.GameType.Conquest:
                        fontManager.DisplayGameTextBig("Conquer All Planets", new Vector2(0, -290), 1f, Justification.Center, Color.Yellow);
                        break;
                    case NorvoTra.Game.GameType.KingOfTheHill:
                        GamePlayer tempGamePlayer = GameLevelManager.Instance.CheckForKingOfTheHillWin();
                        if (tempGamePlayer == null)
                        {
                            // Integer seconds left on the hold timer. For example, MaxTime 20000
                            // and CurrentTime 4500 give 15500 / 1000 = 15.
                            int timeRemaining =( GameLevelManager.Instance.PlanetControlTime.MaxTime - GameLevelManager.Instance.PlanetControlTime.CurrentTime )/1000;
                            
                            // The "capture for" prompt shows only while the truncated count is
                            // exactly 20; every other value uses the countdown wording.
                            if (timeRemaining == 20)
                            {
                                fontManager.DisplayGameTextBig("Capture the Flag Planet for " + timeRemaining + " seconds", new Vector2(0, -290), 1f, Justification.Center, Color.Yellow);
                            }
                            else
                            {
                                fontManager.DisplayGameTextBig("Flag Planet capture win in " + timeRemaining + " seconds", new Vector2(0, -290), 1f, Justification.Center, Color.Yellow);
                            }
                            fontManager.DisplayDebugText(GameLevelManager.Instance.PlanetControlTime.CurrentTime.ToString());
                        }
                        else
                        {
                            fontManager.DisplayGameTextBig(tempGamePlayer.PlayerName + " captured the Flag Planet", new Vector2(0, -290), 1f, Justification.Center, Color.Yellow);
                        }
                        break;
                    case NorvoTra.Game.GameType.Domination:
                        // The fraction is truncated to a whole percent, e.g. 0.6 shows as 60.
                        int percentage = (int)(GameLevelManager.Instance.DominationWinPercentage * 100);
                        fontManager.DisplayGameTextBig("Control " + percentage + "% of the planets", new Vector2(0, -290), 1f, Justification.Center, Color.Yellow);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Splits the bar by planet count. Each owned planet share becomes that fraction of 1100
        /// pixels, e.g. 3 of 10 planets gives 330. The cursor advances by lineSize - 1, so
        /// neighbouring segments overlap by a pixel. Unowned planets fill the remainder in white.
        /// </summary>
        public void DrawPlanetControlBar(SpriteBatch spriteBatch) {

            ///////////////////////Line of Power HUD
            playerControl = 0.0f;
            lineCursor = 100;
            lineSize = 0;
            totalPlayerControl = 0.0f;
            neutralPlanets = 0.0f;
            Vector2 lineOfPowerBackgroundPosition = new Vector2(85, 635);
            //Draw Background Line
            spriteBatch.Draw(lineOfPowerBackground, lineOfPowerBackgroundPosition, Color.White);



            foreach (GamePlayer p in PlayerManager.Instance.Players)
            {

                playerControl = p.NumPlanets;
                totalPlayerControl += p.NumPlanets;

                playerControl = playerControl / GamePlanetManager.Instance.PlanetList.Count;

                lineSize = (int)(playerControl * 1100f);

                lineOfPower.Draw(spriteBatch, new Vector2(lineCursor, lineOfPowerY), new Vector2(lineCursor + lineSize, lineOfPowerY), p.PlayerColor);
                lineCursor = lineCursor + lineSize - 1;


            }
            neutralPlanets = GamePlanetManager.Instance.PlanetList.Count - totalPlayerControl;
            neutralPlanets = neutralPlanets / GamePlanetManager.Instance.PlanetList.Count;
            lineSize = (int)(neutralPlanets * 1100f);
            lineOfPower.Draw(spriteBatch, new Vector2(lineCursor, lineOfPowerY), new Vector2(lineCursor + lineSize, lineOfPowerY), Color.White);
        }

        /// <summary>
        /// Splits the bar by strategic points held on both planets and ships.
        /// PlayerPercentageControl first serves as a running sum of points, then is replaced by
        /// that player's share of the total. Only players with a positive value get a segment.
        /// </summary>
        public void DrawScreenSpace(SpriteBatch spriteBatch)
        {

            ///////////////////////Line of Power HUD
            playerControl = 0.0f;
            lineCursor = 100;
            lineSize = 0;
            totalPlayerControl = 0.0f;
            neutralPlanets = 0.0f;
            int totalLineSize=0;
            int correction = 0;
            Vector2 lineOfPowerBackgroundPosition = new Vector2(85, 635);
            //Draw Background Line
            spriteBatch.Draw(lineOfPowerBackground, lineOfPowerBackgroundPosition, Color.White);

            //Add the strategic points of each planet to the player's who owns the planet
            foreach (GamePlanet g in GamePlanetManager.Instance.PlanetList)
            {
                if (g.PlayerOwner !=null)
                {
                    g.PlayerOwner.PlayerPercentageControl+=g.StrategicPoints;
                    totalPlayerControl += g.StrategicPoints;
                }
            }
            foreach (GameShip g in GameShipManager.Instance.ShipList)
            {
                if (g.PlayerOwner != null)
                {
                    g.PlayerOwner.PlayerPercentageControl += g.StrategicPoints;
                    totalPlayerControl += g.StrategicPoints;
                }
            }
            foreach (GamePlayer p in PlayerManager.Instance.Players)
            {
                if (p.PlayerPercentageControl>0f)
                {
                    //obtain the percentage of control for that player
                    p.PlayerPercentageControl = p.PlayerPercentageControl / totalPlayerControl;

                    lineSize = (int)(p.PlayerPercentageControl * 1100f);
                    totalLineSize = totalLineSize + lineSize;
                    // Truncating each width can leave the total a few pixels short. When the
                    // running total lands from 1091 to 1099, the gap is added to this segment's
                    // end. For example, three equal shares of 366 sum to 1098, so the third gets 2
                    // more.
                    if ((totalLineSize < 1100) && (totalLineSize > 1090))
                    {
                        correction = 1100 - totalLineSize;
                    }
                    //draw relative to the percentage of the players control
                    lineOfPower.Draw(spriteBatch, new Vector2(lineCursor, lineOfPowerY), new Vector2(lineCursor + lineSize + correction, lineOfPowerY), p.PlayerColor);
                    // The cursor moves by the uncorrected width, so the correction only stretches
                    // the drawn end point.
                    lineCursor =lineCursor + lineSize;
                }
               
            }
        }
        /// <summary>
        /// Draws the active popups in the order they were added.
        /// </summary>
        public void DrawGameSpace(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < textPopUps.Count; i++)
            {
                textPopUps[i].Draw(spriteBatch);
            }
        }

        #endregion

    }
}
