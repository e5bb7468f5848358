/*
 * Planet variant that loads one of two large textures and a control point icon, creates its body,
 * then runs the base reset and sets its own regeneration and cap.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using NorvoTra.System;

namespace NorvoTra.Game
{
    class GamePlanetControlPoint : GamePlanet
    {
        public override void Initialize(PhysicsSimulator physicsSimulator, ContentManager content)
        {            
            this.content = content;
            box = content.Load<Texture2D>("level/large" + Convert.ToString(RandomManager.Instance.Random.Next(1, 3)));
            layerModifier = content.Load<Texture2D>("level/icon_controlpoint");

            // Comes before the base reset because body creation reads the box height loaded above.
            CreateBodyandGeomWith2DTextureGeom(physicsSimulator, 30f);


            base.Initialize(physicsSimulator, content);

            strategicPoints = RandomManager.Instance.Random.Next(30, 50);
            // Cap 400, or 550 with the PlanetCap upgrade.
            strategicPointRegeneration = 5;
            strategicPointCap = 400;
            strategicPoints = 200;
        }
    }
}
