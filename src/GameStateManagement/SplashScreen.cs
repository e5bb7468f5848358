/*
 * Shows the splash image while menu music plays, then after a fixed delay fades that image out and
 * accepts Start to open the main menu. Update drives the sequence: the display timer clears
 * displayCreatedBy, which starts the fade and enables Start. Draw adds the background and a
 * centred Press Start prompt only once the fade reaches zero.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using NorvoTra.Game;
using NorvoTra.System;

namespace GameStateManagement
{
    public class SplashScreen : MenuScreen
    {
        Texture2D backgroundTexture;
        Texture2D gumDropBG;
        bool proceedToMainMenu;

        TimePair displayTime = new TimePair(2000);
        bool displayCreatedBy = true;

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void LoadContent()
        {
            base.LoadContent();

            backgroundTexture = content.Load<Texture2D>("Menu/splash");

            gumDropBG = content.Load<Texture2D>("Menu/background");
        }

        /// <summary>
        /// Starts at 254 and drops by 2 per update, so it lands exactly on 0 after 127 updates. An
        /// odd start value would step past zero and wrap the byte.
        /// </summary>
        byte titleAlpha = 254;

        public SplashScreen()
            : base("", true)
        {
            TransitionOnTime = TimeSpan.FromSeconds(2);
            // The music starts in the constructor, so it begins as soon as the screen object is
            // created.
            AudioManager.Instance.PlayWMA("Sound/Music/menu", true);

            titleAlpha = 254;
        }

        /// <summary>
        /// Handles input for quitting the game.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            displayTime.Update(gameTime);
            // The trigger only clears the flag, and nothing sets it again, so fading and Start
            // handling continue on every later update.
            if (displayTime.IsTriggered(true))
            {
                displayCreatedBy = false;
            }

            if (!displayCreatedBy)
            {
                if (titleAlpha > 0)
                    titleAlpha -= 2;

                // Start is accepted as soon as the delay ends, even while the splash image is
                // still fading.
                if (GameInputManager.Instance.WasButtonPressed(Buttons.Start))
                {
                    ExitSplash();
                }
            }
        }

        /// <summary>
        /// Left empty so that cancel input cannot leave the splash screen.
        /// </summary>
        protected override void OnCancel()
        {
        }

        /// <summary>
        /// Event handler for when the user wants to exit.
        /// </summary>
        void ExitSplash()
        {
            // This screen begins exiting before the main menu is added on top.
            ExitScreen();

            // Move to the main menu
            ScreenManager.AddScreen(new MainMenuScreen());
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            Color alphaColor = new Color((byte)255, (byte)255, (byte)255, titleAlpha);

            Color fadeColor = new Color((byte)255, (byte)255, (byte)255, TransitionAlpha);

            spriteBatch.Begin(); // begin drawing

            spriteBatch.Draw(backgroundTexture, Vector2.Zero, alphaColor);

            if (titleAlpha == 0)
            {
                spriteBatch.Draw(gumDropBG, Vector2.Zero, fadeColor);

                var pressStartWidth = bigFont.MeasureString("Press Start").X;
                // Centres the prompt horizontally and places its top at three quarters of the
                // screen height.
                DrawText(bigFont, "Press Start", new Vector2(ResolutionManager.Instance.ScreenWidth / 2 - pressStartWidth / 2, ResolutionManager.Instance.ScreenHeight*0.75f), fadeColor, 0, Vector2.Zero, 1);
            }

            spriteBatch.End(); // finish drawing
        }
    }
}
