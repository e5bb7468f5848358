/*
 * Shows a popup that dims the screens beneath it, draws a message centred on a gradient panel, and
 * offers a single OK entry. The constructor wires the entry's Selected event to YesButton.
 * YesButton raises Yes before calling ExitScreen, so listeners run before the screen begins to
 * exit. Left and right input cycle the selection with wrap-around after the base menu handling has
 * run. Draw lays the entries out in a row beneath the message.
 */
namespace GameStateManagement
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using System;

    /// <summary>
    /// Provides a confirmation screen to the user
    /// </summary>
    public class ConfirmationScreenOK : MenuScreen
    {
        string message;
        Texture2D gradientTexture;
        /// <summary>
        /// The only entry. Because it is the single item in MenuEntries, the wrap logic in
        /// HandleInput always leaves selectedEntry at 0.
        /// </summary>
        MenuEntry OKMenuEntry = new MenuEntry( "OK" );

        public event EventHandler<EventArgs> Yes;

        public event EventHandler<EventArgs> No;

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            OKMenuEntry.LoadButtonContents(content, "menu/button_up", "menu/button_down");
            gradientTexture = content.Load<Texture2D>("Menu/gradient");
        }

        public ConfirmationScreenOK( string message ) : base("", false)
        {
            // As a popup, this screen does not make ScreenManager.Update flag the screens below it
            // as covered.
            IsPopup = true;
            OKMenuEntry.Selected += YesButton;
           
            MenuEntries.Add(OKMenuEntry);
          
            this.message = message;
        }

        public override void HandleInput( InputState input )
        {
            base.HandleInput( input );

            if ( input.MenuLeft )
            {
                selectedEntry--;

                if ( selectedEntry < 0 )
                    selectedEntry = menuEntries.Count - 1;
            }

            if ( input.MenuRight )
            {
                selectedEntry++;

                if ( selectedEntry >= menuEntries.Count )
                    selectedEntry = 0;
            }
        }

        private void YesButton( object sender, EventArgs e )
        {
            // Yes is raised only when it has subscribers, and always before ExitScreen.
            if ( Yes != null )
                Yes( this, EventArgs.Empty );

            ExitScreen();
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatch = ScreenManager.SpriteBatch;
            font = ScreenManager.Font;

            // Dims whatever is already drawn. At a TransitionAlpha of 255, the alpha passed is 255
            // * 2 / 3 = 170.
            ScreenManager.FadeBackBufferToBlack( TransitionAlpha * 2 / 3 );

             Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);

            // find the middle of the message text
            Vector2 textSize = font.MeasureString( message );
            Vector2 textPosition = ( viewportSize - textSize ) / 2f;
            Vector2 position = viewportSize / 2f;

            
            // The panel pads the text by 32 px left and right and 16 px top and bottom. In a
            // 1280x720 viewport, text measuring 200x40 sits at (540, 340), so the panel is (508,
            // 324, 264, 72).
            Rectangle r = new Rectangle( (int)textPosition.X - 32,
                (int)textPosition.Y - 16, (int)textSize.X + 64,
                (int)textSize.Y +  32);

            Color c = new Color( (byte)255, (byte)255, (byte)255,
                TransitionAlpha );

            spriteBatch.Begin();
            spriteBatch.Draw( gradientTexture, r, c );
            DrawText( font, message, textPosition, c, 0, Vector2.Zero, 1f );
            // Entries start 100 px below the viewport centre and each one steps 200 px to the
            // right of the last.
            position.Y += 100;

            for ( int i = 0; i < menuEntries.Count; i++ )
            {
                MenuEntry menuEntry = menuEntries[ i ];
                bool isSelected = IsActive && ( i == selectedEntry );
                menuEntry.Draw( this, position, isSelected, gameTime );

                position.X += 200;
            }

            spriteBatch.End();
        }
    }
}
