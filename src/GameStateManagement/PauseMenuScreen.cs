/*
 * Shows a popup pause menu over the game with Resume, Restart, Controls and Quit buttons placed at
 * fixed screen positions. The constructor wires each entry's Selected event to a handler, and
 * LoadContent later gives those same entry fields their button textures. Resume and Back close the
 * menu, Controls pushes a help screen, Restart reloads gameplay, and Quit goes through a
 * confirmation screen. Draw darkens the frame, renders a private background screen and the
 * entries, then the "paused" title. HandleInput merges mouse hover with gamepad navigation, so the
 * mouse can change the selection before the pad moves it in the same call.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using NorvoTra.Game;
using NorvoTra.System;

namespace GameStateManagement
{
    /// <summary>
    /// The pause menu comes up over the top of the game,
    /// giving the player options to resume or quit.
    /// </summary>
    class PauseMenuScreen : MenuScreen
    {
        #region Initialization

        /// <summary>
        /// Title texture loaded in LoadContent and drawn in Draw, centred horizontally at y = 50.
        /// </summary>
        Texture2D paused;
        string gameType;
        /// <summary>
        /// Entries are fields rather than locals because the constructor wires their events and
        /// LoadContent later loads their textures.
        /// </summary>
        MenuEntry resumeGameMenuEntry = new MenuEntry("Resume");
        MenuEntry restartGameMenuEntry = new MenuEntry("Restart");
        MenuEntry helpGameMenuEntry = new MenuEntry("Controls");
        MenuEntry buyNowGameMenuEntry = new MenuEntry("Buy Now");
        MenuEntry quitGameMenuEntry = new MenuEntry("Quit");
        /// <summary>
        /// This background screen is not added to the screen manager; LoadContent hands it this
        /// screen's content and screen manager, and Draw draws it directly, so it appears inside
        /// the pause menu.
        /// </summary>
        BackgroundScreen bg = new BackgroundScreen("Menu/background", false);
        /*
         * Constructor.
         */
        public PauseMenuScreen(string gameType)
            : base("", false)
        {
            this.gameType=gameType;
            // Marks the screen as a popup so it is layered over the game instead of replacing it.
            IsPopup = true;
            // The reticule is turned on while the menu is open; OnCancel turns it off again.
            Reticule.Instance.DrawReticule = true;
            // Create our menu entries.


            resumeGameMenuEntry.Selected += new EventHandler<EventArgs>(ResumeGameMenuEntrySelected);
            quitGameMenuEntry.Selected += new EventHandler<EventArgs>(QuitGameMenuEntrySelected);
            restartGameMenuEntry.Selected += new EventHandler<EventArgs>(RestartGameMenuEntrySelected);
            buyNowGameMenuEntry.Selected += new EventHandler<EventArgs>(BuyMenuEntrySelected);
            helpGameMenuEntry.Selected += new EventHandler<EventArgs>(HelpMenuEntrySelected);
            // The four placed entries use the absolute coordinates below instead of an automatic
            // layout.
            resumeGameMenuEntry.ManualPosition = true;
            restartGameMenuEntry.ManualPosition = true;
            quitGameMenuEntry.ManualPosition = true;
            helpGameMenuEntry.ManualPosition = true;
            // Left to right on screen the order is Controls (280), Restart (510), Resume (740),
            // Quit (970), with y alternating between 550 and 530.
            resumeGameMenuEntry.Position = new Vector2(740f, 550f);
            restartGameMenuEntry.Position = new Vector2(510f, 530f);
            helpGameMenuEntry.Position = new Vector2(280f, 550f);
            quitGameMenuEntry.Position = new Vector2(970f, 530f);
            // List order sets the indices that selectedEntry uses: 0 Resume, 1 Quit, 2 Controls, 3
            // Restart. Pressing down from Resume therefore selects Quit, not the button beside it
            // on screen.
            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(quitGameMenuEntry);
            MenuEntries.Add(helpGameMenuEntry);
            MenuEntries.Add(restartGameMenuEntry);
        }

        /*
         * Handler for when the user has chosen to resume.
         */
        void ResumeGameMenuEntrySelected(object sender, EventArgs e)
        {
            // if no controller is disconnected, exit back to game
            if (PlayerManager.Instance.IsThereAControllerDisconnected() == false)
            {
                // The menu only closes when every controller is connected; otherwise the press is
                // ignored and the pause menu stays up.
                OnCancel();
            }
        }

        /*
         * Handler for when the user has cancelled the menu.
         */
        protected override void OnCancel()
        {
            base.OnCancel();
            // Runs after the base cancel so the reticule that the constructor enabled is hidden
            // whenever the menu is dismissed.
            Reticule.Instance.DrawReticule = false;
        }

        #endregion

        void HelpMenuEntrySelected(object sender, EventArgs e)
        {
            // The help screen is pushed on top, and this pause menu stays beneath it.
            ScreenManager.AddScreen(new HelpScreen());
        }
        #region Handle Input

        /// <summary>
        /// Event handler for when the Buy Now menu entry is selected.
        /// </summary>
        void BuyMenuEntrySelected(object sender, EventArgs e)
        {
        }

        void ControlsMenuEntrySelected(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Event handler for when the Restart Game menu entry is selected.
        /// </summary>
        void RestartGameMenuEntrySelected(object sender, EventArgs e)
        {
            // Restart builds a new GameplayScreen through the loading screen instead of resetting
            // the current one, and it asks for no confirmation.
            LoadingScreen.Load(ScreenManager, false,false,new GameplayScreen());
        }
        /// <summary>
        /// Event handler for when the Quit Game menu entry is selected.
        /// </summary>
        void QuitGameMenuEntrySelected(object sender, EventArgs e)
        {
            // Quitting is not immediate: a confirmation screen is pushed, and only its Yes event
            // is handled here.
            ConfirmationScreen confirmationScreen= new ConfirmationScreen("Are you sure you want to quit this game?");
            confirmationScreen.Yes+=ConfirmQuitMessageBoxAccepted;
            ScreenManager.AddScreen(confirmationScreen);
        }
        public override void LoadContent()
        {
            base.LoadContent();
            // The background screen shares this screen's content manager and screen manager, so
            // both are set before its LoadContent runs.
            bg.Content = content;
            bg.ScreenManager = ScreenManager;
            bg.LoadContent();

            // Resume and Controls use the regular up/down button pair; Restart, Quit and Buy Now
            // use the "rev" pair.
            resumeGameMenuEntry.LoadButtonContents(content, "menu/button_up", "menu/button_down");
            restartGameMenuEntry.LoadButtonContents(content, "menu/button_rev_up", "menu/button_rev_down");
            helpGameMenuEntry.LoadButtonContents(content, "menu/button_up", "menu/button_down");
            quitGameMenuEntry.LoadButtonContents(content, "menu/button_rev_up", "menu/button_rev_down");
            buyNowGameMenuEntry.LoadButtonContents(content, "menu/button_rev_up", "menu/button_rev_down");
            paused = content.Load<Texture2D>("menu/paused");

        }
        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to exit" message box.
        /// </summary>
        void ConfirmQuitMessageBoxAccepted(object sender, EventArgs e)
        {
                // On Yes the loading screen brings up a background gameplay screen with the main
                // menu over it.
                LoadingScreen.Load(ScreenManager, false,false,
                                              new BackgroundGameplayScreen(),
                                              new MainMenuScreen());
        }



        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Update the menu.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            bool istrialMode = false;
            // Checked on every update, so the entry below is removed as soon as the game is not in
            // trial mode.
            istrialMode = Guide.IsTrialMode;
            // The Contains check keeps Remove from running on every later frame once the entry is
            // gone.
            if (!istrialMode && MenuEntries.Contains(buyNowGameMenuEntry))
            {
                MenuEntries.Remove(buyNowGameMenuEntry);
            }

        }

        public override void Draw(GameTime gameTime)
        {
            // Integer math on the byte alpha: at full alpha 255 * 2 / 3 = 170, about 67%
            // darkening.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha *2/3); // 67%

            // The background is drawn over the darkened frame before base.Draw, so the entries
            // appear on top of it.
            bg.Draw(gameTime,TransitionAlpha);
            base.Draw(gameTime);

            // The title uses its own batch after the entries. For example, a 1280-wide screen and
            // a 400-pixel texture put it at x = 640 - 200 = 440. Its alpha follows TransitionAlpha
            // so it fades with the screen.
            spriteBatch.Begin();
            spriteBatch.Draw(paused,
                new Vector2(ResolutionManager.Instance.ScreenWidth/2 - paused.Width/2,50),
                new Color((byte)255, (byte)255, (byte)255, TransitionAlpha)
                );
            spriteBatch.End();
            
        }

        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Every entry under the mouse sets the selection; if several overlap, the highest
            // index wins.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                if (isMenuCollision(i))
                {
                    selectedEntry = i;
                }
            }
            // Move to the previous menu entry?
            if (GameInputManager.Instance.WasButtonPressed(Buttons.DPadUp)
                || GameInputManager.Instance.WasButtonPressed(Buttons.LeftThumbstickUp))
            {
                selectedEntry--;

                // Wraps from the first entry to the last, e.g. from 0 to 3 with four entries.
                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
            }

            // Move to the next menu entry?
            if (GameInputManager.Instance.WasButtonPressed(Buttons.DPadDown)
                || GameInputManager.Instance.WasButtonPressed(Buttons.LeftThumbstickDown))
            {
                selectedEntry++;

                // Wraps past the last entry back to 0.
                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
            }

            // "A" or "Start" triggers a menu select.
            if (GameInputManager.Instance.WasButtonPressed(Buttons.A)
                || GameInputManager.Instance.WasButtonPressed(Buttons.Start))
            {
                // The global press check does not tell which pad pressed, so each connected pad is
                // checked and the first with a new A or Start press passes its PlayerIndex on. If
                // none matches, nothing is selected.
                for (PlayerIndex pI = PlayerIndex.One; pI <= PlayerIndex.Four; pI++)
                {
                    if (GamePad.GetState(pI).IsConnected)
                    {
                        if (this.inputs[(int)pI].IsNewButtonPress(Buttons.A) ||
                            this.inputs[(int)pI].IsNewButtonPress(Buttons.Start)
                            )
                        {
                            OnSelectEntry(selectedEntry, pI);
                            return;
                        }
                    }
                }    
            }
            else if (input.MenuSelectMouse)
            {
                // A click selects only while the pointer is still over the selected entry.
                if (isMenuCollision(selectedEntry))
                {
                    OnSelectEntry(selectedEntry);
                }
            }
            // Otherwise pressing "B" triggers a menu back.
            else if (GameInputManager.Instance.WasButtonPressed(Buttons.B) ||
                     GameInputManager.Instance.WasButtonPressed(Buttons.Back))
            {
                // Unlike the Resume entry, this path does not check for disconnected controllers
                // before closing.
                OnCancel();
            }
        }

        #endregion
    }
}
