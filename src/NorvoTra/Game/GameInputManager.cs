/*
 * Singleton that keeps one InputState per gamepad slot and refreshes all four in Update, which
 * ScreenManager.Update calls each frame. Initialize must run first, because the array slots stay
 * null until it fills them. Keyboard queries read only slot One, while button queries scan every
 * slot. The mouse members return fixed values.
 */
namespace NorvoTra.Game
{
    using GameStateManagement;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using NorvoTra.System;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Reflection;
    using Microsoft.Xna.Framework.Media;

    /// <summary>
    /// Manages all input related stuff
    /// </summary>
    class GameInputManager
    {
        private static readonly GameInputManager instance = new GameInputManager();
        /// <summary>
        /// Indexed by PlayerIndex cast to int. Update casts back the other way, mapping indices 0
        /// to 3 onto One to Four.
        /// </summary>
        InputState[] inputs = new InputState[ 4 ];
        int duration = 0;

        public static GameInputManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Initializes manager
        /// </summary>
        public void Initialize()
        {
            for ( int i = 0; i < inputs.Length; i++ )
                inputs[ i ] = new InputState();
        }

        public Vector2 MousePosition
        {
            get { return Vector2.Zero; }
        }

        public bool WasLeftMouseButtonPressed()
        {
            return false;
        }

        public bool WasRightMouseButtonPressed()
        {
            return false;
        }

        public bool WasMiddleMouseButtonPressed()
        {
            return false;
        }

        public bool IsKeyPressed( Keys key )
        {
            return inputs[ (int)PlayerIndex.One ].CurrentKeyboardState.IsKeyDown( key );
        }

        public bool WasKeyPressed( Keys key )
        {
            // Edge test: true only on the frame the key goes down, meaning it is down in the
            // current state and was up in the last state.
            return inputs[ (int)PlayerIndex.One ].CurrentKeyboardState.IsKeyDown( key ) &&
                inputs[ (int)PlayerIndex.One ].LastKeyboardState.IsKeyUp( key );
        }

        public bool WasButtonPressed( Buttons button )
        {
            // Returns true if any of the four pads pressed the button this frame.
            for ( int i = 0; i < inputs.Length; i++ )
            {
            
                if ( inputs[i].CurrentGamePadState.IsButtonDown( button ) &&
                    inputs[ i ].LastGamePadState.IsButtonUp( button ) )
                    return true;
            }

            return false;
        }

        public void AddRumble( float intensity, int duration, PlayerIndex playerIndex )
        {
        }

        public void Update( GameTime gameTime )
        {
            for ( int i = 0; i < inputs.Length; i++ )
                inputs[ i ].Update( (PlayerIndex)i );
        }
    }
}
