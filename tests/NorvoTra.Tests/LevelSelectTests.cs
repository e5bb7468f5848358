/*
 * Drives the level select through the shared game fixture: each test opens it from the main menu,
 * steers pad One's menu cursor to fixed pixel positions and presses A, then reads the entries, the
 * map maker's planets and the players inside Do, on the game's thread. Trial mode is checked for
 * locked seats and rows, and full mode for open ones and Randomize. A last test steps option rows
 * built with no screen.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameStateManagement;
using Microsoft.Xna.Framework;
using NorvoTra.Game;
using StandInController;
using Xunit;

namespace NorvoTra.Tests
{
    /// <summary>The level select, driven with pad One's cursor, in trial and in full mode.</summary>
    [Collection("Game")]
    public class LevelSelectTests
    {
        // Where the screen lays out its entries.
        static readonly Vector2 SeatOne = new Vector2(200, 120);
        /// <summary>
        /// These are screen pixels inside each entry. SteerTo stops within 4 px of a point, so each
        /// point needs that much room inside its entry for the A press to land there.
        /// </summary>
        static readonly Vector2 ComputerSeatOne = new Vector2(400, 107);
        static readonly Vector2 DifficultyOneNext = new Vector2(474, 171);
        static readonly Vector2 PlanetDensityNext = new Vector2(1032, 298);
        static readonly Vector2 MapTypeNext = new Vector2(1032, 338);
        static readonly Vector2 GameTypeNext = new Vector2(1032, 378);
        static readonly Vector2 Randomize = new Vector2(802, 238);
        static readonly Vector2 Play = new Vector2(990, 640);

        readonly GameFixture game;

        public LevelSelectTests(GameFixture game) { this.game = game; }

        LevelSelectMenuScreen Open(bool trial)
        {
            // MainMenu replaces every screen with the demo and the main menu in the given mode. A
            // on the entry the main menu starts on opens the level select, which is returned once
            // it is on top and active.
            game.MainMenu(trial);
            game.Press(PadButton.A);
            return game.WaitForTop<LevelSelectMenuScreen>();
        }

        /// <summary>
        /// The field is non-public, so it is read by reflection, on the game's thread when SteerTo
        /// calls it through Do.
        /// </summary>
        static Vector2 Cursor(MenuScreen screen) =>
            ((Vector2[])typeof(MenuScreen).GetField("cursorPosition", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen))[0];

        void Choose(MenuScreen screen, Vector2 place)
        {
            // SteerTo leaves the stick at rest, so the held A press is the only input, and Press
            // waits out the release frames before the next check reads the screen.
            game.SteerTo(() => Cursor(screen), place);
            game.Press(PadButton.A);
        }

        /// <summary>
        /// The index counts only entries of type T, in menu order. Among MenuEntryMultiSelect rows,
        /// the assertions read 0 as planet density and 2 as game type.
        /// </summary>
        T Entry<T>(MenuScreen screen, int index = 0) => game.Do(() => screen.MenuEntries.OfType<T>().ElementAt(index));

        /// <summary>
        /// ToList takes a copy, so a saved map stays as it was, and Assert.Equal or NotEqual
        /// compares it element by element with the planets of a later moment.
        /// </summary>
        List<GamePlanet> Map() => game.Do(() => GameMapMakerManager.Instance.Planets.ToList());

        [Fact]
        public void TrialLevelSelectSeatsPlayersSetsOptionsAndStartsTheMatch()
        {
            LevelSelectMenuScreen screen = Open(true);
            game.Do(() =>
            {
                // In trial mode only the first two human and computer seats and the first two of
                // seven option rows are open, and Randomize is left out rather than locked.
                Assert.Equal(new[] { false, false, true, true }, screen.MenuEntries.OfType<MenuEntryPlayer>().Select(e => e.Locked));
                Assert.Equal(new[] { false, false, true, true }, screen.MenuEntries.OfType<MenuEntryPlayerAI>().Select(e => e.Locked));
                Assert.Equal(new[] { false, false, true, true, true, true, true },
                    screen.MenuEntries.OfType<MenuEntryMultiSelect>().Select(e => e.Locked));
                Assert.DoesNotContain(screen.MenuEntries, e => e.Text == "Randomize");
            });

            // Pad One takes the first seat; the minimap shows a map for one player.
            List<GamePlanet> map = Map();
            Choose(screen, SeatOne);
            GamePlayerHuman human = Assert.IsType<GamePlayerHuman>(Entry<MenuEntryPlayer>(screen).Player);
            Assert.Equal(PlayerIndex.One, human.PlayerIndex);
            Assert.Equal("Player 1", human.PlayerName);
            Assert.NotEqual(map, Map());

            // With only one player seated, Play shows an OK confirmation instead of starting; A
            // dismisses it back to the level select.
            Choose(screen, Play);
            game.WaitForTop<ConfirmationScreenOK>();
            game.Press(PadButton.A);
            game.WaitForTop<LevelSelectMenuScreen>();

            Choose(screen, ComputerSeatOne);
            GamePlayer computer = Assert.IsType<GamePlayerAIDefensive>(Entry<MenuEntryPlayerAI>(screen).Player);
            Choose(screen, DifficultyOneNext);
            // The row now reads "Hard", which the match later expects as AIDifficulty.Skilled.
            Assert.Equal("Hard", Entry<MenuEntryMultiSelectAI>(screen).Text);

            map = Map();
            Choose(screen, PlanetDensityNext);
            Assert.Equal("Heavy", Entry<MenuEntryMultiSelect>(screen, 0).Text);
            Assert.Equal(PlanetDensity.Heavy, game.Do(() => GameMapMakerManager.Instance.PlanetDensity));
            Assert.NotEqual(map, Map());
            Assert.True(Map().Count > map.Count);
            Choose(screen, MapTypeNext);
            Assert.Equal(MapType.LeftVsRight, game.Do(() => GameMapMakerManager.Instance.MapType));

            // The game type is locked in trial mode.
            Choose(screen, GameTypeNext);
            // The press landed on the locked row's arrow, yet the row stays on "Conquest".
            Assert.Equal("Conquest", Entry<MenuEntryMultiSelect>(screen, 2).Text);

            map = Map();
            Choose(screen, Play);
            game.WaitForTop<GameplayScreen>();
            game.Do(() =>
            {
                // Players come in seat order, the human before the computer, and the match uses
                // exactly the map previewed just before Play.
                Assert.Equal(new GamePlayer[] { human, computer }, PlayerManager.Instance.Players);
                Assert.Equal(AIDifficulty.Skilled, computer.AIDifficulty);
                Assert.Equal(map, GamePlanetManager.Instance.PlanetList);
                Assert.All(PlayerManager.Instance.Players, p => Assert.Same(p, p.StartingPlanet.PlayerOwner));
            });
        }

        [Fact]
        public void SeatsEmptyAgainAndMenuOrBReturns()
        {
            LevelSelectMenuScreen screen = Open(true);
            Choose(screen, SeatOne);
            Assert.NotNull(Entry<MenuEntryPlayer>(screen).Player);
            List<GamePlanet> map = Map();
            // The cursor is still over the seat, so a plain A press acts on it again: the seat
            // empties and the map is regenerated.
            game.Press(PadButton.A);
            Assert.Null(Entry<MenuEntryPlayer>(screen).Player);
            Assert.Equal("Press Here", Entry<MenuEntryPlayer>(screen).Text);
            Assert.NotEqual(map, Map());

            Choose(screen, ComputerSeatOne);
            Assert.NotNull(Entry<MenuEntryPlayerAI>(screen).Player);
            game.Press(PadButton.A);
            Assert.Null(Entry<MenuEntryPlayerAI>(screen).Player);

            // B leaves the level select for the main menu; choosing the entry at 770, 610 does the
            // same.
            game.Press(PadButton.B);
            game.WaitForTop<MainMenuScreen>();

            screen = Open(true);
            Choose(screen, new Vector2(770, 610));
            game.WaitForTop<MainMenuScreen>();
        }

        [Fact]
        public void FullModeUnlocksSeatsKingOfTheHillAndRandomize()
        {
            LevelSelectMenuScreen screen = Open(false);
            game.Do(() =>
            {
                Assert.All(screen.MenuEntries.OfType<MenuEntryPlayer>(), e => Assert.False(e.Locked));
                Assert.All(screen.MenuEntries.OfType<MenuEntryMultiSelect>(), e => Assert.False(e.Locked));
            });

            Choose(screen, GameTypeNext);
            // One step on the game type row reads "Domination" but sets GameType.KingOfTheHill,
            // and the first planet of the new map is a control point.
            Assert.Equal("Domination", Entry<MenuEntryMultiSelect>(screen, 2).Text);
            Assert.Equal(GameType.KingOfTheHill, game.Do(() => GameMapMakerManager.Instance.GameType));
            Assert.IsType<GamePlanetControlPoint>(Map()[0]);

            List<GamePlanet> map = Map();
            Choose(screen, Randomize);
            Assert.NotEqual(map, Map());
        }

        [Fact]
        public void OptionRowsStepOneOptionAPressAndKeepAChoiceWhenOneIsRemoved()
        {
            game.Do(() =>
            {
                // The rows are built directly, inside Do, so they are made on the game's thread.
                // AddEntry takes one or more labels, giving Normal, Slow and Fast at indexes 0 to
                // 2; Right steps from 0 to 1.
                var row = new MenuEntryMultiSelect();
                row.AddEntry("Normal");
                row.AddEntry("Slow", "Fast");
                row.Right.OnSelectEntry();
                Assert.Equal("Slow", row.GetSelectedEntry());
                // SetDefaultEntry(2) points at "Fast". Once that entry is removed, the row is
                // expected to fall back to the first entry, "Normal", rather than keep an index
                // past its end.
                row.SetDefaultEntry(2);
                row.RemoveEntry("Fast");
                Assert.Equal("Normal", row.GetSelectedEntry());

                var difficulty = new MenuEntryMultiSelectAI();
                difficulty.AddEntry("Medium");
                difficulty.AddEntry("Hard", "Crazy");
                difficulty.Right.OnSelectEntry();
                Assert.Equal("Hard", difficulty.GetSelectedEntry());
                difficulty.Left.OnSelectEntry();
                Assert.Equal("Medium", difficulty.GetSelectedEntry());
                difficulty.SetDefaultEntry(2);
                difficulty.RemoveEntry("Crazy");
                Assert.Equal("Medium", difficulty.GetSelectedEntry());
            });
        }
    }
}
