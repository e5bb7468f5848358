/*
 * Trail segment particle: each one draws a line from its own position to the particle before it,
 * fading and thinning over its lifetime. Update deactivates it when the lifetime is reached and
 * drops the link once the predecessor is inactive, so Draw stops connecting to that predecessor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using NorvoTra.Game;
namespace NorvoTra.System
{
    class ParticleLinePlayer : Particle
    {
        #region variables

        Vector2 position = Vector2.Zero;
        ParticleLinePlayer previousParticle;
        LineBrush lineBrush;

        bool initialized = false;        

        #endregion

        #region Properties

        public ParticleLinePlayer PreviousParticle
        {
            get { return previousParticle; }
            set { previousParticle = value; }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The timer and active flag reset on every call, but the brush is created and loaded only
        /// on the first call, so a reused particle keeps its brush.
        /// </summary>
        public override void Initialize(ContentManager content)
        {
            currentTime = 0;
            active = true;
            if (initialized == false)
                initialized = true;
            else
                return;

            lineBrush = new LineBrush(5, new Color(253, 101, 101, 150));
            lineBrush.Load(content, "particles/line2");
        }

        public override void Update(GameTime gameTime)
        {
            currentTime += (int)gameTime.ElapsedGameTime.TotalMilliseconds;

            // Gradually make the particle transparent and thinner.
            byte alpha = (byte)(255 - 255 * currentTime / maxLifeTime);

            lineBrush.Color = new Color((byte)255, (byte)255, (byte)255, alpha);
            lineBrush.Thickness = 5 - 5 * currentTime / maxLifeTime;

            if (currentTime >= maxLifeTime)
                Active = false;

            // A predecessor that has expired goes back to the pool and may be reused elsewhere,
            // so the link to it ends here.
            if (previousParticle != null && !previousParticle.Active)
                previousParticle = null;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // The first particle of a chain has no predecessor and draws nothing.
            if (previousParticle != null)
            {
                lineBrush.Draw(spriteBatch, position, previousParticle.Position);
            }
        }

        public override void Destroy()
        {
            previousParticle = null;
        }
        #endregion

    }
}
