/*
 * Computer opponent that acts each time its attack timer fires. It gathers its own planets that
 * hold enough strategic points, caps how many of them may send ships, picks one target planet and
 * attacks it. Difficulty sets both the timer's MaxTime and that cap. Targeting favours the control
 * point planet and, while this player holds fewer than 8 planets and free ones remain, expansion
 * to the nearest unoccupied planet.
 */
using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using NorvoTra.System;

namespace NorvoTra.Game
{
    public class GamePlayerAIDefensive : GamePlayer
    {
        /// <summary>
        /// Current target. It is kept between triggers so later choices can build on it, and it is
        /// forgotten every 21 triggers.
        /// </summary>
        GamePlanet planet;

        public override void LoadPlayerPortrait(ContentManager content)
        {
            playerPortrait = content.Load<Texture2D>("Menu/male2");
        }
        
        int counter;

        /// <summary>
        /// Limit passed to CapMaxSourcePlanets; it stays 1.0 until Initialize sets it.
        /// </summary>
        float planetControlCap = 1.0f;

        public override void Initialize(PhysicsSimulator physicsSimulator, ContentManager content)
        {
            // additional implementation for the AIDifficulty
            switch (aIDifficulty)
            {
                case AIDifficulty.Easy:
                    attackFrequency.MaxTime = 2500;
                    planetControlCap = 0.15f;
                    break;
                case AIDifficulty.Mediocre:
                    attackFrequency.MaxTime = 2000;
                    planetControlCap = 0.25f;
                    break;
                case AIDifficulty.Casual:
                    attackFrequency.MaxTime = 1500;
                    planetControlCap = 0.35f;
                    break;
                case AIDifficulty.Skilled:
                    attackFrequency.MaxTime = 750;
                    planetControlCap = 0.55f;
                    break;
                case AIDifficulty.Masterful:
                    attackFrequency.MaxTime = 500;
                    planetControlCap = 0.80f;
                    break;
                case AIDifficulty.Expert:
                    attackFrequency.MaxTime = 250;
                    planetControlCap = 1f;
                    break;
                default:
                    attackFrequency.MaxTime = 1500;
                    planetControlCap = 0.25f;
                    break;
            }

            // Loads the portrait again when an earlier content unload has disposed it.
            if (playerPortrait != null && playerPortrait.IsDisposed) LoadPlayerPortrait(content);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (attackFrequency.IsTriggered(true))
            {
                
                // find source planets 
                sourcePlanets.Clear();
                foreach (GamePlanet sourcePlanet in GamePlanetManager.Instance.PlanetList)
                {
                    // A new threshold from 30 to 49 is rolled for each planet, since Next excludes
                    // its upper bound, so a planet holding 40 points qualifies on some triggers
                    // and not on others.
                    if (sourcePlanet.PlayerOwner == this && sourcePlanet.StrategicPoints >= RandomManager.Instance.Random.Next(30, 50))
                    {
                        sourcePlanets.Add(sourcePlanet);
                    }
                }
                this.CapMaxSourcePlanets(planetControlCap);

                counter++;
                // The counter reaches 21 on the 21st trigger, which resets it to 0 and clears the
                // kept target.
                if (counter > 20) 
                { 
                    counter = 0;
                    planet = null;
                }

                GamePlanet cpplanet = GamePlanetManager.Instance.GetControlPointPlanet();
                // if there are unowned planets and player has less than 8 planets find the closest unoccupied planet
                if (GamePlanetManager.Instance.AreThereUnoccupiedPlanets() && GamePlanetManager.Instance.GetPlayerPlanetCount(this) < 8)
                {
                    planet = GamePlanetManager.Instance.GetClosestUnOccupiedPlanet(this.FindMidPointOfSourcePlanets());  
                    if (cpplanet != null && cpplanet.PlayerOwner != this && cpplanet.PlayerOwner != null) planet = cpplanet; 
                }
                else
                {
                    // Later phase: any control point planet this player does not own, including an
                    // unowned one, becomes the target.
                    if (cpplanet != null && cpplanet.PlayerOwner != this) planet = cpplanet; 
                   
                    // if can't find a new planet find a closest occupied planet or a random one
                    if (planet == null || planet.PlayerOwner == this)
                    {
                        // If there is still no target, or the kept one is already this player's,
                        // there is one chance in three of picking the nearest enemy planet;
                        // otherwise a random planet is chosen, with the previous target passed in.
                        if (RandomManager.Instance.Random.Next(0, 3) == 0)
                        {
                             planet = GamePlanetManager.Instance.GetClosestOccupiedPlanet(this.FindMidPointOfSourcePlanets(), this);
                        }
                        else
                        {
                            planet = GamePlanetManager.Instance.GetRandomPlanet(this, false, planet);
                        }
                    }
                    
                }

                AttackPlanetWithSourcePlanets(planet); 
            }

        }

        public override void Draw(SpriteBatch spriteBatch)
        {

        }

        public override void DrawInGameSpace(SpriteBatch spriteBatch)
        {

        }
    }
}
