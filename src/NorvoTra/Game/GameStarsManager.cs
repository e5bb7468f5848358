/*
 * Builds a still backdrop of sprites, each with a random tint, position, rotation and scale and a
 * texture chosen from ten, inside an area centred on the origin. Each call to Initialize replaces
 * the whole set. Draw renders each sprite about its centre, and Update changes nothing.
 */
using System;
using System.Collections.Generic;
using NorvoTra.System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;

namespace NorvoTra.Game
{
    class Stars
    {
        // Stuff
        public Vector2 Position;
        public float Scale;
        public float Rotation;
        public Color Color;
        public Texture2D StarTexture;
    }

    /// <summary>
    /// Stars
    /// </summary>
    public class GameStarsManager
    {
        /// <summary>
        /// It's a singleton
        /// </summary>
        private static readonly GameStarsManager instance;

        // Physics
        PhysicsSimulator physicsSimulator;
        
        // Content manager
        ContentManager content;

        // Random Number Generator
        Random rand = new Random();

        // Stars
        List<Stars> stars = new List<Stars>();

        /// <summary>
        /// Static constructor
        /// </summary>
        static GameStarsManager()
        {
            instance = new GameStarsManager();
        }

        /// <summary>
        /// The instance
        /// </summary>
        public static GameStarsManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public void Initialize(PhysicsSimulator physicsSimulator, ContentManager content, Vector2 area, int numberOfStars)
        {
            this.physicsSimulator = physicsSimulator;
            this.content = content;

            // Clear lists
            stars.Clear();

            // Create stars
            for (int i = 0; i < numberOfStars; i++)
            {
                var star = new Stars();
                // Each colour channel is 0–255 and alpha is 150–255, because Next excludes its
                // upper bound.
                star.Color = new Color((byte)rand.Next(0, 256), (byte)rand.Next(0, 256), (byte)rand.Next(0, 256), (byte)rand.Next(150, 256));
                // Positions fall in a box centred on the origin: an area of 2000 by 1000 gives X
                // from -1000 to 999 and Y from -500 to 499.
                star.Position = new Vector2(rand.Next((int)-area.X / 2, (int)area.X / 2), rand.Next((int)-area.Y / 2, (int)area.Y / 2));
                // Rotation is 0 to 1 radian and scale is 0 to 1, so no sprite is drawn larger than
                // its texture.
                star.Rotation = (float)rand.NextDouble();
                star.Scale = (float)rand.NextDouble();

                // The index comes from the shared RandomManager and spans 1 to 10, giving
                // celestialBody1 to celestialBody10.
                star.StarTexture = content.Load<Texture2D>("level/celestialBody"+ RandomManager.Instance.Random.Next(1, 11));

                stars.Add(star);
            }
        }

        /// <summary>
        /// Draw
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < stars.Count; i++)
			{
                spriteBatch.Draw(stars[i].StarTexture, stars[i].Position, null, stars[i].Color, stars[i].Rotation, new Vector2(stars[i].StarTexture.Width / 2, stars[i].StarTexture.Height / 2), stars[i].Scale, SpriteEffects.None, 0);
			}
        }

        /// <summary>
        /// Update
        /// </summary>
        public void Update(GameTime gameTime)
        {
        }
    }
}
