// Stand-in for a physical Xbox 360 game pad, a device this machine does not have (no controller, no /dev/input).
//
// How it is loaded: not referenced by the game. Build this project and start the game with the environment
// variable DOTNET_STARTUP_HOOKS=/full/path/to/StandInController.dll. The .NET runtime then calls
// StartupHook.Initialize() before the game's Main; a background thread waits until MonoGame has loaded and
// initialised SDL2 (joystick + game controller subsystems), then attaches one SDL *virtual* game controller to
// that same SDL. MonoGame picks it up like a real pad, as PlayerIndex.One (first free slot).
// Tests reference this dll directly instead and call StandInPad.Attach() / SetButton / SetLeftStick / Release.
//
// Keyboard of the game window -> pad:
//   arrows: left stick at full deflection   Enter: A   Escape: B   X: X   Y: Y   S: Start   Backspace: Back
//   Q: left shoulder   E: right shoulder
// A key press shorter than one frame is kept down for KeepShortPressMs so that the game sees it in an Update.
//
// SDL2 is reached only through the copy MonoGame already loaded (dlopen RTLD_NOLOAD), never a second one.

using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>Entry point for DOTNET_STARTUP_HOOKS (must be a class named StartupHook in no namespace).</summary>
public static class StartupHook
{
    public static void Initialize()
    {
        var thread = new Thread(() =>
        {
            try
            {
                while (!StandInController.StandInPad.SdlReady())
                    Thread.Sleep(20);
                Thread.Sleep(50); // let MonoGame finish loading its controller mapping database after SDL_Init
                if (StandInController.StandInPad.Attach())
                    Console.Error.WriteLine("[stand-in pad] attached: keyboard arrows/Enter/Esc/X/Y/S/Backspace/Q/E drive PlayerIndex.One");
                else
                    Console.Error.WriteLine("[stand-in pad] could not attach: " + StandInController.StandInPad.LastError);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[stand-in pad] failed: " + e);
            }
        })
        { IsBackground = true, Name = "stand-in pad" };
        thread.Start();
    }
}

namespace StandInController
{
    /// <summary>Buttons of the stand-in pad. The values are SDL game controller button indices.</summary>
    public enum PadButton
    {
        A = 0, B = 1, X = 2, Y = 3, Back = 4, Start = 6, LeftShoulder = 9, RightShoulder = 10,
    }

    /// <summary>
    /// The stand-in pad. Changes take effect at SDL's next event pump (in MonoGame: at the start of the next
    /// frame of Game.Run).
    /// </summary>
    public static unsafe class StandInPad
    {
        const int KeepShortPressMs = 50;
        const uint SdlInitJoystick = 0x200, SdlInitGameController = 0x2000;
        const uint SdlKeyDown = 0x300, SdlKeyUp = 0x301;
        const int RtldLazy = 1, RtldNoLoad = 4;
        const int Left = 1 << 16, Right = 1 << 17, Up = 1 << 18, Down = 1 << 19; // stick directions (keyboard)

        [StructLayout(LayoutKind.Sequential)]
        struct VirtualJoystickDesc // SDL_VirtualJoystickDesc, SDL_VIRTUAL_JOYSTICK_DESC_VERSION 1 (SDL 2.24+)
        {
            public ushort Version, Type, NAxes, NButtons, NHats, VendorId, ProductId, Padding;
            public uint ButtonMask, AxisMask;
            public IntPtr Name, UserData, Update, SetPlayerIndex, Rumble, RumbleTriggers, SetLed, SendEffect;
        }

        // Lock order: AttachGate may call into SDL; Gate guards only the pad state and never calls into SDL while
        // held (SDL calls our callbacks with its own locks held).
        static readonly object AttachGate = new(), Gate = new();
        static IntPtr _joystick, _name;
        static int _instanceId = -1;
        static int _held, _kept, _keyboard;   // bit masks: PadButton bits + stick direction bits
        static long _keepUntil;
        static float _stickX, _stickY;        // analog stick set through the API, XNA convention (+Y up)
        static int[] _keyMap = Array.Empty<int>(); // pairs: SDL scancode, mask bit

        // SDL2 entry points, from the copy MonoGame loaded
        static IntPtr _sdl;
        static int _mapsScans;
        static delegate* unmanaged<uint, uint> SDL_WasInit;
        static delegate* unmanaged<VirtualJoystickDesc*, int> SDL_JoystickAttachVirtualEx;
        static delegate* unmanaged<int, IntPtr> SDL_JoystickOpen, SDL_JoystickFromInstanceID;
        static delegate* unmanaged<IntPtr, int> SDL_JoystickInstanceID;
        static delegate* unmanaged<IntPtr, int, byte, int> SDL_JoystickSetVirtualButton;
        static delegate* unmanaged<IntPtr, int, short, int> SDL_JoystickSetVirtualAxis;
        static delegate* unmanaged<int, int> SDL_GetScancodeFromKey;
        static delegate* unmanaged<int*, byte*> SDL_GetKeyboardState;
        static delegate* unmanaged<IntPtr, IntPtr, void> SDL_AddEventWatch, SDL_DelEventWatch;
        static delegate* unmanaged<IntPtr> SDL_GetError;

        public static string LastError { get; private set; } = "";

        /// <summary>True while the virtual pad is attached to the SDL that is currently initialised.</summary>
        public static bool IsAttached => _joystick != IntPtr.Zero && SdlReady() && SDL_JoystickFromInstanceID(_instanceId) == _joystick;

        /// <summary>
        /// Attaches the virtual pad to MonoGame's SDL (a Game must have been constructed). Idempotent; attaches
        /// again after SDL was shut down and restarted (a new Game). Returns false, with <see cref="LastError"/>, if
        /// SDL is not loaded or not initialised.
        /// </summary>
        public static bool Attach()
        {
            lock (AttachGate)
            {
                if (!SdlReady()) { LastError = "MonoGame's SDL2 is not loaded and initialised yet"; return false; }
                if (IsAttached) return true;
                _joystick = IntPtr.Zero;

                int Scan(int keycode, int usScancode) { int s = SDL_GetScancodeFromKey(keycode); return s != 0 ? s : usScancode; }
                _keyMap = new[]
                {
                    40, Bit(PadButton.A), 88, Bit(PadButton.A),    // Return, keypad Enter
                    41, Bit(PadButton.B), 42, Bit(PadButton.Back), // Escape, Backspace
                    Scan('x', 27), Bit(PadButton.X), Scan('y', 28), Bit(PadButton.Y), Scan('s', 22), Bit(PadButton.Start),
                    Scan('q', 20), Bit(PadButton.LeftShoulder), Scan('e', 8), Bit(PadButton.RightShoulder),
                    80, Left, 79, Right, 82, Up, 81, Down,
                };

                if (_name == IntPtr.Zero) _name = Marshal.StringToHGlobalAnsi("Stand-in Game Pad"); // no "Xbox" in it
                var desc = new VirtualJoystickDesc
                {
                    Version = 1, Type = 1 /* SDL_JOYSTICK_TYPE_GAMECONTROLLER */, NAxes = 6, NButtons = 15, NHats = 0,
                    Name = _name, Update = (IntPtr)(delegate* unmanaged<IntPtr, void>)&OnSdlJoystickUpdate,
                };
                int index = SDL_JoystickAttachVirtualEx(&desc);
                if (index < 0) return Fail("SDL_JoystickAttachVirtualEx");
                IntPtr joystick = SDL_JoystickOpen(index); // kept open: SDL calls desc.Update only for open joysticks
                if (joystick == IntPtr.Zero) return Fail("SDL_JoystickOpen");
                _instanceId = SDL_JoystickInstanceID(joystick);
                _joystick = joystick;

                var watch = (IntPtr)(delegate* unmanaged<IntPtr, uint*, int>)&OnSdlEvent;
                SDL_DelEventWatch(watch, IntPtr.Zero);
                SDL_AddEventWatch(watch, IntPtr.Zero);
                return true;
            }
        }

        public static void SetButton(PadButton button, bool down) => Set(Bit(button), down, keepShortPress: false);

        /// <summary>Left stick, XNA convention: x right, y up, each in -1..1.</summary>
        public static void SetLeftStick(float x, float y) { lock (Gate) { _stickX = x; _stickY = y; } }

        /// <summary>All buttons up, stick centred (also forgets keys held on the keyboard).</summary>
        public static void Release() { lock (Gate) { _held = _kept = _keyboard = 0; _stickX = _stickY = 0; } }

        static int Bit(PadButton b) => 1 << (int)b;

        static void Set(int bits, bool down, bool keepShortPress)
        {
            lock (Gate)
            {
                if (down)
                {
                    if (keepShortPress && (bits & ~_held) != 0)
                    {
                        _kept |= bits & ~_held;
                        _keepUntil = Environment.TickCount64 + KeepShortPressMs;
                    }
                    _held |= bits;
                }
                else _held &= ~bits;
            }
        }

        // SDL event watch, called on the thread that queues the event: in MonoGame the game thread inside its event
        // pump, before SDL updates the joysticks in that same pump. Follows the keyboard.
        [UnmanagedCallersOnly]
        static int OnSdlEvent(IntPtr userData, uint* sdlEvent)
        {
            if (*sdlEvent != SdlKeyDown && *sdlEvent != SdlKeyUp) return 1;
            byte* keys = SDL_GetKeyboardState(null);
            int[] map = _keyMap;
            int now = 0;
            for (int i = 0; i < map.Length; i += 2)
                if (keys[map[i]] != 0) now |= map[i + 1];
            lock (Gate)
            {
                int changed = now ^ _keyboard;
                _keyboard = now;
                Set(changed & now, true, keepShortPress: true);
                Set(changed & ~now, false, keepShortPress: false);
            }
            return 1;
        }

        // desc.Update: SDL_JoystickUpdate (every event pump) calls it right before it reads the pad's values.
        [UnmanagedCallersOnly]
        static void OnSdlJoystickUpdate(IntPtr userData)
        {
            int shown;
            float x, y;
            lock (Gate)
            {
                if (_kept != 0 && Environment.TickCount64 >= _keepUntil) _kept = 0;
                shown = _held | _kept;
                x = _stickX + ((shown & Right) != 0 ? 1 : 0) - ((shown & Left) != 0 ? 1 : 0);
                y = _stickY + ((shown & Up) != 0 ? 1 : 0) - ((shown & Down) != 0 ? 1 : 0);
            }
            IntPtr joystick = _joystick;
            if (joystick == IntPtr.Zero) return;
            for (int i = 0; i < 15; i++) SDL_JoystickSetVirtualButton(joystick, i, (byte)((shown >> i) & 1));
            SDL_JoystickSetVirtualAxis(joystick, 0, ToSdlAxis(x));
            SDL_JoystickSetVirtualAxis(joystick, 1, ToSdlAxis(-y)); // SDL's Y axis points down; MonoGame flips it back
        }

        static short ToSdlAxis(float v) => (short)MathF.Round(Math.Clamp(v, -1f, 1f) * 32767f);

        // ---- reaching MonoGame's SDL (never loading a second copy) ----

        internal static bool SdlReady()
        {
            if (_sdl == IntPtr.Zero)
            {
                IntPtr h = FindLoadedSdl();
                if (h == IntPtr.Zero) return false;
                IntPtr F(string name) => NativeLibrary.GetExport(h, name);
                SDL_WasInit = (delegate* unmanaged<uint, uint>)F("SDL_WasInit");
                SDL_JoystickAttachVirtualEx = (delegate* unmanaged<VirtualJoystickDesc*, int>)F("SDL_JoystickAttachVirtualEx");
                SDL_JoystickOpen = (delegate* unmanaged<int, IntPtr>)F("SDL_JoystickOpen");
                SDL_JoystickFromInstanceID = (delegate* unmanaged<int, IntPtr>)F("SDL_JoystickFromInstanceID");
                SDL_JoystickInstanceID = (delegate* unmanaged<IntPtr, int>)F("SDL_JoystickInstanceID");
                SDL_JoystickSetVirtualButton = (delegate* unmanaged<IntPtr, int, byte, int>)F("SDL_JoystickSetVirtualButton");
                SDL_JoystickSetVirtualAxis = (delegate* unmanaged<IntPtr, int, short, int>)F("SDL_JoystickSetVirtualAxis");
                SDL_GetScancodeFromKey = (delegate* unmanaged<int, int>)F("SDL_GetScancodeFromKey");
                SDL_GetKeyboardState = (delegate* unmanaged<int*, byte*>)F("SDL_GetKeyboardState");
                SDL_AddEventWatch = (delegate* unmanaged<IntPtr, IntPtr, void>)F("SDL_AddEventWatch");
                SDL_DelEventWatch = (delegate* unmanaged<IntPtr, IntPtr, void>)F("SDL_DelEventWatch");
                SDL_GetError = (delegate* unmanaged<IntPtr>)F("SDL_GetError");
                _sdl = h;
            }
            const uint both = SdlInitJoystick | SdlInitGameController;
            return (SDL_WasInit(both) & both) == both;
        }

        static IntPtr FindLoadedSdl()
        {
            if (!OperatingSystem.IsLinux()) return IntPtr.Zero;
            IntPtr h = DlOpen("libSDL2-2.0.so.0", RtldLazy | RtldNoLoad);
            if (h != IntPtr.Zero || _mapsScans++ % 50 != 0) return h;
            foreach (var line in File.ReadLines("/proc/self/maps")) // loaded under another name (checked ~1/s)
            {
                int at = line.IndexOf('/');
                if (at >= 0 && line.Contains("libSDL2-2.0.so", StringComparison.Ordinal))
                    return DlOpen(line.Substring(at), RtldLazy | RtldNoLoad);
            }
            return IntPtr.Zero;
        }

        static IntPtr DlOpen(string name, int flags)
        {
            try { return dlopen_libc(name, flags); } catch (DllNotFoundException) { return dlopen_libdl(name, flags); }
        }

        [DllImport("libc.so.6", EntryPoint = "dlopen")] static extern IntPtr dlopen_libc(string name, int flags);
        [DllImport("libdl.so.2", EntryPoint = "dlopen")] static extern IntPtr dlopen_libdl(string name, int flags);

        static bool Fail(string what)
        {
            LastError = what + ": " + Marshal.PtrToStringUTF8(SDL_GetError());
            return false;
        }
    }
}
