using System;
using System.Collections.Generic;
using System.Linq;
using NorvoTra.System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace NorvoTra.Game
{
    /// <summary>
    /// Game ship Manager
    /// </summary>
    public class GameShipManager
    {
        /// <summary>
        /// It's a singleton
        /// </summary>
        private static readonly GameShipManager instance;

        // Physics
        PhysicsSimulator physicsSimulator;

        // Content manager
        ContentManager content;

        // Spawn a ship
        GameShip ship;

        // List of ships
        List<GameShip> ships = new List<GameShip>();

        // Pool of ships
        SmartPool<GameShip> shipPool = new SmartPool<GameShip>();

        // Random Number Generator
        Random rand = new Random();

        // Ships of a single player
        List<GameShip> tempShips = new List<GameShip>();

        /// <summary>
        /// Static constructor
        /// </summary>
        static GameShipManager()
        {
            instance = new GameShipManager();
        }

        /// <summary>
        /// The instance
        /// </summary>
        public static GameShipManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Add a ship
        /// </summary>
        public GameShip AddShip(Type shipType, Vector2 position, int collisionGroup, int strategicPoints)
        {
            // Reuses a pooled ship of the exact requested type, or creates a new one when none is
            // available.
            ship = shipPool.Fetch(shipType);
            ship.Initialize(physicsSimulator, content, strategicPoints);
            // Position and group are set after Initialize, because Initialize creates or registers
            // the body.
            ship.Body.Position = position;
            ship.Body.CollisionGroup = collisionGroup;

            // Store
            ships.Add(ship);

            // Return for optional changing of parameters
            return ship;
        }

        /// <summary>
        /// Get player ships
        /// </summary>
        public List<GameShip> GetPlayerShips(GamePlayer player)
        {
            // The same list is returned on every call, so each call replaces the previous result.
            tempShips.Clear();

            // Add ships to the list
            foreach (GameShip ship in ships)
            {
                if (ship.PlayerOwner == player)
                    tempShips.Add(ship);
            }

            // Return the list
            return tempShips;
        }

        /// <summary>
        /// Pre-load the ship pool
        /// </summary>
        public void PreLoadShipPool(int count)
        {
            GameShip thisShip;

            // Pre-load Texture (Hack)
            for (int i = 1; i <= 5; i++)
            {
                content.Load<Texture2D>("player/player" + i);
            }

            // Pool ships
            for (int i = 0; i < count; i++)
            {
                // Create and destroy one ship
                thisShip = (GameShip)Activator.CreateInstance(typeof(GameShip));
                thisShip.Initialize(physicsSimulator, content, 0);
                thisShip.Destroy();

                // Store
                shipPool.Insert(thisShip);
            }
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public void Initialize(PhysicsSimulator physicsSimulator, ContentManager content)
        {
            this.physicsSimulator = physicsSimulator;
            // Pooled ships keep the content manager they were created with.
            this.content = content; // required for preloaded content, this does not work if content changes

            // Clear
            ships.Clear();
            shipPool.Clear();

            // Pool ships
            PreLoadShipPool(150);
        }

        
        /// <summary>
        /// Draw
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            // Add ships to the list
            foreach (GameShip ship in ships)
                ship.Draw(spriteBatch);
        }

        /// <summary>
        /// Draw additive
        /// </summary>
        public void DrawAdditive(SpriteBatch spriteBatch)
        {
            // Add ships to the list
            foreach (GameShip ship in ships)
                ship.DrawAdditive(spriteBatch);
        }

        /// <summary>
        /// Update
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // Add ships to the list
            for (int i = 0; i < ships.Count; i++)
            {
                // Not active
                if (!ships[i].Active)
                {
                    // Insert, remove it
                    shipPool.Insert(ships[i]);
                    ships.RemoveAt(i);
                    i--;
                }
                else
                {
                    // Update
                    ships[i].Update(gameTime);
                }
            }

            // Debug
            FontManager.Instance.DisplayDebugText("Ship Count: " + ships.Count);
            FontManager.Instance.DisplayDebugText("Ship Pool Count: " + shipPool.Count);
        }

        /// <summary>
        /// Clear ship list
        /// </summary>
        public void ClearShipList()
        {
            // Destroy ships in list
            foreach (GameShip ship in ships)
            {
                // Destroyed first so the pooled ship is inactive and holds no references.
                ship.Destroy();
                shipPool.Insert(ship);
            }

            // Clear List
            ships.Clear();
        }

        /// <summary>
        /// Ship List
        /// </summary>
        public List<GameShip> ShipList
        {
            get { return ships; }
            set { ships = value; }
        }
    }
}
