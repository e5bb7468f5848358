/*
 * A pop-up menu offering Buy Game and Exit over a darkened background with a full-screen overlay
 * image. On each update it checks the trial state; once the game is no longer in trial mode, it
 * raises Finished a single time and closes itself. The Buy entry is listed only when the player
 * manager reports that the player can buy.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using NorvoTra.Game;

namespace GameStateManagement
{
    class UpSellScreen : MenuScreen
    {
        MenuEntry buyMenuEntry = new MenuEntry("Buy Game");
        MenuEntry quitGameMenuEntry = new MenuEntry("Exit");

        Texture2D upSellTexture;
        public event EventHandler<EventArgs> Finished;
        /// <summary>
        /// Guards Update so that Finished and ExitScreen run only once, even if Update is called
        /// again after ExitScreen.
        /// </summary>
        bool done = false;

        public UpSellScreen()
            : base("",false)
        {
            // Mark the screen as a pop-up screen
            this.IsPopup = true;

            // Create entries for the menu screen
            buyMenuEntry.Selected += BuyGame;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;

            // Manually set positions
            buyMenuEntry.ManualPosition = true;
            quitGameMenuEntry.ManualPosition = true;

            buyMenuEntry.Position = new Vector2(900, 520);
            // Fixed screen points, with Exit placed 80 pixels below Buy.
            quitGameMenuEntry.Position = new Vector2(900, 600);

            // Add entries to the menu
            if (NorvoTra.Game.PlayerManager.Instance.CanPlayerBuyGame())
                MenuEntries.Add(buyMenuEntry);

            // Exit is always listed, so the menu is never empty even when buying is not allowed.
            MenuEntries.Add(quitGameMenuEntry);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            buyMenuEntry.LoadButtonContents(content, "menu/button3", "menu/button3");
            quitGameMenuEntry.LoadButtonContents(content, "menu/button1", "menu/button1");
            upSellTexture = content.Load<Texture2D>("menu/background4");
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (!Guide.IsTrialMode && !done)
            {
                if (Finished != null)
                    Finished(this, EventArgs.Empty);

                done = true;
                ExitScreen();
            }
        }

        /// <summary>
        /// Left empty so that cancel input cannot dismiss the pop-up; only an entry or leaving
        /// trial mode closes it.
        /// </summary>
        protected override void OnCancel()
        {
        }

        void Exit(object sender, EventArgs e)
        {
        }

        void BuyGame(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Event handler for when the Quit Game menu entry is selected.
        /// </summary>
        void QuitGameMenuEntrySelected(object sender, EventArgs e)
        {
            // This ends the whole game, not just this screen.
            ScreenManager.Game.Exit();
        }

        /// <summary>
        /// Dims what lies behind to two thirds of the transition alpha before drawing; for example,
        /// 255 becomes 170.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Darken the background
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            base.Draw(gameTime);

            spriteBatch.Begin(); // begin drawing
            // The overlay is drawn after base.Draw, so it lands on top of whatever the base screen
            // drew.
            spriteBatch.Draw(upSellTexture, new Vector2(0, 0), Color.White);
            spriteBatch.End(); // finish drawing
        }
    }
}
