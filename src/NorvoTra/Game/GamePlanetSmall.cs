/*
 * Small planet: its texture is one of two picked at random, and its physics body is built from
 * that texture with an argument of 30 before the shared planet setup runs. Afterwards it starts
 * with 20 to 39 strategic points, regenerates 5 and caps at 250.
 */
#region Using Statements

using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using NorvoTra.System;

#endregion

namespace NorvoTra.Game
{
    class GamePlanetSmall : GamePlanet
    {
        #region Methods

        public override void Initialize(PhysicsSimulator physicsSimulator, ContentManager content)
        {
            this.content = content;
            box =
                content.Load<Texture2D>("level/small" + RandomManager.Instance.Random.Next(1, 3));

            CreateBodyandGeomWith2DTextureGeom(
                physicsSimulator,
                30);

            base.Initialize(physicsSimulator, content);

            strategicPoints = RandomManager.Instance.Random.Next(20, 40);
            strategicPointRegeneration = 5;
            strategicPointCap = 250;
        }

        #endregion
    }
}
