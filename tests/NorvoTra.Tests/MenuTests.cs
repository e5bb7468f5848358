using System.Linq;
using System.Threading;
using GameStateManagement;
using Microsoft.Xna.Framework;
using NorvoTra.Game;
using StandInController;
using Xunit;

namespace NorvoTra.Tests
{
    /// <summary>The start, the main menu and its popups, driven with the stand-in pad.</summary>
    [Collection("Game")]
    public class MenuTests
    {
        readonly GameFixture game;

        public MenuTests(GameFixture game) { this.game = game; }

        [Fact]
        public void StartShowsSplashOverDemoAndStartOpensMainMenuOnceTitleShown()
        {
            // The game is expected to have started with the demo gameplay screen below the splash,
            // in that order.
            Assert.Equal(new[] { typeof(BackgroundGameplayScreen), typeof(SplashScreen) }, game.StartScreens);

            // Rebuilds the same start stack so that the test begins from a fresh splash.
            game.Show(true, () => new BackgroundGameplayScreen(), () => new SplashScreen());
            // Four players are expected once the demo is running; the count is read on the game's
            // thread through Do.
            Assert.Equal(4, game.Do(() => PlayerManager.Instance.Players.Count));

            // Start is ignored while the title is still shown.
            game.Press(PadButton.Start);
            Assert.IsType<SplashScreen>(game.Top);

            // Waiting 2.5 seconds lets the title period pass, so the next Start is accepted.
            Thread.Sleep(2500);
            game.Press(PadButton.Start);
            game.WaitForTop<MainMenuScreen>();
        }

        [Fact]
        public void MainMenuMovesAlongEntriesAndCreditsReturns()
        {
            // Opens the main menu with Play selected, which is where the step counts below are
            // measured from.
            game.MainMenu(true);

            // From Play, two to the left is Credits.
            game.Push(-1, 0);
            game.Push(-1, 0);
            game.Press(PadButton.A);
            game.WaitForTop<CreditsMenuScreen>();
            // B backs out of the credits screen.
            game.Press(PadButton.B);
            game.WaitForTop<MainMenuScreen>();

            // The credits' Menu button returns too.
            game.Press(PadButton.A);
            game.WaitForTop<CreditsMenuScreen>();
            game.Press(PadButton.A);
            game.WaitForTop<MainMenuScreen>();

            // Left from Credits wraps round to Quit.
            game.Push(-1, 0);
            // Only Quit opens a ConfirmationScreen, so reaching one proves that the wrap landed on
            // Quit.
            game.Press(PadButton.A);
            game.WaitForTop<ConfirmationScreen>();
        }

        /// <summary>Selects Quit (two to the right of Play) and asks; No is first, Yes to its right.</summary>
        void SelectQuitAndAsk()
        {
            // Each Push moves one entry along, so two pushes to the right go from Play past one
            // entry to Quit.
            game.Push(1, 0);
            game.Push(1, 0);
            game.Press(PadButton.A);
            game.WaitForTop<ConfirmationScreen>();
        }

        [Fact]
        public void QuitInTrialModeOffersThePurchaseWhoseExitQuits()
        {
            game.MainMenu(true);
            SelectQuitAndAsk();
            // B declines the question and leaves the menu as it was.
            game.Press(PadButton.B);
            game.WaitForTop<MainMenuScreen>();

            // Asking again and pressing A on the first choice, No, also returns to the menu.
            game.Press(PadButton.A);
            game.WaitForTop<ConfirmationScreen>();
            game.Press(PadButton.A);
            game.WaitForTop<MainMenuScreen>();

            // The exit count is taken as a baseline because the fixture and its counter are shared
            // with the other tests.
            int exits = game.ExitRequests;
            game.Press(PadButton.A);
            game.WaitForTop<ConfirmationScreen>();
            // One step to the right moves from No to Yes.
            game.Push(1, 0);
            game.Press(PadButton.A);
            UpSellScreen offer = game.WaitForTop<UpSellScreen>();
            // In trial mode, Yes does not exit yet; it opens the offer, whose only entry is Exit.
            Assert.Equal(exits, game.ExitRequests);
            Assert.Equal(new[] { "Exit" }, game.Do(() => offer.MenuEntries.Select(e => e.Text).ToArray()));

            // Only the offer's Exit entry raises the exit count by one.
            game.Press(PadButton.A);
            game.WaitUntil(() => game.ExitRequests == exits + 1, what: "an exit");
        }

        [Fact]
        public void QuitInFullModeExitsAtOnce()
        {
            game.MainMenu(false);
            int exits = game.ExitRequests;
            SelectQuitAndAsk();
            game.Push(1, 0);
            game.Press(PadButton.A);
            game.WaitUntil(() => game.ExitRequests == exits + 1, what: "an exit");
            // In full mode, no offer screen is left anywhere on the stack.
            Assert.DoesNotContain(game.Do(() => game.ScreenManager.GetScreens()), s => s is UpSellScreen);
        }

        [Fact]
        public void MarketplaceButtonWithNobodySignedInSaysSoAndOkCloses()
        {
            game.MainMenu(true);
            // The X button is pressed on pad 1 instead of the default pad.
            game.Press(PadButton.X, 1);
            game.WaitForTop<ConfirmationScreenOK>();
            // Exactly one OK popup must exist, so a single press does not stack two of them.
            Assert.Single(game.Do(() => game.ScreenManager.GetScreens().OfType<ConfirmationScreenOK>().ToArray()));

            game.Press(PadButton.A);
            game.WaitForTop<MainMenuScreen>();
        }

        /// <summary>
        /// Subclass that only exposes the protected titlePosition, so the test can read where the
        /// title is drawn.
        /// </summary>
        class TitledMenu : MenuScreen
        {
            public TitledMenu() : base("Options", false) { }
            public Vector2 Title => titlePosition;
        }

        [Fact]
        public void MenuTitlesAreCentredInTheFontTheyAreDrawnIn()
        {
            var menu = new TitledMenu();
            game.Show(false, () => menu);
            game.WaitForTop<TitledMenu>();
            // The expected X is half the screen width minus half the width of "Options" in
            // BigFont. For example, a width of 1280 and a text width of 200 give 640 - 100 = 540.
            game.Do(() => Assert.Equal(NorvoTra.System.ResolutionManager.Instance.ScreenWidth / 2 - game.ScreenManager.BigFont.MeasureString("Options").X / 2, menu.Title.X));
        }
    }
}
