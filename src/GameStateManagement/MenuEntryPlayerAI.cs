/*
 * Draws a menu slot for a computer player: a button, a caption below its centre, the assigned
 * player's portrait or a default image, and an outline once a player is assigned. Setting Locked
 * swaps in a locked button texture, hides the caption, portrait and outline, and turns selection
 * into a no-op. Every layer fades with the screen's TransitionAlpha. LoadButtonContents must run
 * before Draw, because Draw uses the extra textures without null checks.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using NorvoTra.Game;

namespace GameStateManagement
{
    public class MenuEntryPlayerAI : MenuEntry
    {
        GamePlayer player;
        Texture2D defaultProfileTexture;
        Texture2D activeOutlineTexture;

        bool locked = false;
        public bool Locked
        {
            get { return locked; }
            set { locked = value; }
        }

        Texture2D lockedButtonTexture;
        public GamePlayer Player
        {
            get { return player; }
            set { player = value; }
        }

        /// <summary>
        /// Selection reaches the base entry only while the slot is unlocked, so a locked slot
        /// raises no selection at all.
        /// </summary>
        protected internal override void OnSelectEntry()
        {
            if (!locked)
                base.OnSelectEntry();
        }

        public override void LoadButtonContents(ContentManager content, string buttonImagePath, string buttonHoverImagePath)
        {
            base.LoadButtonContents(content, buttonImagePath, buttonImagePath);

            defaultProfileTexture = content.Load<Texture2D>("Menu/defaultPlayerPortrait");
            activeOutlineTexture = content.Load<Texture2D>("Menu/computerbox_active_outline");
            lockedButtonTexture = content.Load<Texture2D>("menu/playerbox_active_trial");
        }

        public MenuEntryPlayerAI(string text)
            : base(text)
        {
        }


        public override void Draw(GameScreen screen, Vector2 positionPassedIn, bool isSelected,
                                           GameTime gameTime)
        {
            // A manually positioned entry keeps its own position; otherwise it takes the caller's
            // layout position on every frame.
            if (!manualPosition)
                position = positionPassedIn;

            // Messure dimensions
            dimensions = screen.ScreenManager.Font.MeasureString(Text);

            // Overwrite
            if (buttonTexture != null)
            {
                // When a button image exists, the dimensions follow the image size instead of the
                // measured text.
                dimensions.X = buttonTexture.Width;
                dimensions.Y = buttonTexture.Height;
            }

            // Setup Color
            Color color;

            // Once a player is assigned, the slot keeps the regular colour even when selected;
            // only an empty slot shows the selected colour.
            if (player != null)
            {
                color = regularColor;
            }
            else
            {
                if (isSelected)
                    color = selectedColor;
                else
                    color = regularColor;
            }

            // Fade colour in or out
            float time = (float)gameTime.TotalGameTime.TotalSeconds;

            // Only the alpha is replaced, with the screen's transition value, so the button fades
            // in and out with the screen.
            color = new Color(color.R, color.G, color.B, screen.TransitionAlpha);

            // Extract for less code
            ScreenManager manager = screen.ScreenManager;
            SpriteBatch spriteBatch = manager.SpriteBatch;
            SpriteFont font = manager.SmallFont;

            // Choose button to show
            Texture2D tempButtonTexture;
            // A locked slot draws the locked texture in place of the normal button, centred on the
            // same point.
            if (locked)
                tempButtonTexture = lockedButtonTexture;
            else
                tempButtonTexture = buttonTexture;

            // Draw Button
            if (buttonTexture != null && !buttonTexture.IsDisposed)
                spriteBatch.Draw(tempButtonTexture, position + addedPosition, null, color, 0, new Vector2(tempButtonTexture.Width / 2, tempButtonTexture.Height / 2), scale, SpriteEffects.None, 0);

            // Draw text :(
            Vector2 tempPosition = position + addedPosition;

            tempPosition.X -= font.MeasureString(Text).X / 2f;
            tempPosition.Y -= font.MeasureString(Text).Y / 2f;

            // After centring on the button, the caption moves 35 pixels down. For example, an 80
            // by 20 caption at centre (400, 300) starts at (360, 325).
            tempPosition.Y += 35;

            // Draw Text
            float tempScale = 1;

            if (!locked)
            {
                if (displayText)
                {
                    // The shadow is the same string offset 2 pixels right and down, drawn first so
                    // the main text sits on top of it.
                    spriteBatch.DrawString(font, Text, new Vector2(tempPosition.X + 2, tempPosition.Y + 2), new Color(shadowColor.R, shadowColor.G, shadowColor.B, screen.TransitionAlpha), 0,
                    Vector2.Zero, tempScale, SpriteEffects.None, 0);

                    spriteBatch.DrawString(font, Text, tempPosition, new Color(textColor.R, textColor.G, textColor.B, screen.TransitionAlpha), 0,
                    Vector2.Zero, tempScale, SpriteEffects.None, 0);
                }

                Vector2 tempPlayerPosition = Position;

                tempPlayerPosition.Y -= 10;
                // Drawn Player Portrait or default texture
                if (player != null && player.PlayerPortrait != null)
                {
                    // An assigned portrait is drawn in white, so it keeps its own colours; only
                    // its alpha follows the transition.
                    spriteBatch.Draw(player.PlayerPortrait, tempPlayerPosition, null, new Color((byte)255, (byte)255, (byte)255, screen.TransitionAlpha), 0, new Vector2(player.PlayerPortrait.Width / 2, player.PlayerPortrait.Height / 2), 1, SpriteEffects.None, 0);
                }
                else
                {
                    // The default image takes the entry colour, so an empty selected slot tints it
                    // with the selected colour.
                    spriteBatch.Draw(defaultProfileTexture, tempPlayerPosition, null, color, 0, new Vector2(defaultProfileTexture.Width / 2, defaultProfileTexture.Height / 2), 1, SpriteEffects.None, 0);
                }

                // selected
                if (player != null)
                {
                    // The outline centre sits 19 pixels below the entry position. It is drawn
                    // whenever a player is assigned, whether or not the slot is selected.
                    var selectionPosition = position;
                    selectionPosition.Y += 19;
                    spriteBatch.Draw(activeOutlineTexture, selectionPosition, null, new Color((byte)255, (byte)255, (byte)255, screen.TransitionAlpha), 0, new Vector2(activeOutlineTexture.Width / 2, activeOutlineTexture.Height / 2), 1, SpriteEffects.None, 0);
                }
            }
        }
    }
}
