/*
 * Turns a menu entry into a cycling option picker built from a list of strings, an index into it,
 * and a child MenuEntry called right. Pressing right steps the index forward, wrapping at the end.
 * Selecting the entry itself does nothing, because OnSelectEntry is overridden empty, so cycling
 * happens only through right. Update copies the current option into Text and places right beside
 * this entry's button. Draw renders the button, option text and AdditionalText in the small font,
 * or a dimmed locked version. Update and Draw read buttonTexture's width and the current option,
 * so LoadButtonContents and at least one AddEntry must come first.
 */
namespace GameStateManagement
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using NorvoTra.System;

    public class MenuEntryMultiSelect : MenuEntry
    {
        #region Fields
        List<string> options = new List<string>();
        /// <summary>
        /// Created with empty text and wired to right_Selected in the constructor. It has no
        /// textures until LoadButtonContents runs.
        /// </summary>
        MenuEntry right = new MenuEntry("");
        int currentEntry = 0;
        int buttonTextDistance = 100;
        /// <summary>
        /// While true, right_Selected ignores presses and Draw shows the locked look in place of
        /// the options.
        /// </summary>
        private bool locked = false;
        #endregion

        public bool Locked
        {
            get { return locked; }
            set { locked = value; }
        }

        public MenuEntry Right
        {
            get { return right; }
            set { right = value; }
        }

        public int ButtonTextDistance
        {
            get { return buttonTextDistance; }
            set { buttonTextDistance = value; }
        }

        public override void LoadButtonContents(ContentManager content, string buttonImagePath, string buttonHoverImagePath)
        {
            base.LoadButtonContents(content, buttonImagePath, buttonImagePath);

            // Update supplies the round button's position, so it is marked as manually positioned
            // to keep its own Draw from overwriting Position.
            right.LoadButtonContents(content, "Menu/round_btn_UP", "Menu/round_btn_Down");
            right.ManualPosition = true;
        }
        
        public MenuEntryMultiSelect()
            : base("")
        {
            // Subscribed only here, so an entry assigned later through Right is not wired to
            // right_Selected.
            right.Selected += new EventHandler<EventArgs>(right_Selected);
        }

        public string GetSelectedEntry()
        {
            // The List indexer throws when there are no options, since currentEntry is then 0.
            return options[currentEntry];
        }

        public void SetDefaultEntry(int index)
        {
            // An index at or past the end is ignored and the current choice is kept.
            if (index < options.Count)
            {
                currentEntry = index;

            }
        }

        public void AddEntry(params string[] entries)
        {
            foreach (string entry in entries)
                options.Add(entry);
        }

        public void RemoveEntry(string entry)
        {
            // Removes only the first matching string. When an earlier option is removed,
            // currentEntry keeps its number and now points at the option that followed the chosen
            // one.
            options.Remove(entry);
            // Removing the last option while it is selected wraps the choice to the first.
            if (currentEntry >= options.Count)
                currentEntry = 0;
        }


        /// <summary>
        /// Overrides the base so selecting this entry raises no Selected event and plays no sound.
        /// </summary>
        protected internal override void OnSelectEntry()
        {
        }
        /// <summary>
        /// Updates the menu entry.
        /// </summary>
        public override void Update(GameScreen screen, bool isSelected, GameTime gameTime)
        {
            // The base call handles the fade and takes dimensions from the texture. Text is then
            // refreshed from the list every frame, so setting Text directly only lasts until the
            // next Update.
            base.Update(screen, isSelected, gameTime);
            this.Text = this.options[currentEntry];

            // Integer half width minus 18 puts right near this entry's right edge. For example, a
            // 300-pixel texture gives an offset of (132, -2) from the centre.
            right.Position = position + new Vector2(buttonTexture.Width / 2 - 18, -2);
        }

        private void right_Selected(object sender, EventArgs e)
        {
            if (locked)
                return;
            // Wraps forward: with three options, index 2 goes back to 0.
            currentEntry++;
            if (currentEntry >= this.options.Count)
            {
                currentEntry = 0;
            }
            Text = this.options[currentEntry];
        }
        private void left_Selected(object sender, EventArgs e)
        {
            if (locked)
                return;
            currentEntry--;
            if (currentEntry < 0)
            {
                currentEntry = this.options.Count - 1;
            }
            Text = this.options[currentEntry];
        }

        public void Random()
        {
            // Next(0, Count) yields 0 to Count - 1, so any option can be picked.
            currentEntry = RandomManager.Instance.Random.Next(0, options.Count);
            Text = options[currentEntry];
        }

        public override void Draw(GameScreen screen, Vector2 positionPassedIn, bool isSelected, GameTime gameTime)
        {
            //if it's not manually positioned, set it to the passed in value
            if (!manualPosition)
                position = positionPassedIn;
            dimensions = screen.ScreenManager.Font.MeasureString(Text);
            if (buttonTexture != null)
            {
                dimensions.X = buttonTexture.Width;
                dimensions.Y = buttonTexture.Height;
            }

            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.SmallFont;

            Vector2 origin = new Vector2(position.X, position.Y);
            // Option text starts a sixth of the texture width right of centre and 13 pixels up: 50
            // pixels for a 300-pixel texture. AdditionalText starts half the width less 10 to the
            // left of centre, which is 140 pixels for the same texture.
            origin.X = origin.X + (buttonTexture.Width / 6);
            origin.Y -= 13;
            Vector2 additionalTextPosition = new Vector2(position.X, position.Y);
            additionalTextPosition.X = additionalTextPosition.X - ((buttonTexture.Width / 2) - 10);
            additionalTextPosition.Y -= 13;

            if (!locked)
            {
                // Uses the base scale, not displayScale, so Update's pulse does not show on this
                // entry.
                spriteBatch.Draw(buttonTexture,
                     position,
                     null,
                     new Color((byte)255, (byte)255, (byte)255, screen.TransitionAlpha),
                     0,
                     new Vector2(buttonTexture.Width / 2, buttonTexture.Height / 2),
                     scale,
                     SpriteEffects.None,
                     0);
                if (displayText)
                {
                    spriteBatch.DrawString(font, text,
                        new Vector2(origin.X + 2, origin.Y + 2),
                                      new Color(shadowColor.R, shadowColor.G, shadowColor.B, screen.TransitionAlpha), 0, Vector2.Zero,
                                      scale, SpriteEffects.None, 0);
                    spriteBatch.DrawString(font, text, origin,
                                          new Color(textColor.R, textColor.G, textColor.B, screen.TransitionAlpha), 0, Vector2.Zero,
                                          scale, SpriteEffects.None, 0);
                }
                spriteBatch.DrawString(font, this.additionalText, additionalTextPosition,
                                              new Color((byte)105, (byte)227, (byte)242, screen.TransitionAlpha), 0, Vector2.Zero,
                                              scale, SpriteEffects.None, 0);

            }
            else
            {
                // Locked look: the texture is tinted dark grey, and fixed strings replace both the
                // option and AdditionalText.
                spriteBatch.Draw(buttonTexture,
                     position,
                     null,
                     new Color((byte)50, (byte)50, (byte)50, screen.TransitionAlpha),
                     0,
                     new Vector2(buttonTexture.Width / 2, buttonTexture.Height / 2),
                     scale,
                     SpriteEffects.None,
                     0);

                if (displayText)
                {
                    spriteBatch.DrawString(font, "Locked",
                        new Vector2(origin.X + 2, origin.Y + 2),
                                      new Color(shadowColor.R, shadowColor.G, shadowColor.B, screen.TransitionAlpha), 0, Vector2.Zero,
                                      scale, SpriteEffects.None, 0);
                    spriteBatch.DrawString(font, "Locked", origin,
                                          new Color(textColor.R, textColor.G, textColor.B, screen.TransitionAlpha), 0, Vector2.Zero,
                                          scale, SpriteEffects.None, 0);
                }
                spriteBatch.DrawString(font, "Buy Neo Terra to unlock", additionalTextPosition,
                                            new Color((byte)105, (byte)227, (byte)242, screen.TransitionAlpha), 0, Vector2.Zero,
                                            scale, SpriteEffects.None, 0);
            }
        }
    }
}
