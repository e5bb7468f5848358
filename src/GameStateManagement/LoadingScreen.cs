namespace GameStateManagement
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using NorvoTra.Game;
    using NorvoTra.System;
    using System;
    
    /// <summary>
    /// Waits alone on the stack until every earlier screen is gone, then adds screensToLoad and
    /// removes itself.
    /// </summary>
    class LoadingScreen : GameScreen
    {
        private bool loadingIsSlow;
        private bool otherScreensAreGone;

        private GameScreen[] screensToLoad;
        private ContentManager content = null;
        /// <summary>
        /// Static, so the value from the latest Load call is shared by all loading screens.
        /// </summary>
        static bool showControls;

        Texture2D loadingTexture;

        public override void LoadContent()
        {
            // The ContentManager is created once, so calling LoadContent again reuses it.
            if ( content == null )
                content = new ContentManager( ScreenManager.Game.Services, "Content" );
            loadingTexture = content.Load<Texture2D>("Menu/Loading");
        }

        /// <summary>
        /// Private: instances are created only through Load.
        /// </summary>
        private LoadingScreen( ScreenManager screenManager, bool loadingIsSlow, GameScreen[] screensToLoad )
        {
            this.loadingIsSlow = loadingIsSlow;

            this.screensToLoad = screensToLoad;

            // Fades in over half a second.
            TransitionOnTime = TimeSpan.FromSeconds( 0.5 );
        }

        /// <summary>
        /// Create and activate the loading screen to transition to other
        /// screens.
        /// </summary>
        /// <param name="screenManager"></param>
        /// <param name="loadingIsSlow"></param>
        /// <param name="screensToLoad"></param>
        public static void Load( ScreenManager screenManager, bool loadingIsSlow,
            bool showGameControls, params GameScreen[] screensToLoad )
        {
            // Tell all the current screens to transition off.
            foreach ( GameScreen screen in screenManager.GetScreens() )
                screen.ExitScreen();

            // Create and activate the loading screen.
            LoadingScreen loadingScreen = new LoadingScreen( screenManager, loadingIsSlow, screensToLoad );
            // This is added after the ExitScreen loop, so the loading screen itself is not told to
            // exit.
            screenManager.AddScreen( loadingScreen );
            
            showControls = showGameControls;
        }

        public override void Update( GameTime gameTime,
            bool otherScreenHasFocus, bool coveredByOtherScreen )
        {
            base.Update( gameTime, otherScreenHasFocus, coveredByOtherScreen );

            // If all the previous screens have finished transitioning
            // off, it is time to actually perform the load.
            
            if ( otherScreensAreGone )
            {
                foreach ( GameScreen screen in screensToLoad )
                {
                    // Null entries are skipped, so callers may pass null for screens they do not
                    // need.
                    if ( screen != null )
                        ScreenManager.AddScreen( screen );
                }

                // remove this screen
                ScreenManager.RemoveScreen( this );
            }
        }

        public override void Draw( GameTime gameTime )
        {
            // The fade is drawn even when loadingIsSlow is false.
            ScreenManager.FadeBackBufferToBlack( TransitionAlpha * 2 / 3 );

            
            // If we are the only active screen, that means all the previous screens
            // must have finished transitioning off. We check for this in the Draw
            // method, rather than in Update, because it isn't enough to just test
            // ScreenState == TransitionOff: we only want to do the real work after
            // the screen is fully transitioned off, and not when it first starts to
            // activate.
            if ( ( ScreenState == ScreenState.Active ) &&
                ( ScreenManager.GetScreens().Length == 1 ) )
            {
                otherScreensAreGone = true;
            }

            // only render the loading screen if we're doing
            // a longer load (so it doesn't seem like a quick flash)
            if ( loadingIsSlow )
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

                SpriteFont bigFont = ScreenManager.BigFont;

                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);

                Vector2 textPosition = new Vector2(NorvoTra.System.ResolutionManager.Instance.ScreenWidth/2, NorvoTra.System.ResolutionManager.Instance.ScreenHeight/ 2);

                Color textColor = new Color( (byte)255, (byte)255, (byte)255,
                    TransitionAlpha );

                spriteBatch.Begin();

                // The origin is half the texture size, so the image is centred on the
                // ResolutionManager centre. The Color.White tint keeps it from fading with
                // TransitionAlpha.
                spriteBatch.Draw( loadingTexture, textPosition, new Rectangle?(), Color.White, 0, new Vector2( loadingTexture.Width / 2, loadingTexture.Height / 2), 1.0f, 0, 0 );
                spriteBatch.End();
            }

            
        }

        /// <summary>
        /// 
        /// Draws text with a dark drop shadow behind it.
        /// </summary>
        /// <param name="fontType"></param>
        /// <param name="text"></param>
        /// <param name="position"></param>
        /// <param name="color"></param>
        /// <param name="rotation"></param>
        /// <param name="origin"></param>
        /// <param name="scale"></param>
        protected void DrawText( SpriteFont fontType, string text, Vector2 position,
            Color color, float rotation, Vector2 origin, float scale, SpriteBatch
            spriteBatch )
        {
            // The shadow is offset 2 px and its alpha follows TransitionAlpha, so it fades with
            // the text. The caller's batch must already be begun.
            spriteBatch.DrawString( fontType, text,
                new Vector2( position.X + 2, position.Y + 2 ),
                new Color( (byte)0, (byte)0, (byte)0, TransitionAlpha ),
                rotation, origin, scale, 0, 0 );
            spriteBatch.DrawString( fontType, text, position, color,
                rotation, origin, scale, 0, 0 );
        }
    }
}
