/*
 * Sets up and runs the game. The constructor sets the content root and creates the graphics device
 * manager. Initialize brings up the shared managers in order, adds the gamer services and screen
 * manager components, and queues a background gameplay screen with a splash screen above it. Main
 * runs the game inside a using block so it is disposed when Run returns.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using GameStateManagement;
using NorvoTra.System;
using NorvoTra.Game;
#endregion

namespace NorvoTra
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class GameStart : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        ScreenManager screenManager;

        public GameStart()
        {
            Content.RootDirectory = "Content";

            // The graphics device manager is created in the constructor so it exists before the
            // framework creates the device.
            graphics = new GraphicsDeviceManager(this);
        }



        protected override void Initialize()
        {

            AudioManager.Instance.Initialize(Content);
            // Sets the resolution to the 720p TV mode.
            ResolutionManager.Instance.Initialize(graphics,ScreenMode.tv720p);

            // for handling multisampling
            graphics.PreferMultiSampling = true;
            IsFixedTimeStep = true;

            //Enable gamer services in the game
            Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));
            // A separate content manager, also rooted at "Content", is shared by the particle,
            // font, ship and planet managers instead of Game.Content.
            ContentManager content = new ContentManager(Services, "Content");
            ParticleManager.Instance.Initialize(PhysicsSimulator.Instance, content);

            FontManager.Instance.Initialize(content);

            // Ships and planets are both registered with the same shared physics simulator.
            GameShipManager.Instance.Initialize(PhysicsSimulator.Instance, content);
            GamePlanetManager.Instance.Initialize(PhysicsSimulator.Instance, content);

            screenManager = new ScreenManager(this);

            // Added as a component so the framework updates and draws the screens every frame.
            Components.Add(screenManager);
            Game.GameInputManager.Instance.Initialize();
            // The background gameplay screen is added first so the splash screen is layered above
            // it.
            screenManager.AddScreen(new BackgroundGameplayScreen());

            screenManager.AddScreen(new SplashScreen());


            // Called last so the base Game initialises the components added above and then loads
            // content.
            base.Initialize();
        }

    }

    #region Entry Point
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            // The using block disposes the game and its resources once Run returns.
            using (GameStart game = new GameStart())
            {
                game.Run();
            }
        }
    }
    #endregion
}
