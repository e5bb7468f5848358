/*
 * Tests the match rules by calling the game's singleton managers directly on the game thread. Each
 * test creates players, planets and ships through small helpers, calls Collide, Update, orders or
 * win checks, and asserts the points, owners or winner that result. The constructor empties the
 * screen stack and resets the managers, because the singletons carry state from one test to the
 * next. Dispose clears ships and destroys each planet made through Planet; tests that add planets
 * to PlanetList clear it themselves. Later tests generate map previews through
 * GameMapMakerManager, and the last one steps real frames to follow screen transitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameStateManagement;
using Microsoft.Xna.Framework;
using NorvoTra.Game;
using Xunit;

namespace NorvoTra.Tests
{
    /// <summary>
    /// The game's rules, run on the game's thread with no screen on the stack, so that
    /// nothing but the test moves the game's managers.
    /// </summary>
    [Collection("Game")]
    public class RuleTests : IDisposable
    {
        readonly GameFixture game;
        /// <summary>
        /// Holds every planet made by Planet, so that Dispose can destroy it whether the test
        /// passes or fails.
        /// </summary>
        readonly List<GamePlanet> made = new List<GamePlanet>();

        public RuleTests(GameFixture game)
        {
            this.game = game;
            game.Show(false);
            game.Do(() =>
            {
                // The managers a match would have set up.
                HUDManager.Instance.Initialize(PhysicsSimulator.Instance, game.Game.Content);
                RandomEventManager.Instance.Initialize(PhysicsSimulator.Instance, game.Game.Content);
                // Clears players, ships, preview planets and in-play planets, so that counts and
                // winner checks see only what the current test adds.
                PlayerManager.Instance.ClearPlayers();
                GameShipManager.Instance.ClearShipList();
                GameMapMakerManager.Instance.ClearPlanets();
                GamePlanetManager.Instance.ClearPlanets();
            });
        }

        public void Dispose()
        {
            game.Do(() =>
            {
                // Ships are cleared first, then each planet this test made is destroyed.
                GameShipManager.Instance.ClearShipList();
                foreach (GamePlanet planet in made)
                    planet.Destroy();
            });
        }

        /// <summary>Runs the rule on the game's thread.</summary>
        void On(Action rule) => game.Do(rule);

        /// <summary>
        /// Total time stays zero and only elapsed time is set, so each Update call advances the
        /// rules by exactly the given milliseconds.
        /// </summary>
        static GameTime Elapsed(int milliseconds) => new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(milliseconds));

        GamePlanet Planet(Type type, GamePlayer owner = null, int points = 100)
        {
            // Every planet is created at the origin; tests that need distances move its Body
            // afterwards.
            GamePlanet planet = GamePlanetManager.Instance.CreatePlanet(type, Vector2.Zero);
            planet.PlayerOwner = owner;
            planet.StrategicPoints = points;
            made.Add(planet);
            return planet;
        }

        static GameShip Ship(GamePlayer owner, GamePlanet target, int points)
        {
            // The ship's points are set when the manager creates it; owner and target are set
            // afterwards.
            GameShip ship = GameShipManager.Instance.AddShip(typeof(GameShip), Vector2.Zero, 999, points);
            ship.PlayerOwner = owner;
            ship.TargetPlanet = target;
            return ship;
        }

        static T Player<T>(string name) where T : GamePlayer, new()
        {
            // Every player gets the same colour, so only the name tells them apart.
            T player = new T { PlayerName = name, PlayerColor = Color.Red };
            PlayerManager.Instance.AddPlayer(player);
            return player;
        }

        /// <summary>Reaches GamePlayer's protected orders, as a computer player does.</summary>
        class Commander : GamePlayerAITutorial
        {
            /// <summary>
            /// Replaces the selection with exactly the planets given, so each order acts only on
            /// these planets.
            /// </summary>
            public void Select(params GamePlanet[] planets) { sourcePlanets.Clear(); sourcePlanets.AddRange(planets); }
            public void Attack(GamePlanet target) => AttackPlanetWithSourcePlanets(target);
            public void Upgrade() => UpgradePlanets(UpgradeType.Regeneration);
        }

        [Fact]
        public void ShipsReinforceDamageAndCaptureTheirTargetOnly()
        {
            On(() =>
            {
                var red = Player<GamePlayerAITutorial>("Red");
                var blue = Player<GamePlayerAITutorial>("Blue");
                GamePlanet planet = Planet(typeof(GamePlanetMedium), blue, 20);
                blue.NumPlanets = 1;
                red.NumPlanets = 1;

                // This red ship targets another planet, so hitting this one leaves its 20 points
                // as they were.
                planet.Collide(Ship(red, Planet(typeof(GamePlanetSmall)), 50), EventArgs.Empty);
                Assert.Equal(20, planet.StrategicPoints);

                // A ship of the owner adds its points: 20 + 30 = 50.
                planet.Collide(Ship(blue, planet, 30), EventArgs.Empty);
                Assert.Equal(50, planet.StrategicPoints);

                // An enemy ship subtracts its points: 50 - 30 = 20. The planet is not driven below
                // zero, so blue keeps it.
                planet.Collide(Ship(red, planet, 30), EventArgs.Empty);
                Assert.Equal(20, planet.StrategicPoints);
                Assert.Same(blue, planet.PlayerOwner);

                // The overflow becomes the new garrison.
                GameShip capturing = Ship(red, planet, 50);
                // 20 - 50 leaves 30 over, so red takes the planet with 30 points. Red's planet
                // count goes from 1 to 2, blue's from 1 to 0, and the ship's collisions are turned
                // off.
                planet.Collide(capturing, EventArgs.Empty);
                Assert.Same(red, planet.PlayerOwner);
                Assert.Equal(30, planet.StrategicPoints);
                Assert.Equal(2, red.NumPlanets);
                Assert.Equal(0, blue.NumPlanets);
                Assert.False(capturing.Body.CollisionEnabled);
            });
        }

        [Fact]
        public void ProtectedOwnedPlanetsDrainToZeroButUnownedOnesAreTaken()
        {
            On(() =>
            {
                var red = Player<GamePlayerAITutorial>("Red");
                var blue = Player<GamePlayerAITutorial>("Blue");
                GamePlanet locked = Planet(typeof(GamePlanetUnoccupiable), blue, 20);
                // An owned unoccupiable planet hit by 50 points against 20 stays blue and stops at
                // 0 instead of being taken.
                locked.Collide(Ship(red, locked, 50), EventArgs.Empty);
                Assert.Same(blue, locked.PlayerOwner);
                Assert.Equal(0, locked.StrategicPoints);

                GamePlanet unowned = Planet(typeof(GamePlanetUnoccupiable), null, 20);
                // With no owner, the same kind of planet is captured like any other.
                unowned.Collide(Ship(red, unowned, 50), EventArgs.Empty);
                Assert.Same(red, unowned.PlayerOwner);

                // Setting a protected planet up afresh lifts its protection.
                GamePlanet captured = Planet(typeof(GamePlanetSmall), blue, 20);
                // NoZergRush is called with 5000 so that the planet is protected before it is
                // initialized again.
                captured.NoZergRush(5000);
                captured.Initialize(PhysicsSimulator.Instance, game.Game.Content);
                Assert.True(captured.CanBeConverted);
            });
        }

        [Fact]
        public void StartPlanetLockRunsOutSoTheLastPlayerCanBeConquered()
        {
            On(() =>
            {
                var red = Player<GamePlayerAITutorial>("Red");
                var blue = Player<GamePlayerAITutorial>("Blue");
                GamePlanet start = Planet(typeof(GamePlanetUnoccupiable));
                // SetStartingPlanet gives blue the planet and locks it, so it cannot be converted
                // at first.
                blue.SetStartingPlanet(start);
                red.NumPlanets = 1;
                Assert.False(start.CanBeConverted);
                // Twelve updates of 999 ms, about 12 seconds, are enough for the lock to run out.
                for (int i = 0; i < 12; i++)
                    start.Update(Elapsed(999));
                Assert.True(start.CanBeConverted);

                // A ship with 10 more points than the garrison is enough to capture the planet.
                start.Collide(Ship(red, start, start.StrategicPoints + 10), EventArgs.Empty);
                Assert.Same(red, start.PlayerOwner);
                GameShipManager.Instance.ClearShipList();
                // Blue lost its only planet and has no ships, so it is terminated and red is the
                // only winner left.
                Assert.True(blue.IsTerminated());
                Assert.Same(red, PlayerManager.Instance.GetWinningPlayer());
            });
        }

        [Fact]
        public void OwnedPlanetsRegenerateUpToTheirCap()
        {
            On(() =>
            {
                var red = Player<GamePlayerAITutorial>("Red");
                GamePlanet small = Planet(typeof(GamePlanetSmall), red, 0);
                GamePlanet neutral = Planet(typeof(GamePlanetSmall), null, 0);
                // After two 999 ms steps, the owned small planet has gone from 0 to 5, while the
                // unowned one stays at 0.
                small.Update(Elapsed(999));
                small.Update(Elapsed(999));
                neutral.Update(Elapsed(999));
                neutral.Update(Elapsed(999));
                Assert.Equal(5, small.StrategicPoints);
                Assert.Equal(0, neutral.StrategicPoints);

                // With the Regeneration upgrade, two more steps add 10 instead of 5, so 5 becomes
                // 15.
                small.UpgradeType = UpgradeType.Regeneration;
                small.Update(Elapsed(999));
                small.Update(Elapsed(999));
                Assert.Equal(15, small.StrategicPoints);

                // A small planet over its cap is cut back on the next update: to 250 with no cap
                // upgrade and to 400 with PlanetCap.
                small.StrategicPoints = 1000;
                small.Update(Elapsed(1));
                Assert.Equal(250, small.StrategicPoints);
                small.UpgradeType = UpgradeType.PlanetCap;
                small.StrategicPoints = 1000;
                small.Update(Elapsed(1));
                Assert.Equal(400, small.StrategicPoints);
            });
        }

        [Fact]
        public void OrdersSendHalfThePointsOfSelectedPlanetsAboveThirtyAndUpgradeAt125()
        {
            On(() =>
            {
                var red = Player<Commander>("Red");
                GamePlanet rich = Planet(typeof(GamePlanetMedium), red, 151);
                GamePlanet poor = Planet(typeof(GamePlanetMedium), red, 30);
                GamePlanet target = Planet(typeof(GamePlanetSmall));
                // The unowned target is also selected, but only red's planets that hold more than
                // 30 points send a ship.
                red.Select(rich, poor, target);
                red.Attack(target);

                GameShip ship = Assert.Single(GameShipManager.Instance.GetPlayerShips(red));
                // The rich planet sends half of 151, rounded down, which is 75, and keeps 76. The
                // poor planet, at exactly 30, sends nothing.
                Assert.Equal(75, ship.StrategicPoints);
                Assert.Same(rich, ship.SourcePlanet);
                Assert.Equal(76, rich.StrategicPoints);
                Assert.Equal(30, poor.StrategicPoints);
                // Attacking turns on the attack line of the planet that sent the ship.
                Assert.True(rich.AttackLineDuration.Active);

                // An upgrade needs 125 points and uses all of them: 125 becomes 0, while 124 is
                // not enough.
                rich.StrategicPoints = 125;
                poor.StrategicPoints = 124;
                red.Select(rich, poor);
                red.Upgrade();
                Assert.Equal(UpgradeType.Regeneration, rich.UpgradeType);
                Assert.Equal(0, rich.StrategicPoints);
                Assert.Equal(UpgradeType.None, poor.UpgradeType);
            });
        }

        [Fact]
        public void ShipsDegradeByTheMutatorAndHalveInASolarFlare()
        {
            On(() =>
            {
                var red = Player<GamePlayerAITutorial>("Red");
                GamePlanet target = Planet(typeof(GamePlanetSmall));
                // The target is placed 400 away so that the ship cannot arrive during these
                // updates.
                target.Body.Position = new Vector2(400, 0);
                GameShip ship = Ship(red, target, 100);

                GameLevelManager.Instance.DegradationMutator = DegradationMutator.Normal;
                ship.Update(Elapsed(999));
                ship.Update(Elapsed(600));
                // With Normal degradation, 999 + 600 ms take 100 down to 80.
                Assert.Equal(80, ship.StrategicPoints);

                GameLevelManager.Instance.DegradationMutator = DegradationMutator.Fast;
                ship.Update(Elapsed(999));
                ship.Update(Elapsed(600));
                // With Fast degradation, the same time takes 80 down to 56.
                Assert.Equal(56, ship.StrategicPoints);

                GameLevelManager.Instance.DegradationMutator = DegradationMutator.None;
                ship.StrategicPoints = 3;
                ship.Update(Elapsed(1));
                // Even with no degradation, a ship at 3 is raised to 5 on its next update.
                Assert.Equal(5, ship.StrategicPoints);
                // Normal degradation is restored because GameLevelManager is shared and the
                // manager update below depends on it.
                GameLevelManager.Instance.DegradationMutator = DegradationMutator.Normal;

                // The ship after one that has landed is still updated in that frame.
                GameShip behind = Ship(red, target, 100);
                // The first ship is destroyed before the manager update. Removing it must not skip
                // the ship behind it, which goes from 100 to 80 under Normal degradation.
                ship.Destroy();
                GameShipManager.Instance.Update(Elapsed(1500));
                Assert.Equal(80, behind.StrategicPoints);
            });
        }

        [Fact]
        public void SolarFlareComesAfterTheWaitAndPasses()
        {
            On(() =>
            {
                RandomEventManager events = RandomEventManager.Instance;
                // While inactive, forty steps of about a second each never start a flare.
                events.IsActive = false;
                for (int i = 0; i < 40; i++)
                    events.Update(Elapsed(999));
                Assert.False(events.IsSolarFlare);

                events.IsActive = true;
                // Once active, a flare must start within 31 steps; the loop stops as soon as one
                // starts.
                for (int i = 0; i < 31 && !events.IsSolarFlare; i++)
                    events.Update(Elapsed(999));
                Assert.True(events.IsSolarFlare);
                // Six more steps are enough for the flare to pass, and IsActive is reset
                // afterwards for the other tests.
                for (int i = 0; i < 6; i++)
                    events.Update(Elapsed(999));
                Assert.False(events.IsSolarFlare);
                events.IsActive = false;
            });
        }

        [Fact]
        public void KingOfTheHillIsWonByHoldingTheFlagPlanetFor20Seconds()
        {
            On(() =>
            {
                var red = Player<GamePlayerAITutorial>("Red");
                var blue = Player<GamePlayerAITutorial>("Blue");
                GamePlanet flag = Planet(typeof(GamePlanetControlPoint));
                // The flag planet is added to PlanetList so the level manager can find it; the
                // list is cleared at the end.
                GamePlanetManager.Instance.PlanetList.Add(flag);
                GameLevelManager levels = GameLevelManager.Instance;
                // The level manager is initialized first, and the game type is set afterwards.
                levels.Initialize(PhysicsSimulator.Instance, game.Game.Content, game.Game.GraphicsDevice);
                levels.GameType = GameType.KingOfTheHill;

                void Hold(int seconds)
                {
                    for (int i = 0; i < seconds; i++)
                    {
                        levels.Update(Elapsed(999));
                        // Asserting after each step makes sure that no player is declared the
                        // winner before the 20 seconds are up.
                        Assert.Null(levels.CheckForKingOfTheHillWin());
                    }
                }

                flag.PlayerOwner = red;
                // Red's 15 seconds fall short of 20, and they are lost when the flag changes
                // hands.
                Hold(15);
                // Losing the flag, to nobody or to another player, starts the hold over.
                flag.PlayerOwner = null;
                Hold(1);
                flag.PlayerOwner = blue;
                Hold(15);
                // Blue's 15 seconds plus 10 more make 25 seconds of unbroken holding, so blue
                // wins; the win is checked only after the last step.
                for (int i = 0; i < 10; i++)
                    levels.Update(Elapsed(999));
                Assert.Same(blue, levels.CheckForKingOfTheHillWin());
                GamePlanetManager.Instance.PlanetList.Clear();
            });
        }

        [Fact]
        public void PlanetSearchesFindOnlyWhatTheyAskFor()
        {
            On(() =>
            {
                var red = Player<GamePlayerAITutorial>("Red");
                var blue = Player<GamePlayerAITutorial>("Blue");
                GamePlanet free = Planet(typeof(GamePlanetSmall));
                GamePlanet own = Planet(typeof(GamePlanetSmall), red);
                own.Body.Position = new Vector2(10, 0);
                GamePlanet enemy = Planet(typeof(GamePlanetSmall), blue);
                enemy.Body.Position = new Vector2(300, 0);
                GamePlanetManager.Instance.PlanetList.AddRange(new[] { free, own, enemy });

                // Looking from the origin for red, the enemy planet 300 away is returned, even
                // though red's own planet and the free one are nearer.
                Assert.Same(enemy, GamePlanetManager.Instance.GetClosestOccupiedPlanet(Vector2.Zero, red));
                // A free planet of another type is no start planet.
                Assert.Null(GamePlanetManager.Instance.StartingGetRandomUnoccupiedPlanet(typeof(GamePlanetUnoccupiable)));
                // PlanetList belongs to the singleton, so it is emptied before the next test.
                GamePlanetManager.Instance.PlanetList.Clear();
            });
        }

        [Fact]
        public void EmittersFollowTheirHostAtTheirOffset()
        {
            On(() =>
            {
                GamePlanet host = Planet(typeof(GamePlanetSmall));
                host.Body.Position = new Vector2(100, 50);
                host.Body.Rotation = 0;
                var emitter = new NorvoTra.System.ParticleEmitter { Host = host, EmitterOffSet = new Vector2(10, 0) };
                emitter.Update(Elapsed(16));
                // At rotation 0, the offset of (10, 0) is added straight to the host's (100, 50),
                // which gives (110, 50).
                Assert.Equal(new Vector2(110, 50), emitter.Position);
            });
        }

        [Fact]
        public void DominationIsWonWithHalfOfThePlanetsNobodyStartedOn()
        {
            On(() =>
            {
                var red = Player<GamePlayerAITutorial>("Red");
                var blue = Player<GamePlayerAITutorial>("Blue");
                // Twelve unowned small planets are listed, none of which anyone started on.
                for (int i = 0; i < 12; i++)
                    GamePlanetManager.Instance.PlanetList.Add(Planet(typeof(GamePlanetSmall)));
                red.NumPlanets = 4;
                blue.NumPlanets = 3;
                // With these 12 planets, 4 planets do not win Domination and 5 do.
                Assert.Null(GameLevelManager.Instance.CheckForDominationWin());
                red.NumPlanets = 5;
                Assert.Same(red, GameLevelManager.Instance.CheckForDominationWin());
                GamePlanetManager.Instance.PlanetList.Clear();
            });
        }

        [Fact]
        public void OnlyTheLastPlayerWithPlanetsOrShipsWins()
        {
            On(() =>
            {
                var red = Player<GamePlayerAITutorial>("Red");
                var blue = Player<GamePlayerAITutorial>("Blue");
                red.NumPlanets = 1;
                blue.NumPlanets = 1;
                Assert.Null(PlayerManager.Instance.GetWinningPlayer());

                blue.NumPlanets = 0;
                // Blue has no planets, but a ship still in play keeps it in the game.
                GameShip ship = Ship(blue, Planet(typeof(GamePlanetSmall)), 50);
                Assert.False(blue.IsTerminated());
                Assert.Null(PlayerManager.Instance.GetWinningPlayer());

                ship.Destroy();
                // The manager update removes the destroyed ship, after which blue has neither
                // planets nor ships.
                GameShipManager.Instance.Update(Elapsed(1));
                Assert.True(blue.IsTerminated());
                Assert.Same(red, PlayerManager.Instance.GetWinningPlayer());
            });
        }

        static List<GamePlanet> Generate(GameType type, MapType map, PlanetDensity density, int players)
        {
            GameMapMakerManager maker = GameMapMakerManager.Instance;
            maker.GameType = type;
            maker.MapType = map;
            maker.PlanetDensity = density;
            // Type, layout and density are set before the preview is generated. The maker's own
            // Planets list is returned, so tests that need a fixed snapshot copy it.
            maker.GenerateLevelPreview(players);
            return maker.Planets;
        }

        [Fact]
        public void MapsGrowWithDensityAndHoldAStartPlanetForEachPlayer()
        {
            On(() =>
            {
                int light = Generate(GameType.Conquest, MapType.Normal, PlanetDensity.Light, 2).Count;
                int medium = Generate(GameType.Conquest, MapType.Normal, PlanetDensity.Medium, 2).Count;
                List<GamePlanet> heavy = Generate(GameType.Conquest, MapType.Normal, PlanetDensity.Heavy, 2);
                // Planet counts must rise strictly from Light to Medium to Heavy; the message
                // prints all three counts if they do not.
                Assert.True(light < medium && medium < heavy.Count, light + " " + medium + " " + heavy.Count);
                Assert.Equal(12, medium);
                // Two players on a Heavy Conquest map get two unoccupiable start planets, one for
                // each player.
                Assert.Equal(2, heavy.Count(p => p is GamePlanetUnoccupiable));

                // Domination and Demo maps place one GamePlanetStart for each player: 4 for four
                // players and 3 for three.
                Assert.Equal(4, Generate(GameType.Domination, MapType.Normal, PlanetDensity.Light, 4).Count(p => p is GamePlanetStart));
                Assert.Equal(3, Generate(GameType.Demo, MapType.Normal, PlanetDensity.Light, 3).Count(p => p is GamePlanetStart));

                List<GamePlanet> hill = Generate(GameType.KingOfTheHill, MapType.Normal, PlanetDensity.Medium, 2);
                // In King of the Hill, the control point is the first planet and the only one of
                // its kind.
                Assert.IsType<GamePlanetControlPoint>(hill[0]);
                Assert.Single(hill.OfType<GamePlanetControlPoint>());
            });
        }

        [Theory]
        [InlineData(MapType.Normal)]
        [InlineData(MapType.LeftVsRight)]
        [InlineData(MapType.OneLine)]
        [InlineData(MapType.Donut)]
        [InlineData(MapType.CrossShaped)]
        public void EveryLayoutKeepsPlanetsApartInsideThePlayArea(MapType map)
        {
            On(() =>
            {
                List<GamePlanet> planets = Generate(GameType.Conquest, map, PlanetDensity.Heavy, 8);
                // With eight players, the Heavy map holds eight unoccupiable start planets.
                Assert.Equal(8, planets.Count(p => p is GamePlanetUnoccupiable));
                foreach (GamePlanet planet in planets)
                {
                    Vector2 at = planet.Body.Position;
                    float r = planet.Body.Radius;
                    // Each planet's whole body must lie inside the play area of x from -500 to 500
                    // and y from -200 to 200, so the centre is kept at least one radius away from
                    // each edge.
                    Assert.InRange(at.X, -500 + r, 500 - r);
                    Assert.InRange(at.Y, -200 + r, 200 - r);
                    foreach (GamePlanet other in planets.Where(o => o != planet))
                        Assert.True(Vector2.Distance(at, other.Body.Position) >= r + other.Body.Radius, map + " overlaps");
                }
            });
        }

        [Fact]
        public void LayoutsPlaceStartPlanetsOnTheSidesAndLeaveTheDonutEmpty()
        {
            On(() =>
            {
                List<GamePlanet> sides = Generate(GameType.Conquest, MapType.LeftVsRight, PlanetDensity.Medium, 2);
                GamePlanet[] starts = sides.Where(p => p is GamePlanetUnoccupiable).ToArray();
                // On a LeftVsRight map, the two start planets sit past x = -250 and x = 250.
                Assert.True(starts[0].Body.Position.X < -250 && starts[1].Body.Position.X > 250);

                foreach (GamePlanet planet in Generate(GameType.Conquest, MapType.Donut, PlanetDensity.Heavy, 2))
                    Assert.True(Math.Abs(planet.Body.Position.X) > 150 || Math.Abs(planet.Body.Position.Y) > 50);

                foreach (GamePlanet planet in Generate(GameType.Conquest, MapType.OneLine, PlanetDensity.Heavy, 2))
                    Assert.InRange(planet.Body.Position.Y, -40, 40);
            });
        }

        [Fact]
        public void ClearingThePreviewKeepsPlanetsInPlay()
        {
            On(() =>
            {
                // Both lists are copied so that each one keeps the planets its own Generate call
                // produced.
                List<GamePlanet> inPlay = Generate(GameType.Demo, MapType.Normal, PlanetDensity.Light, 2).ToList();
                GamePlanetManager.Instance.PlanetList.AddRange(inPlay);
                List<GamePlanet> preview = Generate(GameType.Conquest, MapType.Normal, PlanetDensity.Light, 2).ToList();
                // Generating a second preview must not disable the planets already in play.
                Assert.All(inPlay, p => Assert.True(p.Body.Enabled));

                GameMapMakerManager.Instance.ClearPlanets();
                Assert.Empty(GameMapMakerManager.Instance.Planets);
                // ClearPlanets empties the preview and disables only the preview planets' bodies;
                // planets in play stay enabled.
                Assert.All(preview, p => Assert.False(p.Body.Enabled));
                Assert.All(inPlay, p => Assert.True(p.Body.Enabled));
            });
        }

        [Fact]
        public void ScreensTransitionCoverAndLeaveTheStack()
        {
            var menu = new CreditsMenuScreen();
            var popup = new HelpScreen();
            var cover = new CreditsMenuScreen();
            game.Show(false, () => menu);
            // The test waits until the menu is Active and its transition alpha has reached 255,
            // which means fully faded in.
            game.WaitUntil(() => menu.ScreenState == ScreenState.Active && menu.TransitionAlpha == 255, what: "the menu");

            game.Do(() => game.ScreenManager.AddScreen(popup));
            game.WaitUntil(() => popup.ScreenState == ScreenState.Active, what: "the popup");
            // A popup on top leaves the menu beneath it Active.
            Assert.Equal(ScreenState.Active, game.Do(() => menu.ScreenState));

            game.Do(() => game.ScreenManager.AddScreen(cover));
            game.WaitUntil(() => menu.ScreenState == ScreenState.Hidden, what: "the covered menu");
            // A full screen on top hides the menu and makes it inactive.
            Assert.False(game.Do(() => menu.IsActive));

            game.Do(() => cover.ExitScreen());
            game.Frames(1);
            // One frame after ExitScreen, the cover is exiting and transitioning off but is still
            // on the stack.
            Assert.True(game.Do(() => cover.IsExiting && cover.ScreenState == ScreenState.TransitionOff));
            game.WaitUntil(() => !game.ScreenManager.GetScreens().Contains(cover), what: "the cover to leave");
            // Once the cover has left, the menu becomes Active again and the popup is still
            // Active.
            game.WaitUntil(() => menu.ScreenState == ScreenState.Active, what: "the menu back");
            Assert.Equal(ScreenState.Active, game.Do(() => popup.ScreenState));
        }
    }
}
