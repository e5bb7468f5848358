/*
 * Single sprite particle used for explosion-style effects. Initialize picks the texture for the
 * given ExplosionType, sets the colour, the lifetime and whether the sprite grows, and marks the
 * particle active. Update ages it by the elapsed milliseconds and deactivates it once its lifetime
 * is reached, and Draw renders the texture centred on Position. Because Initialize resets the age
 * and the active flag, one instance can be initialized again for a new effect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace NorvoTra.System
{
    class ParticleExplosion : Particle
    {
        Texture2D box;
        Vector2 position;
        /// <summary>
        /// Drawing scale. With scaling on it rises linearly from 0 toward 1 over the lifetime; with
        /// scaling off it is fixed at 1.
        /// </summary>
        float scale;

        bool scaling = true;

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }


        public void Initialize(ContentManager content, ExplosionType explosionType, int maxLife, Color color,bool scaling)
        {
            this.textureColor = color;
            this.scaling = scaling;

            // Each ExplosionType maps to one texture under Particles; a type without a case leaves
            // box unchanged.
            switch (explosionType)
            {
                case ExplosionType.Enemy:
                        this.box = content.Load<Texture2D>("Particles/explosion");
                    break;
                case ExplosionType.Missile:
                        this.box = content.Load<Texture2D>("Particles/explosion2");
                    break;
                case ExplosionType.Big:
                        this.box = content.Load<Texture2D>("Particles/explosion3");
                    break;
                case ExplosionType.Warp:
                        this.box = content.Load<Texture2D>("Particles/explosion4");
                    break;
                case ExplosionType.Sphere:
                        this.box = content.Load<Texture2D>("Particles/explosion5");
                    break;
                case ExplosionType.Crescent:
                        this.box = content.Load<Texture2D>("Particles/Crescent");
                    break;
                case ExplosionType.CrescentSmall:
                        this.box = content.Load<Texture2D>("Particles/Crescent2");
                    break;
                case ExplosionType.Spark:
                        this.box = content.Load<Texture2D>("Particles/spark");
                    break;
                case ExplosionType.SuperExplosion:
                    this.box = content.Load<Texture2D>("Particles/explosion6");
                    break;
                case ExplosionType.GodRay:
                    this.box = content.Load<Texture2D>("Particles/godRay");
                    break;
                case ExplosionType.Ring:
                    this.box = content.Load<Texture2D>("Particles/ring");
                    break;
                case ExplosionType.Dust:
                    this.box = content.Load<Texture2D>("Particles/dust");
                    break;
                case ExplosionType.Smoke:
                    this.box = content.Load<Texture2D>("Particles/trail3");
                    break;
                case ExplosionType.Electric:
                    this.box = content.Load<Texture2D>("Particles/trail2");
                    break;
                case ExplosionType.X:
                    this.box = content.Load<Texture2D>("Particles/x");
                    break;
                case ExplosionType.H:
                    this.box = content.Load<Texture2D>("Particles/h");
                    break;
            }

            this.currentTime = 0;
            active = true;
            // maxLife is measured in the same milliseconds that Update adds to currentTime.
            this.maxLifeTime = maxLife;

            if (!scaling)
            {
                this.scale = 1;
            }
        }

        public override void Update(GameTime gameTime)
        {
           
                // Elapsed time is cut down to whole milliseconds before it is added.
                this.currentTime += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (scaling)
                {
                    // Example: with maxLife 800, after 200 ms the scale is 0.25, and it reaches 1
                    // at 800 ms. Because the division is in float, a maxLife of 0 gives infinity
                    // or NaN rather than throwing, and the particle is deactivated in that same
                    // update.
                    this.scale = (float)this.currentTime / (float)this.maxLifeTime;
                }

                if (this.maxLifeTime <= this.currentTime)
                    this.Active = false;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
           
            // The origin is half the texture size, worked out with integer division, so the sprite
            // sits centred on position and grows outward from it, with no rotation and layer depth
            // 0.
            spriteBatch.Draw(this.box, position, null, this.textureColor, 0, new Vector2(box.Width / 2, box.Height / 2), scale, SpriteEffects.None, 0);
            
        }
    }
}
