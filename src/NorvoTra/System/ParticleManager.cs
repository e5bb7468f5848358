/*
 * Keeps the live emitters and particles and recycles both through typed pools. Initialize stores
 * the physics simulator and content manager, empties the particle pool and both live lists, then
 * preloads. It must run before any Add method uses the content manager. Add methods fetch an
 * object from a pool, set it up and append it to a live list. Update advances each object and
 * returns those that went inactive to their pool, and Draw draws particles in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using NorvoTra.Game;

namespace NorvoTra.System
{
    class ParticleManager
    {
        private static readonly ParticleManager instance = new ParticleManager();

        private PhysicsSimulator physicsSimulator;
        private ContentManager content;
        /// <summary>
        /// Holds only the emitter most recently returned by AddParticleEmitter.
        /// </summary>
        private ParticleEmitter emitter;

        private List<ParticleEmitter> emitters = new List<ParticleEmitter>();
        private List<Particle> particles = new List<Particle>();

        private SmartPool<Particle> particlePool = new SmartPool<Particle>();
        private SmartPool<ParticleEmitter> emitterPool = new SmartPool<ParticleEmitter>();
    
        public static ParticleManager Instance
        {
            get
            {
                return instance;
            }
        }

        public void Initialize(PhysicsSimulator physicsSimulator, ContentManager content)
        {
            this.physicsSimulator = physicsSimulator;
            this.content = content;

            // The emitter pool is left as it is. Objects still in the two live lists are dropped
            // here rather than pooled.
            particlePool.Clear();
            particles.Clear();
            emitters.Clear();

            PreLoadParticles();
        }

        /// <summary>
        /// Sets only Active, IsSpewing and CurrentLifeTime, so the caller sets host, offset and
        /// interval through the subclass's Setup. An emitter still without a host is switched off
        /// at its next Update and returned to the pool.
        /// </summary>
        public ParticleEmitter AddParticleEmitter(Type particleEmitter)
        {
            emitter = emitterPool.Fetch(particleEmitter);
            emitters.Add(emitter);

            emitter.Active = true;
            emitter.IsSpewing = true;
            emitter.CurrentLifeTime = 0;

            return emitter;
        }

        public void AddParticleExplosion(Vector2 position, ExplosionType explosion , int maxLifeTime, Color color, bool scaling)
        {
            ParticleExplosion particle = (ParticleExplosion)particlePool.Fetch(typeof(ParticleExplosion));
            particle.Initialize(content, explosion, maxLifeTime, color, scaling);
            particle.Position = position;

            particles.Add(particle);
        }

        public ParticleLinePlayer AddParticleLinePlayer(Vector2 position, ParticleLinePlayer previousParticle)
        {
            ParticleLinePlayer particle = (ParticleLinePlayer)particlePool.Fetch(typeof(ParticleLinePlayer));
            particle.Initialize(content);
            particle.Position = position;
            particle.PreviousParticle = previousParticle;
            // Line particles live 150 ms whatever the emitter's interval.
            particle.MaxLifeTime = 150;

            particles.Add(particle);

            return particle;
        }

        /// <summary>
        /// ContentManager caches each asset it loads, so later loads of these names return the
        /// cached copy. The loops then stock the pools with 100 explosion particles and 40 base
        /// emitters.
        /// </summary>
        public void PreLoadParticles()
        {
            content.Load<Texture2D>("Particles/explosion");
            content.Load<Texture2D>("Particles/explosion2");
            content.Load<Texture2D>("Particles/explosion3");
            content.Load<Texture2D>("Particles/explosion4");
            content.Load<Texture2D>("Particles/explosion5");
            content.Load<Texture2D>("Particles/Crescent");
            content.Load<Texture2D>("Particles/Crescent2");
            content.Load<Texture2D>("Particles/spark");
            content.Load<Texture2D>("Particles/explosion6");
            content.Load<Texture2D>("Particles/godRay");
            content.Load<Texture2D>("Particles/ring");
            content.Load<Texture2D>("Particles/dust");
            content.Load<Texture2D>("Particles/trail3");
            content.Load<Texture2D>("Particles/trail2");

            content.Load<Texture2D>("Particles/x");
            content.Load<Texture2D>("Particles/h");

            for (int i = 0; i < 100; i++)
            {
                particlePool.Insert(new ParticleExplosion());
            }

            for (int i = 0; i < 40; i++)
            {
                emitterPool.Insert(new ParticleEmitter());
            }
        }

        public void ClearParticles()
        {
            for (int i = 0; i < particles.Count; i++)
            {
                // Destroy runs before the particle goes back to the pool, the same order Update
                // uses.
                particles[i].Destroy();
                particlePool.Insert(particles[i]);
            }

            particles.Clear();
        }

        public void ClearEmitters()
        {
            for (int i = 0; i < emitters.Count; i++)
            {
                // Emitters get no call before pooling; the list is cleared only after the loop, so
                // indexes stay valid during it.
                emitterPool.Insert(emitters[i]);
            }

            emitters.Clear();
        }

        public void Update(GameTime gameTime)
        {
            for (int i = 0; i < emitters.Count; i++)
            {
                emitters[i].Update(gameTime);

                // An emitter that is inactive after its update goes back to the pool. The i--
                // makes the loop check the element RemoveAt shifted into this slot, which would
                // otherwise be skipped.
                if (emitters[i].Active == false)
                {
                    emitterPool.Insert(emitters[i]);
                    emitters.RemoveAt(i);
                    i--;
                }
            }

            for (int i = 0; i < particles.Count; i++)
            {
                particles[i].Update(gameTime);

                // Same removal pattern as emitters, with Destroy called before the particle is
                // pooled.
                if (particles[i].Active == false)
                {
                    particles[i].Destroy();
                    particlePool.Insert(particles[i]);
                    particles.RemoveAt(i);
                    i--;
                }
            }

            // Pool and live counts go to the debug text every frame.
            FontManager.Instance.DisplayDebugText("Particle Pool Count: " + particlePool.Count);
            FontManager.Instance.DisplayDebugText("Particle Count: " + particles.Count);
            FontManager.Instance.DisplayDebugText("Emitter Pool Count: " + emitterPool.Count);
            FontManager.Instance.DisplayDebugText("Emitter Count: " + emitters.Count);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Because this is a foreach, the list must not change while particles draw.
            foreach (Particle particle in particles)
            {
                particle.Draw(spriteBatch);
            }
        }
    }
}
