/*
 * Shows a popup over the finished game with the winner and the other players, plus Rematch and
 * Exit buttons. The constructor splits PlayerManager's current players into the winner and a loser
 * list, and Draw lays them out from those two fields. HandleInput copies the base menu logic but
 * moves the selection left and right, since the two buttons sit side by side. Rematch goes
 * straight to a new GameplayScreen. Exit and B/Back both open a confirmation box, and only its Yes
 * handler goes to the main menu. Draw must call base.Draw first, because that call assigns the
 * spriteBatch and font this class then uses.
 */
#region Using Statements
using System;
using NorvoTra.Game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
#endregion

namespace GameStateManagement
{
    /// <summary>
    /// The level complete screen comes up over the top of the game,
    /// showing the winner and giving the player options to rematch or exit.
    /// </summary>
    class GameLevelCompleteScreen : MenuScreen
    {
        #region Initialization

        MenuEntry rematchMenuEntry = new MenuEntry("Rematch");
        MenuEntry quitGameMenuEntry = new MenuEntry("Exit");

        private Texture2D winTexture;
        Texture2D defaultPortrait;

        private BackgroundScreen bg = new BackgroundScreen("Menu/background",false);

        private GamePlayer winningPlayer;
        private List<GamePlayer> losingPlayers = new List<GamePlayer>();

        public override void LoadContent()
        {
            // The base call creates the ContentManager if it is missing, so it must run before
            // content is handed to the background screen below.
            base.LoadContent();
            bg.Content = content;
            bg.ScreenManager = ScreenManager;
            bg.LoadContent();

            rematchMenuEntry.LoadButtonContents(content, "menu/button_up", "menu/button_down");
            quitGameMenuEntry.LoadButtonContents(content, "menu/menu_btn_up", "menu/menu_btn_down");

             defaultPortrait = content.Load<Texture2D>("Menu/defaultPlayerPortrait");
             winTexture = content.Load<Texture2D>("menu/levelFinish");
             // Shows the menu reticule while this screen is up; choosing Rematch turns it off
             // again.
             Reticule.Instance.DrawReticule = true;


        }
        /// <summary>
        /// Constructor.
        /// </summary>
        public GameLevelCompleteScreen(GamePlayer playerWon)
            : base("", false)
        {
            // Marked as a popup so it is drawn on top of the gameplay screen beneath it.
            IsPopup = true;

            winningPlayer = playerWon;
            // Losers are every player in the manager's list at this moment except the winner, so
            // later changes to that list don't reach this screen.
            foreach (GamePlayer player in PlayerManager.Instance.Players)
            {
                if (player != winningPlayer)
                {
                    losingPlayers.Add(player);
                }
            }

            rematchMenuEntry.Selected += RematchGameMenuEntrySelected;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;

            // Both buttons get fixed screen coordinates, with Exit to the left of Rematch,
            // matching the left/right navigation in HandleInput.
            rematchMenuEntry.ManualPosition = true;
            quitGameMenuEntry.ManualPosition = true;

            rematchMenuEntry.Position = new Vector2(800,630);
            quitGameMenuEntry.Position = new Vector2(580,600);

            // Exit is added first, so it gets index 0 and is selected by default. Rematch gets
            // index 1, and pressing Left on Exit wraps round to Rematch.
            MenuEntries.Add(quitGameMenuEntry);
            MenuEntries.Add(rematchMenuEntry);
        }

        void RematchGameMenuEntrySelected(object sender, EventArgs e)
        {
            // Starts a new GameplayScreen through the loading screen and hides the reticule again.
            LoadingScreen.Load(ScreenManager, false, true, new GameplayScreen());
            Reticule.Instance.DrawReticule = false;
        }

        void QuitGameMenuEntrySelected(object sender, EventArgs e)
        {
            // Exit doesn't leave right away. It pushes a confirmation box, and only its Yes event
            // is handled here.
            ConfirmationScreen confirmQuitMessageBox = new ConfirmationScreen("Are you sure you want to quit this game?");

            confirmQuitMessageBox.Yes += ConfirmQuitMessageBoxAccepted;
            ScreenManager.AddScreen(confirmQuitMessageBox);
        }


        void ConfirmQuitMessageBoxAccepted(object sender, EventArgs e)
        {
            // Leaving loads the background gameplay screen with the main menu on top.
            LoadingScreen.Load(ScreenManager, false, false, new BackgroundGameplayScreen(), new MainMenuScreen());
        }
        #endregion

        #region Handle Input
        /// <summary>
        /// Overrides the base ExitScreen behaviour so that B/Back asks for the same confirmation as
        /// Exit instead of closing the popup.
        /// </summary>
        protected override void OnCancel()
        {
            QuitGameMenuEntrySelected(null,null);
        }

        public override void HandleInput(InputState input)
        {

            // Hover selection. isMenuCollision is not overridden in this class, so the base
            // version returns false and this loop never changes the selection.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                if (isMenuCollision(i))
                {
                    selectedEntry = i;
                }
            }

            if (NorvoTra.Game.GameInputManager.Instance.WasButtonPressed(Buttons.LeftThumbstickLeft) ||
                NorvoTra.Game.GameInputManager.Instance.WasButtonPressed(Buttons.DPadLeft))
            {
                // Left from index 0 becomes -1 and wraps to Count - 1. Right past the last index
                // wraps to 0.
                selectedEntry--;

                if (selectedEntry < 0)
                {
                    selectedEntry = menuEntries.Count - 1;
                }
            }

            if (NorvoTra.Game.GameInputManager.Instance.WasButtonPressed(Buttons.LeftThumbstickRight) ||
                NorvoTra.Game.GameInputManager.Instance.WasButtonPressed(Buttons.DPadRight))
            {
                selectedEntry++;

                if (selectedEntry >= menuEntries.Count)
                {
                    selectedEntry = 0;
                }
            }

            if (NorvoTra.Game.GameInputManager.Instance.WasButtonPressed(Buttons.A) ||
                NorvoTra.Game.GameInputManager.Instance.WasButtonPressed(Buttons.Start))
            {
                // The global check only says that A or Start went down. This loop finds the first
                // connected pad, in index order, whose own state shows a new press and passes that
                // pad on. If none does, nothing is chosen this frame.
                for (int i = 0; i < 4; i++)
                {
                    if (GamePad.GetState((PlayerIndex)i).IsConnected)
                    {
                        if (inputs[i].IsNewButtonPress(Buttons.A)
                            || inputs[i].IsNewButtonPress(Buttons.Start))
                        {
                            OnSelectEntry(selectedEntry, (PlayerIndex)i);
                            return;
                        }
                    }
                }
            }
            else if (input.MenuSelectMouse)
            {
                if (isMenuCollision(selectedEntry))
                {
                    this.OnSelectEntry(selectedEntry);
                }
            }
            else if (NorvoTra.Game.GameInputManager.Instance.WasButtonPressed(Buttons.B) ||
                NorvoTra.Game.GameInputManager.Instance.WasButtonPressed(Buttons.Back))
            {
                OnCancel();
            }
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Draws the level complete screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Dims whatever is behind the popup to two-thirds of the current transition alpha.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            // Besides drawing the buttons in its own batch, base.Draw assigns spriteBatch and
            // font, which the code below needs.
            base.Draw(gameTime);


            string playerName = winningPlayer.PlayerName;
            Vector2 size = font.MeasureString(playerName);

            spriteBatch.Begin();

            titlePosition = new Vector2(400, 100);
            titleOrigin = Vector2.Zero;
            titleColor = new Color((byte)255, (byte)255, (byte)255, TransitionAlpha);

            titlePosition.Y -= transitionOffset * 100;
            // Half the winner's name width is used as the text origin, so the name is centred on x
            // = 280 under the portrait.
            titleOrigin.X = size.X / 2;

            // The level-finish texture is drawn first as a full backdrop, so the portraits and
            // text go on top of it.
            spriteBatch.Draw(winTexture, Vector2.Zero, Color.White);

            // A missing or disposed portrait falls back to the default image and the label
            // "Player".
            if (winningPlayer.PlayerPortrait != null && !winningPlayer.PlayerPortrait.IsDisposed)
            {
                spriteBatch.Draw(winningPlayer.PlayerPortrait, new Vector2(260, 460), Color.White);
                DrawText(font, playerName, new Vector2(280,530), titleColor, 0, titleOrigin, titleScale);
             
            }
            else
            {
                spriteBatch.Draw(defaultPortrait, new Vector2(260, 460), Color.White);
                DrawText(font, "Player", new Vector2(280, 530), titleColor, 0, titleOrigin, titleScale);
            }

            // Only the Y value of 200 survives from here. The loop sets X again for every loser
            // row.
            Vector2 namePosition = titlePosition;
            namePosition.Y = 200;

            // Draw Losers here

            for (int i = 0; i < losingPlayers.Count; i++)
            {
                playerName = losingPlayers[i].PlayerName;
                size = font.MeasureString(playerName);
                // X is set again for each row because it was shifted right to place the previous
                // portrait.
                namePosition.X = 1000;
                namePosition.X -= size.X / 2;
                titleOrigin.X = size.X / 2;
                // With the origin at half the text size, the name ends at x = 1000 and is centred
                // vertically on the row. For a 120 px wide name, the position is 940 and the
                // origin 60, so the text spans 880 to 1000. The portrait then goes at 940 + 60 +
                // 70 = 1070.
                titleOrigin.Y = size.Y / 2;

                if (losingPlayers[i].PlayerPortrait != null && !losingPlayers[i].PlayerPortrait.IsDisposed)
                {

                    DrawText(font, playerName, namePosition, titleColor, 0, titleOrigin, titleScale);
                    namePosition.X += (titleOrigin.X + 70);
                    // The portrait is drawn centred on its own middle at 70% scale, and each row
                    // moves down 70 px.
                    spriteBatch.Draw(losingPlayers[i].PlayerPortrait, namePosition, null, Color.White, 0.0f, new Vector2(losingPlayers[i].PlayerPortrait.Width / 2, losingPlayers[i].PlayerPortrait.Height / 2), .7f, SpriteEffects.None, 0);
                    namePosition.Y += 70;
                }
                else
                {
                    // Same layout as the branch above, but the "Player" label is measured again so
                    // its width, not the real name's, sets where it sits.
                    playerName = "Player";
                    size = font.MeasureString(playerName);
                    namePosition.X = 1000;
                    namePosition.X -= size.X / 2;
                    titleOrigin.X = size.X / 2;
                    titleOrigin.Y = size.Y / 2;
                    DrawText(font, playerName, namePosition, titleColor, 0, titleOrigin, titleScale);
                    namePosition.X += titleOrigin.X + 70;
                    spriteBatch.Draw(defaultPortrait, namePosition, null, Color.White, 0.0f, new Vector2(defaultPortrait.Width / 2, defaultPortrait.Height / 2), .7f, SpriteEffects.None, 0);
                    namePosition.Y += 70;
                }
            }
            spriteBatch.End();

        }
        #endregion


    }
}
