namespace GameStateManagement
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using NorvoTra.Game;
    using NorvoTra.System;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    /// <summary>
    /// The screen manager is a component which manages one or more GameScreen
    /// instances. It maintains the stack of screens, calls their Update and Draw
    /// methods at the appropriate times, and automatically routes input to the
    /// topmost active screen.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        /// <summary>
        /// Ordered bottom to top, so the last element is the topmost screen.
        /// </summary>
        private List<GameScreen> screens = new List<GameScreen>();
        /// <summary>
        /// Working copy refilled every frame. RemoveScreen also removes from it, so a screen
        /// removed mid-frame is not updated.
        /// </summary>
        private List<GameScreen> screensToUpdate = new List<GameScreen>();
        /// <summary>
        /// The only input fed to screens. It is read from PlayerIndex 0 alone, while
        /// GameInputManager tracks all four players separately.
        /// </summary>
        private InputState input = new InputState();

        private SpriteBatch spriteBatch;
        private SpriteFont font;
        private SpriteFont bigFont;
        private SpriteFont smallFont;
        
        private Texture2D blankTexture;

        private bool isInitialized;

        private bool traceEnabled;
        private ContentManager contentManager;

        /// <summary>
        /// A default ContentManager for all the screens.  Created automatically
        /// for each instance of ScreenManager.
        /// </summary>
        public ContentManager ContentManager
        {
            get { return contentManager; }
        }

        /// <summary>
        /// A default SpriteBatch shared by all the screens.
        /// </summary>
        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }

        /// <summary>
        /// A default font shared by all the screens.  This saves
        /// each screen having to bother loading their own local copy.
        /// </summary>
        public SpriteFont Font
        {
            get { return font; }
        }

        /// <summary>
        /// SpriteFont for Big Font
        /// </summary>
        public SpriteFont BigFont
        {
            get { return bigFont; }
        }

        /// <summary>
        /// SpriteFont for Small Font
        /// </summary>
        public SpriteFont SmallFont
        {
            get { return smallFont; }
        }

        /// <summary>
        /// If true, the manager prints out a list of all the screens
        /// each time it is updated. This can be useful for making sure
        /// everything is being added and removed at the right times.
        /// </summary>
        public bool TraceEnabled
        {
            get { return traceEnabled; }
            set { traceEnabled = value; }
        }

        /// <summary>
        /// Constructs a new screen manager component.
        /// </summary>
        public ScreenManager( Game game )
            : base( game )
        {
            // Fixed step of 10 ms, which aims for 100 updates per second.
            game.IsFixedTimeStep = true;
            game.TargetElapsedTime = new TimeSpan( 0, 0, 0, 0, 10 );

            // set default mouse visible
            game.IsMouseVisible = false;
        }

		/// <summary>
		/// Initializes the screen manager component.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			// This is set after base.Initialize. That call runs LoadContent, so screens added
			// earlier are loaded by the loop in LoadContent, not by AddScreen.
			isInitialized = true;
		}

        /// <summary>
        /// Load your graphics content.
        /// </summary>
        protected override void LoadContent()
        {
            // because we always want fonts and textures loaded
            // we don't use the asset managers content manager
            // to load everything up.
            contentManager = Game.Content;
            // FadeBackBufferToBlack and the screens' Draw calls need this, so they must not run
            // before LoadContent.
            spriteBatch = new SpriteBatch( GraphicsDevice );

            // font stuff
            font = contentManager.Load<SpriteFont>( "Menu/menuFont" );
            bigFont = contentManager.Load<SpriteFont>("Menu/bigFont" );
            smallFont = contentManager.Load<SpriteFont>("Menu/smallmenuFont");

            blankTexture = contentManager.Load<Texture2D>( "Menu/blank" );
            NorvoTra.Game.Reticule.Instance.Initialize(contentManager);

            // Tell each of the screens to load their content.
            foreach ( GameScreen screen in screens )
                screen.LoadContent();
        }

        /// <summary>
        /// Unload your graphics content.
        /// </summary>
        protected override void UnloadContent()
        {
            // Tell each of the screens to unload their content.
            foreach ( GameScreen screen in screens )
                screen.UnloadContent();
        }

        public override void Update( GameTime gameTime )
        {
            // This comes first, so last frame's text is recycled before the screens queue new text
            // for this frame's Draw.
            FontManager.Instance.Update();

            // Read the keyboard and gamepad.
            input.Update(PlayerIndex.One);
            GameInputManager.Instance.Update( gameTime );

            // Make a copy of the master screen list, to avoid confusion if
            // the process of updating one screen adds or removes others.
            screensToUpdate.Clear();

            foreach ( GameScreen screen in screens )
            {
                FontManager.Instance.DisplayDebugText( "Screen: " + screen.ToString() );
                screensToUpdate.Add( screen );
            }

            // When the game window is inactive, this starts true, so no screen gets input.
            bool otherScreenHasFocus = !this.Game.IsActive;
            bool coveredByOtherScreen = false;

            // Loop as long as there are screens waiting to be updated.
            while ( screensToUpdate.Count > 0 )
            {
                // Pop the topmost screen off the waiting list. Go from the bottom
                // of the stack upward (new screens appear on the end).
                GameScreen screen = screensToUpdate[ screensToUpdate.Count - 1 ];
                // Taking from the end visits screens top to bottom. The focus and covered flags
                // set by upper screens then reach the ones below.
                screensToUpdate.RemoveAt( screensToUpdate.Count - 1 );

                // Update the screen.
                screen.Update( gameTime, otherScreenHasFocus, coveredByOtherScreen );

                // Screens that are transitioning off or hidden neither take input nor cover the
                // screens below them.
                if ( screen.ScreenState == ScreenState.TransitionOn ||
                    screen.ScreenState == ScreenState.Active )
                {
                    // If this is the first active screen we came across,
                    // give it a chance to handle input.
                    if ( !otherScreenHasFocus )
                    {
                        // Screens added while handling input are not in the working copy, so they
                        // are first updated next frame.
                        screen.HandleInput( input );

						// Only the topmost eligible screen handles input each frame.
						otherScreenHasFocus = true;
                    }

                    // If this is an active non-popup, inform any subsequent
                    // screens that they are covered by it.
                    if ( !screen.IsPopup )
						coveredByOtherScreen = true;
                }
            }

            // Print debug trace?
            if ( traceEnabled )
                TraceScreens();


            // Update Cursors/Target
            Reticule.Instance.Update(gameTime);

			// Update music state
			AudioManager.Instance.Update( gameTime );
        }

        /// <summary>
        /// Prints a list of all the screens, for debugging.
        /// </summary>
        void TraceScreens()
        {
            List<string> screenNames = new List<string>();

            foreach ( GameScreen screen in screens )
                screenNames.Add( screen.GetType().Name );

            Trace.WriteLine( string.Join( ", ", screenNames.ToArray() ) );
        }

        public override void Draw( GameTime gameTime )
        {
            // Draw each screen in the screen stack from bottom to top.
            for( int i = 0; i< screens.Count; i++){
                GameScreen screen = screens[i];
                // Index order draws bottom to top, so the top screen ends up over the others.
                if ( screen.ScreenState == ScreenState.Hidden )
                    continue;

                screen.Draw( gameTime );
               
            }

            // always draw cursors top view
           Reticule.Instance.Draw( spriteBatch );
           // Drawn after every screen, so debug text is always on top.
           FontManager.Instance.DrawDebugText( spriteBatch );


        }

        /// <summary>
        /// Adds a new screen to the screen manager.
        /// </summary>
        public void AddScreen( GameScreen screen )
        {
            screen.ScreenManager = this;
            // This is cleared so that a screen exited earlier and added again is not treated as
            // still exiting.
            screen.IsExiting = false;

            // if the screen manager is already initialized, then load
            // the screen content.
            if ( isInitialized )
                screen.LoadContent();

            // Added last, which makes it the topmost screen.
            screens.Add( screen );
        }

        /// <summary>
        /// Removes a screen from the screen manager. You should normally
        /// use GameScreen.ExitScreen instead of calling this directly, so
        /// the screen can gradually transition off rather than just being
        /// instantly removed.
        /// </summary>
        public void RemoveScreen( GameScreen screen )
        {
            // if we haven't initialized the screen manager yet, then just
            // remove it from the screen list
            if ( isInitialized )
                screen.UnloadContent();

            screens.Remove( screen );
            screensToUpdate.Remove( screen );
        }

        public GameScreen[] GetScreens()
        {
            // This returns a copy, so callers can iterate it while screens exit or remove
            // themselves.
            return screens.ToArray();
        }

        /// <summary>
        /// This opens and closes its own batch. Call it outside any Begin/End. The alpha is cast to
        /// byte.
        /// </summary>
        public void FadeBackBufferToBlack( int alpha )
        {
            Viewport viewport = GraphicsDevice.Viewport;

            spriteBatch.Begin();

            spriteBatch.Draw( blankTexture,
                             new Rectangle( 0, 0, viewport.Width, viewport.Height ),
                             new Color( (byte)0, (byte)0, (byte)0, (byte)alpha ) );

            spriteBatch.End();
        }
    }
}
