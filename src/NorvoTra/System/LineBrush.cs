using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace NorvoTra.System
{
    /// <summary>
    /// Draws a straight line between two points by stretching a texture along it.
    /// </summary>
    public class LineBrush
    {
        private Texture2D texture;
        private Color color = Color.White;
        private int thickness = 5;

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public int Thickness
        {
            get { return thickness; }
            set { thickness = value; }
        }

        public LineBrush()
        {
        }

        public LineBrush(int thickness, Color color)
        {
            this.thickness = thickness;
            this.color = color;
        }

        public void Load(ContentManager content, string texture)
        {
            this.texture = content.Load<Texture2D>(texture);
        }

        /// <summary>
        /// Loads a plain white texture, so the line takes exactly the colour it is drawn in.
        /// </summary>
        public void Load(ContentManager content)
        {
            Load(content, "Menu/blank");
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 from, Vector2 to)
        {
            Draw(spriteBatch, from, to, color);
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 from, Vector2 to, Color color)
        {
            Vector2 line = to - from;

            // The texture's left edge sits on from, centred across the line, and is stretched to
            // the line's length and the brush's thickness.
            spriteBatch.Draw(texture, from, null, color, (float)global::System.Math.Atan2(line.Y, line.X),
                new Vector2(0, texture.Height / 2f),
                new Vector2(line.Length() / texture.Width, (float)thickness / texture.Height),
                SpriteEffects.None, 0);
        }
    }
}
