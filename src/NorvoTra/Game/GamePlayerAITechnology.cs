using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using NorvoTra.System;


namespace NorvoTra.Game
{
    /// <summary>
    /// The Algorithm for the AI:
    /// 
    /// The main algorithm for this AI is the planet control algorithm.  This basically determines which planets should be sourced
    /// and where planets should be sent.  Each iteration the sourced planets are upgraded for regeneration.  The difficulties are created by altering
    /// how often attacks take place (skilled AI have a higher frequency over novice AI), the amount of planets maxed out, and what 
    /// planets should be filtered into sourcing each iteration.
    /// </summary>
    public class GamePlayerAITechnology : GamePlayer
    {
        /// <summary>
        /// Fraction of the source planets kept each attack, in the range 0.15 to 1.0, set by
        /// difficulty in Initialize.
        /// </summary>
        private float planetControlCap = 1.0f;

        private GamePlanet planet = null;
        private int counter = 0;

        public override void LoadPlayerPortrait(ContentManager content)
        {
            playerPortrait = content.Load<Texture2D>(@"Menu/female2");
        }
        

        public override void Initialize(PhysicsSimulator physicsSimulator, ContentManager content)
        {
            // A lower MaxTime means attacks come more often. It ranges from 2500 on Easy to 250 on
            // Expert.
            switch (aIDifficulty)
            {
                case AIDifficulty.Easy:
                    // frequency modifier
                    attackFrequency.MaxTime = 2500;

                    // planet control modifier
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
                    planetControlCap = 0.8f;
                    break;
                case AIDifficulty.Expert:
                    attackFrequency.MaxTime = 250;
                    planetControlCap = 1.0f;
                    break;
                default:
                    attackFrequency.MaxTime = 1500;
                    planetControlCap = 0.25f;
                    break;
            }

            if (playerPortrait != null && playerPortrait.IsDisposed)
            {
                LoadPlayerPortrait(content);
            }

        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);


            if (attackFrequency.IsTriggered(true))
            {
                sourcePlanets.Clear();
                foreach (GamePlanet gamePlanet in GamePlanetManager.Instance.PlanetList)
                {
                    // Each owned planet is checked against a new random threshold from 30 to 89,
                    // so a planet with 90 or more points is always chosen.
                    if (gamePlanet.PlayerOwner == this && gamePlanet.StrategicPoints >= RandomManager.Instance.Random.Next(30, 90))
                    {
                        sourcePlanets.Add(gamePlanet);
                    }
                }

                // Upgrades are requested before the list is capped, so planets that get capped out
                // may still be upgraded.
                UpgradePlanets(UpgradeType.Regeneration);

                // cap the max source planet list based on my planet control variable
                CapMaxSourcePlanets(planetControlCap);

                
                ++counter;
                // After 21 triggered attacks the kept target is dropped, so the AI stops chasing
                // one planet forever.
                if (counter > 20)
                {
                    counter = 0;
                    planet = null;
                }


                // Unowned planets always come first. Occupied targets are picked again only after
                // the kept one is gone or taken.
                if (GamePlanetManager.Instance.AreThereUnoccupiedPlanets())
                {
                    planet = GamePlanetManager.Instance.GetClosestUnOccupiedPlanet(FindMidPointOfSourcePlanets());
                }
                else
                {
                    if (planet == null || planet.PlayerOwner == this)
                    {
                        // A one-in-four chance picks the nearest occupied planet; otherwise a
                        // random planet is picked.
                        if (RandomManager.Instance.Random.Next(0, 4) == 0)
                        {
                            planet = GamePlanetManager.Instance.GetClosestOccupiedPlanet(FindMidPointOfSourcePlanets(), this);
                        }
                        else
                        {
                            planet = GamePlanetManager.Instance.GetRandomPlanet(this, false, null);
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
