/*
 * Base for human or AI players. It tracks name, color, portrait, owned planet count and the source
 * planets that launch ships. SetStartingPlanet resets all of this for a round with one planet, and
 * Update drops source planets that changed owner. Subclasses use protected helpers to upgrade
 * planets, trim the source list, find its center and launch ships that carry half a planet's
 * points. IsTerminated reports defeat once no planets or ships remain.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using NorvoTra.Game;
using NorvoTra.System;

#endregion

namespace NorvoTra.Game
{
    /// <summary>
    /// A High Level Human or AI Controlled Nation, each has a Starting Planet, 
    /// and must increase the amount of Strategic Points, Damage Reward, and the 
    /// number of Planets it controls.
    /// </summary>
    public abstract class GamePlayer
    {
        protected string playerName;
        protected GamePlanet startingPlanet;
        protected int totalStrategicPoints;
        protected float playerPercentageControl;
        protected Color textureColor;

        //Group of Ships
        protected int shipGroup;

        /// <summary>
        /// Set the first time IsTerminated finds defeat, so the popup appears only once;
        /// SetStartingPlanet clears it.
        /// </summary>
        protected bool terminated;

        //Read Only - How often the Planets attack
        protected TimePair attackFrequency = new TimePair(500);

        //Read Only - Planets allocated to player
        protected List<GamePlanet> sourcePlanets = new List<GamePlanet>();

        protected Texture2D playerPortrait;
        protected Texture2D defaultPlayerPortrait;

        /// <summary>
        /// Points a planet must hold for an upgrade, and the amount it pays.
        /// </summary>
        protected int upgradeCost = 125;

        protected AIDifficulty aIDifficulty;

        /// <summary>
        /// Owned planet count. SetStartingPlanet sets it to 1, GamePlanet.Collide changes it on
        /// capture, and IsTerminated reads it.
        /// </summary>
        protected int numPlanets;

        private GameStateManagement.MenuEntry aIDifficultyMenuEntry;

        public abstract void Initialize(PhysicsSimulator physicsSimulator, ContentManager content);
        
        public GameStateManagement.MenuEntry AIDifficultyMenuEntry
        {
            get { return aIDifficultyMenuEntry; }
            set { aIDifficultyMenuEntry = value; }
        }

        public AIDifficulty AIDifficulty
        {
            get { return aIDifficulty; }
            set { aIDifficulty = value; }
        }

        public int ShipGroup
        {
            get { return shipGroup; }
            set { shipGroup = value; }
        }

        public Texture2D PlayerPortrait
        {
            get { return playerPortrait; }
            set { playerPortrait = value; }
        }

        public string PlayerName
        {
            get { return playerName; }
            set { playerName = value;  }
        }

        public Color PlayerColor
        {
            get { return textureColor; }
            set { textureColor = value; }

        }
        public GamePlanet StartingPlanet
        {
            get { return startingPlanet; }
            set { startingPlanet = value; }
        }

        public int NumPlanets
        {
            get { return numPlanets; }
            set { numPlanets = value; }
        }

        public int TotalStrategicPoints
        {
            get { return totalStrategicPoints; }
            set { totalStrategicPoints = value; }
        }

        public float PlayerPercentageControl
        {
            get { return playerPercentageControl; }
            set { playerPercentageControl = value;  }
        }

        /// <summary>
        /// Both fields load the same default portrait.
        /// </summary>
        public virtual void LoadPlayerPortrait(ContentManager content) {
            playerPortrait = content.Load<Texture2D>("Menu/defaultPlayerPortrait");
            defaultPlayerPortrait = content.Load<Texture2D>("Menu/defaultPlayerPortrait");
        }

        /// <summary>
        /// The planet gets this owner and 200 points, totals reset, and the source list holds only
        /// this planet.
        /// </summary>
        public virtual void SetStartingPlanet(GamePlanet planet)
        {
            startingPlanet = planet;
            planet.PlayerOwner = this;
            planet.StrategicPoints = 200;

            totalStrategicPoints = 200;
            playerPercentageControl = 0f;

            sourcePlanets.Clear();
            sourcePlanets.Add(planet);

            terminated = false;
            numPlanets = 1;
        }

        /// <summary>
        /// False for a null planet, one already upgraded, or one with fewer points than the cost.
        /// At a cost of 125, a planet with exactly 125 qualifies and is left with 0.
        /// </summary>
        protected bool IsPlanetUpgradeable(GamePlanet planet)
        {
            if (planet != null
                && planet.UpgradeType == UpgradeType.None
                &&  planet.StrategicPoints >= upgradeCost)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Every qualifying source planet gets the same upgrade and pays; others are skipped.
        /// Upgrade types without a case show an empty popup.
        /// </summary>
        protected virtual void UpgradePlanets(UpgradeType upgradeType) {
            foreach (GamePlanet p in sourcePlanets)
            {
                if (IsPlanetUpgradeable(p))
                {
                    p.UpgradeType = upgradeType;
                    p.StrategicPoints -= upgradeCost;

                    string displayText = "";

                    switch (upgradeType)
                    {
                        case UpgradeType.Regeneration:
                            displayText = "Planet Upgraded";
                            break;
                        case UpgradeType.Defense:
                            displayText = "Defense Up";
                            break;
                        case UpgradeType.Offense:
                            displayText = "Attack Up";
                            break;
                        case UpgradeType.PlanetCap:
                            displayText = "Max Points Up";
                            break;
                    }

                    HUDManager.Instance.AddTextPopUp(p.Body.Position, displayText, p.PlayerOwner.PlayerColor, 1500, 1f, true, false);
                }
            }
        }

        /// <summary>
        /// Removes that fraction of source planets at random; 10 planets at 0.35 truncates to 3
        /// removals. Nothing is removed when the product is 0 or the whole list, for example at
        /// 1.0.
        /// </summary>
        protected void CapMaxSourcePlanets(float percentage)
        {
            int setToCap = (int)(sourcePlanets.Count * percentage);

            if (setToCap == 0 || setToCap == sourcePlanets.Count)
                return;

            for (int i = 0; i < setToCap; i++)
                sourcePlanets.RemoveAt(RandomManager.Instance.Random.Next(0, sourcePlanets.Count));
        }

        /// <summary>
        /// Average of the source planet positions; with an empty list each component is 0 divided
        /// by 0, which gives NaN.
        /// </summary>
        protected Vector2 FindMidPointOfSourcePlanets()
        {            
            Vector2 midPoint = new Vector2(0, 0);
            for(int i = 0; i < sourcePlanets.Count; i++)                
                midPoint += sourcePlanets[i].Body.Position;

            midPoint /= (float)sourcePlanets.Count;

            return midPoint;
        }

        /// <summary>
        /// Launch Ship from Source to Target
        /// </summary>
        /// <param name="targetPlanet"></param>
        /// <param name="sourcePlanet"></param>
        protected virtual void LaunchShip(GamePlanet targetPlanet, GamePlanet sourcePlanet, Vector2 position, GamePlayer playerOwner)
        {
            // Launches only while the ship list holds 150 or fewer ships.
            if (GameShipManager.Instance.ShipList.Count > 150)
                return;

            // The ship carries half the source's points, truncated: 75 gives 37.
            GameShip ship = GameShipManager.Instance.AddShip(typeof(GameShip), Vector2.Zero, 999, (int)(sourcePlanet.StrategicPoints * .5f));

            ship.TargetPlanet = targetPlanet;
            ship.SourcePlanet = sourcePlanet;

            // The same random value goes on both axes, so the push is along the diagonal, from
            // -2000 to 1999.
            ship.Body.ApplyForce(Vector2.One * RandomManager.Instance.Random.Next(-2000, 2000));

            ship.PlayerOwner = this;

            //Better Ship Stagger
            position.X = position.X + RandomManager.Instance.Random.Next(
                -sourcePlanet.Box.Height / 3, 
                 sourcePlanet.Box.Height / 3);

            // Each axis gets its own offset within a third of the source height; a 96 pixel planet
            // gives -32 to 31.
            position.Y = position.Y + RandomManager.Instance.Random.Next(
                -sourcePlanet.Box.Height / 3,
                 sourcePlanet.Box.Height / 3);

            // Give it a Position
            ship.Body.Position = position;

            //Debit
            sourcePlanet.StrategicPoints -= ship.StrategicPoints;
            // After the debit, the source points its attack line at the target and turns it on.
            sourcePlanet.TargetPlanet = targetPlanet;
            sourcePlanet.AttackLineDuration.Active = true;
        }

        /// <summary>
        /// Launch Arsenal of Planets at Target Planet
        /// </summary>
        /// <param name="targetPlanet"></param>
        protected virtual void AttackPlanetWithSourcePlanets(GamePlanet targetPlanet)
        {
            if (targetPlanet != null)
            {
                //Launch Ships from each Source Planet to Target Planet
                foreach (GamePlanet p in sourcePlanets) {
                    // Skips the target itself and planets at 30 or less. Each launch halves the
                    // source: 200 gives a ship of 100 and leaves 100.
                    if (targetPlanet != p && p.StrategicPoints > 30) {
                        LaunchShip(targetPlanet, p, p.Body.Position, this);
                    }
                }
            }
        }

        /// <summary>
        /// Launch a Player Planet at Target Planet
        /// </summary>
        /// <param name="targetPlanet"></param>
        protected virtual void AttackPlanetFromPlayerPlanet(GamePlanet playerPlanet, GamePlanet targetPlanet)
        {   
            if (targetPlanet != null && playerPlanet != null && playerPlanet.StrategicPoints > 30)
            {       
                LaunchShip(targetPlanet, playerPlanet, playerPlanet.Body.Position, this);
            }            
        }

        /// <summary>
        /// Player is Terminated if there are no Planets (in the level), no GameShipFleets
        /// </summary>
        /// <returns></returns>
        public bool IsTerminated()
        {
            // Defeat needs both zero planets and no ships in flight; later calls keep returning
            // true.
            List<GameShip> shipsOwned = GameShipManager.Instance.GetPlayerShips(this);            
            if (numPlanets <= 0 && shipsOwned.Count <= 0)
            {
                if (!terminated)
                {                        
                    HUDManager.Instance.AddTextPopUp(Vector2.Zero, playerName + " Terminated", textureColor, 2000, 2f, true, false);
                    terminated = true;
                }                
                    return true;
            }
            
            return false;
        }

        public virtual void Update(GameTime gameTime)
        {            
            attackFrequency.Update(gameTime);

            //Update Source Planets
            for (int p = 0; p < sourcePlanets.Count; p++)
            {
                // Steps back after a removal so the element that shifts into index p is not
                // skipped.
                if (sourcePlanets[p].PlayerOwner != this)
                {
                    sourcePlanets.RemoveAt(p);
                    p--;
                }
            }
        }

        //Virtual Draws
        public virtual void Draw(SpriteBatch spriteBatch) { }
        /// <summary>
        /// Empty hooks for subclasses to override.
        /// </summary>
        public virtual void DrawInGameSpace(SpriteBatch spriteBatch) { }
        public virtual void DrawInGameSpaceAdditive(SpriteBatch spriteBatch) { }
    }
}
