namespace NorvoTra.Game
{
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using NorvoTra.System;

    /// <summary>
    /// A starting planet that cannot be converted until its unoccupiable timer runs out, drawn with a
    /// lock icon.
    /// </summary>
    class GamePlanetUnoccupiable : GamePlanet
    {
        public override void Initialize(PhysicsSimulator physicsSimulator, ContentManager content)
        {
            this.content = content;
           
            // Picks "level/medium1" or "level/medium2".
            box = content.Load<Texture2D>("level/medium" + RandomManager.Instance.Random.Next(1, 3).ToString());
            layerModifier = content.Load<Texture2D>("level/icon_lock");
            CreateBodyandGeomWith2DTextureGeom(physicsSimulator, 30);
            base.Initialize(physicsSimulator, content);

            //modify values
            canBeConverted = false;
            // The lock lasts until the unoccupiable timer runs out (GamePlanet.Update).
            unoccupiableTimer.Reset();
            unoccupiableTimer.Active = true;
            // Starts with 30 to 49 points.
            strategicPoints =RandomManager.Instance.Random.Next(30, 50);
            strategicPointRegeneration = 10;
            strategicPointCap = 400;

        }
    }
    
}
