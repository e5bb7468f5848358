/*
 * Spawns one explosion particle at its position each time its interval elapses. Setup attaches it
 * to a host and fixes the offset, interval, explosion type, particle lifetime, scaling flag and
 * tint. The overload without a colour uses white.
 */
using NorvoTra.Game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace NorvoTra.System
{
    class ParticleEmitterExplosion : ParticleEmitter
    {
        private int maxTime;

        private bool scaling;

        private ExplosionType explosion;

        public void Setup(GameObject host, Vector2 offset, int spewInterval, ExplosionType explosionType, int maxLifeTime, bool scaling)
        {
            this.host = host;
            this.emitterOffSet = offset;
            this.spewInterval = spewInterval;
            this.scaling = scaling;

            this.Active = true;

            this.maxTime = maxLifeTime;

            this.explosion = explosionType;

            this.textureColor = Color.White;
        }

        public void Setup(GameObject host, Vector2 offset, int spewInterval, ExplosionType explosionType, int maxLifeTime, bool scaling, Color color)
        {
            this.host = host;
            this.emitterOffSet = offset;
            this.spewInterval = spewInterval;
            this.scaling = scaling;
            this.textureColor = color;

            this.Active = true;

            this.maxTime = maxLifeTime;

            this.explosion = explosionType;
        }

        public override void Update(GameTime gameTime)
        {
            // Base.Update runs first so the spawn uses this frame's position. If it switched the
            // emitter off, the rest still runs this frame, so one more explosion can appear at the
            // last position before the manager removes the emitter.
            base.Update(gameTime);

            // While not spewing, neither counter advances, so the interval picks up where it
            // paused.
            if (isSpewing == false) { return; }

            currentSpewInterval += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
            currentLifeTime += (int)gameTime.ElapsedGameTime.TotalMilliseconds;

            if (currentSpewInterval >= this.spewInterval)
            {
                particleManager.AddParticleExplosion(this.position, explosion, maxTime, textureColor ,scaling);

                // Reset to 0 rather than reduced, so overshoot is dropped: with interval 100 and
                // 16 ms frames, each spawn fires at 112 ms.
                currentSpewInterval = 0;
            }
        }
    }
}
