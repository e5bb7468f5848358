/*
 * Sets up a relic planet with a medium texture and a physics body, then sets its own strategic
 * point values after base.Initialize.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using NorvoTra.System;

namespace NorvoTra.Game
{
    /// <summary>
    /// Relic planet: its owner gains strategic points faster than on any other planet.
    /// </summary>
    class GamePlanetIncreasedRegen : GamePlanet
    {
        public override void Initialize(PhysicsSimulator physicsSimulator, ContentManager content)
        {
            this.content = content;

            // Next(1, 3) yields 1 or 2, so the texture is level/medium1 or level/medium2.
            box = content.Load<Texture2D>("level/medium" + RandomManager.Instance.Random.Next(1, 3).ToString());
            CreateBodyandGeomWith2DTextureGeom(physicsSimulator, 30);

            base.Initialize(physicsSimulator, content);

            // The upper bound is exclusive, so this gives 30 to 49 points.
            strategicPoints = RandomManager.Instance.Random.Next(30, 50);
            strategicPointRegeneration = 25;
            strategicPointCap = 400;
        }
    }
}
