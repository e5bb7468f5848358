/*
 * A planet that belongs to at most one GamePlayer and holds strategic points. Subclasses load the
 * base texture and create the physics body, then Initialize resets state and picks random detail
 * and glow layers. Each Update grows an owned planet's points on a timer up to its cap, ends the
 * conversion lock, and hides the attack line when its time is up. Collide adds or subtracts the
 * points of ships aimed at this planet and hands the planet to the ship's owner when its points
 * drop below zero.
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
    /// <summary>
    /// A planet.. can be a source or target for gameplay
    /// </summary>
    public class GamePlanet : GameObject
    {
        /// <summary>
        /// Tint for the base and glow layers. Update copies the owner's color into it every frame,
        /// and Initialize sets it back to gray.
        /// </summary>
        protected Color textureColor = Color.Gray;
        protected float textScale = 1f;

        //A 'baseColor' representing the Player's Color
        protected Color baseColor = Color.Gray;

        protected ContentManager content;
        /// <summary>
        /// Regeneration tick; each trigger in Update adds the regeneration amount to an owned
        /// planet.
        /// </summary>
        protected TimePair strategicPointTick = new TimePair(1000);

        protected byte visibilityAlpha;        

        //Whether or not this is Converted able
        protected bool canBeConverted = true;
        /// <summary>
        /// Exposes the public unoccupiableTimer field below; while that timer runs, canBeConverted
        /// stays false.
        /// </summary>
        public TimePair UnoccupiableTimer
        {
            get { return unoccupiableTimer; }
            set { unoccupiableTimer = value; }
        }
        public bool CanBeConverted
        {
            get { return canBeConverted; }
            set { canBeConverted = value; }
        }
        

        public float TextScale
        {
            get { return textScale; }
            set { textScale = value; }
        }
        
        //GameObject Properies
        protected float scale;
        protected Vector2 origin;
        
        //Layers
        private Texture2D layerDetail;
        private Texture2D layerGlow;
        private Texture2D layerUpgrade;

        protected Texture2D layerModifier;

        //Strategic Point Values
        protected int strategicPoints;
        protected int strategicPointRegeneration;
        protected int strategicPointCap;

        //Upgrade Types
        protected UpgradeType upgradeType;
        protected int strategicCapBonus;

        //Who owns this planet        
        private GamePlayer playerOwner;
        public GamePlayer PlayerOwner
        {
            get { return playerOwner; }
            set { playerOwner = value; }
        }

        public int StrategicPoints
        {
            get { return strategicPoints;  }
            set { strategicPoints = value; }
        }
        public int StrategicPointCap
        {
            get { return strategicPointCap; }
            set { strategicPointCap = value; }
        }
        public UpgradeType UpgradeType
        {
            get { return upgradeType; }
            set { upgradeType = value; }
        }

        private GamePlanet targetPlanet;
        public GamePlanet TargetPlanet
        {
            get { return targetPlanet; }
            set { targetPlanet = value; }
        }

        private TimePair attackLineDuration = new TimePair(2000);
        public TimePair AttackLineDuration
        {
            get { return attackLineDuration; }
            set { attackLineDuration = value; }
        }

        /// <summary>
        /// Counts only while Active, which NoZergRush sets and Initialize clears.
        /// </summary>
        public TimePair unoccupiableTimer = new TimePair(11000);

        //Radius
        public virtual int GetRadius(ContentManager content) {
            if (box != null && !box.IsDisposed) {
                return box.Width / 2;
            }
            return 0;
        }

        public override void Initialize(PhysicsSimulator physicsSimulator, ContentManager content)
        {
            scale = 1f;

            visibilityAlpha = 255;            

            upgradeType = UpgradeType.None;
            // Random.Next excludes its upper bound, so the detail index is 1 to 12 and the
            // atmosphere index is 1 to 6.
            layerDetail = content.Load<Texture2D>("level/detail" + Convert.ToString(RandomManager.Instance.Random.Next(1, 13)));
            layerGlow = content.Load<Texture2D>("level/atmosphere" + Convert.ToString(RandomManager.Instance.Random.Next(1, 7)));
            layerUpgrade = content.Load<Texture2D>("level/icon_upgrade");

            targetPlanet = null;

            attackLineDuration.Active = false;
           

            //Assume Playerless
            playerOwner = null;

            // Points the physics body back at this planet and turns it on.
            body.Tag = this;
            body.Enabled = true;

            textureColor = Color.Gray;
            unoccupiableTimer.Active = false;
            canBeConverted = true;
        }

        private bool initialized = false;
        /// <summary>
        /// Adds the body to the simulator only on the first call for this instance. Later calls
        /// return at once, so the body and its Collided handler are never registered twice. The
        /// radius is half the box height, so box must be loaded first.
        /// </summary>
        public virtual void CreateBodyandGeomWith2DTextureGeom(PhysicsSimulator physicsSimulator, float mass)
        {
            if (!initialized)
            {
                initialized = true;
            }
            else
            {
                return;
            }

            physicsSimulator.AddBody(body);
            body.Collided += Collide;
            body.Radius = box.Height / 2;
            body.MouseCollision = true;


        }     

        /// <summary>
        /// Layers are drawn in order, all centered on the body and turned with its rotation: base,
        /// translucent detail, owner-tinted upgrade icon, modifier icon, and glow last. Each
        /// overlay is scaled to the base width; a 128 pixel base under a 256 pixel detail gives
        /// scale 0.5.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            //Draw The Planet (Backdrop)
            scale = 1f;
            //Start Height * ( DesiredWidth / ActualWidth )
            spriteBatch.Draw(box, body.Position, null, textureColor, body.Rotation, new Vector2(box.Width / 2, box.Height / 2), scale, SpriteEffects.None, 0);

            //Draw The Detail
            scale = ((float)box.Width / (float)layerDetail.Width);
            spriteBatch.Draw(layerDetail, body.Position, null, new Color(255, 255, 255, 100), body.Rotation, new Vector2(layerDetail.Width / 2, layerDetail.Height / 2), scale, SpriteEffects.None, 0f);

            //Upgrade
            if (upgradeType != UpgradeType.None)
            {
                scale = ((float)box.Width / (float)layerUpgrade.Width);
                spriteBatch.Draw(layerUpgrade, body.Position, null, new Color(textureColor.R, textureColor.G, textureColor.B, (byte)150), body.Rotation, new Vector2(layerUpgrade.Width / 2, layerUpgrade.Height / 2), scale, SpriteEffects.None, 0f);
            }

            //Layer Modifier
            if (layerModifier != null)
            {
                scale = ((float)box.Width / (float)layerModifier.Width);                
                spriteBatch.Draw(layerModifier, body.Position, null, Color.White, body.Rotation, new Vector2(layerModifier.Width / 2, layerModifier.Height / 2), scale, SpriteEffects.None, 0f);
            }                        

            //Draw The Glow
            scale = (((float)box.Width / (float)layerGlow.Width)) * 1.2f;
            // The glow is 1.2 times the base width so it spreads past the edge; a 128 pixel base
            // with a 64 pixel glow gives scale 2.4.
            spriteBatch.Draw(layerGlow, body.Position, null, textureColor, body.Rotation, new Vector2(layerGlow.Width / 2, layerGlow.Height / 2), scale, SpriteEffects.None, 0f);
        }

        /// <summary>
        /// Kept apart from Draw so the attack line can go in a separate sprite batch pass.
        /// </summary>
        public void DrawAdditive(SpriteBatch spriteBatch) {
            DrawAttackLine(spriteBatch);
        }

        /// <summary>
        /// When the visibility mutator is Show, the point count text is pushed to the font manager
        /// every frame.
        /// </summary>
        public override void Update(GameTime gameTime)
        {            

            //Update Player Color
            if (playerOwner != null)
                textureColor = playerOwner.PlayerColor;

            //Display Strategic Points if they are shown
            switch (GameLevelManager.Instance.StrategicPointVisibiltyMutator)
            {
                case StrategicPointVisibiltyMutator.Show:
                    FontManager.Instance.DisplayGameTextNumber(Convert.ToString(strategicPoints), body.Position, textScale, Justification.Center, Color.Yellow);
                    break;
                case StrategicPointVisibiltyMutator.Hide:
                    break;
            }
            // The conversion lock ends the first time the timer triggers while it is active, after
            // which ships can capture the planet again.
            unoccupiableTimer.Update(gameTime);
            if (unoccupiableTimer.Active && unoccupiableTimer.IsTriggered(true))
            {
                unoccupiableTimer.Active = false;
                canBeConverted = true;
            }
            // Only owned planets regenerate or get clamped; neutral planets keep their points.
            if (playerOwner != null)
            {
                //Strategic Point Regeneration
                strategicPointTick.Update(gameTime);
                if (strategicPointTick.IsTriggered(true))
                {            
                    //Burst
                    if (upgradeType == UpgradeType.Regeneration)
                    {
                        // With the Regeneration upgrade each tick adds double, so a rate of 5
                        // gives 10.
                        strategicPoints += (int)(strategicPointRegeneration * 2f);
                    }
                    else
                    {
                        strategicPoints += strategicPointRegeneration;
                    }
                }
                //Compute Strategic Point Cap
                if (upgradeType == UpgradeType.PlanetCap)
                {
                    // PlanetCap raises the limit by 150, so a cap of 400 becomes 550. The clamp
                    // below also trims points that friendly ships delivered above the limit.
                    strategicCapBonus = 150;
                }
                else
                {
                    strategicCapBonus = 0;
                }

                if (strategicPoints > strategicPointCap + strategicCapBonus)
                {
                    strategicPoints = strategicPointCap + strategicCapBonus;
                }
            }

            //Hide the AttackLine once its duration has passed
            attackLineDuration.Update(gameTime);
            // LaunchShip turns the line on, and it is turned off once its duration timer triggers.
            if (attackLineDuration.IsTriggered(true) && attackLineDuration.Active)
                attackLineDuration.Active = false;
        }

        //Called on player Terminated
        public override void Destroy() {
            // Disables the body, drops its link to this planet and removes it from the simulator.
            body.Enabled = false;
            body.Tag = null;
            PhysicsSimulator.Instance.RemoveBody(body);
        }

        /// <summary>
        /// CRITICAL - Collision Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void Collide(object sender, EventArgs e)
        {
            //Determine if GameObject is GameShip, Ignore otherwise            
            if (sender.GetType() == typeof(GameShip))
            {
                // Only an object whose exact type is GameShip counts, since subclasses fail the
                // GetType test, and only if it targets this planet. Other ships pass through.
                GameShip gameShipCollide = (GameShip)sender;

                if (gameShipCollide.TargetPlanet != this)
                    return;

                //Determine if Planet are same Player
                if (playerOwner == gameShipCollide.PlayerOwner)
                {
                    // A friendly ship reinforces. A hostile ship subtracts, and so does any ship
                    // that hits a neutral planet.
                    strategicPoints += gameShipCollide.StrategicPoints;            
                }
                else if (playerOwner != gameShipCollide.PlayerOwner)
                {
                    strategicPoints -= gameShipCollide.StrategicPoints;            
                }

                // Capture needs a negative result: a planet at 50 hit by a hostile 50 stays with
                // its owner at 0.
                if (strategicPoints < 0)
                {

                    // While the lock is on and the planet is owned, points are clamped to 0 and
                    // the ship lands with a larger burst, without a change of owner. A neutral
                    // planet can still be taken during the lock.
                    if (!canBeConverted && playerOwner != null)
                    {
                        strategicPoints = 0;

                            ParticleManager.Instance.AddParticleExplosion(
                                gameShipCollide.Body.Position,
                                ExplosionType.Crescent,
                                1000,
                                gameShipCollide.PlayerOwner.PlayerColor,
                                true);
                            ParticleManager.Instance.AddParticleExplosion(
                                gameShipCollide.Body.Position,
                                ExplosionType.Electric,
                                600,
                                gameShipCollide.PlayerOwner.PlayerColor,
                                true);
                            ParticleManager.Instance.AddParticleExplosion(
                                gameShipCollide.Body.Position,
                                ExplosionType.Ring,
                                800,
                                gameShipCollide.PlayerOwner.PlayerColor,
                                true);

                        gameShipCollide.Land();
                        return;
                    }

                    // The Hues of War
                    if (PlayerOwner != null)
                        playerOwner.NumPlanets--;

                    // The old owner's count was lowered just above, and the ship's player now
                    // takes the planet and gains one.
                    playerOwner = gameShipCollide.PlayerOwner;

                    playerOwner.NumPlanets++;

                    // The surplus becomes the new garrison: 40 points hit by 100 gives -60, so the
                    // new owner holds 60.
                    strategicPoints = Math.Abs(strategicPoints);

                    // Stops the previous owner's attack line from this planet.
                    attackLineDuration.Active = false;

                    ParticleManager.Instance.AddParticleExplosion(
                    body.Position,
                    ExplosionType.Warp,
                    1000,
                    playerOwner.PlayerColor,
                    true);
                    AudioManager.Instance.Play("sound/planetChange");
                }


                // Every qualifying ship that the lock did not stop ends here with a burst and
                // Land, whether it reinforced, damaged or captured.
                ParticleManager.Instance.AddParticleExplosion(
                    gameShipCollide.Body.Position,
                    ExplosionType.Electric,
                    600,
                    gameShipCollide.PlayerOwner.PlayerColor,
                    true);

                gameShipCollide.Land();                
            }
        }

        /// <summary>
        /// Uses targetPlanet and the owner's color, which LaunchShip sets before activating the
        /// line.
        /// </summary>
        public void DrawAttackLine(SpriteBatch spriteBatch)
        {
            if (attackLineDuration.Active)
            {
                HUDManager.Instance.Line.Draw(
                spriteBatch,
                body.Position,
                targetPlanet.body.Position,
                playerOwner.PlayerColor);
            }
        }


        /// <summary>
        /// Blocks capture for delayTime: sets the timer length and restarts it, and Update lifts
        /// the lock when it triggers.
        /// </summary>
        public void NoZergRush(int delayTime)
        {
            canBeConverted = false;
            unoccupiableTimer.Active = true;
            unoccupiableTimer.MaxTime = delayTime;            
            unoccupiableTimer.Reset();            
        }
    }
}
