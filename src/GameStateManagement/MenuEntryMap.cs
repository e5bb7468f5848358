/*
 * Draws a menu entry as a minimap: a fixed minimap texture centered on the entry's stored
 * position, with each planet in the map maker's planet list drawn on top at a quarter of its world
 * offset and size. LoadButtonContents must run before Draw, since Draw reads the texture's width
 * and height.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using NorvoTra.Game;

namespace GameStateManagement
{
    public class MenuEntryMap : MenuEntry
    {
        public override void LoadButtonContents(ContentManager content, string buttonImagePath, string buttonHoverImagePath)
        {
            // The path arguments are not used; this entry always shows the same minimap image.
            buttonTexture = content.Load<Texture2D>(@"menu/minimap");
        }

        public MenuEntryMap(string text)
            : base(text)
        {

        }

        /// <summary>
        /// Draws the menu entry. This can be overridden to customize the appearance.
        /// </summary>
        public override void Draw(GameScreen screen, Vector2 positionPassedIn, bool isSelected, GameTime gameTime)
        {
            // Draw the minimap and its planets, centered on the entry position.
            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;

            Color color = new Color((byte)255, (byte)255, (byte)255, screen.TransitionAlpha);

            spriteBatch.Draw(buttonTexture, position, null, color, 0, new Vector2(buttonTexture.Width / 2, buttonTexture.Height / 2),
                1.0f, SpriteEffects.None, 0);

            foreach(GamePlanet pl in GameMapMakerManager.Instance.Planets)
            {
                // Dividing world positions by 4 and drawing at 0.25 scale shrinks the map
                // uniformly, so a planet at (400, -200) lands at position + (100, -50).
                spriteBatch.Draw(pl.Box, position + pl.Body.Position / 4, null, color, 0, new Vector2(pl.Box.Width / 2, pl.Box.Height / 2),
                .25f, SpriteEffects.None, 0);
            }

        }
    }
}
