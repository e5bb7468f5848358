/*
 * Plays matches through the shared game fixture and checks them in the game's singleton managers.
 * StartMatch sets the map maker's options and the player list as the level select's Play does,
 * previews a two-player level and pushes a GameplayScreen, returning once that screen is active.
 * Tests then drive pad One, press F1 or F2 on the window through xdotool, or change state inside
 * Do. Queued font and HUD texts are read by reflection. Manager state carries over from test to
 * test, so each test starts its own match or menu first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameStateManagement;
using Microsoft.Xna.Framework;
using NorvoTra.Game;
using NorvoTra.System;
using StandInController;
using Xunit;

namespace NorvoTra.Tests
{
    /// <summary>Quick Play, a match, its pause menu, results and debug keys, and the demo.</summary>
    [Collection("Game")]
    public class MatchTests
    {
        readonly GameFixture game;

        public MatchTests(GameFixture game) { this.game = game; }

        /// <summary>
        /// Starts a Conquest match as the level select's Play does: the human on pad One against
        /// the given computer player (by default the passive tutorial one).
        /// </summary>
        GamePlayerHuman StartMatch(GamePlayer opponent = null, PlayerIndex pad = PlayerIndex.One,
                                   GameType type = GameType.Conquest, bool solarFlares = false)
        {
            GamePlayerHuman human = null;
            GameplayScreen match = null;
            // With no screen factories, Show empties the screen stack in full mode with the pad at
            // rest, so the match added below is the only screen.
            game.Show(false);
            game.Do(() =>
            {
                GameMapMakerManager.Instance.GameType = type;
                GameMapMakerManager.Instance.MapType = MapType.Normal;
                GameMapMakerManager.Instance.PlanetDensity = PlanetDensity.Medium;
                GameMapMakerManager.Instance.IsRandomEvents = solarFlares;
                human = new GamePlayerHuman { PlayerName = "Player 1", PlayerColor = Color.Red, PlayerIndex = pad };
                opponent = opponent ?? new GamePlayerAITutorial();
                opponent.PlayerName = "Opponent";
                opponent.PlayerColor = Color.Yellow;
                PlayerManager.Instance.ClearPlayers();
                PlayerManager.Instance.AddPlayer(human);
                PlayerManager.Instance.AddPlayer(opponent);
                GameMapMakerManager.Instance.GenerateLevelPreview(2);
                // The planet manager is emptied after the two-player preview, so the match's
                // planets come from that preview, as the level select tests check for Play.
                GamePlanetManager.Instance.ClearPlanets();
                match = new GameplayScreen();
                game.ScreenManager.AddScreen(match);
            });
            game.WaitUntil(() => match.ScreenState == ScreenState.Active, what: "the match");
            return human;
        }

        /// <summary>
        /// This offset turns a body position into the cursor's pixel position, as the match's
        /// opening check on the home planet asserts.
        /// </summary>
        static Vector2 OnScreen(GamePlanet planet) => planet.Body.Position + new Vector2(640, 360);

        int ShipsOf(GamePlayer player) => game.Do(() => GameShipManager.Instance.GetPlayerShips(player).Count);

        [Fact]
        public void QuickPlayLoadsATwoPlayerConquestMatch()
        {
            game.MainMenu(true);
            // Pushing the stick right moves the main menu's choice from its first entry to Quick
            // Play.
            game.Push(1, 0);
            game.Press(PadButton.A);
            Assert.Contains(game.Do(() => game.ScreenManager.GetScreens()), s => s is LoadingScreen);
            game.WaitForTop<QuickGameplayScreen>();

            game.Do(() =>
            {
                List<GamePlayer> players = PlayerManager.Instance.Players;
                Assert.Equal(GameType.Conquest, GameLevelManager.Instance.GameType);
                Assert.Equal(2, players.Count);
                Assert.Equal(PlayerIndex.One, Assert.IsType<GamePlayerHuman>(players[0]).PlayerIndex);
                Assert.Equal(AIDifficulty.Masterful, players[1].AIDifficulty);
                Assert.Equal(GameMapMakerManager.Instance.Planets, GamePlanetManager.Instance.PlanetList);
                foreach (GamePlayer player in players)
                {
                    Assert.IsType<GamePlanetUnoccupiable>(player.StartingPlanet);
                    Assert.Same(player, player.StartingPlanet.PlayerOwner);
                }
            });
        }

        [Fact]
        public void HumanSendsShipsThatFlyLandAndCaptureAPlanet()
        {
            GamePlayerHuman human = StartMatch();
            GamePlanet home = game.Do(() => human.StartingPlanet);
            // The nearest unowned planet keeps both the steering and the flight short.
            GamePlanet target = game.Do(() => GamePlanetManager.Instance.PlanetList
                .Where(p => p.PlayerOwner == null)
                .OrderBy(p => Vector2.Distance(p.Body.Position, home.Body.Position)).First());

            // The cursor starts on the home planet, which starts selected.
            Assert.Equal(OnScreen(home), game.Do(() => human.CursorPosition));
            game.SteerTo(() => human.CursorPosition, OnScreen(target));
            int before = game.Do(() => home.StrategicPoints);
            // X is held until a ship exists rather than for a set count of frames, since the
            // number of updates per frame varies.
            StandInPad.SetButton(PadButton.X, true);
            game.WaitUntil(() => GameShipManager.Instance.GetPlayerShips(human).Count > 0, what: "a ship");
            StandInPad.SetButton(PadButton.X, false);
            game.Do(() =>
            {
                GameShip ship = GameShipManager.Instance.GetPlayerShips(human)[0];
                Assert.Same(target, ship.TargetPlanet);
                // Home gave up at least the first ship's points. Up to 15 are allowed back for
                // regeneration, and any further ships only lower home toward the floor of 0. For
                // example, 100 points before and a 40-point ship allow 0 to 75.
                Assert.InRange(home.StrategicPoints, 0, before - ship.StrategicPoints + 15);
            });

            // Hold X again until the ships that land there take the planet.
            StandInPad.SetButton(PadButton.X, true);
            game.WaitUntil(() => target.PlayerOwner == human, 30, "the capture");
            StandInPad.SetButton(PadButton.X, false);
            // Ships still in flight when X is let go land before the count is taken, which leaves
            // home plus the target.
            game.WaitUntil(() => GameShipManager.Instance.GetPlayerShips(human).Count == 0, 30, "the ships to land");
            Assert.Equal(2, game.Do(() => human.NumPlanets));
        }

        [Fact]
        public void SelectionButtonsChooseWhichPlanetsSendShips()
        {
            GamePlayerHuman human = StartMatch();
            GamePlanet home = game.Do(() => human.StartingPlanet);
            GamePlanet other = game.Do(() => GamePlanetManager.Instance.PlanetList.First(p => p.PlayerOwner == null));
            // Both owned planets get points enough to send ships, so only the selection can stop
            // X.
            game.Do(() => { other.PlayerOwner = human; other.StrategicPoints = 130; home.StrategicPoints = 130; });

            // A on the selected home planet drops it, so X sends nothing.
            game.Press(PadButton.A);
            game.SteerTo(() => human.CursorPosition, OnScreen(other));
            game.Press(PadButton.X, 5);
            Assert.Equal(0, ShipsOf(human));

            // A shoulder selects all own planets; Y upgrades those with 125 points.
            game.Do(() => { other.StrategicPoints = 130; home.StrategicPoints = 130; });
            game.Press(PadButton.RightShoulder);
            game.Press(PadButton.Y);
            game.Do(() =>
            {
                Assert.Equal(UpgradeType.Regeneration, home.UpgradeType);
                Assert.Equal(UpgradeType.Regeneration, other.UpgradeType);
                // 130 less the 125 upgrade leaves 5; the upper bound allows 40 points regained in
                // the frames after.
                Assert.InRange(home.StrategicPoints, 5, 45);
            });

            // B clears the selection again.
            game.Press(PadButton.B);
            // With 200 points, too few points cannot be the reason nothing is sent.
            game.Do(() => home.StrategicPoints = 200);
            game.Press(PadButton.X, 5);
            Assert.Equal(0, ShipsOf(human));

            // A over an own planet selects it: X sends from it alone.
            game.SteerTo(() => human.CursorPosition, OnScreen(home));
            // B cleared the whole selection, so A over home makes it the only selected planet.
            game.Press(PadButton.A);
            game.SteerTo(() => human.CursorPosition, OnScreen(other));
            game.Press(PadButton.X, 5);
            Assert.True(ShipsOf(human) > 0);
            Assert.All(game.Do(() => GameShipManager.Instance.GetPlayerShips(human).ToArray()), s => Assert.Same(home, s.SourcePlanet));
        }

        [Fact]
        public void ComputerPlayersExpand()
        {
            GamePlayer computer = new GamePlayerAIExpansive { AIDifficulty = AIDifficulty.Expert };
            StartMatch(computer);
            // Taking a second planet beyond its starting one within 30 s shows the Expert
            // expansive player acting.
            game.WaitUntil(() => computer.NumPlanets > 1, 30, "the computer player to take a planet");
        }

        [Theory]
        [InlineData(GameType.Conquest, "Conquer All Planets")]
        [InlineData(GameType.KingOfTheHill, "Capture the Flag Planet for 20 seconds")]
        public void MatchShowsGoalTextAndLineOfPower(GameType type, string goal)
        {
            GamePlayerHuman human = StartMatch(type: type);
            game.Frames(2);
            Assert.Contains(goal, game.Do(() => QueuedTexts()));
            // Drawing the line of power works out each side's share of the points in play.
            Assert.InRange(game.Do(() => human.PlayerPercentageControl), 0.01f, 0.99f);
        }

        [Fact]
        public void SolarFlaresComeWhenTheOptionIsOn()
        {
            StartMatch(solarFlares: true);
            // The option turns the random event manager on for the match.
            Assert.True(game.Do(() => RandomEventManager.Instance.IsActive));
            // The interval is shortened so a flare comes within WaitUntil's 10 s. The finally
            // block puts the longer interval back, because the manager is shared by the tests that
            // follow.
            game.Do(() => RandomEventManager.Instance.TimeBetweenEvents = 1000);
            try
            {
                game.WaitUntil(() => RandomEventManager.Instance.IsSolarFlare, what: "a solar flare");
                // The flare is drawn through the post-process effect.
                game.Frames(3);
                // Frames throws if the game thread has crashed, so reaching this check shows three
                // frames drew the flare.
                Assert.True(game.Do(() => RandomEventManager.Instance.IsSolarFlare));
            }
            finally
            {
                game.Do(() => RandomEventManager.Instance.TimeBetweenEvents = 30000);
            }
        }

        /// <summary>Texts the font manager has queued for this frame's draw.</summary>
        static string[] QueuedTexts()
        {
            // The queue is a non-public field on the singleton. Call this inside Do, where the
            // game thread is not changing it.
            var messages = (List<FontLocation>)typeof(FontManager)
                .GetField("gameMessages", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(FontManager.Instance);
            return messages.Select(m => m.Text).ToArray();
        }

        [Fact]
        public void LastPlayerLeftWinsAndResultsOfferRematchAndExit()
        {
            GamePlayerHuman human = StartMatch();
            GamePlayer opponent = game.Do(() => PlayerManager.Instance.Players[1]);
            List<GamePlanet> map = game.Do(() => GamePlanetManager.Instance.PlanetList.ToList());

            // The opponent loses its last planet and has no ships: it is terminated.
            game.Do(() =>
            {
                opponent.StartingPlanet.PlayerOwner = human;
                opponent.NumPlanets = 0;
            });
            // The pop-up text uses the name StartMatch gave the human.
            game.WaitUntil(() => QueuedHudTexts().Contains("Player 1 conquered all planets"), what: "the win pop-up");
            GameLevelCompleteScreen results = game.WaitForTop<GameLevelCompleteScreen>();
            Assert.Same(human, typeof(GameLevelCompleteScreen).GetField("winningPlayer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(results));

            // Exit is first, Rematch to its right.
            game.Push(1, 0);
            game.Press(PadButton.A);
            game.WaitForTop<GameplayScreen>();
            game.Do(() =>
            {
                // Rematch keeps the same planets and players and gives the opponent back its one
                // starting planet.
                Assert.Equal(map, GamePlanetManager.Instance.PlanetList);
                Assert.Equal(new GamePlayer[] { human, opponent }, PlayerManager.Instance.Players);
                Assert.Equal(1, opponent.NumPlanets);
            });

            // F2, a debug key sent to the window, makes the first player win and brings the
            // results back.
            game.Key("F2");
            game.WaitForTop<GameLevelCompleteScreen>();
            game.Press(PadButton.A);
            game.WaitForTop<ConfirmationScreen>();
            // On the exit confirmation, the choice to the right leaves for the main menu, as in
            // the pause menu test.
            game.Push(1, 0);
            game.Press(PadButton.A);
            game.WaitForTop<MainMenuScreen>();
            Assert.Equal(new[] { typeof(BackgroundGameplayScreen), typeof(MainMenuScreen) },
                game.Do(() => game.ScreenManager.GetScreens().Select(s => s.GetType()).ToArray()));
        }

        static string[] QueuedHudTexts()
        {
            // The pop-up list and its element type are non-public. The type is found by name in
            // the game's assembly, and its private text is read from each element.
            var popUps = (IList)typeof(HUDManager)
                .GetField("textPopUps", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(HUDManager.Instance);
            FieldInfo text = typeof(HUDManager).Assembly.GetType("NorvoTra.Game.TextPopUp")
                .GetField("text", BindingFlags.NonPublic | BindingFlags.Instance);
            return popUps.Cast<object>().Select(p => (string)text.GetValue(p)).ToArray();
        }

        [Fact]
        public void PauseMenuResumesShowsControlsRestartsAndQuits()
        {
            StartMatch();
            game.Press(PadButton.Start);
            game.WaitForTop<PauseMenuScreen>();
            game.Press(PadButton.A);
            GameplayScreen match = game.WaitForTop<GameplayScreen>();

            // Resume, Quit, Controls, Restart, from the top.
            game.Press(PadButton.Start);
            game.WaitForTop<PauseMenuScreen>();
            // A y of -1 pushes the stick down, so two pushes move from Resume past Quit to
            // Controls.
            game.Push(0, -1);
            game.Push(0, -1);
            game.Press(PadButton.A);
            game.WaitForTop<HelpScreen>();
            game.Press(PadButton.A);
            game.WaitForTop<PauseMenuScreen>();

            // Back from the controls, the cursor is on Controls, so one push down reaches Restart,
            // which puts a new match on top.
            game.Push(0, -1);
            game.Press(PadButton.A);
            Assert.NotSame(match, game.WaitForTop<GameplayScreen>());

            game.Press(PadButton.Start);
            game.WaitForTop<PauseMenuScreen>();
            // The new match's pause menu starts on Resume; one push down reaches Quit, which asks
            // for confirmation first.
            game.Push(0, -1);
            game.Press(PadButton.A);
            game.WaitForTop<ConfirmationScreen>();
            game.Push(1, 0);
            game.Press(PadButton.A);
            game.WaitForTop<MainMenuScreen>();
        }

        [Fact]
        public void AHumanWithoutAPadPausesTheMatchAndResumeWaitsForIt()
        {
            StartMatch(pad: PlayerIndex.Two);
            game.WaitUntil(() => game.ScreenManager.GetScreens().Last() is PauseMenuScreen, what: "the pause menu");
            game.Frames(5);
            // Five frames later there is still one pause menu, not one added per frame.
            Assert.Single(game.Do(() => game.ScreenManager.GetScreens().OfType<PauseMenuScreen>().ToArray()));
            game.Press(PadButton.A);
            // A on Resume from pad One leaves the pause menu up while pad Two stays absent.
            game.Frames(5);
            Assert.IsType<PauseMenuScreen>(game.Top);
        }

        [Fact]
        public void DebugKeysRestartTheMatchAndMakeTheFirstPlayerWin()
        {
            StartMatch();
            GameplayScreen match = (GameplayScreen)game.Top;
            game.Key("F1");
            // F1 puts a new GameplayScreen in place of the running one.
            Assert.NotSame(match, game.WaitForTop<GameplayScreen>());

            game.Key("F2");
            // A second after F2 the match is still on top; the results come later, within
            // WaitForTop's 15 s.
            Thread.Sleep(1000);
            Assert.IsType<GameplayScreen>(game.Top);
            game.WaitForTop<GameLevelCompleteScreen>();
        }

        [Fact]
        public void DemoPlaysUnderTheMenusAndStartsOverWhenOneWins()
        {
            game.MainMenu(true);
            GamePlayer[] players = game.Do(() => PlayerManager.Instance.Players.ToArray());
            // The demo under the main menu has four computer players of these types, in this
            // order.
            Assert.Equal(new[] { typeof(GamePlayerAIDefensive), typeof(GamePlayerAIExpansive), typeof(GamePlayerAITechnology), typeof(GamePlayerAIAggresive) },
                players.Select(p => p.GetType()));
            // More planets owned than players means at least one player took a planet beyond its
            // start.
            game.WaitUntil(() => players.Sum(p => p.NumPlanets) > players.Length, 30, "the demo's players to expand");
            Assert.IsType<MainMenuScreen>(game.Top);

            // Every planet goes to the first player, and the rest are left with no planets and no
            // ships, so the first player wins.
            game.Do(() =>
            {
                foreach (GamePlanet planet in GamePlanetManager.Instance.PlanetList)
                    planet.PlayerOwner = players[0];
                GameShipManager.Instance.ClearShipList();
                foreach (GamePlayer player in players.Skip(1))
                    player.NumPlanets = 0;
            });
            game.Frames(2);
            game.Do(() =>
            {
                // Two frames later the demo has started over: each player owns its starting planet
                // and no other planet is owned.
                foreach (GamePlayer player in players)
                    Assert.Same(player, player.StartingPlanet.PlayerOwner);
                Assert.Equal(players.Length, GamePlanetManager.Instance.PlanetList.Count(p => p.PlayerOwner != null));
            });
        }
    }
}
