/*
 * Sets up a medium planet. Random.Next(1, 3) yields 1 or 2, which picks texture medium1 or
 * medium2. The physics body is then built and the shared planet setup runs, after which the planet
 * gets 30 to 49 starting points, regeneration 10 and a cap of 400.
 */
using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using NorvoTra.System;
using Microsoft.Xna.Framework;

namespace NorvoTra.Game
{
    class GamePlanetMedium : GamePlanet
    {
        public override void Initialize(PhysicsSimulator physicsSimulator, ContentManager content)
        {
            // Initial
            this.content = content;

            // Random texture
            box = content.Load<Texture2D>("level/medium" + RandomManager.Instance.Random.Next(1, 3).ToString());
            CreateBodyandGeomWith2DTextureGeom(physicsSimulator, 30);

            base.Initialize(physicsSimulator, content);

            strategicPoints = RandomManager.Instance.Random.Next(30, 50);
            strategicPointRegeneration = 10;
            strategicPointCap = 400;
        }
    }
}
