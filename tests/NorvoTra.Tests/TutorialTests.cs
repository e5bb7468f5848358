/*
 * Drives the running game through a shared fixture to test the tutorial. One test moves through
 * the tutorial menu with stick pushes and button presses, opens each lesson in turn, checks its
 * player, planets and game type, then backs out to the menu. The other puts the relic lesson's
 * unowned planet next to a new start planet and compares how many points each gains.
 */
using System;
using System.Linq;
using GameStateManagement;
using Microsoft.Xna.Framework;
using NorvoTra.Game;
using StandInController;
using Xunit;

namespace NorvoTra.Tests
{
    /// <summary>
    /// Tests in the "Game" collection share one GameFixture, and xUnit runs them one after another,
    /// so they never drive the game at the same time.
    /// </summary>
    [Collection("Game")]
    public class TutorialTests
    {
        readonly GameFixture game;

        public TutorialTests(GameFixture game) { this.game = game; }

        [Fact]
        public void EachLessonRunsAndBackReturnsToTheTutorialMenu()
        {
            game.MainMenu(true);
            game.Push(-1, 0);
            game.Press(PadButton.A);
            game.WaitForTop<TutorialMenuScreen>();

            // The lessons in the menu's order, left to right.
            Type[] lessons = { typeof(TutorialGameplayScreenAttack), typeof(TutorialGameplayScreenDegradation),
                               typeof(TutorialGameplayScreenUpgrading), typeof(TutorialGameplayScreenRelicPlanets) };
            for (int i = 0; i < lessons.Length; i++)
            {
                // Pushes right i times from the first entry, for example twice for the upgrading
                // lesson, so the selection is expected to be on the first entry again after each
                // lesson.
                for (int step = 0; step < i; step++)
                    game.Push(1, 0);
                game.Press(PadButton.A);
                // Waiting for the Active state as well as the type keeps the checks from running
                // while the screen is still coming in.
                game.WaitUntil(() => game.ScreenManager.GetScreens().Last().GetType() == lessons[i]
                    && game.ScreenManager.GetScreens().Last().ScreenState == ScreenState.Active, what: lessons[i].Name);
                game.Do(() =>
                {
                    GamePlayerHuman human = PlayerManager.Instance.Players.OfType<GamePlayerHuman>().Single();
                    Assert.Equal(PlayerIndex.One, human.PlayerIndex);
                    Assert.Contains(GamePlanetManager.Instance.PlanetList, p => p.PlayerOwner == human);
                    Assert.Equal(GameType.Tutorial, GameLevelManager.Instance.GameType);
                });

                game.Press(PadButton.Back);
                game.WaitForTop<TutorialMenuScreen>();
                // The bottom of the screen stack must be a BackgroundGameplayScreen again once the
                // lesson is left.
                Assert.IsType<BackgroundGameplayScreen>(game.Do(() => game.ScreenManager.GetScreens()[0]));
            }

            // Menu, the last entry, returns to the main menu.
            game.Push(-1, 0);
            game.Press(PadButton.A);
            game.WaitForTop<MainMenuScreen>();
        }

        [Fact]
        public void RelicPlanetRegeneratesFasterOnceCaptured()
        {
            game.Show(true, () => new TutorialGameplayScreenRelicPlanets { PlayerIndex = PlayerIndex.One });
            game.WaitForTop<TutorialGameplayScreenRelicPlanets>();
            game.Do(() =>
            {
                GamePlayerHuman human = (GamePlayerHuman)PlayerManager.Instance.Players[0];
                // Single throws unless exactly one planet has no owner.
                GamePlanet relic = GamePlanetManager.Instance.PlanetList.Single(p => p.PlayerOwner == null);
                Assert.Equal(typeof(GamePlanet), relic.GetType().BaseType);
                // A start planet regenerates fastest of the other kinds.
                GamePlanet start = GamePlanetManager.Instance.CreatePlanet(typeof(GamePlanetStart), Vector2.Zero);

                // The same owner and zero points for both, so only the planet kind differs.
                relic.PlayerOwner = start.PlayerOwner = human;
                relic.StrategicPoints = start.StrategicPoints = 0;
                for (int i = 0; i < 3; i++)
                {
                    // Three updates of 999 ms each, about three seconds of game time per planet.
                    relic.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(999)));
                    start.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(999)));
                }
                // Takes the extra planet out of the level; its point total is still read after
                // this.
                start.Destroy();
                Assert.True(relic.StrategicPoints > start.StrategicPoints);
            });
        }
    }
}
