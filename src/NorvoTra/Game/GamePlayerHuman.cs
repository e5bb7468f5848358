/*
 * Drives a player from a gamepad. Each Update reads the pad, moves an on-screen cursor with the
 * left thumbstick, and turns button presses into selecting source planets, clearing or selecting
 * all of them, ordering attacks and buying regeneration upgrades. The cursor is kept in 1280x720
 * screen pixels, while planet positions are world coordinates offset by half that size, so picking
 * and placing convert between the two by (640, 360). Initialize must run first to load the cursor
 * textures and store the physics simulator. PlayerJoined binds a pad index and hooks sign-in
 * events that refresh the name and portrait.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using NorvoTra.Game;
using GameStateManagement;


namespace NorvoTra.Game
{
    public class GamePlayerHuman : GamePlayer
    {
        /// <summary>
        /// Holds the current and previous gamepad state; comparing the two lets a button fire once
        /// per press instead of every frame it is held.
        /// </summary>
        private InputState input = new InputState();
        private PlayerIndex playerIndex;
        private Vector2 cursorPosition;

        /// <summary>
        /// Shared by both draw paths: DrawSelectTexture sets it per planet, so Draw resets it to 1
        /// before drawing the cursor.
        /// </summary>
        private float cursorScale = 1.0f;

        private float cursorRotation = 0.0f;

        private Texture2D cursorTexture;
        private Texture2D cursorTextureDetail;

        private float planetSelectorRotation = 0.0f;
        
        private Texture2D selectedTexture;

        // used to control whether we should take input and update for this player object
        private bool playerActivated = false;

        public Vector2 CursorPosition
        {
            get { return cursorPosition; }
            set { cursorPosition = value; }
        }

        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
            set { playerIndex = value; }
        }

        public bool IsPlayerConnected
        {
            get { return GamePad.GetState(playerIndex).IsConnected; }
        }

        private PhysicsSimulator physicsSimulator;

        /// <summary>
        /// input.Update must come first so the cursor and button handlers see this frame's state;
        /// the cursor moves before buttons are handled, so a press acts on the cursor's new
        /// position.
        /// </summary>
        private void UpdateInput(GameTime gameTime)
        {
            input.Update(playerIndex);

            // code to update cursor position
            UpdateCursor();

            // code to process button presses
            UpdateButtonPress(gameTime);

            // code to process the upgrade menu
            ProcessUpgradeMenu();
            
            // update the cursor rotation
            cursorRotation += 0.01f;
        }

        /// <summary>
        /// Toggles the planet under the cursor in the selection, but only if this player owns it;
        /// empty space or another player's planet changes nothing.
        /// </summary>
        private void SelectPlanetAsSource()
        {
            GamePlanet colPlanet = CheckCursorForPlanetCollision();

            if(colPlanet != null && colPlanet.PlayerOwner == this)
            {
                if(sourcePlanets.Contains(colPlanet))
                {
                    // if the planet was already selected, then unselect it
                    sourcePlanets.Remove(colPlanet);
                }
                else
                {
                    // add the planet to the select list
                    sourcePlanets.Add(colPlanet);
                }
            }
        }

        /// <summary>
        /// Passes the planet under the cursor, or null when the cursor is over no planet or no
        /// simulator is stored.
        /// </summary>
        private void OrderAttackPlanet()
        {
            GamePlanet colPlanet = CheckCursorForPlanetCollision();

            AttackPlanetWithSourcePlanets(colPlanet);
        }

        private void ProcessUpgradeMenu()
        {
        }
        /// <summary>
        /// This function is used to determine if this player object is being used by a human player (thusly it is used to control
        /// this object from the human).  This function is also needed for multiplayer compatibility so that we know which
        /// gamepad index to associate with this player object.
        /// </summary>
        /// <param name="playerIndex">Playerindex representing the index of the human in controlling this player object</param>
        public void PlayerJoined(PlayerIndex playerIndex)
        {
            // store the player index
            this.playerIndex = playerIndex;

            // mark the player as activated
            playerActivated = true;

            // add event handlers for player login and logout events, once however often this runs
            SignedInGamer.SignedOut -= SignedInGamer_SignedOut;
            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(SignedInGamer_SignedOut);
            SignedInGamer.SignedIn -= SignedInGamer_SignedIn;
            SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(SignedInGamer_SignedIn);
        }

        /// <summary>
        /// Reacts only when the gamer who signed in is on this player's pad index, copying their
        /// gamertag and profile picture; other pads' sign-ins are ignored.
        /// </summary>
        private void SignedInGamer_SignedIn(object sender, SignedInEventArgs e)
        {
            foreach (SignedInGamer player in SignedInGamer.SignedInGamers)
            {
                if (player.PlayerIndex == playerIndex)
                {
                    playerName = player.Gamertag;
                    playerPortrait = player.GetProfile().GamerPicture;
                    return;
                }
            }
        }

        /// <summary>
        /// If a gamer is still signed in on this pad index, the name and portrait are kept;
        /// otherwise they fall back to "Player" and the default portrait.
        /// </summary>
        private void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
        {
            foreach (SignedInGamer player in SignedInGamer.SignedInGamers)
            {
                if (player.PlayerIndex == playerIndex)
                {
                    return;
                }
            }

            playerName = "Player";
            playerPortrait = defaultPlayerPortrait;
        }

        private List<GamePlanet> group1 = new List<GamePlanet>();
        private List<GamePlanet> group2 = new List<GamePlanet>();
        /// <summary>
        /// Clears the target list first, then copies only the planets this player currently owns,
        /// keeping their order.
        /// </summary>
        private void CopyListIntoOtherList(List<GamePlanet> listToCopyFrom, List<GamePlanet> listToCopyTo)
        {
            listToCopyTo.Clear();
            for(int i = 0; i < listToCopyFrom.Count; ++i)
            {
                if(listToCopyFrom[i].PlayerOwner == this)
                {
                    listToCopyTo.Add(listToCopyFrom[i]);
                }
            }
        }

        /// <summary>
        /// A, B, the shoulders and Y fire only on the frame a button goes down. X is instead
        /// checked every frame it is held and gated by attackFrequency; because of short-circuit
        /// evaluation the timer is queried only while X is down.
        /// </summary>
        private void UpdateButtonPress(GameTime gameTime)
        {
            if (input.CurrentGamePadState.IsButtonDown(Buttons.A) &&
                    input.LastGamePadState.IsButtonUp(Buttons.A))
            {
                SelectPlanetAsSource();
            }

            if(input.CurrentGamePadState.IsButtonDown(Buttons.B) &&
                    input.LastGamePadState.IsButtonUp(Buttons.B))
            {
                sourcePlanets.Clear();
            }

            if(input.CurrentGamePadState.IsButtonDown(Buttons.X) && attackFrequency.IsTriggered(true))
            {
                OrderAttackPlanet();
            }

            // Either shoulder replaces the selection with every planet this player owns.
            if((input.CurrentGamePadState.IsButtonDown(Buttons.LeftShoulder) && input.LastGamePadState.IsButtonUp(Buttons.LeftShoulder)) ||
               (input.CurrentGamePadState.IsButtonDown(Buttons.RightShoulder) && input.LastGamePadState.IsButtonUp(Buttons.RightShoulder)))
            {
                List<GamePlanet> myPlanets = GamePlanetManager.Instance.GetPlayerPlanets(this);

                sourcePlanets.Clear();
                foreach (GamePlanet planet in myPlanets)
                {
                    sourcePlanets.Add(planet);
                }
            }

            if (input.CurrentGamePadState.IsButtonDown(Buttons.Y) && input.LastGamePadState.IsButtonUp(Buttons.Y))
            {
                UpgradePlanets(UpgradeType.Regeneration);
            }
        }

        /// <summary>
        /// Returns null until Initialize has stored a simulator.
        /// </summary>
        private GamePlanet CheckCursorForPlanetCollision()
        {
            if (physicsSimulator == null)
            {
                return null;
            }


            // Converts screen pixels to world coordinates: a cursor at (640, 360) probes world (0,
            // 0), one at (1280, 720) probes (640, 360).
            Vector2 cursorPosScaled = new Vector2(cursorPosition.X - (1280.0f / 2.0f), cursorPosition.Y - (720.0f / 2.0f));
            Object planet = physicsSimulator.MouseCollision(cursorPosScaled, 10.0f);
            
            // Accepts only objects whose immediate base class is GamePlanet, so a subclass such as
            // GamePlanetMedium qualifies, while a plain GamePlanet or a deeper subclass does not.
            if(planet != null && planet.GetType().BaseType == typeof(GamePlanet))
            {
                return (GamePlanet)planet;
            }


         
            return null;
        }
        
        /// <summary>
        /// This function is used to update the position of the cursor
        /// </summary>
        private void UpdateCursor()
        {
            // Each stick axis runs from -1 to 1, so the cursor moves at most 5 pixels per axis per
            // update; Y is negated because pushing the stick up gives positive Y while screen Y
            // grows downward. Stick (0.5, 1.0) moves the cursor by (2.5, -5).
            Vector2 stickPullLeft = input.CurrentGamePadState.ThumbSticks.Left;

            stickPullLeft.X = stickPullLeft.X * 5.0f;
            stickPullLeft.Y = stickPullLeft.Y * -5.0f;

            cursorPosition = cursorPosition + stickPullLeft;

            // Keep the cursor within the screen
            if (cursorPosition.X > 1280.0f)
            {
                cursorPosition.X = 1280.0f;
            }
            if (cursorPosition.X < 0.0f)
            {
                cursorPosition.X = 0.0f;
            }
            if (cursorPosition.Y > 720.0f)
            {
                cursorPosition.Y = 720.0f;
            }
            if (cursorPosition.Y < 0.0f)
            {
                cursorPosition.Y = 0.0f;
            }
        }

        

        /// <summary>
        /// Loads the cursor and selection textures, reloads the portrait if it is missing or
        /// disposed, and stores the simulator that planet picking depends on.
        /// </summary>
        public override void Initialize(PhysicsSimulator physicsSimulator, ContentManager content)
        {
            cursorTexture = content.Load<Texture2D>(@"hud/retic_base_with_blackoutline");
            cursorTextureDetail = content.Load<Texture2D>(@"hud/retic_detail");
            selectedTexture = content.Load<Texture2D>(@"hud/selected");

            if ((playerPortrait != null && playerPortrait.IsDisposed) || playerPortrait == null)
            {
                LoadPlayerPortrait(content);
            }
            
            this.physicsSimulator = physicsSimulator;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            UpdateInput(gameTime);
            // rotate the planet selector around
            planetSelectorRotation += 0.01f;

            
        }

        /// <summary>
        /// Draws a rotating selection marker over each selected source planet, in world space.
        /// </summary>
        public override void DrawInGameSpaceAdditive(SpriteBatch spriteBatch)
        {
            foreach (GamePlanet p in sourcePlanets)
            {
                DrawSelectTexture(spriteBatch, selectedTexture, p);
            }
        }

        public override void DrawInGameSpace(SpriteBatch spriteBatch)
        {
            // no draw code here as we don't want to draw anything for the human player that people shouldn't be able to see
        }

        private void DrawSelectTexture(SpriteBatch spriteBatch, Texture2D texture, GamePlanet sourcePlanet)
        {
            // Scales the marker to the planet's width: a 128-pixel planet box with a 256-pixel
            // marker gives 0.5.
            cursorScale = (float)sourcePlanet.Box.Width / texture.Width;
            spriteBatch.Draw(texture, sourcePlanet.Body.Position, null, textureColor, planetSelectorRotation,
                                new Vector2(texture.Width / 2, texture.Height / 2), cursorScale, SpriteEffects.None, 0f);
        }

        /// <summary>
        /// Draws nothing once the player is terminated; the cursor base uses the player's color at
        /// full opacity, with the detail texture drawn in white on top.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            if (!terminated)
            {
                if (cursorTexture != null)
                {
                    cursorScale = 1.0f;
                    spriteBatch.Draw(cursorTexture, cursorPosition, null, new Color(textureColor.R, textureColor.G,
                        textureColor.B, (byte)255), cursorRotation,
                        new Vector2(cursorTexture.Width / 2, cursorTexture.Height / 2), cursorScale, SpriteEffects.None, 0f);

                    spriteBatch.Draw(cursorTextureDetail, cursorPosition, null, Color.White, cursorRotation,
                        new Vector2(cursorTextureDetail.Width / 2, cursorTextureDetail.Height / 2), cursorScale, SpriteEffects.None, 0f);

                }
            }
        }

        public override void SetStartingPlanet(GamePlanet planet)
        {
            base.SetStartingPlanet(planet);
            // Converts the starting planet's world position to screen pixels so the cursor starts
            // on it: a planet at (-450, 200) puts the cursor at (190, 560).
            cursorPosition = new Vector2(planet.Body.Position.X + (1280 / 2), planet.Body.Position.Y + (720 / 2));
        }

    }
}
