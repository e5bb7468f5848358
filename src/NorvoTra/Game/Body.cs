using System;

using Microsoft.Xna.Framework;

using NorvoTra.Game;

namespace NorvoTra.Game
{
    /// <summary>
    /// Plain data holder for a circle body. ApplyForce replaces the stored force instead of adding
    /// to it.
    /// </summary>
    public class Body
    {

		public Vector2 Position;
		private Vector2 force;
		private bool enabled;
		private float radius;
		private float rotation;
		private object tag = null;
		private int collisionGroup;
		private bool mouseCollision = false;
        /// <summary>
        /// Gets or sets whether this Body should use mouse collision.
        /// </summary>        
        public bool MouseCollision
        {
            get
            {
                return mouseCollision;
            }
            set
            {
                mouseCollision = value;
            }
        }

		/// <summary>
		/// If true, Collided Event will get fired when colliding with
		/// other bodies.
		/// </summary>
		/// <value><c>true</c> if collision enabled; otherwise, <c>false</c>.</value>
		private bool collisionEnabled = true;
		public bool CollisionEnabled
        {
			get
            {
				return collisionEnabled;
			}
            set
            {
				collisionEnabled = value;
			}
		}

		/// <summary>
		/// Gets or sets the collision group.
		/// If collision group is -1, will collide with every other body in simulator.
		/// If collision group is greater than -1, will collide with any other body
		/// in same group.
		/// </summary>
		/// <value>The collision group.</value>
		public int CollisionGroup {
			get {
				return collisionGroup;
			}
			set {
				collisionGroup = value;
			}		
		}
		
		/// <summary>
		/// Gets or sets the tag.
		/// </summary>
		/// <value>The tag.</value>
		public object Tag {
			get {
				return tag;
			}
			set {
				tag = value;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Body"/> is enabled.
		/// </summary>
		/// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>    
		public bool Enabled {
			get {
				return enabled;
			}
			set {
				this.enabled = value;
			}
		}

		/// <summary>
		/// Gets or sets the radius.
		/// </summary>
		/// <value>The radius.</value>
		public float Radius {
			get {
				return radius;
			}
			set {
				radius = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the rotation.
		/// </summary>
		/// <value>The rotation.</value>
		public float Rotation {
			get {
				return rotation;
			}
			set {
				rotation = value;
			}
		}

		
		public Vector2 Force{
			get {
				return force;
			}
			set {
				force = value;
			}
		}
		
		public void ApplyForce(Vector2 force){
			this.force = force;
		}
				
		/// <summary>
		/// Occurs when collided.
		/// </summary>
		public event EventHandler<EventArgs> Collided = delegate { };
		
		
		/// <summary>
		/// Collide the specified otherObjectTag.
		/// </summary>
		/// <param name="otherObjectTag">Other object tag.</param>
		protected internal virtual void Collide(object otherObjectTag){
			// The sender is the other object's tag, not this body. Collided starts as an empty
			// delegate, so raising it with no subscribers never throws.
			Collided(otherObjectTag, EventArgs.Empty);
		}


    }
}
