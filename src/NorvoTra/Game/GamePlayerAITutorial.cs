/*
 * Tutorial opponent that only sets its attack timer and may reload its portrait. Its own update
 * and draw methods do nothing, so it neither prunes planets nor launches ships on its own.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using NorvoTra.Game;
using NorvoTra.System;

namespace NorvoTra.Game
{
    /// <summary>
    /// A passive AI Controlled Nation used in the tutorial.
    /// </summary>
    public class GamePlayerAITutorial : GamePlayer
    {        
        public override void Initialize(PhysicsSimulator physicsSimulator, ContentManager content)
        {
            attackFrequency.MaxTime = 1500;

            // Reloads only when a portrait exists and has been disposed; a null portrait is left
            // unchanged.
            if (playerPortrait != null && playerPortrait.IsDisposed) {
                LoadPlayerPortrait(content);
            }
        }

        public override void Update(GameTime gameTime)
        {            
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
        }

        public override void DrawInGameSpace(SpriteBatch spriteBatch)
        {
        }
    }
}
