using Microsoft.Xna.Framework;
using NorvoTra.Game;

namespace GameStateManagement
{
    /// <summary>
    /// The demo match of computer players that plays behind the splash screen and the menus. Like
    /// the tutorials it always counts as active and uncovered, so it keeps playing under them.
    /// </summary>
    class BackgroundGameplayScreen : GameplayScreen
    {
        public override bool IsActive
        {
            get { return true; }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public override void LoadContent()
        {
            // A Demo match starts over when one side wins (GameplayScreen.CheckForWin).
            GameMapMakerManager.Instance.GameType = GameType.Demo;

            playerManager.ClearPlayers();

            GamePlayer[] players = { new GamePlayerAIDefensive(), new GamePlayerAIExpansive(), new GamePlayerAITechnology(), new GamePlayerAIAggresive() };
            string[] names = { "Bill Abama", "Jane Way", "Jean Luke", "Jim Quirk" };
            Color[] colors = { Color.Yellow, Color.Violet, Color.Turquoise, Color.YellowGreen };
            for (int i = 0; i < players.Length; i++)
            {
                players[i].PlayerName = names[i];
                players[i].PlayerColor = colors[i];
                playerManager.AddPlayer(players[i]);
            }

            // load new level
            GameMapMakerManager.Instance.GenerateLevelPreview(players.Length);
            GamePlanetManager.Instance.ClearPlanets();

            drawHUD = false;
            startEffects = false;

            base.LoadContent();

            RandomEventManager.Instance.IsActive = false;
        }
    }
}
