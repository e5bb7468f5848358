/*
 * Holds and draws a single reticule sprite. Initialize stores the content manager and loads the
 * menu texture, so it must run before SwitchReticule or Draw. Both reticule types load the same
 * asset and set the position to zero. Update sets the position back to zero every frame, so the
 * sprite is drawn centred on (0, 0) with no rotation. Draw opens and closes its own sprite batch,
 * so it must be called outside any other Begin/End pair.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using NorvoTra.System;

namespace NorvoTra.Game
{
    public class Reticule
    {
        private static readonly Reticule instance = new Reticule();

        private Texture2D box;

        private Vector2 position;

        /// <summary>
        /// Stays at zero radians; nothing here changes it.
        /// </summary>
        private float rotation = MathHelper.ToRadians(0);

        private bool drawReticule = true;

        private ContentManager contentManager;

        public static Reticule Instance
        {
            get
            {
                return instance;
            }
        }

        public bool DrawReticule
        {
            get
            {
                return drawReticule;
            }
            set
            {
                drawReticule = value;
            }
        }

        public ContentManager ContentManager
        {
            get { return contentManager; }
            set { contentManager = value; }
        }

        public void Initialize(ContentManager content)
        {
            // The manager is kept so later SwitchReticule calls can load textures without being
            // passed one.
            contentManager = content;

            SwitchReticule(ReticuleType.Menu);
        }

        public void SwitchReticule(ReticuleType reticule)
        {
            switch (reticule)
            {
                case ReticuleType.Menu:
                    box = contentManager. Load<Texture2D>("HUD/reticule3");
                    position = Vector2.Zero;
                    break;
                case ReticuleType.Targetting:
                    box = contentManager.Load<Texture2D>("HUD/reticule3");
                    position = Vector2.Zero;
                    break;
                default:
                    // Any other value returns without touching the current texture or position.
                    return;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // When drawing is off, the Begin/End pair is skipped entirely.
            if (drawReticule == false) { return; }

            spriteBatch.Begin();

            spriteBatch.Draw(box,
                            position,
                            null,
                            Color.White,
                            rotation,
                            new Vector2(box.Width / 2,box.Height / 2),
                            1.0f,
                            SpriteEffects.None,
                            0.0f);

            spriteBatch.End();
        }

        public void Update(GameTime gameTime)
        {
            // Reset every frame, so the reticule never moves away from the origin.
            position = Vector2.Zero;
        }
    }
}
