using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using NorvoTra.System;

namespace NorvoTra.Game
{
    /// <summary>
    /// Singleton that holds the settings of the next match and builds its map. GameplayScreen
    /// copies Planets and the settings into the managers that run the match.
    /// </summary>
    public class GameMapMakerManager
    {
        private static readonly GameMapMakerManager instance = new GameMapMakerManager();

        /// <summary>
        /// GameLevelManager's play area; every planet lies wholly inside it.
        /// </summary>
        private static readonly Vector2 upperLeft = new Vector2(-500, -200);
        private static readonly Vector2 lowerRight = new Vector2(500, 200);

        /// <summary>
        /// Gap kept between the edges of two planets.
        /// </summary>
        private const float planetSpacing = 10;

        /// <summary>
        /// Planets besides the start planets, by density: with 2 players, Medium gives 12 in all.
        /// </summary>
        private static readonly int[] planetsByDensity = { 6, 10, 14 };

        private static readonly Type[] otherPlanetTypes = { typeof(GamePlanetSmall), typeof(GamePlanetMedium), typeof(GamePlanetLarge) };

        private List<GamePlanet> planets = new List<GamePlanet>();

        private GameType gameType = GameType.Conquest;
        private MapType mapType = MapType.Normal;
        private PlanetDensity planetDensity = PlanetDensity.Medium;
        private StrategicPointVisibiltyMutator strategicPointVisibiltyMutator = StrategicPointVisibiltyMutator.Show;
        private DegradationMutator degradationMutator = DegradationMutator.Normal;
        private ShipMovementMutator shipMovementMutator = ShipMovementMutator.Normal;
        private bool isRandomEvents;

        public static GameMapMakerManager Instance
        {
            get { return instance; }
        }

        public List<GamePlanet> Planets
        {
            get { return planets; }
        }

        public GameType GameType
        {
            get { return gameType; }
            set { gameType = value; }
        }

        public MapType MapType
        {
            get { return mapType; }
            set { mapType = value; }
        }

        public PlanetDensity PlanetDensity
        {
            get { return planetDensity; }
            set { planetDensity = value; }
        }

        public StrategicPointVisibiltyMutator StrategicPointVisibiltyMutator
        {
            get { return strategicPointVisibiltyMutator; }
            set { strategicPointVisibiltyMutator = value; }
        }

        public DegradationMutator DegradationMutator
        {
            get { return degradationMutator; }
            set { degradationMutator = value; }
        }

        public ShipMovementMutator ShipMovementMutator
        {
            get { return shipMovementMutator; }
            set { shipMovementMutator = value; }
        }

        public bool IsRandomEvents
        {
            get { return isRandomEvents; }
            set { isRandomEvents = value; }
        }

        /// <summary>
        /// Empties Planets. Planets not in play are destroyed so their bodies leave the physics
        /// simulator; planets in play are left to GamePlanetManager.ClearPlanets.
        /// </summary>
        public void ClearPlanets()
        {
            foreach (GamePlanet planet in planets)
            {
                if (!GamePlanetManager.Instance.PlanetList.Contains(planet))
                    planet.Destroy();
            }
            planets.Clear();
        }

        /// <summary>
        /// Replaces Planets with a new map for the current settings: the King of the Hill flag
        /// planet first, then one start planet a player, then the rest. A planet that finds no free
        /// place on the layout is left out.
        /// </summary>
        public void GenerateLevelPreview(int numberOfPlayers)
        {
            ClearPlanets();

            Random random = RandomManager.Instance.Random;

            // The start planets are of the type GameLevelManager.SetPlayerPlanet looks for.
            Type startPlanetType = GameLevelManager.StartPlanetType(gameType);

            if (gameType == GameType.KingOfTheHill)
                AddPlanet(typeof(GamePlanetControlPoint), -1, true);

            for (int i = 0; i < numberOfPlayers; i++)
                AddPlanet(startPlanetType, i, true);

            for (int i = 0; i < planetsByDensity[(int)planetDensity]; i++)
                AddPlanet(otherPlanetTypes[random.Next(0, otherPlanetTypes.Length)], -1, false);
        }

        /// <summary>
        /// Creates a planet and places it; startIndex is the player's number for a start planet,
        /// otherwise -1. A required planet that finds no free place on the layout is placed
        /// anywhere in the area, since a match cannot start without it.
        /// </summary>
        private void AddPlanet(Type planetType, int startIndex, bool required)
        {
            GamePlanet planet = GamePlanetManager.Instance.CreatePlanet(planetType, Vector2.Zero);
            float radius = planet.Body.Radius;

            for (int attempt = 0; attempt < 400; attempt++)
            {
                Vector2 position = GetLayoutPosition(radius, startIndex, attempt < 200 || !required);
                if (IsFree(position, radius) || (attempt == 399 && required))
                {
                    planet.Body.Position = position;
                    planets.Add(planet);
                    return;
                }
            }

            planet.Destroy();
        }

        private bool IsFree(Vector2 position, float radius)
        {
            foreach (GamePlanet planet in planets)
            {
                if (Vector2.Distance(planet.Body.Position, position) < planet.Body.Radius + radius + planetSpacing)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A random position for a planet of this radius, on the map type's layout or, without
        /// it, anywhere in the area.
        /// </summary>
        private Vector2 GetLayoutPosition(float radius, int startIndex, bool onLayout)
        {
            Random random = RandomManager.Instance.Random;
            float left = upperLeft.X + radius, right = lowerRight.X - radius;
            float top = upperLeft.Y + radius, bottom = lowerRight.Y - radius;
            float x = MathHelper.Lerp(left, right, (float)random.NextDouble());
            float y = MathHelper.Lerp(top, bottom, (float)random.NextDouble());

            switch (onLayout ? mapType : MapType.Normal)
            {
                case MapType.LeftVsRight:
                    // Start planets alternate between the left and the right fifth of the area.
                    if (startIndex >= 0)
                    {
                        float side = (right - left) / 5 * (float)random.NextDouble();
                        x = startIndex % 2 == 0 ? left + side : right - side;
                    }
                    break;
                case MapType.OneLine:
                    // Along the horizontal centre line.
                    y = MathHelper.Lerp(-radius / 2, radius / 2, (float)random.NextDouble());
                    break;
                case MapType.Donut:
                    // On an elliptical ring, with the middle left empty.
                    double angle = random.NextDouble() * MathHelper.TwoPi;
                    float ring = MathHelper.Lerp(0.6f, 1f, (float)random.NextDouble());
                    x = (float)Math.Cos(angle) * right * ring;
                    y = (float)Math.Sin(angle) * bottom * ring;
                    break;
                case MapType.CrossShaped:
                    // On the horizontal or the vertical bar of a cross through the centre.
                    if (random.Next(0, 2) == 0)
                        y = MathHelper.Lerp(-radius / 2, radius / 2, (float)random.NextDouble());
                    else
                        x = MathHelper.Lerp(-radius / 2, radius / 2, (float)random.NextDouble());
                    break;
            }

            return new Vector2(x, y);
        }
    }
}
