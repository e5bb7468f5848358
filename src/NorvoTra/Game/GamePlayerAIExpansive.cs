/*
 * Computer player that attacks from its own well-stocked planets at a rate set by difficulty.
 * Initialize maps the difficulty to an attack interval and to a cap passed to CapMaxSourcePlanets.
 * On each triggered attack, Update gathers owned planets with enough strategic points and picks a
 * target. While unowned planets remain and it owns fewer than six, it targets unowned planets;
 * otherwise it goes for the control point or occupied planets. The target passes to
 * AttackPlanetWithSourcePlanets and stays in a field between attacks, cleared every 21 attacks.
 */
namespace NorvoTra.Game
{
    using global::System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using NorvoTra.System;

    public class GamePlayerAIExpansive : GamePlayer
    {
        /// <summary>
        /// Passed to CapMaxSourcePlanets on each attack, from 0.15 on Easy up to 1 on Expert.
        /// </summary>
        float planetControlCap = 1f;
        GamePlanet planet;
        /// <summary>
        /// Counts triggered attacks; once it passes 20, the remembered target is dropped.
        /// </summary>
        int counter = 0;

        public override void LoadPlayerPortrait(ContentManager content)
        {
            playerPortrait = content.Load<Texture2D>("Menu/female1");

        }

        #region Initialize
        public override void Initialize(PhysicsSimulator physicsSimulator, ContentManager content)
        {
            // Harder levels shorten the interval: Expert's 250 fires ten times as often as Easy's
            // 2500.
            switch (aIDifficulty)
            {
                case AIDifficulty.Easy:
                    attackFrequency.MaxTime = 2500;
                    planetControlCap = .15f;
                    break;
                case AIDifficulty.Mediocre:
                    attackFrequency.MaxTime = 2000;
                    planetControlCap = .25f;
                    break;
                case AIDifficulty.Casual:
                    attackFrequency.MaxTime = 1500;
                    planetControlCap = .35f;
                    break;
                case AIDifficulty.Skilled:
                    attackFrequency.MaxTime = 750;
                    planetControlCap = .55f;
                    break;
                case AIDifficulty.Masterful:
                    attackFrequency.MaxTime = 500;
                    planetControlCap = .8f;
                    break;
                case AIDifficulty.Expert:
                    attackFrequency.MaxTime = 250;
                    planetControlCap = 1f;
                    break;
                default:
                    attackFrequency.MaxTime = 1500;
                    planetControlCap = .25f;
                    break;
            }
            // Reloads only a portrait that was loaded once and has since been disposed.
            if (playerPortrait != null && playerPortrait.IsDisposed)
                LoadPlayerPortrait(content);

        }
        #endregion

        #region Update and Draw Methods

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            
            if (attackFrequency.IsTriggered(true))
            {
                sourcePlanets.Clear();
                foreach (GamePlanet item in GamePlanetManager.Instance.PlanetList)
                {
                    // The threshold is drawn anew for each planet, from 30 to 49, so a planet with
                    // 40 points may or may not join this round.
                    if (item.PlayerOwner == this && item.StrategicPoints >= RandomManager.Instance.Random.Next(30,50))
                    {
                        sourcePlanets.Add(item);
                    }
                }
                CapMaxSourcePlanets(planetControlCap);
                counter++;
                if (counter > 20)
                {
                    counter = 0;
                    planet = null;
                }
                GamePlanet controlPoint = GamePlanetManager.Instance.GetControlPointPlanet();
                // if not unoccupied planets left attack belligerently
                if (GamePlanetManager.Instance.AreThereUnoccupiedPlanets() && GamePlanetManager.Instance.GetPlayerPlanetCount(this) < 6)
                {
                    // Expansion phase: target the unowned planet closest to the midpoint of the
                    // source planets. If another player holds the control point, switch to it
                    // instead.
                    planet = GamePlanetManager.Instance.GetClosestUnOccupiedPlanet(FindMidPointOfSourcePlanets());

                    if (controlPoint != null && controlPoint.PlayerOwner != this && controlPoint.PlayerOwner != null)
                        planet = controlPoint;
                }
                else
                {
                    // Otherwise the control point comes first whenever this player does not own
                    // it, even when nobody does. Failing that, the remembered target is kept
                    // unless it is null or already this player's.
                    if (controlPoint != null && controlPoint.PlayerOwner != this)
                        planet = controlPoint;
                    if(planet == null || planet.PlayerOwner == this)
                    {
                        // One time in three, the closest occupied planet to the source midpoint is
                        // chosen; otherwise GetRandomPlanet picks one, given the previous target.
                        if (RandomManager.Instance.Random.Next(0, 3) == 0)
                            planet = GamePlanetManager.Instance.GetClosestOccupiedPlanet(FindMidPointOfSourcePlanets(), this);
                        else
                            planet = GamePlanetManager.Instance.GetRandomPlanet(this, false, planet);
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
        #endregion
    }
}
