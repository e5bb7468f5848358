/*
 * Draws and animates one selectable menu button: an optional button texture with a hover variant,
 * plus centred text with a drop shadow. Each frame Update moves a 0 to 1 selection fade and
 * derives displayScale from it. While selected, displayScale pulses; when deselected, it shrinks
 * back to the base scale. Draw then uses displayScale for the texture but draws text at scale 1.
 * Draw overwrites Position with the value passed in unless ManualPosition is set. Selection
 * reaches listeners through OnSelectEntry, which raises Selected and plays a sound only while the
 * entry is active.
 */
namespace GameStateManagement
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using NorvoTra.System;


    public class MenuEntry
    {

        protected string text;
        /// <summary>
        /// Runs from 0 (fully deselected) to 1 (fully selected). Update moves it by half the
        /// elapsed seconds per frame, so a full fade takes two seconds of game time.
        /// </summary>
        protected float selectionFade;
        /// <summary>
        /// Update replaces this with the button texture's width and height on every active frame,
        /// so a value set from outside only lasts while no texture is loaded.
        /// </summary>
        protected Vector2 dimensions = Vector2.Zero;
        protected string data;
        protected bool displayText = true;
        protected bool active = true;
        protected float scale = 1f;
        /// <summary>
        /// Centre point for both the texture and the text. Draw overwrites it on every call unless
        /// manualPosition is true.
        /// </summary>
        protected Vector2 position;
        protected Color textColor = Color.White;
        protected Color shadowColor = new Color(155, 101, 0);
        protected Color selectedColor = Color.White;
        protected Color regularColor = Color.Gray;
        /// <summary>
        /// buttonTexture is drawn while unselected and buttonHover while selected. Draw only draws
        /// either one when buttonTexture is loaded and not disposed.
        /// </summary>
        protected Texture2D buttonTexture;
        protected Texture2D buttonHover;
        protected bool manualPosition = false;
        /// <summary>
        /// When true, Update holds displayScale at fixed values instead of pulsing it.
        /// </summary>
        protected bool noSelectAnimation = false;
        /// <summary>
        /// Offset added to position for both the texture and the text when drawing.
        /// </summary>
        protected Vector2 addedPosition = Vector2.Zero;
        protected string additionalText;
        protected bool bigFont = false;
        /// <summary>
        /// The scale actually applied to the button texture. Update derives it from scale and the
        /// selection state, while scale stays the base value.
        /// </summary>
        protected float displayScale = 1f;
        protected PlayerIndex playerIndex;

        #region Properties

        public bool Active
        {
            get { return this.active; }
            set { this.active = value; }
        }

        public Color SelectedColor
        {
            get { return this.selectedColor; }
            set { this.selectedColor = value; }
        }

        public Color RegularColor
        {
            get { return this.regularColor; }
            set { this.regularColor = value; }
        }

        public Color ShadowColor
        {
            get { return this.shadowColor; }
            set { this.shadowColor = value; }
        }

        public Color TextColor
        {
            get { return this.textColor; }
            set { this.textColor = value; }
        }

        public bool NoSelectAnimation
        {
            get { return this.noSelectAnimation; }
            set { this.noSelectAnimation = value; }
        }

        public bool ManualPosition
        {
            get { return this.manualPosition; }
            set { this.manualPosition = value; }
        }

        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
            set { playerIndex = value; }
        }

        public bool DisplayText
        {
            get { return this.displayText; }
            set { this.displayText = value; }
        }

        public string AdditionalText
        {
            get { return this.additionalText; }
            set { this.additionalText = value; }
        }
        /// <summary>
        /// Gets or sets the text of this menu entry.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }


        /// <summary>
        /// Gets or sets the position at which to draw this menu entry.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Vector2 Dimensions
        {
            get
            {
                return dimensions;
            }
            set
            {
                dimensions = value;
            }
        }

        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }
        public bool BigFont
        {
            get { return bigFont; }
            set { bigFont = value; }
        }

        #endregion

        #region Events


        public event EventHandler<EventArgs> Selected;


        #endregion

        #region Methods

        /// <summary>
        /// An inactive entry swallows the selection: no event is raised and no sound plays.
        /// Listeners run before the sound, so a handler that throws also stops the sound.
        /// </summary>
        protected internal virtual void OnSelectEntry()
        {
            if (!this.active)
                return;
            if (Selected != null)
                Selected(this, EventArgs.Empty);

            AudioManager.Instance.Play("Sound/menu_select");
        }

        /// <summary>
        /// Both textures load through the given ContentManager. Once loaded, the normal texture's
        /// size drives Update's dimensions and GetHeight.
        /// </summary>
        public virtual void LoadButtonContents(ContentManager content, string buttonImagePath, string buttonHoverImagePath)
        {
            buttonTexture = content.Load<Texture2D>(buttonImagePath);
            buttonHover = content.Load<Texture2D>(buttonHoverImagePath);
        }

        /// <summary>
        /// Constructs a new menu entry with the specified text.
        /// </summary>
        public MenuEntry(string text)
        {
            this.text = text;
        }

        public MenuEntry(string text, string additionalText)
        {
            this.text = text;
            this.additionalText = additionalText;
        }

        public string Data
        {
            get { return this.data; }
            set { this.data = value; }
        }
        /// <summary>
        /// Updates the menu entry.
        /// </summary>
        public virtual void Update(GameScreen screen, bool isSelected, GameTime gameTime)
        {
            // An inactive entry returns here, which freezes its fade, displayScale and dimensions
            // at their last values.
            if (!active)
                return;
            if (buttonTexture != null)
            {
                dimensions.X = buttonTexture.Width;
                dimensions.Y = buttonTexture.Height;
            }

            // When the menu selection changes, entries gradually fade between
            // their selected and deselected appearance, rather than instantly
            // popping to the new state.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds / 2;

            // In this mode, selection keeps displayScale at no less than scale + 0.1 (scale 1
            // holds at 1.1). Deselection gives exactly scale, because the Min of scale plus a
            // positive amount and scale is scale. selectionFade still fades as usual.
            if (noSelectAnimation)
            {
                if (isSelected)
                {
                    selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
                    displayScale = Math.Max(displayScale - fadeSpeed * 10, scale + .1f);
                }
                else
                {
                    selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
                    displayScale = Math.Min(scale + fadeSpeed * 10, scale);
                }
                return;
            }
            if (isSelected)
            {
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
                // sin(t*6)+1 swings between 0 and 2 about once every 1.05 seconds. With scale 1
                // and a full fade, displayScale pulses between 1.0 and 1.1. Halfway through the
                // fade the peak is only 1.05.
                float pulse = (float)(Math.Sin(gameTime.TotalGameTime.TotalSeconds * 6) + 1);
                displayScale = scale + (pulse *  .05f * selectionFade);
            }
            else
            {
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
                // Shrinks by five times the elapsed seconds per frame until it reaches scale, so
                // going from 1.1 back to 1.0 takes 0.02 seconds of game time.
                displayScale = Math.Max(displayScale - fadeSpeed * 10, scale);
            }
        }

        /// <summary>
        /// Draws the menu entry. This can be overridden to customize the appearance.
        /// Positon is just used if the entry isn't set with a default
        /// </summary>
        public virtual void Draw(GameScreen screen, Vector2 positionPassedIn, bool isSelected, GameTime gameTime)
        {

            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font;
            // bigFont picks the larger font for drawing here and for the height GetHeight reports.
            if (bigFont)
                font = screenManager.BigFont;
            else
                font = screenManager.Font;
            //if it's not manually positioned, set it to the passed in value
            if (!manualPosition)
                position = positionPassedIn;

            Color color = selectedColor;
            Texture2D temp = null;


            if (isSelected)
            {
                temp = buttonHover;
            }
            else
            {
                temp = buttonTexture;
            }

            // Only the alpha comes from the screen's transition, so the button fades with the
            // screen and keeps selectedColor's red, green and blue.
            color = new Color(color.R, color.G, color.B,
                                screen.TransitionAlpha);
            // The check looks only at buttonTexture. A selected entry then draws buttonHover,
            // centred on the hover texture's own half width and height and scaled by displayScale.
            if (buttonTexture != null && !(buttonTexture.IsDisposed))
            {
                spriteBatch.Draw(
                     temp,
                     this.position + this.addedPosition,
                     null,
                     color,
                     0,
                     new Vector2(temp.Width / 2, temp.Height / 2),
                     displayScale,
                     SpriteEffects.None,
                     0);
            }
            
            
            // Draw text, centered on the middle of the line.
            Vector2 origin = new Vector2(this.position.X + this.addedPosition.X, this.position.Y + this.addedPosition.Y);
            // Subtracting half the measured size puts the text's centre on the drawing point: text
            // 120 by 30 at (400, 300) starts at (340, 285).
            origin.X -= (font.MeasureString(text).X / 2);
            origin.Y -= (font.MeasureString(text).Y / 2);
            if (displayText)
            {
                // The shadow goes first, 2 pixels right and down, so the main text covers it.
                spriteBatch.DrawString(font, text,
                    new Vector2(origin.X + 2, origin.Y + 2),
                                  new Color(shadowColor.R, shadowColor.G, shadowColor.B, screen.TransitionAlpha), 0, Vector2.Zero,
                                  1, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, text, origin,
                                      new Color(textColor.R, textColor.G, textColor.B, screen.TransitionAlpha), 0, Vector2.Zero,
                                      1, SpriteEffects.None, 0);
            }
        }


        /// <summary>
        /// Queries how much space this menu entry requires.
        /// </summary>
        public virtual int GetHeight(MenuScreen screen)
        {
            // Without a texture the height is the drawn font's line spacing; with one it is the
            // unscaled texture height.
            if (buttonTexture == null)
            {
                return (bigFont ? screen.ScreenManager.BigFont : screen.ScreenManager.Font).LineSpacing;
            }
            else
            {
                return buttonTexture.Height;
            }
        }
        #endregion
    }
}
