using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace GameStateManagement
{
    /// <summary>
    /// One pad's input, with the states of this update and of the last one.
    /// </summary>
    public class InputState
    {
        public GamePadState CurrentGamePadState { get; private set; }
        public GamePadState LastGamePadState { get; private set; }
        public KeyboardState CurrentKeyboardState { get; private set; }
        public KeyboardState LastKeyboardState { get; private set; }
        public MouseState CurrentMouseState { get; private set; }
        public MouseState LastMouseState { get; private set; }

        public void Update(PlayerIndex playerIndex)
        {
            LastGamePadState = CurrentGamePadState;
            LastKeyboardState = CurrentKeyboardState;
            LastMouseState = CurrentMouseState;

            CurrentGamePadState = GamePad.GetState(playerIndex);
            CurrentKeyboardState = Keyboard.GetState();
            CurrentMouseState = Mouse.GetState();
        }

        /// <summary>
        /// Down at this update and up at the last one.
        /// </summary>
        public bool IsNewButtonPress(Buttons button)
        {
            return CurrentGamePadState.IsButtonDown(button) && LastGamePadState.IsButtonUp(button);
        }

        public bool MenuLeft
        {
            get { return IsNewButtonPress(Buttons.DPadLeft) || IsNewButtonPress(Buttons.LeftThumbstickLeft); }
        }

        public bool MenuRight
        {
            get { return IsNewButtonPress(Buttons.DPadRight) || IsNewButtonPress(Buttons.LeftThumbstickRight); }
        }

        /// <summary>
        /// A new click of the left mouse button.
        /// </summary>
        public bool MenuSelectMouse
        {
            get
            {
                return CurrentMouseState.LeftButton == ButtonState.Pressed &&
                    LastMouseState.LeftButton == ButtonState.Released;
            }
        }
    }
}
