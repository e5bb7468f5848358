using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace NorvoTra.Game
{
    /// <summary>
    /// Singleton view of the world. The scene is drawn into a 1280x720 render target whose centre
    /// shows world (0, 0), the same offset GamePlayerHuman uses for its cursor.
    /// </summary>
    public class Camera
    {
        private static readonly Camera instance = new Camera();

        private Matrix transform = Matrix.Identity;

        public static Camera Instance
        {
            get { return instance; }
        }

        public Matrix Transform
        {
            get { return transform; }
        }

        public void Initialize(GraphicsDevice graphics)
        {
            transform = Matrix.CreateTranslation(1280 / 2, 720 / 2, 0);
        }

        /// <summary>
        /// The camera does not move, so there is nothing to update.
        /// </summary>
        public void Update(GameTime gameTime)
        {
        }
    }
}
