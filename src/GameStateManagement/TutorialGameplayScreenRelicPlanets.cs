/*
 * Builds a tutorial match with the human player alone. The player owns a small planet with 100
 * strategic points and a medium one with 150. An unowned GamePlanetIncreasedRegen with 50 points
 * sits at (0, 200). Players and both planet lists are cleared first, and each planet is added to
 * the map maker's list as well as the planet manager. The screen flags are set before
 * base.LoadContent, and afterwards the background is loaded and random events are switched off.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using NorvoTra.Game;

namespace GameStateManagement
{
    class TutorialGameplayScreenRelicPlanets : TutorialGameplayScreen
    {
        public override void LoadContent()
        {
            this.TransitionOnTime = TimeSpan.FromSeconds(0.0f);
            this.TransitionOffTime = TimeSpan.FromSeconds(0.0f);

            GameMapMakerManager.Instance.GameType = GameType.Tutorial;
            GameMapMakerManager.Instance.MapType = MapType.Tutorial;
            playerManager.ClearPlayers();

            GamePlayerHuman player = new GamePlayerHuman();
            player.PlayerColor = Color.Red;
            player.PlayerIndex = this.PlayerIndex;
            player.CursorPosition = new Vector2(640.0f, 360.0f);
            player.PlayerName = "Player";

            // No AI player is added, so the human is the only player in the manager.
            playerManager.AddPlayer(player);

            GameMapMakerManager.Instance.ClearPlanets();
            GamePlanetManager.Instance.ClearPlanets();

            GamePlanet planet;

            planet = planetManager.CreatePlanet(typeof(GamePlanetSmall), new Vector2(-100.0f, 150.0f));
            planet.PlayerOwner = player;
            planet.StrategicPoints = 100;

            GameMapMakerManager.Instance.Planets.Add(planet);

            planet = planetManager.CreatePlanet(typeof(GamePlanetMedium), new Vector2(100.0f, 150.0f));
            planet.PlayerOwner = player;
            planet.StrategicPoints = 150;

            GameMapMakerManager.Instance.Planets.Add(planet);

            // No PlayerOwner is set, so this planet starts without an owner; none of the three
            // planets here gets a StrategicPointCap.
            planet = planetManager.CreatePlanet(typeof(GamePlanetIncreasedRegen), new Vector2(0, 200.0f));
            planet.StrategicPoints = 50;

            GameMapMakerManager.Instance.Planets.Add(planet);

            continueGamePlay = true;

            drawHUD = false;

            startEffects = false;

            setGamePlayerPlanet = false;

            base.LoadContent();

            this.backgroundImage = content.Load<Texture2D>("Menu/backgroundTutorialRelicPlanet");
            // Set after the base call so random events stay off for this screen whatever the base
            // call left.
            RandomEventManager.Instance.IsActive = false;
        }
    }
}
