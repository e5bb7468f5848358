/*
 * Shows the controls image as a popup over dimmed screens, with one Menu entry whose selection
 * calls ExitScreen through BackButton. LoadContent fetches the image and the button textures
 * through the inherited content manager. Draw places the image at its own size from the top-left
 * corner.
 */
namespace GameStateManagement
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using NorvoTra.System;
    using System;

    /// <summary>
    /// Presents the help screen showing the controls image.
    /// </summary>
    public class HelpScreen : MenuScreen
    {
        Texture2D backgroundTexture;
        MenuEntry backMenuEntry = new MenuEntry( "   Menu" );

        public override void LoadContent()
        {
            base.LoadContent();

            backgroundTexture = content.Load<Texture2D>("menu/controllercontrols");
            backMenuEntry.LoadButtonContents(content, "menu/menu_btn_UP", "menu/menu_btn_down");
        }

        public HelpScreen() : base("", false)
        {
            // Subscribed before the entry joins MenuEntries. Selecting it only exits this screen.
            backMenuEntry.Selected += BackButton;

           
            MenuEntries.Add(backMenuEntry);

            // As a popup, this screen does not make ScreenManager.Update flag the screens beneath
            // it as covered.
            IsPopup = true;
        }


        private void BackButton( object sender, EventArgs e )
        {
            ExitScreen();
        }

        /// <summary>
        /// draws help screen
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw( GameTime gameTime )
        {
            spriteBatch = ScreenManager.SpriteBatch;
            font = ScreenManager.Font;

            ScreenManager.FadeBackBufferToBlack( TransitionAlpha * 2 / 3 );
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);

            Vector2 textSize = Vector2.Zero;
            Vector2 textPosition = ( viewportSize - textSize ) / 2f;
            // The entry column is anchored at the centre reported by ResolutionManager, not at the
            // viewport centre.
            Vector2 position = new Vector2( NorvoTra.System.ResolutionManager.Instance.ScreenWidth / 2, NorvoTra.System.ResolutionManager.Instance.ScreenHeight / 2 );

            // White tinted by TransitionAlpha, so the image fades in and out with the screen's
            // transition.
            Color c = new Color( (byte)255, (byte)255, (byte)255, TransitionAlpha );

            spriteBatch.Begin();
            spriteBatch.Draw( backgroundTexture, Vector2.Zero, c );

            // Entries stack downward, starting 200 px below centre and spaced 200 px apart.
            position.Y += 200;

            for ( int i = 0; i < menuEntries.Count; i++ )
            {
                MenuEntry menuEntry = menuEntries[ i ];
                bool isSelected = IsActive && ( i == selectedEntry );
                menuEntry.Draw( this, position, isSelected, gameTime );

                position.Y += 200;
            }

            spriteBatch.End();
        }
    }
}
