/*
 * Single shared registry of the planets in play. Planets are built by reflection with the physics
 * simulator and content manager handed to Initialize, so Initialize must run before CreatePlanet
 * or ResetPlanets. CreatePlanet does not register its result; callers add it through PlanetList.
 * The other methods answer ownership queries over the list by count, random draw or distance, with
 * a null player standing for unowned planets, and forward per-frame update and draw calls to every
 * planet.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using NorvoTra.System;

namespace NorvoTra.Game
{
    public class GamePlanetManager
    {
        #region singleton
        private static readonly GamePlanetManager instance;

        /// <summary>
        /// The static constructor creates the one instance before Instance is first read.
        /// </summary>
        static GamePlanetManager()
        {
            instance = new GamePlanetManager();
        }
        #endregion

        private PhysicsSimulator physicsSimulator;
        private ContentManager content;
        private GamePlanet controlPlanet;
        private GamePlanet planet;
        private List<GamePlanet> planets = new List<GamePlanet>();
        private Random rand = new Random();
        /// <summary>
        /// Reused buffer returned by GetPlayerPlanets; each call clears and refills it.
        /// </summary>
        private List<GamePlanet> tempPlanets = new List<GamePlanet>();
                
        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static GamePlanetManager Instance
        {
            get { return instance; }
        }

        #region Properties
        public List<GamePlanet> PlanetList
        {
            get { return planets; }
            set { planets = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// planetType must be a GamePlanet type with a public parameterless constructor, otherwise
        /// creation or the cast throws. The new planet is also held in the planet field, which the
        /// next call overwrites.
        /// </summary>
        public GamePlanet CreatePlanet(Type planetType, Vector2 position)
        {
            planet = (GamePlanet)Activator.CreateInstance(planetType);
            planet.Initialize(physicsSimulator, content);
            planet.Body.Position = position;
            return planet;
        }

        public void ResetPlanets()
        {
            foreach (GamePlanet planet in planets)
            {
                planet.Initialize(physicsSimulator, content);
            }
        }

     

        public List<GamePlanet> GetPlayerPlanets(GamePlayer player)
        {
            // The same list object is returned on every call, so a caller holding an earlier
            // result sees it replaced by the next call's planets.
            tempPlanets.Clear();
            foreach (GamePlanet planet in planets)
            {
                if (planet.PlayerOwner == player)
                {
                    tempPlanets.Add(planet);
                }
            }
            return tempPlanets;
        }

        public int GetPlayerPlanetCount(GamePlayer player)
        {
            int planetCount = 0;
            foreach (GamePlanet planet in planets)
            {
                if (planet.PlayerOwner == player)
                {
                    planetCount++;
                }
            }
            return planetCount;
        }

        /// <summary>
        /// Makes up to 100 random draws. With playerControlled true it wants a planet owned by
        /// player; otherwise it takes any planet not owned by player, unowned ones included, but
        /// never ignorePlanet. A match can be missed: with 20 planets and one match, all 100 draws
        /// fail about 0.6% of the time, giving null.
        /// </summary>
        public GamePlanet GetRandomPlanet(GamePlayer player,
                                                     bool playerControlled,
                                                     GamePlanet ignorePlanet)
        {
            if (planets.Count == 0)
                return null;

            GamePlanet returnPlanet = null;

            for (int i = 0; i < 100; i++)
            {
                returnPlanet = planets[RandomManager.Instance.Random.Next(0, planets.Count)];
                if (playerControlled)
                {
                    if (returnPlanet.PlayerOwner == player && ignorePlanet != returnPlanet)
                        return returnPlanet;
                }
                else
                {
                    if (returnPlanet.PlayerOwner != player &&
                        ignorePlanet != returnPlanet)
                        return returnPlanet;
                }
            }

            return null;
        }

        public GamePlanet GetClosestUnOccupiedPlanet(Vector2 position)
        {
            if (planets.Count == 0)
                return null;

            // A random unowned planet seeds the search so the distance test has a candidate. The
            // loop then swaps in any strictly closer unowned planet, ending on the nearest one; on
            // ties, the planet held first is kept.
            GamePlanet returnPlanet = GetRandomUnoccupiedPlanet();

            if (returnPlanet == null)
                return null;

            foreach (GamePlanet planet in planets)
            {
                if (planet.PlayerOwner == null &&
                    Vector2.Distance(returnPlanet.Body.Position, position) >
                    Vector2.Distance(planet.Body.Position, position))
                    returnPlanet = planet;
            }

            return returnPlanet;
        }

        public GamePlanet GetClosestOccupiedPlanet(Vector2 position, GamePlayer ignorePlayer)
        {
            if (planets.Count == 0)
                return null;

            // Null when no other player owns a planet.
            GamePlanet returnPlanet = null;
            foreach (GamePlanet planet in planets)
            {
                // Unowned planets and those of ignorePlayer are skipped. The first qualifying
                // planet fills the empty candidate, and later ones replace it only when strictly
                // closer.
                if (planet.PlayerOwner != null && planet.PlayerOwner != ignorePlayer &&
                    (returnPlanet == null ||
                    Vector2.Distance(returnPlanet.Body.Position, position) >
                    Vector2.Distance(planet.Body.Position, position)))
                    returnPlanet = planet;
            }

            return returnPlanet;
        }

        public GamePlanet GetRandomUnoccupiedPlanet()
        {
            GamePlanet planet = null;

            // The loop condition rescans the list on each pass, so an empty or fully owned list
            // gives null at once. Otherwise drawing continues until an unowned planet comes up.
            while (AreThereUnoccupiedPlanets())
            {
                planet = planets[RandomManager.Instance.Random.Next(0, planets.Count)];
                if (planet.PlayerOwner == null)
                {
                    return planet;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the control point planet.
        /// </summary>
        public GamePlanet GetControlPointPlanet()
        {
            foreach (GamePlanet iplanet in planets)
            {
                // The type comparison is exact, so a subclass of GamePlanetControlPoint does not
                // match. The first match in list order is returned.
                if (iplanet.GetType() == typeof(GamePlanetControlPoint))
                {
                     return iplanet;
                }
            }
            return null;
        }

        /// <summary>
        /// Works like GetRandomUnoccupiedPlanet but is restricted to planets whose runtime type
        /// equals planetType exactly.
        /// </summary>
        public GamePlanet StartingGetRandomUnoccupiedPlanet(Type planetType)
        {
            GamePlanet planet = null;

            // Draws until a free planet of the requested type comes up; null when there is none.
            while (planets.Exists(p => p.PlayerOwner == null && p.GetType() == planetType))
            {
                planet = planets[RandomManager.Instance.Random.Next(0, planets.Count)];
                if (planet.PlayerOwner == null &&
                    planet.GetType() == planetType)
                {
                    return planet;
                }
            }

            return null;
        }

        public GamePlanet ClosestUnoccupiedPlanet(Vector2 position)
        {
            // Gives the same result as GetClosestUnOccupiedPlanet. An empty list needs no separate
            // check, because the random seed is then null.
            GamePlanet returnPlanet = GetRandomUnoccupiedPlanet();

            if (returnPlanet == null)
                return null;

            for (int i = 0; i < planets.Count; i++)
            {
                if (planets[i].PlayerOwner == null &&
                    Vector2.Distance(returnPlanet.Body.Position, position) >
                    Vector2.Distance(planets[i].Body.Position, position))
                    returnPlanet = planets[i];
            }

            return returnPlanet;
        }

        public GamePlanet ClosestOccupiedPlanet(GamePlanet planet, GamePlayer player,
                                                          bool playerControlledPlanet)
        {
            // Seeded by GetRandomPlanet with the same filter, so this returns null when no planet
            // qualifies or the 100 draws miss. Distances are measured from the given planet, which
            // is never chosen itself. With playerControlledPlanet false, unowned planets count
            // too.
            GamePlanet returnPlanet = GetRandomPlanet(player, playerControlledPlanet, planet);

            if (returnPlanet == null || planet == null)
                return null;

            Vector2 planetBodyPosition = planet.Body.Position;

            for (int i = 0; i < planets.Count; i++)
            {
                if (playerControlledPlanet)
                {
                    if (planets[i].PlayerOwner == player && planets[i] != planet &&
                        Vector2.Distance(returnPlanet.Body.Position, planetBodyPosition) >
                        Vector2.Distance(planets[i].Body.Position, planetBodyPosition))
                        returnPlanet = planets[i];
                }
                else
                {
                    if (planets[i].PlayerOwner != player && planets[i] != planet &&
                        Vector2.Distance(returnPlanet.Body.Position, planetBodyPosition) >
                        Vector2.Distance(planets[i].Body.Position, planetBodyPosition))
                        returnPlanet = planets[i];
                }
            }

            return returnPlanet;
        }

        public bool AreThereUnoccupiedPlanets()
        {
            foreach (GamePlanet planet in planets)
            {
                if (planet.PlayerOwner == null)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region GameComponent Methods

        /// <summary>
        /// Stores the simulator and content manager used by every later CreatePlanet and
        /// ResetPlanets call.
        /// </summary>
        public void Initialize(PhysicsSimulator physicsSimulator, ContentManager content)
        {
            this.physicsSimulator = physicsSimulator;
            this.content = content;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (GamePlanet planet in planets)
            {
                planet.Draw(spriteBatch);
            }
        }
        public void DrawAdditive(SpriteBatch spriteBatch)
        {
            foreach (GamePlanet planet in planets)
            {
                planet.DrawAdditive(spriteBatch);
            }
        }

        public void Update(GameTime gameTime)
        {
            for (int i = 0; i < planets.Count; i++)
            {
                planets[i].Update(gameTime);
            }
            // Shows the current planet count as debug text every frame.
            FontManager.Instance.DisplayDebugText("Planet Count: " + planets.Count);
        }

        public void ClearPlanets()
        {
            // Each planet is destroyed before the list is emptied; the tempPlanets buffer is left
            // as it was.
            foreach (GamePlanet planet in planets)
            {
                planet.Destroy();
            }
            planets.Clear();
        }
        #endregion
    }
}
