/*
 * Abstract base for level objects that pairs a texture with a physics Body and an Active flag that
 * defaults to true. Subclasses supply collision handling and the initialize, update, draw and
 * destroy steps. Static helpers convert between angles in radians and vectors.
 */
#region Using Statements

using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using NorvoTra.System;

#endregion

namespace NorvoTra.Game
{
    public abstract class GameObject
    {
        protected Texture2D box;
        protected Vector2 position, radius;        

        //Objects default to Active unless set otherwise
        protected bool active = true;
        public virtual bool Active
        {
            get { return active; }
            set { active = value; }
        }

        /// <summary>
        /// Each object starts with its own new Body, which the Body setter can replace.
        /// </summary>
        protected Body body = new Body();

        //Read-Only Box Property
        public Texture2D Box
        {
            get { return box; }
        }        

        //Body Geom Property
        public Body Body
        {
            get { return body; }
            set { body = value; }
        }                

        public abstract void Collide(object sender, EventArgs e);

        public abstract void Initialize(PhysicsSimulator physicsSimulator, ContentManager content);
        public abstract void Draw(SpriteBatch spriteBatch);
        public abstract void Destroy();
        public abstract void Update(GameTime gameTime);

        /// <summary>
        /// Angle of the line from v1 to v2 as Atan2 gives it, between -π and π; from (0,0) to (0,1)
        /// it is π/2.
        /// </summary>
        public static double GetRadianBetween2Vectors(Vector2 v1, Vector2 v2)
        {            
            return Math.Atan2(v2.Y - v1.Y, v2.X - v1.X);
        }

        public static float GetRadianFromVector(Vector2 vector)
        {                        
            return (float)Math.Atan2(vector.Y, vector.X);
        }

        /// <summary>
        /// Unit vector for an angle; 0 gives (1, 0).
        /// </summary>
        public static Vector2 GetVectorFromRadian(float radian)
        {
            return new Vector2((float)Math.Cos(radian), (float)Math.Sin(radian));
        }

        /// <summary>
        /// Standard 2D rotation about the origin; rotating (1, 0) by π/2 gives about (0, 1).
        /// </summary>
        public static Vector2 RotateVectorByRadian(Vector2 vec, float radian)
        {
            return new Vector2()
            {
                X = vec.X * (float)Math.Cos(radian) - vec.Y * (float)Math.Sin(radian),
                Y = vec.X * (float)Math.Sin(radian) + vec.Y * (float)Math.Cos(radian)
            };
        }
    }
}
