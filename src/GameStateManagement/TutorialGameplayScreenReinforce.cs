using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using NorvoTra.Game;
using NorvoTra.System;

namespace GameStateManagement
{
    /// <summary>
    /// Tutorial screen that sets up two computer-controlled players on a two-planet map, with HUD,
    /// start effects and random events turned off.
    /// </summary>
    class TutorialGameplayScreenReinforce : TutorialGameplayScreen
    {
        /// <summary>
        /// Load your graphics content.
        /// </summary>
        public override void LoadContent()
        {
            // Configure the screen's timing values.
            this.TransitionOnTime = TimeSpan.FromSeconds(0.0);
            this.TransitionOffTime = TimeSpan.FromSeconds(0.0);

            // set the current game type to be the tutorial
            GameMapMakerManager.Instance.GameType = GameType.Tutorial;

            // set the map type
            GameMapMakerManager.Instance.MapType = MapType.Tutorial;

            // Clear the players
            playerManager.ClearPlayers();

            // Add player one
            GamePlayer player = new GamePlayerAIAggresive();
            player.PlayerColor = Color.Red;
            player.PlayerName = "Tutorial AI";
            playerManager.AddPlayer(player);

            // Add player two
            GamePlayer playerTwo = new GamePlayerAITutorial();
            playerTwo.PlayerColor = Color.Blue;
            playerTwo.PlayerName = "Tutorial AI";

            playerManager.AddPlayer(playerTwo);

            // clear all the planets both in the map maker and the game planet manager
            GameMapMakerManager.Instance.ClearPlanets();

            //create the tutorial map
            GamePlanetManager.Instance.ClearPlanets();

            // The first planet goes to the aggressive AI at the left and the second to the
            // tutorial AI at the right, mirrored about x = 0.
            GamePlanet tempPlanet;
            tempPlanet = planetManager.CreatePlanet(typeof(GamePlanetMedium), new Vector2(-450, 200));
            tempPlanet.PlayerOwner = player;
            GameMapMakerManager.Instance.Planets.Add(tempPlanet);

            tempPlanet = planetManager.CreatePlanet(typeof(GamePlanetMedium), new Vector2(450, 200));
            tempPlanet.PlayerOwner = playerTwo;
            // The tutorial player's planet cannot change owner, so the aggressive AI can never
            // take it and the screen keeps running.
            tempPlanet.CanBeConverted = false;

            GameMapMakerManager.Instance.Planets.Add(tempPlanet);

            // These flags are set before base.LoadContent so the base screen sees the tutorial
            // settings when it loads.
            continueGamePlay = true;
            drawHUD = false;
            startEffects = false;
            setGamePlayerPlanet = false;
            base.LoadContent();

            backgroundImage = content.Load<Texture2D>(@"Menu/backgroundTutorialReinforce");

            // Random events are switched off after the base load, so anything the base load turns
            // on is overridden here.
            RandomEventManager.Instance.IsActive = false;
        }
    }
}
