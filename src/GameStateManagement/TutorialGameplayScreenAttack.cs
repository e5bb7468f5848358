/*
 * Builds a fixed attack match. A human and the tutorial AI are registered, four hand-placed
 * planets go into GameMapMakerManager.Planets in place of a generated map, and the screen flags
 * are set. base.LoadContent runs only after all of that. The background and random events are set
 * after it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using NorvoTra.Game;

namespace GameStateManagement
{
    /// <summary>
    /// Attacking lesson: the human's planet faces a neutral planet and two weakly held planets of
    /// the passive tutorial AI, all there to be attacked.
    /// </summary>
    class TutorialGameplayScreenAttack : TutorialGameplayScreen
    {
        public override void LoadContent()
        {
            // Zero transition times make ExitScreen remove the screen at once rather than fading
            // it off.
            this.TransitionOnTime = TimeSpan.FromSeconds(0.0f);
            this.TransitionOffTime = TimeSpan.FromSeconds(0.0f);

            GameMapMakerManager.Instance.GameType = GameType.Tutorial;
            GameMapMakerManager.Instance.MapType = MapType.Tutorial;
            playerManager.ClearPlayers();

            GamePlayerHuman player = new GamePlayerHuman();
            player.PlayerColor = Color.Red;
            player.PlayerName = "Player";
            player.PlayerIndex = this.PlayerIndex;
            // (640, 360) is the centre of the 1280x720 render target, which Camera maps to world
            // (0, 0).
            player.CursorPosition = new Vector2(640.0f, 360.0f);

            playerManager.AddPlayer(player);

            GamePlayer aiPlayer = new GamePlayerAITutorial();
            aiPlayer.PlayerColor = Color.Blue;
            aiPlayer.PlayerName = "Tutorial AI";

            playerManager.AddPlayer(aiPlayer);

            // The map maker is cleared first, while planets in play are still in
            // GamePlanetManager's list. It destroys only the others and leaves those to
            // GamePlanetManager.ClearPlanets.
            GameMapMakerManager.Instance.ClearPlanets();
            GamePlanetManager.Instance.ClearPlanets();

            GamePlanet planet;

            planet = planetManager.CreatePlanet(typeof(GamePlanetLarge), new Vector2(-400.0f, 150.0f));
            planet.PlayerOwner = player;
            planet.StrategicPoints = 300;

            // Each planet goes into this list, which GameplayScreen copies into the managers that
            // run the match.
            GameMapMakerManager.Instance.Planets.Add(planet);

            planet = planetManager.CreatePlanet(typeof(GamePlanetSmall), new Vector2(0.0f, 150.0f));
            // Left without an owner, as the neutral target.
            planet.StrategicPoints = 20;

            GameMapMakerManager.Instance.Planets.Add(planet);

            planet = planetManager.CreatePlanet(typeof(GamePlanetMedium), new Vector2(400.0f, 50.0f));
            planet.PlayerOwner = aiPlayer;
            planet.StrategicPoints = 40;

            GameMapMakerManager.Instance.Planets.Add(planet);

            planet = planetManager.CreatePlanet(typeof(GamePlanetMedium), new Vector2(400.0f, 200.0f));
            planet.PlayerOwner = aiPlayer;
            planet.StrategicPoints = 40;

            GameMapMakerManager.Instance.Planets.Add(planet);

            continueGamePlay = true;

            drawHUD = false;

            startEffects = false;

            setGamePlayerPlanet = false;

            base.LoadContent();

            this.backgroundImage = content.Load<Texture2D>("Menu/backgroundTutorialAttack");
            RandomEventManager.Instance.IsActive = false;
        }
    }
}
