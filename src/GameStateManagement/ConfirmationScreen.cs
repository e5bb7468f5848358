/*
 * Shows a modal Yes/No prompt over the screens beneath it, built on MenuScreen's entry list. The
 * message constructor wires each button's Selected event to a handler that raises this screen's
 * Yes or No event and then exits the screen. HandleInput moves the highlight with mouse hover or
 * left/right input, confirms with A, Start or a mouse click, and cancels with B or Back. Draw dims
 * the backdrop, centers the message in a gradient box and draws both buttons at fixed positions.
 */
#region Using Statements
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using NorvoTra.Game;
#endregion

namespace GameStateManagement
{
    /// <summary>
    /// A popup screen that shows a message with Yes and No buttons and
    /// raises the matching event when one is chosen.
    /// </summary>
    public class ConfirmationScreen : MenuScreen
    {
        /// <summary>
        /// Both entries belong to this instance; the message constructor adds them to MenuEntries
        /// and subscribes to their Selected events.
        /// </summary>
        MenuEntry yesMenuEntry = new MenuEntry("Yes");
        MenuEntry noMenuEntry = new MenuEntry("No");
               
        //Line of Text Drawn for Screen
        string message;

        //Textures
        Texture2D gradientTexture;

        /// <summary>
        /// Raised with this screen as sender and empty arguments, just before the screen exits.
        /// </summary>
        public event EventHandler<EventArgs> Yes;
        public event EventHandler<EventArgs> No; 


        public override void UnloadContent() {            
            base.UnloadContent();
        }

        public override void LoadContent()
        {            
            base.LoadContent();
            // Each button gets its own pair of up and down textures, loaded after the base screen
            // has loaded its content.
            yesMenuEntry.LoadButtonContents(content, "menu/button_up", "menu/button_down");
            noMenuEntry.LoadButtonContents(content, "menu/button_rev_up", "menu/button_rev_down");
            
            //Load Gradient
            gradientTexture = content.Load<Texture2D>("Menu/gradient");
        }

        #region Construction 
        //Constructor
        public ConfirmationScreen():base("", false){}

        public ConfirmationScreen(string message)
            : base("", false)
        {                        
            yesMenuEntry.Selected += YesButton;
            noMenuEntry.Selected += NoButton;

            // Order matters: No is added first, so index 0 is No and index 1 is Yes, which is what
            // selectedEntry steps through in HandleInput.
            MenuEntries.Add(noMenuEntry);
            MenuEntries.Add(yesMenuEntry);

            // Manual positions place Yes at (760, 525) and No at (520, 500), and Draw uses these
            // positions.
            yesMenuEntry.ManualPosition = true;
            yesMenuEntry.Position = new Vector2(760, 525);

            noMenuEntry.ManualPosition = true;
            noMenuEntry.Position = new Vector2(520, 500);

            this.message = message;
        }
        #endregion

        #region Input

        /// <summary>
        /// Hover is checked first so the highlight follows the pointer, then pad steps move from
        /// there. The confirm branches form an else-if chain, so A or Start wins over a mouse click
        /// or a cancel in the same frame.
        /// </summary>
        public override void HandleInput(InputState input) {

            //Loop and Update the Selected Button
            for (int i = 0; i < menuEntries.Count; i++)
            {
                if (isMenuCollision(i))
                    selectedEntry = i;
            }

            // Move to the previous menu entry?
            if ( GameInputManager.Instance.WasButtonPressed(Buttons.LeftThumbstickLeft) ||
                 GameInputManager.Instance.WasButtonPressed(Buttons.DPadLeft) ){
                
                // Wraps around: stepping left from index 0 lands on the last entry, and with two
                // entries stepping right from 1 returns to 0.
                selectedEntry--;

                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
            }

            // Move to the next menu entry?
            if ( GameInputManager.Instance.WasButtonPressed(Buttons.LeftThumbstickRight) ||
                 GameInputManager.Instance.WasButtonPressed(Buttons.DPadRight) ) {
                
                selectedEntry++;

                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
            }

            // Accept or cancel the menu?
            if ( GameInputManager.Instance.WasButtonPressed(Buttons.A) || 
                 GameInputManager.Instance.WasButtonPressed(Buttons.Start) ){
                
                // The first connected pad, from One to Four, that shows a fresh A or Start press
                // confirms the entry and passes its index on; the loop stops there.
                for(PlayerIndex i = PlayerIndex.One; i<=PlayerIndex.Four; i++){

                    if (GamePad.GetState(i).IsConnected)
                    {   
                        if(inputs[(int)i].IsNewButtonPress(Buttons.A)||
                            inputs[(int)i].IsNewButtonPress(Buttons.Start)){
                            OnSelectEntry(selectedEntry, i);                            
                            break;
                        }
                    }
                }
            }
            else if (input.MenuSelectMouse)
            {
                // A click confirms only while the pointer is still over the selected entry, so
                // clicks elsewhere do nothing.
                if (isMenuCollision(selectedEntry))
                    OnSelectEntry(selectedEntry);
            }
            else if (GameInputManager.Instance.WasButtonPressed(Buttons.B) ||
                     GameInputManager.Instance.WasButtonPressed(Buttons.Back)) {
                OnCancel();
            }
        }

        /// <summary>
        /// Runs when the Yes entry's Selected event fires; subscribers run before ExitScreen, and
        /// with none attached the screen still closes.
        /// </summary>
        private void YesButton(object sender, EventArgs e){
            if(Yes != null)
                Yes(this, EventArgs.Empty);

            ExitScreen();
        }
        private void NoButton(object sender, EventArgs e){
            if(No != null)
                No(this, EventArgs.Empty);
                
            ExitScreen();
        }
        #endregion

        #region Draw

        /// <summary>
        /// Draws the Confirmation Screen
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime){

            // Batch and font come from the screen manager on each draw. The backdrop fade below
            // uses two thirds of the transition alpha, for example 170 when it is 255.
            spriteBatch = ScreenManager.SpriteBatch;
            font = ScreenManager.Font;

            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // Center the message text in the menu's background box.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;            
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            // Example: with a 1280x720 viewport and a message measuring 200x40, the text starts at
            // (540, 340).
            Vector2 textPosition = (viewportSize - textSize) / 2;
            Vector2 center = viewportSize / 2;

            // Draw the background rectangle behind the message.
            const int hPad = 32;
            const int vPad = 16;

            // The box pads the text by 32 pixels on each side and 16 above and below, so the
            // example above gives the rectangle (508, 324, 264, 72).
            Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - hPad,
                                                            (int)textPosition.Y - vPad,
                                                            (int)textSize.X + hPad * 2,
                                                            (int)textSize.Y + vPad * 2);

            // White tinted by the transition alpha, so the box and text fade in and out with the
            // screen.
            Color color = new Color((byte)255, (byte)255, (byte)255, TransitionAlpha);

            // Begin menu background spritebatch
            spriteBatch.Begin();

            spriteBatch.Draw(gradientTexture, backgroundRectangle, color);

            // Draw the message box text.
            DrawText(font, message, textPosition, color, 0, Vector2.Zero, 1f);

            // Offset below the message, starting left of center.
            center.Y += 100;
            center.X -= (menuEntries[0].Dimensions.X / 2);

            // Draw each menu entry in turn.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                // Each entry draws at its own Position; it is highlighted only while this screen
                // is active and its index matches selectedEntry.
                MenuEntry menuEntry = menuEntries[i];

                // Is this menu entry selected?
                bool isSelected = IsActive && (i == selectedEntry);

                // Draw the entry.
                menuEntry.Draw(this, menuEntry.Position, isSelected, gameTime);

                //Position
                center.X += 200;
            }            

            // Closes the batch opened before the background was drawn.
            spriteBatch.End();
        }
        #endregion
    }
}
