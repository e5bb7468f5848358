/*
 * Shows a credits background with one button, which leaves through the menu's cancel handling.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using NorvoTra.Game;
using NorvoTra.System;
using System;
namespace GameStateManagement
{
    class CreditsMenuScreen : MenuScreen
    {
        MenuEntry backMenuEntry;

        Texture2D background;

        public override void LoadContent()
        {
            base.LoadContent();

            backMenuEntry.LoadButtonContents(content, "menu/menu_btn_UP", "menu/menu_btn_down");


            background = content.Load<Texture2D>("Menu/background3");
        }


        public CreditsMenuScreen()
            : base("", false)
        {
            backMenuEntry = new MenuEntry("   Menu");
            backMenuEntry.ManualPosition = true;
            // Centres the entry by taking half its current width off the screen's midpoint, with y
            // at 87% of the screen height, so a 720-pixel-high screen gives y = 626.4.
            backMenuEntry.Position = new Vector2(ResolutionManager.Instance.ScreenWidth / 2 - backMenuEntry.Dimensions.X / 2f, ResolutionManager.Instance.ScreenHeight * 0.87f);
            backMenuEntry.Selected += this.Exit;

            MenuEntries.Add(backMenuEntry);
        }

        public void Exit(object sender, EventArgs e)
        {
            // The button takes the same path as a cancel press, so both leave the screen the same
            // way.
            OnCancel();
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            spriteBatch.Begin();

            spriteBatch.Draw(background, Vector2.Zero, titleColor);

            spriteBatch.End();
        }
    }
}
