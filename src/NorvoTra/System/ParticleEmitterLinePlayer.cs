/*
 * Lays a chain of line particles behind its host, giving each new particle the one spawned before
 * it as PreviousParticle. At an interval tick while not spewing the link is dropped, so the next
 * spawn starts a new chain. Setup leaves the spawn interval as it is, which is 250 ms by default.
 */
using NorvoTra.Game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace NorvoTra.System
{
    class ParticleEmitterLinePlayer : ParticleEmitter
    {
        private ParticleLinePlayer previousParticle;

        public void Setup(GameObject host, Vector2 offset)
        {
            this.host = host;
            this.emitterOffSet = offset;

            this.Active = true;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Unlike the explosion emitter, these counters run even while not spewing.
            currentSpewInterval += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
            currentLifeTime += (int)gameTime.ElapsedGameTime.TotalMilliseconds;

            if (currentSpewInterval >= this.spewInterval)
            {
                if (this.isSpewing == true)
                {
                    previousParticle = particleManager.AddParticleLinePlayer(this.position , previousParticle);
                }
                else
                {
                    previousParticle = null;
                }

                currentSpewInterval = 0;
            }
        }
    }
}
