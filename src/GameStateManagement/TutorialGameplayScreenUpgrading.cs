/*
 * Builds the upgrading tutorial level before the base gameplay screen loads. Existing players and
 * planets are replaced by one human player who owns a medium and a large planet, and several
 * gameplay flags are switched off. After the base load, the tutorial background image is swapped
 * in and random events are turned off.
 */
using System;
using Microsoft.Xna.Framework;
using NorvoTra.Game;
using Microsoft.Xna.Framework.Graphics;

namespace GameStateManagement
{
    class TutorialGameplayScreenUpgrading : TutorialGameplayScreen
    {
        public override void LoadContent()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0);
            TransitionOffTime = TimeSpan.FromSeconds(0);
            GameMapMakerManager.Instance.GameType = GameType.Tutorial;
            GameMapMakerManager.Instance.MapType = MapType.Tutorial;
            

            // Players and both planet lists are emptied first, so nothing from an earlier game
            // survives into the tutorial.
            this.playerManager.ClearPlayers();

            GamePlayerHuman player1 = new GamePlayerHuman();
            player1.PlayerColor = Color.Red;
            // The controller index comes from the menu entry that opened this screen, so the
            // tutorial player answers to that pad.
            player1.PlayerIndex = base.PlayerIndex;
            player1.CursorPosition = new Vector2(640, 360);
            player1.PlayerName = "Player";
            this.playerManager.AddPlayer(player1);

            GameMapMakerManager.Instance.ClearPlanets();
            GamePlanetManager.Instance.ClearPlanets();

            GamePlanet planet = planetManager.CreatePlanet(typeof(GamePlanetMedium),
                                                                                          new Vector2(-100, 150));
            planet.PlayerOwner = player1;
            planet.StrategicPoints = 150;
            GameMapMakerManager.Instance.Planets.Add(planet);

            planet = planetManager.CreatePlanet(typeof(GamePlanetLarge),
                                                           new Vector2(100, 150));
            planet.PlayerOwner = player1;
            planet.StrategicPoints = 200;
            GameMapMakerManager.Instance.Planets.Add(planet);

            continueGamePlay = true;
            drawHUD = false;
            startEffects = false;
            setGamePlayerPlanet = false;

            base.LoadContent();
            backgroundImage = content.Load<Texture2D>("Menu/backgroundTutorialUpgrading");

            RandomEventManager.Instance.IsActive = false;
        }
    }
}
