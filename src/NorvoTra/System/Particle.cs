using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace NorvoTra.System
{
    /// <summary>
    /// Base for particles. Every hook is an empty virtual, so a subclass overrides only the steps
    /// it needs.
    /// </summary>
    class Particle
    {
        protected byte alphaValue = 255;

        /// <summary>
        /// Virtual, but it is backed by textureColor, so a subclass that overrides it should keep
        /// drawing from the same field.
        /// </summary>
        public virtual Color Color
        {
            get { return textureColor; }
            set { textureColor = value; }
        }

        protected bool active = true;

        protected int maxLifeTime = 500;
        /// <summary>
        /// The setter takes any value. This class never checks it against currentTime.
        /// </summary>
        public int MaxLifeTime
        {
            get { return maxLifeTime; }
            set { maxLifeTime = value; }
        }

        protected int currentTime;

        protected Color textureColor = Color.White;

        /// <summary>
        /// Whether or not this particle is active, if not it doesn't get updated
        /// </summary>
        public bool Active
        {
            get { return active; }
            set { active = value; }
        }

        /// <summary>
        /// Initilize any important variables or textures
        /// </summary>
        /// <param name="content"></param>
        public virtual void Initialize(ContentManager content)
        {}

        /// <summary>
        /// Update the various parameters of this particle
        /// </summary>
        /// <param name="gameTime"></param>
        public virtual void Update(GameTime gameTime)
        {
        }

        /// <summary>
        /// Draw this particle
        /// </summary>
        /// <param name="spriteBatch"></param>
        public virtual void Draw(SpriteBatch spriteBatch)
        {
        }

        public virtual void Destroy()
        {
        }
    }
}
