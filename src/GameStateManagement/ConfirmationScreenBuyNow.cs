/*
 * Shows a popup message box over the screens beneath it, with an OK button and a Buy Now button
 * side by side. The constructor registers both entries and hooks OK to raise Yes and then close
 * the screen. LoadContent loads the button art, pins both buttons to fixed positions and loads the
 * gradient drawn behind the message. HandleInput adds left and right stepping on top of the base
 * menu input, and Draw dims the background, frames the centred message and draws each entry.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using NorvoTra.System;
using System;

namespace GameStateManagement
{
    public class ConfirmationScreenBuyNow : MenuScreen
    {

        MenuEntry OKMenuEntry = new MenuEntry("OK");
        MenuEntry BuyMenuEntry = new MenuEntry("Buy Now");

        string message;
        private Texture2D gradientTexture;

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
            BuyMenuEntry.LoadButtonContents(content, "menu/button_rev_up", "menu/button_rev_down");
            OKMenuEntry.ManualPosition = true;
            BuyMenuEntry.ManualPosition = true;
            OKMenuEntry.Position = new Vector2(510f, 500f);
            BuyMenuEntry.Position = new Vector2(770f, 530f);


            gradientTexture = content.Load<Texture2D>("Menu/gradient");
        }

        public ConfirmationScreenBuyNow(string message)
            : base("", false)
        {
            IsPopup = true;

            OKMenuEntry.Selected += YesButton;

            // The add order sets the selection indexes, OK at 0 and Buy Now at 1, which the
            // left/right wrapping and Draw's selectedEntry test rely on.
            MenuEntries.Add(OKMenuEntry);
            MenuEntries.Add(BuyMenuEntry);

            this.message = message;
        }

        public override void HandleInput(InputState input)
        {

            base.HandleInput(input);
            // Left and right step through the entries and wrap at both ends, so with two entries
            // pressing left on OK (0) lands on Buy Now (1).
            if (input.MenuLeft)
            {
                selectedEntry--;

                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
            }

            if (input.MenuRight)
            {
                selectedEntry++;

                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
            }
        }

        void YesButton(object sender, EventArgs e)
        {
            // Subscribers are optional, and the screen closes after OK whether or not anyone
            // listens.
            if (Yes != null)
                Yes(this, EventArgs.Empty);

            ExitScreen();
        }

        /// <summary>
        /// Draws the message box.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Darken down any other screens that were drawn beneath the popup.
            spriteBatch = ScreenManager.SpriteBatch;
            font = ScreenManager.Font;

            // The multiplication runs before the integer division, so a fully shown popup (alpha
            // 255) fades the back buffer by 255 * 2 / 3 = 170.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 dimensions = new Vector2(viewport.Width, viewport.Height);
            Vector2 messageSize = font.MeasureString(message);

            Vector2 messageLocation = (dimensions - messageSize) / 2;

            Vector2 entryPosition = dimensions / 2;
            // The box pads the text by 32 pixels left and right and by 16 above and below. For
            // example, a 1280x720 viewport and a 400x40 message give a location of (440, 340) and
            // a box of (408, 324, 464, 72).
            Rectangle messageRectangle = new Rectangle((int)messageLocation.X - 32,
                                                   (int)messageLocation.Y - 16,
                                                   (int)messageSize.X + 64,
                                                   (int)messageSize.Y + 32);

            Color color = new Color((byte)255, (byte)255, (byte)255, TransitionAlpha);

            spriteBatch.Begin();

            spriteBatch.Draw(gradientTexture, messageRectangle, color);

            DrawText(font, message, messageLocation, color, 0, Vector2.Zero, 1f);

            // move down
            entryPosition.Y += 100;
            // Draw each menu entry in turn.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                // Only the active screen shows a highlighted entry.
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntry.Draw(this, entryPosition, isSelected, gameTime);

                // move across
                entryPosition.X += 200;
            }

            spriteBatch.End();
        }
    }
}
