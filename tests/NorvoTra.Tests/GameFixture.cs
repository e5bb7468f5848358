using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using NorvoTra;
using StandInController;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NorvoTra.Tests
{
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }

    /// <summary>
    /// One running game for the whole test run (MonoGame allows one Game per process), on its own
    /// thread in its own loop. Tests hand work to that thread; each piece runs at the start of an
    /// update, before the screens update. A frame is one pass of the loop: the pad's state is read
    /// (SDL's event pump), one or more updates run to catch up with the clock, then one draw. The
    /// stand-in pad plays the pad of PlayerIndex.One.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        const string Title = "NorvoTra under test";

        readonly ConcurrentQueue<Action> work = new ConcurrentQueue<Action>();
        readonly Thread thread;
        Exception crash;
        bool closing;
        volatile int framesDrawn;

        public GameStart Game { get; private set; }
        public ScreenManager ScreenManager { get; private set; }

        /// <summary>The screens GameStart set up, as the first frame found them.</summary>
        public Type[] StartScreens { get; private set; }

        /// <summary>How often the game asked to exit; the fixture keeps it running.</summary>
        public int ExitRequests { get; private set; }

        public GameFixture()
        {
            Guide.SimulateTrialMode = true;
            var started = new TaskCompletionSource<bool>();
            thread = new Thread(() =>
            {
                try
                {
                    Game = new GameStart();
                    Game.Components.Add(new Driver(this));
                    Game.Exiting += (sender, e) => { if (!closing) { ExitRequests++; e.Cancel = true; } };
                    if (!StandInPad.Attach())
                        throw new InvalidOperationException(StandInPad.LastError);
                    started.SetResult(true);
                    Game.Run();
                }
                catch (Exception e)
                {
                    crash = e;
                    started.TrySetException(e);
                }
            });
            thread.Start();
            started.Task.Wait();
            Do(() =>
            {
                Game.Window.Title = Title;
                ScreenManager = Game.Components.OfType<ScreenManager>().Single();
                StartScreens = ScreenManager.GetScreens().Select(s => s.GetType()).ToArray();
            });
        }

        class Driver : DrawableGameComponent
        {
            readonly GameFixture fixture;

            public Driver(GameFixture fixture) : base(fixture.Game) { this.fixture = fixture; }

            public override void Update(GameTime gameTime)
            {
                while (fixture.work.TryDequeue(out Action action))
                    action();
            }

            public override void Draw(GameTime gameTime)
            {
                fixture.framesDrawn++;
            }
        }

        /// <summary>Runs f on the game's thread at the start of the next frame.</summary>
        public T Do<T>(Func<T> f)
        {
            if (crash != null)
                throw new InvalidOperationException("The game has stopped", crash);
            var result = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            work.Enqueue(() =>
            {
                try { result.SetResult(f()); }
                catch (Exception e) { result.SetException(e); }
            });
            if (!result.Task.Wait(TimeSpan.FromSeconds(60)))
                throw new TimeoutException("The game did not run a frame", crash);
            return result.Task.Result;
        }

        public void Do(Action a) => Do(() => { a(); return true; });

        /// <summary>Waits until the pad's state has been read in at least this many frames.</summary>
        public void Frames(int count)
        {
            // The frame under way may have read the pad already.
            int end = framesDrawn + count + 1;
            var clock = Stopwatch.StartNew();
            while (framesDrawn < end)
            {
                if (crash != null || clock.Elapsed.TotalSeconds > 60)
                    throw new InvalidOperationException("The game has stopped", crash);
                Thread.Sleep(1);
            }
        }

        /// <summary>Waits, a frame at a time, until the condition holds on the game's thread.</summary>
        public void WaitUntil(Func<bool> condition, int seconds = 10, string what = "condition")
        {
            var clock = Stopwatch.StartNew();
            while (!Do(condition))
            {
                if (clock.Elapsed.TotalSeconds > seconds)
                    throw new TimeoutException("Timed out waiting for " + what + "; screens: " + ScreenNames());
            }
        }

        public GameScreen Top => Do(() => ScreenManager.GetScreens().Last());

        public string ScreenNames() =>
            Do(() => string.Join(", ", ScreenManager.GetScreens().Select(s => s.GetType().Name + ":" + s.ScreenState)));

        /// <summary>Waits until the top screen is a T that is on and ready for input.</summary>
        public T WaitForTop<T>(int seconds = 15) where T : GameScreen
        {
            WaitUntil(() => ScreenManager.GetScreens().Last() is T top && top.ScreenState == ScreenState.Active,
                seconds, typeof(T).Name + " on top");
            return (T)Top;
        }

        /// <summary>
        /// Replaces every screen with these, in this mode, with the pad at rest.
        /// </summary>
        public void Show(bool trial, params Func<GameScreen>[] screens)
        {
            StandInPad.Release();
            Do(() =>
            {
                Guide.SimulateTrialMode = trial;
                foreach (GameScreen screen in ScreenManager.GetScreens())
                    ScreenManager.RemoveScreen(screen);
                foreach (Func<GameScreen> screen in screens)
                    ScreenManager.AddScreen(screen());
            });
            Frames(2);
        }

        /// <summary>The main menu over the demo, as the game returns to it from a match.</summary>
        public MainMenuScreen MainMenu(bool trial)
        {
            Show(trial, () => new BackgroundGameplayScreen(), () => new MainMenuScreen());
            return WaitForTop<MainMenuScreen>();
        }

        /// <summary>A press of the stand-in pad's button, held for a few frames.</summary>
        public void Press(PadButton button, int frames = 3)
        {
            StandInPad.SetButton(button, true);
            Frames(frames);
            StandInPad.SetButton(button, false);
            Frames(3);
        }

        /// <summary>The left stick pushed one way for a few frames (menus read it as one press).</summary>
        public void Push(float x, float y)
        {
            StandInPad.SetLeftStick(x, y);
            Frames(3);
            StandInPad.SetLeftStick(0, 0);
            Frames(3);
        }

        /// <summary>
        /// Moves the cursor the left stick drives to within 4 px of the target, in pulses: the stick is held
        /// for a frame and let go, so the cursor is at rest when it is read. A slow machine runs many updates a
        /// frame, so each pulse aims at most of the distance left over as many updates as the last pulse moved.
        /// </summary>
        public void SteerTo(Func<Vector2> cursor, Vector2 target, int seconds = 30)
        {
            var clock = Stopwatch.StartNew();
            float updates = 1;
            Vector2 at = Do(cursor);
            while (true)
            {
                Vector2 offset = target - at;
                if (Math.Abs(offset.X) <= 4 && Math.Abs(offset.Y) <= 4)
                    break;
                Assert.True(clock.Elapsed.TotalSeconds < seconds, "cursor did not reach " + target);
                Vector2 step = Vector2.Clamp(offset * 0.7f / updates, new Vector2(-5), new Vector2(5));
                // Screen y grows downward, the stick's y upward.
                StandInPad.SetLeftStick(Axis(step.X), -Axis(step.Y));
                Frames(1);
                StandInPad.SetLeftStick(0, 0);
                Frames(0);
                Vector2 moved = Do(cursor) - at;
                at += moved;
                updates = Math.Max(1, Math.Abs(step.X) > Math.Abs(step.Y) ? moved.X / step.X : moved.Y / step.Y);
            }
        }

        // The stick that moves the cursor this far an update, at most the 5 px of full deflection. MonoGame's
        // dead zone drops the first 0.24 of each axis and stretches the rest over 0..1.
        static float Axis(float step) => step == 0 ? 0 : Math.Sign(step) * (0.24f + 0.76f * Math.Abs(step) / 5);

        /// <summary>A key pressed on the game window, as a user does it (xdotool).</summary>
        public void Key(string key)
        {
            // Held for a few frames: the game reads the keyboard's state, not its events.
            RunXdotool("search --name \"" + Title + "\" keydown --window %1 " + key + " sleep 0.3 keyup --window %1 " + key);
            Frames(3);
        }

        static void RunXdotool(string arguments)
        {
            using Process xdotool = Process.Start(new ProcessStartInfo("xdotool", arguments) { RedirectStandardOutput = true });
            xdotool.WaitForExit();
            Assert.Equal(0, xdotool.ExitCode);
        }

        public void Dispose()
        {
            closing = true;
            if (crash == null)
                Do(() => Game.Exit());
            thread.Join(TimeSpan.FromSeconds(30));
        }
    }
}
