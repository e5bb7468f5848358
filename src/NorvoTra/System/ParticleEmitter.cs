/*
 * Keeps a world position attached to a host GameObject, at an offset turned by the host body's
 * rotation. Update switches the emitter off when the host is missing or inactive, which is how the
 * particle manager knows to recycle it. Subclasses call this Update first to get the current
 * position. They then use the shared interval and lifetime counters to decide when to spawn
 * particles.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using NorvoTra.Game;

namespace NorvoTra.System
{
    class ParticleEmitter
    {
        /// <summary>
        /// Milliseconds between spawns; subclasses compare currentSpewInterval against it, and
        /// currentLifeTime only grows.
        /// </summary>
        protected int spewInterval = 250;
        protected int currentSpewInterval;
        protected int currentLifeTime;

        protected Vector2 position = Vector2.Zero;
        protected GameObject host;
        protected Vector2 emitterOffSet;

        protected bool active = false;
        protected bool isSpewing = true;

        protected Color textureColor = Color.White;

        protected ParticleManager particleManager = ParticleManager.Instance;

        public bool Active
        {
            get { return active; }
            set { active = value; }
        }

        public Color Color
        {
            get { return textureColor; }
            set{ textureColor = value; }
        }

        public GameObject Host
        {
            get { return host; }
            set { host = value; }
        }

        public Vector2 EmitterOffSet
        {
            get { return emitterOffSet; }
            set { emitterOffSet = value; }
        }

        public bool IsSpewing
        {
            get { return isSpewing; }
            set { isSpewing = value; }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }
        public int CurrentLifeTime
        {
            get { return currentLifeTime; }
            set { currentLifeTime = value; }
        }
        public int SpewInterval
        {
            get { return spewInterval; }
            set { spewInterval = value; }
        }

        /// <summary>
        /// Standard 2D rotation by the given angle; (1, 0) turned by pi/2 gives about (0, 1).
        /// </summary>
        public Vector2 RotateVectorByRadian(Vector2 vec, float radian)
        {
            return new Vector2
            {
                X = vec.X * (float)Math.Cos(radian) - vec.Y * (float)Math.Sin(radian),
                Y = vec.X * (float)Math.Sin(radian) + vec.Y * (float)Math.Cos(radian),
            };
        }

        public virtual void Update(GameTime gameTime)
        {
            // An emitter with no host, or whose host went inactive, is marked inactive and keeps
            // its last position.
            if (host == null || host.Active == false)
            {
                this.Active = false;
                return;
            }

            // Rotation keeps the offset's length, so normalising and then scaling by the original
            // length gives back the rotated offset. For example, offset (10, 0) with rotation pi/2
            // ends up (0, 10) from the host body's position.
            float distance = Vector2.Distance(Vector2.Zero, emitterOffSet);
            Vector2 direction = RotateVectorByRadian(emitterOffSet, host.Body.Rotation);

            // Normalize is skipped only for a zero offset, which has no direction.
            if (direction.X != 0.0f || direction.Y != 0.0f) { direction.Normalize(); }

            this.position = host.Body.Position + direction * distance;
        }
    }
}
