/*
 * Base class for menu screens. It holds the ordered MenuEntries list and the index of the selected
 * entry. Update refreshes a separate InputState for each connected gamepad and moves a per-pad
 * cursor with the left stick. It then tells each entry whether it is selected, which requires the
 * screen to be active. HandleInput reads those per-pad states, so they only change after Update
 * has run. It moves the selection up and down with wraparound, selects an entry with A/Start or
 * the mouse, and cancels with B/Back. Draw takes the sprite batch and fonts from the ScreenManager
 * every frame, then stacks the entries below a centred title.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
#endregion

namespace GameStateManagement
{
    /// <summary>
    /// Base class for screens that contain a menu of options. The user can
    /// move up and down to select an entry, or cancel to back out of the screen.
    /// </summary>
    public abstract class MenuScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Index into menuEntries. A value of -1 is guarded against when an entry is chosen.
        /// </summary>
        protected int selectedEntry = 0;

        /// <summary>
        /// Returns the live list, so entries added through this property are the ones that are
        /// updated and drawn.
        /// </summary>
        public IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }
        protected List<MenuEntry> menuEntries = new List<MenuEntry>();

        protected string menuTitle;
        /// <summary>
        /// Created in LoadContent only if nothing has assigned it yet, and unloaded in
        /// UnloadContent.
        /// </summary>
        protected ContentManager content;
        /// <summary>
        /// These three are null until the first Draw, which assigns them from the ScreenManager.
        /// </summary>
        protected SpriteBatch spriteBatch;
        protected SpriteFont font;
        protected SpriteFont bigFont;

        protected Vector2 position;

        /// <summary>
        /// Scaled by 100 to lift the title in Draw. For example, 0.5 moves it up 50 px.
        /// </summary>
        protected float transitionOffset;

        protected Vector2 titlePosition;
        protected Vector2 titleOrigin;
        protected Color titleColor;
        protected float titleScale = 1.0f;

        /// <summary>
        /// One input state per gamepad slot, 0 to 3. They are separate from the InputState passed
        /// to HandleInput.
        /// </summary>
        protected InputState[] inputs = new InputState[4];

        /// <summary>
        /// A cursor position for each pad, built up from stick movement in Update. Nothing here
        /// limits it to the screen.
        /// </summary>
        protected Vector2[] cursorPosition = new Vector2[4];

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuScreen(string menuTitle, bool playMusic)
        {
            this.menuTitle = menuTitle;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            // Fills every slot, so Update and HandleInput can index any of the four without
            // meeting null.
            for (int i = 0; i < inputs.Length; i++)
            {
                inputs[i] = new InputState();
            }
        }


        #endregion

        #region Overrides

        public override void LoadContent()
        {
            // A content manager that was already assigned is kept rather than replaced.
            if(content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
        }

        public override void UnloadContent()
        {
            // Assumes LoadContent has run, since content is only created there.
            content.Unload();
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Whether the pointer is over the given menu entry.
        /// </summary>
        protected virtual bool isMenuCollision(int menuEntry)
        {
            // Returns false, so hover selection and mouse select only work in subclasses that
            // override this.
            return false;
        }

        public override void HandleInput(InputState input)
        {
            // If several entries report a hit, the last one in the list wins.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                if (isMenuCollision(i))
                {
                    selectedEntry = i;
                }
            }

            if (NorvoTra.Game.GameInputManager.Instance.WasButtonPressed(Buttons.LeftThumbstickUp) ||
                NorvoTra.Game.GameInputManager.Instance.WasButtonPressed(Buttons.DPadUp))
            {
                selectedEntry--;

                // With three entries, Up from 0 gives -1 and wraps to 2. With no entries it wraps
                // to -1, which OnSelectEntry ignores.
                if (selectedEntry < 0)
                {
                    selectedEntry = menuEntries.Count - 1;
                }
            }

            if (NorvoTra.Game.GameInputManager.Instance.WasButtonPressed(Buttons.LeftThumbstickDown) ||
                NorvoTra.Game.GameInputManager.Instance.WasButtonPressed(Buttons.DPadDown))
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
                // Finds which connected pad made the new A/Start press so that pad's index is
                // recorded on the entry. The loop stops at the first match.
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
                // A mouse click only selects when the pointer is over the selected entry.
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

        #region Handle Events
        /// <summary>
        /// Handler for when the user has chosen a menu entry.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex)
        {
            // Reads the selectedEntry field; the entryIndex argument is not read. The check skips
            // -1 and indices past the end of the list.
            if (selectedEntry != -1 && menuEntries.Count > selectedEntry)
            {
                menuEntries[selectedEntry].OnSelectEntry();
            }
        }

        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex player)
        {
            if (entryIndex != -1 && menuEntries.Count > entryIndex)
            {
                // Records the pad that chose this entry before the entry's selection logic runs.
                menuEntries[entryIndex].PlayerIndex = player;
                menuEntries[entryIndex].OnSelectEntry();
            }
        }


        /// <summary>
        /// Handler for when the user has cancelled the menu.
        /// </summary>
        protected virtual void OnCancel()
        {
            ExitScreen();
        }

        protected void OnCancel(object sender, EventArgs e)
        {
        }
        #endregion

        #region Draw Text

        /// <summary>
        /// Draws a black shadow offset by (2, 2) and faded with TransitionAlpha, then the text
        /// itself. spriteBatch must already be between Begin and End.
        /// </summary>
        protected void DrawText(SpriteFont fontType, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale)
        {
            // Draw the text in black, slightly offset.
            spriteBatch.DrawString(fontType, text, new Vector2(position.X + 2, position.Y + 2),
                                   new Color((byte)0, (byte)0, (byte)0, TransitionAlpha), rotation, origin, scale, SpriteEffects.None, 0);

            // Draw the text itself in the specified color.
            spriteBatch.DrawString(fontType, text, position, color, rotation, origin, scale, SpriteEffects.None, 0);
        }

        /// <summary>
        /// The same shadow-then-text drawing, using the default menu font.
        /// </summary>
        protected void DrawText(string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale)
        {
            // Draw the text in black, slightly offset.
            spriteBatch.DrawString(font, text, new Vector2(position.X + 2, position.Y + 2),
                                   new Color((byte)0, (byte)0, (byte)0, TransitionAlpha), rotation, origin, scale, SpriteEffects.None, 0);

            // Draw the text itself in the specified color.
            spriteBatch.DrawString(font, text, position, color, rotation, origin, scale, SpriteEffects.None, 0);
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Switches the reticule to the menu style on every update while this screen runs.
            NorvoTra.Game.Reticule.Instance.SwitchReticule(NorvoTra.Game.ReticuleType.Menu);

            // Update the cursor positions
            Vector2 movementVector;

            for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
            {
                if (GamePad.GetState(i).IsConnected)
                {
                    inputs[(int)i].Update(i);
                    movementVector = inputs[(int)i].CurrentGamePadState.ThumbSticks.Left;

                    // At full stick deflection the cursor moves 5 px per update. Y is negated
                    // because pushing up gives a positive Y value while screen Y grows downward.
                    // For example, a stick value of (0.5, 0.4) moves the cursor by (2.5, -2).
                    movementVector.X *= 5;
                    movementVector.Y *= -5;

                    cursorPosition[(int)i] += movementVector;
                }
            }

            // Update each nested MenuEntry object.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                // An inactive screen shows no highlighted entry, even if selectedEntry points at
                // one.
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntries[i].Update(this, isSelected, gameTime);

            }
            NorvoTra.Game.Reticule.Instance.Update(gameTime);
        }


        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            spriteBatch = this.ScreenManager.SpriteBatch;
            font = this.ScreenManager.Font;
            bigFont = this.ScreenManager.BigFont;


            // Entries start at the horizontal centre of the screen, 150 px down.
            position = new Vector2(NorvoTra.System.ResolutionManager.Instance.ScreenWidth/2, 150);

            spriteBatch.Begin();

            // Draw each menu entry in turn.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry);

                menuEntry.Draw(this, position, isSelected, gameTime);

                // Each entry is placed below the previous one with a 10 px gap. For example, an
                // entry 40 px tall at y = 150 puts the next one at y = 200.
                position.Y += menuEntry.GetHeight(this) + 10;
            }

            Vector2 size = bigFont.MeasureString(menuTitle);
            // Centres the title horizontally from its measured width, 50 px from the top. It is
            // drawn after the entries in the same batch.
            titlePosition = new Vector2(NorvoTra.System.ResolutionManager.Instance.ScreenWidth/2 - size.X/2,50);
            titleColor = new Color((byte)255, (byte)255, (byte)255, TransitionAlpha);

            titlePosition.Y -= transitionOffset * 100;

            DrawText(bigFont, menuTitle, titlePosition, titleColor, 0f, Vector2.Zero, titleScale);

            spriteBatch.End();
        }

        #endregion
    }
}
