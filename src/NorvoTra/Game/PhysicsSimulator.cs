/*
 * A single shared list of circular bodies that moves each enabled body and reports circle
 * overlaps. Update adds each body's Force to its Position once per call, without using elapsed
 * time. For bodies with collision on, it then tests every other enabled, collision-enabled body in
 * a different collision group and calls Collide on the moving body with the other body's Tag.
 * MouseCollision answers picking queries against bodies that allow it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using NorvoTra.System;

namespace NorvoTra.Game
{
    /// <summary>
    /// Simulates Physics
    /// </summary>
    public class PhysicsSimulator
    {
        /// <summary>
        /// It's a singlton
        /// </summary>
        private static readonly PhysicsSimulator instance;

        // Body List
        private List<Body> bodies = new List<Body>();

        // Static constructor
        static PhysicsSimulator()
        {
            instance = new PhysicsSimulator();
        }

        /// <summary>
        /// The instance
        /// </summary>
        public static PhysicsSimulator Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Remove a body
        /// </summary>
        public void RemoveBody(Body body)
        {
            bodies.Remove(body);
        }

        /// <summary>
        /// Clear bodies
        /// </summary>
        public void ClearBodies()
        {
            bodies.Clear();
        }

        /// <summary>
        /// Add a body
        /// </summary>
        public void AddBody(Body body)
        {
            // Adding a body always enables it, so a caller who wants it idle must disable it
            // afterwards.
            body.Enabled = true;
            bodies.Add(body);
        }

        /// <summary>
        /// Scratch field shared by Update, CheckCollision and MouseCollision. CheckCollision
        /// overwrites it, so Update must not read it after that call.
        /// </summary>
        Body tempBody;

        /// <summary>
        /// Update
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // Move
            for (int i = 0; i < bodies.Count; i++)
            {
                tempBody = bodies[i];
                
                // Bodies move in list order, so a body is tested against some bodies that have
                // already moved this update and some that have not.
                if (tempBody.Enabled)
                {
                    // Move
                    tempBody.Position.X += tempBody.Force.X;
                    tempBody.Position.Y += tempBody.Force.Y;

                    // Do collision checking if enabled
                    if (tempBody.CollisionEnabled)
                        CheckCollision(tempBody);
                }
            }

            // Debug
            FontManager.Instance.DisplayDebugText("Physics Bodies: " + bodies.Count);
        }

        Vector2 distance;
        float radii;

        /// <summary>
        /// Check Collision
        /// </summary>
        private void CheckCollision(Body body)
        {
            // Check distance for each body
            for (int i = 0; i < bodies.Count; i++)
            {
                tempBody = bodies[i];

                if (tempBody.Enabled)
                {
                    // Collision
                    if (tempBody.CollisionEnabled) // Check collision
                    {
                        // Bodies in the same collision group never collide. Each test runs from
                        // the moving body's side, so only that body receives this Collide call.
                        if (tempBody.CollisionGroup != body.CollisionGroup) // Check collision groups
                        {
                            if (tempBody != body)
                            {
                                if (CirclesColliding(tempBody.Position, tempBody.Radius, body.Position, body.Radius))
                                {
                                    body.Collide(tempBody.Tag);
                                }
                            }
                        }
                    }
                }
            }
        }

        #region Collision Detection
        /// <summary>
        /// Collision detecting of two cicles
        /// </summary>
        private bool CirclesColliding(Vector2 pos1, float radius1, Vector2 pos2, float radius2)
        {
            // Distance Between Bodies
            distance.X = pos2.X - pos1.X;
            distance.Y = pos2.Y - pos1.Y;

            // Collide?
            radii = radius2 + radius1;
            // The comparison is strictly less-than, so touching circles do not count: radii 10 and
            // 15 collide at distance 24 but not at 25.
            if (distance.Length() < radii)
            {
                return true;
            }

            return false;
        }
        #endregion
        
        /// <summary>
        /// Mouse collide
        /// </summary>
        public object MouseCollision(Vector2 position, float radius)
        {
            // Check distance for each body
            for (int i = 0; i < bodies.Count; i++)
            {
                tempBody = bodies[i];

                // Picking needs MouseCollision and Enabled but ignores CollisionEnabled. It
                // returns the Tag of the first match in list order, or null when nothing matches.
                if (tempBody.MouseCollision)
                {
                    if (tempBody.Enabled)
                    {
                        if (CirclesColliding(tempBody.Position, tempBody.Radius, position, radius))
                        {
                            return bodies[i].Tag;
                        }
                    }
                }
            }

            return null;   
        }
    }
}
