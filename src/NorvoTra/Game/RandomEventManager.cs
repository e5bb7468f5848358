/*
 * Runs a repeating solar flare event from three millisecond timers, and Draw, Update and
 * DrawShader do nothing until IsActive is set true. Initialize loads the flare texture and
 * post-process effect and stops the flare timer. Update advances the gap timer and, by default,
 * starts a 5000 ms flare each time the 30000 ms gap elapses. A 25000 ms warning timer, paused
 * during each flare, shows a popup and plays a sound ahead of it. Draw needs a sprite batch the
 * caller has already begun, while DrawShader begins and ends its own.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using NorvoTra.System;
using NorvoTra.Game;

namespace NorvoTra.Game
{
    public class RandomEventManager
    {
        private static readonly RandomEventManager instance = new RandomEventManager();

        private Texture2D solarFlare;
        private Effect effectPost;

        private TimePair solarFlareTime = new TimePair(5000);
        private TimePair timeBetweenEvents = new TimePair(30000);
        private TimePair solarFlareWarningTick = new TimePair(15000 + 10000);

        /// <summary>
        /// Seconds of game time summed while active and never reset; it is passed to the shader as
        /// fTimer on each update.
        /// </summary>
        private float solarFlareEffectTimer = 0;

        private Color solarColor = Color.White;

        /// <summary>
        /// Starts false, so the whole event cycle stays idle until a caller turns it on.
        /// </summary>
        private bool isActive = false;

        public static RandomEventManager Instance
        {
            get
            {
                return instance;
            }
        }

        public bool IsSolarFlare
        {
            get
            {
                return solarFlareTime.Active;
            }
        }

        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        public int TimeBetweenEvents
        {
            get
            {
                return timeBetweenEvents.MaxTime;
            }
            set
            {
                timeBetweenEvents.MaxTime = value;
            }
        }

        public void Initialize(PhysicsSimulator physicsSimulator, ContentManager content)
        {
            solarFlare = content.Load<Texture2D>("level/solarFlare");

            solarFlareTime.Active = false;

            effectPost = content.Load<Effect>("shaders/PostProcess");
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (!isActive) { return; }

            if (solarFlareTime.Active == true)
            {
                // Using the texture centre as origin places the flare centred on (0, 0) in the
                // caller's batch.
                spriteBatch.Draw(solarFlare,
                                new Vector2(0.0f, 0.0f),
                                null,
                                solarColor,
                                0.0f,
                                new Vector2(solarFlare.Width / 2, solarFlare.Height / 2),
                                1.0f,
                                SpriteEffects.None,
                                0.0f);

                FontManager.Instance.DisplayDebugText("Solar Flare Active");
            }
        }

        public void Update(GameTime gameTime)
        {
            if (!isActive) { return; }

            solarFlareTime.Update(gameTime);
            timeBetweenEvents.Update(gameTime);

            if (timeBetweenEvents.Active == true)
            {
                // The warning timer advances only while the gap timer runs, and its own Active
                // flag stops it during a flare.
                solarFlareWarningTick.Update(gameTime);
            }

            // When the gap elapses, its timer restarts at zero and keeps running through the
            // flare, so flares start a full gap apart; the warning timer is stopped where it
            // stands.
            if (timeBetweenEvents.IsTriggered(true) == true)
            {
                solarFlareTime.Active = true;
                solarFlareTime.Reset();
                solarFlareWarningTick.Active = false;
            }

            // When the flare ends, the warning timer resumes from the count it kept. Traced with
            // the defaults, the first warning comes at 25 s and the flare runs from 30 s to 35 s
            // with the warning held at 5000 ms. The next warning then comes at 55 s and the next
            // flare at 60 s, so each warning lands about 5 s early.
            if (solarFlareTime.IsTriggered(true) == true)
            {
                solarFlareTime.Active = false;

                solarFlareWarningTick.Active = true;
            }

            // During the first half of the flare alpha falls from 255 at 0 ms to 128 at 2499 ms;
            // after that the colour keeps its last value until the timer is reset to 0, which
            // brings alpha back to 255.
            if (solarFlareTime.CurrentTime < (solarFlareTime.MaxTime / 2))
            {
                solarColor = new Color(255,
                                       255,
                                       255,
                                        (255 - (byte)((((float)solarFlareTime.CurrentTime / (float)solarFlareTime.MaxTime) * 255.0f))));
            }

            // IsTriggered(true) resets the warning count to 0 when it fires, so the next warning
            // needs a fresh 25000 ms of counting.
            if (solarFlareWarningTick.IsTriggered(true) == true && timeBetweenEvents.Active == true)
            {
                HUDManager.Instance.AddTextPopUp(Vector2.Zero, "Warning Solar Flare Incoming", Color.Red, 3000, 1.0f, false, true);

                AudioManager.Instance.Play("sound/solarwarning");
            }

            solarFlareEffectTimer += (float)gameTime.ElapsedGameTime.TotalMilliseconds / 1000.0f;

            effectPost.Parameters["fTimer"].SetValue(solarFlareEffectTimer);
        }

        public void DrawShader(SpriteBatch spriteBatch, Texture2D texture)
        {
            if (!isActive) { return; }

            if (solarFlareTime.Active == true)
            {
                // Additive blending adds the tinted, shader-processed texture over what is already
                // drawn, stretched to a fixed 1280 by 720 rectangle whatever the back buffer size.
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);

                effectPost.CurrentTechnique.Passes[0].Apply();

                spriteBatch.Draw(texture, new Rectangle(0, 0, 1280, 720), solarColor);

                spriteBatch.End();
            }
        }
    }
}
