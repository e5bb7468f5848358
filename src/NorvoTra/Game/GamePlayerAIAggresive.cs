/*
 * Drives a computer opponent that, each time its attack timer fires, picks its own planets with
 * enough strategic points as sources, caps how many may be used, chooses a target and sends an
 * attack. Initialize sets the timer length and that cap from the difficulty, with harder levels
 * attacking more often and committing more planets. While the AI owns fewer than four planets and
 * neutral ones remain, it expands toward the nearest unoccupied planet. Otherwise it goes after
 * the control-point planet or an enemy planet. The chosen target persists across triggers until
 * the AI owns it or a periodic reset clears it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using NorvoTra.System;

namespace NorvoTra.Game
{
    public class GamePlayerAIAggresive:GamePlayer
    {
        /// <summary>
        /// Current target, kept between triggers so the AI can keep attacking the same planet.
        /// </summary>
        GamePlanet planet;
        /// <summary>
        /// Counts timer triggers and clears the target when it passes 20, i.e. on every 21st
        /// trigger.
        /// </summary>
        int counter=0;
        /// <summary>
        /// Share passed to CapMaxSourcePlanets; set by difficulty in Initialize.
        /// </summary>
        float planetControlCap=1f;
         public override void LoadPlayerPortrait(ContentManager content)
         {
             playerPortrait = content.Load<Texture2D>("Menu/male1");


         }
         public override void Initialize(PhysicsSimulator physicsSimulator, ContentManager content)
         {
             // As difficulty rises, the timer's MaxTime shrinks from 2500 (Easy) to 250 (Expert)
             // and the cap grows from 0.15 to 1. Unlisted values fall back to 1500 and 0.25.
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
             // A portrait that was never loaded stays null; only one whose texture has been
             // disposed is loaded again.
             if (playerPortrait != null)
             {
                 if (playerPortrait.IsDisposed)
                 {
                     LoadPlayerPortrait(content);
                 }
             }
         }

         public override void Update(GameTime gameTime)
         {
             base.Update(gameTime);
             if (attackFrequency.IsTriggered(true))
             {
                 // Sources are rebuilt on every trigger, so planets lost or drained since the last
                 // attack drop out.
                 sourcePlanets.Clear();
                 //add source planets that are owned by AI and have enough ships to be worth using
                 foreach (GamePlanet p in GamePlanetManager.Instance.PlanetList)
                 {
                     // The threshold is drawn per planet from 30 to 49, so a planet with 40 points
                     // qualifies 11 times in 20.
                     if (p.PlayerOwner == this && p.StrategicPoints >= RandomManager.Instance.Random.Next(30, 50))
                     {
                         sourcePlanets.Add(p);
                     }
                 }
                 CapMaxSourcePlanets(planetControlCap);
                 counter++;
                 if (counter > 20)
                 {
                     counter = 0;
                     planet = null;
                 }
                 {

                     GamePlanet controlPoint = GamePlanetManager.Instance.GetControlPointPlanet();
                     // Expansion branch: neutral planets exist and the AI holds fewer than four
                     // planets.
                     if (GamePlanetManager.Instance.AreThereUnoccupiedPlanets() && (GamePlanetManager.Instance.GetPlayerPlanetCount(this) < 4))
                     {
                         // The nearest neutral planet to the sources' midpoint is the default, but
                         // the control point replaces it only when another player holds it, not
                         // when it is neutral.
                         planet = GamePlanetManager.Instance.GetClosestUnOccupiedPlanet(FindMidPointOfSourcePlanets());
                         if (controlPoint != null)
                         {
                             if (controlPoint.PlayerOwner != this && controlPoint.PlayerOwner != null)
                             {
                                 planet = controlPoint;
                             }
                         }
                     }
                     else
                     {
                         if (controlPoint != null)
                         {
                             // Outside expansion, the control point is targeted whenever this AI
                             // does not own it, including when it is neutral.
                             if (controlPoint.PlayerOwner != this)
                             {
                                 planet = controlPoint;
                             }
                         }
                         // A new target is chosen only when there is none or the AI already owns
                         // it. With Random.Next(0, 3) there is a 1-in-3 chance of the closest
                         // enemy-occupied planet; otherwise a random planet is picked, with the
                         // current one passed in.
                         if (planet == null || planet.PlayerOwner == this)
                         {
                             if (RandomManager.Instance.Random.Next(0, 3) == 0)
                             {
                                 planet = GamePlanetManager.Instance.GetClosestOccupiedPlanet(FindMidPointOfSourcePlanets(), this);
                             }
                             else
                             {
                                 planet = GamePlanetManager.Instance.GetRandomPlanet(this, false,planet);
                             }
                         }


                     }
                     AttackPlanetWithSourcePlanets(planet);

                 }
             }
         }
    }
}
