/*
 * Keeps the single shared list of players for a match and passes Initialize, Update and the three
 * draw passes on to each player. AddPlayer gives each player the next collision-group number, and
 * Initialize sets the counter back to 169 so the next round of additions starts over.
 * GetWinningPlayer reports a winner only when every player but one is terminated. Other code reads
 * the list through Instance, for example to pick out the losers.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using NorvoTra.System;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace NorvoTra.Game
{
    public class PlayerManager
    {
        /// <summary>
        /// The next collision-group number to hand out. It goes up by one on each AddPlayer.
        /// </summary>
        private int startingCollisionGroup = 169;
        List<GamePlayer> players = new List<GamePlayer>();
        
        #region Singleton

        static readonly PlayerManager instance;

        /// <summary>
        /// Explicit static constructor to tell C# compiler
        /// not to mark type as beforefieldinit
        /// </summary>
        static PlayerManager()
        {
            // The static constructor creates the single instance the first time the type is used.
            instance = new PlayerManager();
        }

        public static PlayerManager Instance
        {
            get
            {
                return instance;
            }
        }

        #endregion

        public List<GamePlayer> Players
        {
            get { return players; }
            // The setter replaces the whole list rather than copying it.
            set { players = value; }
        }

        public GamePlayer GetPlayer(Color playerColor)
        {
            // Returns the first player whose colour matches, or null if none does. When colours
            // repeat, later players are never found.
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].PlayerColor == playerColor)
                {
                    return players[i];
                }
            }
            return null;
        }

        public GamePlayer GetWinningPlayer()
        {
            int playersTerminated = 0;
            for (int i = 0; i < players.Count; i ++)
            {
                if (players[i].IsTerminated())
                {
                    playersTerminated++;
                }
            }

            // There is a winner only when exactly Count - 1 players are terminated. With 4 players
            // and 3 terminated, the remaining one is returned. With only 2 terminated, or all 4,
            // the result is null. An empty list never matches.
            if (playersTerminated == players.Count - 1)
            {
                for(int i = 0; i < players.Count; i++)
                {
                    if(!players[i].IsTerminated())
                    {
                        return players[i];
                    }
                }
            }

            return null; //no one won
        }

        public bool CanPlayerTellAFriend()
        {
            return false;
        }

        public bool CanPlayerBuyGame()
        {
            // Purchase is allowed only when a gamer is signed in on pad one, is signed in to Live,
            // and has the purchase privilege.
            SignedInGamer gamer = Gamer.SignedInGamers[PlayerIndex.One];
            if (gamer == null)
            {
                return false;
            }

            if (!gamer.IsSignedInToLive)
            {
                return false;
            }

            return gamer.Privileges.AllowPurchaseContent;
        }

        public void ClearPlayers()
        {
            players.Clear();
        }

        public void AddPlayer(GamePlayer player)
        {
            players.Add(player);
            // The first player added after a reset gets 169, the next 170, and so on.
            player.ShipGroup = startingCollisionGroup++;
        }

        public bool IsThereAControllerDisconnected()
        {
            foreach (GamePlayer player in players)
            {
                //If it's a human player.
                if (player.GetType() == typeof(GamePlayerHuman))
                {
                    //if their controller is disconnected
                    if (!((GamePlayerHuman)player).IsPlayerConnected)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #region Standard Methods

        public void Initialize(PhysicsSimulator physicsSimulator, ContentManager content)
        {
            // Resets the counter after this game's players have already received their groups, so
            // the next set of additions starts again from 169.
            startingCollisionGroup = 169; //reset them for the next game played

            foreach(GamePlayer player in players)
            {
                player.Initialize(physicsSimulator, content);
            }
        }

        /// <summary>
        /// These three passes go to every player in list order. The caller decides which batch
        /// state each pass uses.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (GamePlayer player in players)
            {
                player.Draw(spriteBatch);
            }
        }

        public void DrawInGameSpace(SpriteBatch spriteBatch)
        {
            foreach (GamePlayer player in players)
            {
                player.DrawInGameSpace(spriteBatch);
            }
        }

        public void DrawInGameSpaceAdditive(SpriteBatch spriteBatch)
        {
            foreach (GamePlayer player in players)
            {
                player.DrawInGameSpaceAdditive(spriteBatch);
            }
        }

        public void Update(GameTime gameTime)
        {
            foreach (GamePlayer player in players)
            {
                player.Update(gameTime);
            }
        }
        #endregion
    }
}
