/*
 * Shows one piece of text that shrinks and fades over a set number of milliseconds. Initialize
 * sets the text, colour, starting scale and flags, resets the timer to the given length and loads
 * the font. Update turns the elapsed fraction into a shrink amount and an alpha. Draw centres the
 * text horizontally on the position at the starting scale minus the shrink. The owner polls
 * TimeOver to know when to drop it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using NorvoTra.System;

namespace NorvoTra.Game
{
    class TextPopUp
    {
        /// <summary>
        /// The 500 ms is only a default; Initialize replaces it with the time passed in.
        /// </summary>
        private TimePair textTime = new TimePair(500);

        private Vector2 position;
        private string text;
        private Color color = Color.White;
        private bool isFading;
        private bool isScaling = true;

        private float scale = 2.0f;

        private SpriteFont gameFont;

        private byte alpha = 255;

        private float tempScale = 0.0f;

        private TimePair TextTime
        {
            get { return textTime; }
        }

        /// <summary>
        /// Reading TimeOver calls IsTriggered(true), which sets the timer back to 0 when it fires,
        /// so a second read right after a true one returns false.
        /// </summary>
        public bool TimeOver
        {
            get
            {
                return textTime.IsTriggered(true);
            }
        }

        public void Initialize(ContentManager content, Vector2 position, string text, Color color, int time, float scale, bool isScaling, bool isFading)
        {
            this.position = position;
            this.text = text;
            this.color = color;
            this.scale = scale;
            this.isScaling = isScaling;

            this.isFading = isFading;

            this.alpha = 255;

            this.textTime.MaxTime = time;

            this.textTime.Reset();

            gameFont = content.Load<SpriteFont>("Menu/bigFont");
        }

        public void Update(GameTime gameTime)
        {
            textTime.Update(gameTime);

            if (isScaling == true)
            {
                // The shrink grows with the elapsed fraction: with scale 2 and time 3000, at 1500
                // ms tempScale is 1 and Draw uses 2 - 1 = 1.
                this.tempScale = this.scale * ((float)this.textTime.CurrentTime / (float)this.textTime.MaxTime);
            }
            else
            {
                this.tempScale = 0.0f;
            }

            if (isFading == true)
            {
                // Alpha falls linearly; at half the time, 255 - 127.5 truncates to 127.
                alpha = (byte)(255 - ((255 * ((float)textTime.CurrentTime / (float)textTime.MaxTime))));
            }
            else
            {
                alpha = 255;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // An origin of half the measured width centres the text horizontally on position, with
            // its top edge at position.Y.
            spriteBatch.DrawString(gameFont, text, position, new Color(color.R, color.G, color.B, alpha), 0.0f, new Vector2(gameFont.MeasureString(text).X / 2.0f, 0), scale - tempScale, SpriteEffects.None, 0.0f);
        }
    }
}
