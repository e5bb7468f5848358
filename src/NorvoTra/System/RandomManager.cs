namespace NorvoTra.System
{
    /// <summary>
    /// Singleton holding the game's one random number generator.
    /// </summary>
    public class RandomManager
    {
        private static readonly RandomManager instance = new RandomManager();

        private global::System.Random random = new global::System.Random();

        public static RandomManager Instance
        {
            get { return instance; }
        }

        public global::System.Random Random
        {
            get { return random; }
        }
    }
}
