/*
 * A ship carrying strategic points toward a target planet, drawn as an owner-tinted base layer
 * plus a detail layer. The three-argument Initialize readies a pooled instance: it picks a texture
 * tier from the point count, registers the body with the simulator once, and starts a grow-in
 * launch. Update turns the ship toward the target and applies force each frame, decays its points
 * on a timer, and scales the sprite up or down. Land starts a shrink that ends in Destroy, which
 * marks the ship inactive so GameShipManager returns it to its pool.
 */
using System;
using Microsoft.Xna.Framework.Content;
using NorvoTra.System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace NorvoTra.Game
{
    public class GameShip : GameObject
    {
        // Texture
        Texture2D detailLayer;

        // Detials
        protected ContentManager content;
        protected byte visibilityAlpha;
        /// <summary>
        /// Draw scale for both layers: it grows from 0 to 1 during launch and shrinks back toward 0
        /// while landing.
        /// </summary>
        protected float scale = 0;
        protected Vector2 origin; // For origin

        // Initialized
        bool initialized = false;

        protected GamePlanet targetPlanet = null;
        protected GamePlanet sourcePlanet = null;

        protected GamePlayer playerOwner = null;
        protected int strategicPoints = 0;

        float rotationRadians = 0;

        protected Color textureColor = Color.White;

        bool landing;
        bool launching;

        TimePair degradeTick = new TimePair(1500);

        // For Collision
        GameShip otherShip = null;
        int tempStrategicPoints = 0;

        public GamePlanet TargetPlanet
        {
          get { return targetPlanet; }
          set { targetPlanet = value; }
        }

        public GamePlanet SourcePlanet
        {
            get { return sourcePlanet; }
            set { sourcePlanet = value; }
        }

        public GamePlayer PlayerOwner
        {
            get { return playerOwner; }
            set { playerOwner = value; }
        }

        public int StrategicPoints
        {
            get { return strategicPoints; }
            set { strategicPoints = value; }
        }

        /// <summary>
        /// This override does nothing; ships are set up through the overload that takes a point
        /// count.
        /// </summary>
        public override void Initialize(PhysicsSimulator physicsSimulator, ContentManager content)
        {
        }

        public void Initialize(PhysicsSimulator physicsSimulator, ContentManager content, int strategicPoints)
        {
            // A reused ship is disabled first, so it takes no part in physics while its texture
            // and radius change.
            if (body != null)
                body.Enabled = false;

            visibilityAlpha = 0;
            active = true;
            this.strategicPoints = strategicPoints;
            degradeTick.Reset();

            // Load Initial Content
            this.content = content;
            // The tier comes from the point count: 1–50 is tier 1, 51–100 tier 2, 101–150 tier 3,
            // 151–200 tier 4, and over 200 tier 5. For example, 120 loads playerBase3 and player3.
            // Zero or negative counts keep the default tier 1.
            int type = 1;

            // Load Texture
            if (strategicPoints > 0 && strategicPoints <= 50)
            {
                type = 1;
            }
            else if (strategicPoints > 50 && strategicPoints <= 100)
            {
                type = 2;
            }
            else if (strategicPoints > 100 && strategicPoints <= 150)
            {
                type = 3;
            }
            else if (strategicPoints > 150 && strategicPoints <= 200)
            {
                type = 4;
            }
            else if (strategicPoints > 200)
            {
                type = 5;
            }

            box = content.Load<Texture2D>("Player/playerBase" + type);
            detailLayer = content.Load<Texture2D>("Player/player" + type);

            CreateBody(physicsSimulator);

            // The collision radius is half the base texture height, so it follows the image of the
            // chosen tier.
            body.Radius = box.Height / 2;
            origin = new Vector2(box.Width / 2, box.Height / 2);

            // Enable Body
            body.Enabled = true;
            body.CollisionEnabled = true;
            visibilityAlpha = 255;
            // Every use starts at scale 0 in the launching state, so a reused ship grows in again.
            scale = 0;
            landing = false;
            launching = true;
        }

        public virtual void CreateBody(PhysicsSimulator physicsSimulator)
        {
            // Registration with the simulator and the Collided handler happen only on the first
            // call per instance. Reused pool instances keep their existing registration, so no
            // body is added twice and no handler is attached twice.
            if (!initialized)
                initialized = true;
            else
                return;

            // Body
            physicsSimulator.AddBody(body);

            // Event listeners
            body.Collided += new EventHandler<EventArgs>(Collide);

            // Assign to tag
            body.Tag = this;

            // Disable mouse colision for this object
            body.MouseCollision = false;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Draw sprite effect
            spriteBatch.Draw(box, body.Position, null, textureColor, body.Rotation, origin, scale, SpriteEffects.None, 0);

            // The detail layer is drawn white and fully opaque over the tinted base, with the same
            // rotation, origin and scale.
            spriteBatch.Draw(detailLayer, body.Position, null, Color.White, body.Rotation, origin, scale, SpriteEffects.None, 0);
        }

        public void DrawAdditive(SpriteBatch spriteBatch)
        {
        }

        public override void Update(GameTime gameTime)
        {
            if (targetPlanet != null)
            {
                rotationRadians = (float)GetRadianBetween2Vectors(body.Position, targetPlanet.Body.Position);
                body.Rotation = rotationRadians;

                if (!landing)
                {
                    // The force factor depends on the level's movement mutator: 0.4, 0.7 or 1.0. A
                    // landing ship always uses 0.4.
                    switch (GameLevelManager.Instance.ShipMovementMutator)
                    {
                        case ShipMovementMutator.Slow:
                            body.ApplyForce(GetVectorFromRadian(rotationRadians) * 0.4f);
                            break;
                        case ShipMovementMutator.Normal:
                            body.ApplyForce(GetVectorFromRadian(rotationRadians) * 0.7f);
                            break;
                        case ShipMovementMutator.Fast:
                            body.ApplyForce(GetVectorFromRadian(rotationRadians) * 1.0f);
                            break;
                    }
                }
                else
                {
                    body.ApplyForce(GetVectorFromRadian(rotationRadians) * 0.4f);
                }
            }

            if (playerOwner != null)
            {
                // The owner colour is read again on every update, and visibilityAlpha then
                // replaces its alpha.
                textureColor = playerOwner.PlayerColor;
            }

            textureColor = new Color(textureColor.R, textureColor.G, textureColor.B, visibilityAlpha);

            // Degrade ship
            degradeTick.Update(gameTime);
            // On each degrade tick the points shrink, truncated toward zero: 100 becomes 80 under
            // Normal or 70 under Fast. A solar flare then halves the result and adds an explosion
            // effect, so 100 under Normal ends at 40.
            if(degradeTick.IsTriggered(true))
            {
                switch (GameLevelManager.Instance.DegradationMutator)
                {
                    case DegradationMutator.Normal:
                        strategicPoints = (int)(strategicPoints * 0.8f);
                        break;
                    case DegradationMutator.Fast:
                        strategicPoints = (int)(strategicPoints * 0.7f);
                        break;
                    case DegradationMutator.None:
                        // do nothing
                        break;
                }

                if (RandomEventManager.Instance.IsSolarFlare)
                {
                    strategicPoints = (int)(strategicPoints * 0.5f);
                    ParticleManager.Instance.AddParticleExplosion(body.Position, ExplosionType.Missile, 500, Color.White, true);
                }
            }

            // A travelling ship never drops below 5 points; this floor is not applied while it
            // lands.
            if (strategicPoints < 5)
            {
                if(!landing)
                    strategicPoints = 5;
            }

            if (launching && !landing)
            {
                // Grows by 0.02 per update, reaching full size in about 50 updates. Growth stops
                // if landing begins first.
                scale += 0.02f;
                if (scale >= 1)
                {
                    scale = 1;
                    launching = false;
                }
            }

            if (landing)
            {
                // Shrinks by 0.01 per update, so a full-size ship takes about 100 updates to
                // vanish. Destroy clears landing, so it is called only once.
                scale -= 0.01f;
                if (scale < 0)
                {
                    scale = 0;
                    Destroy();
                }
            }

        }

        public void Land()
        {
            // Turning collision off first stops a landing ship from raising further collisions
            // while it shrinks.
            body.CollisionEnabled = false;
            landing = true;
        }

        public override void Destroy()
        {
            // Marks the ship inactive and drops its planet and owner references. The body stays in
            // the simulator but disabled, so it is skipped until the ship is reused.
            base.Active = false;
            targetPlanet = null;
            sourcePlanet = null;
            playerOwner = null;

            // Disable body
            body.Enabled = false;
            landing = false;
            launching = false;
        }

        public override void Collide(object sender, EventArgs e)
        {
        }

    }
}
