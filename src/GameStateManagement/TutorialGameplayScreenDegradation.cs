/*
 * Builds a tutorial match in which the human player faces a tutorial AI across three medium
 * planets in a row at y 200. The human holds the left planet with 400 of 400 strategic points. The
 * AI holds the middle and right planets with 300 each, and neither of those can be converted.
 * Players and both planet lists are cleared first, and every planet created is also added to the
 * map maker's list. The screen flags are set before base.LoadContent, and the background load and
 * random-event switch-off come after it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using NorvoTra.Game;

namespace GameStateManagement
{
    class TutorialGameplayScreenDegradation : TutorialGameplayScreen
    {
        public override void LoadContent()
        {
            this.TransitionOnTime = TimeSpan.FromSeconds(0.0f);
            this.TransitionOffTime = TimeSpan.FromSeconds(0.0f);

            GameMapMakerManager.Instance.GameType = GameType.Tutorial;
            GameMapMakerManager.Instance.MapType = MapType.Tutorial;
            // Clearing first leaves the two players added below as the only ones in the manager.
            playerManager.ClearPlayers();

            GamePlayerHuman player = new GamePlayerHuman();
            player.PlayerColor = Color.Red;
            player.PlayerName = "Player";
            player.PlayerIndex = this.PlayerIndex;
            player.CursorPosition = new Vector2(640.0f, 360.0f);

            playerManager.AddPlayer(player);

            GamePlayer aiPlayer = new GamePlayerAITutorial();
            aiPlayer.PlayerColor = Color.Blue;
            aiPlayer.PlayerName = "Tutorial AI";

            playerManager.AddPlayer(aiPlayer);

            // Both lists are emptied so no planet from an earlier map remains; each planet below
            // is created in the planet manager and then also added to the map maker's list.
            GameMapMakerManager.Instance.ClearPlanets();
            GamePlanetManager.Instance.ClearPlanets();

            GamePlanet planet;

            // Cap and current points start equal, so the human's planet begins full.
            planet = planetManager.CreatePlanet(typeof(GamePlanetMedium), new Vector2(-450.0f, 200.0f));
            planet.PlayerOwner = player;
            planet.StrategicPointCap = 400;
            planet.StrategicPoints = 400;

            GameMapMakerManager.Instance.Planets.Add(planet);

            planet = planetManager.CreatePlanet(typeof(GamePlanetMedium), new Vector2(0.0f, 200.0f));
            planet.PlayerOwner = aiPlayer;
            planet.CanBeConverted = false;
            planet.StrategicPointCap = 300;
            planet.StrategicPoints = 300;

            GameMapMakerManager.Instance.Planets.Add(planet);

            planet = planetManager.CreatePlanet(typeof(GamePlanetMedium), new Vector2(450.0f, 200.0f));
            planet.PlayerOwner = aiPlayer;
            planet.CanBeConverted = false;
            planet.StrategicPointCap = 300;
            planet.StrategicPoints = 300;

            GameMapMakerManager.Instance.Planets.Add(planet);

            continueGamePlay = true;

            drawHUD = false;

            startEffects = false;

            setGamePlayerPlanet = false;
            
            base.LoadContent();

            this.backgroundImage = content.Load<Texture2D>("Menu/backgroundTutorialDegradation");
            // This is set after the base call, so random events are off for this screen whatever
            // the base call left; the manager is a singleton, so the value stays false until other
            // code changes it.
            RandomEventManager.Instance.IsActive = false;
        }
    }
}
