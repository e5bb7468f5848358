/*
 * Names the two kinds of input device: keyboard or controller.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace NorvoTra.Game
{
    enum InputType
    {
        Keyboard,
        Controller,
    }
}
