/*
 * Sets up a large planet. Random.Next(1, 3) yields 1 or 2, which picks texture large1 or large2.
 * The physics body is then built and the shared planet setup runs, after which the planet gets 60
 * to 79 starting points, regeneration 12 and a cap of 800.
 */
using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using NorvoTra.System;
using Microsoft.Xna.Framework;

namespace NorvoTra.Game
{
    class GamePlanetLarge : GamePlanet
    {
        public override void Initialize(PhysicsSimulator physicsSimulator, ContentManager content)
        {
            // Initial
            this.content = content;

            // Random texture
            box = content.Load<Texture2D>("level/large" + RandomManager.Instance.Random.Next(1, 3).ToString());
            CreateBodyandGeomWith2DTextureGeom(physicsSimulator, 30);

            base.Initialize(physicsSimulator, content);

            strategicPoints = RandomManager.Instance.Random.Next(60, 80);
            strategicPointRegeneration = 12;
            strategicPointCap = 800;
        }

    }
}
