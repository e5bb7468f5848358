/*
 * Runs the title menu: five entries in one row, a background picked by trial mode, and menu music
 * started on construction. HandleInput does its own navigation: hovering the mouse selects an
 * entry, thumbstick or D-pad left and right step with wrapping, A or Start picks the selection for
 * the pad that pressed it, a click picks it only over an entry, and B or Back opens the exit
 * prompt. X on any pad opens the marketplace or a message saying why not. Quitting asks for
 * confirmation, and in trial mode a confirmed quit shows an upsell screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using NorvoTra.Game;
using NorvoTra.System;
using System;
using System.Linq;


namespace GameStateManagement
{
   public class MainMenuScreen : MenuScreen
   {
      MenuEntry quickPlay = new MenuEntry("Quick Play");
      MenuEntry playGameMenuEntry = new MenuEntry("Play");
      MenuEntry tutorialGameMenuEntry = new MenuEntry("Tutorial");
      MenuEntry tellAFriendMenuEntry = new MenuEntry("Tell a Friend");
      MenuEntry creditsMenuEntry = new MenuEntry("Credits");
      MenuEntry exitMenuEntry = new MenuEntry("Quit");

      private Texture2D backgroundImage;

      public override void UnloadContent()
      {
         base.UnloadContent();
      }

      public override void LoadContent()
      {
         base.LoadContent();

         // Trial and full versions use different backgrounds, and Update switches to the full one
         // once trial mode ends.
         if (Guide.IsTrialMode)
         {
            backgroundImage = content.Load<Texture2D>("Menu/backgroundtrial");
         }
         else
         {
            backgroundImage = content.Load<Texture2D>("Menu/background");
         }

         playGameMenuEntry.LoadButtonContents(content, "menu/button_up", "menu/button_down");
         tutorialGameMenuEntry.LoadButtonContents(content, "menu/button_rev_up", "menu/button_rev_down");
         creditsMenuEntry.LoadButtonContents(content, "menu/button_up", "menu/button_down");
         exitMenuEntry.LoadButtonContents(content, "menu/button_up", "menu/button_down");
         tellAFriendMenuEntry.LoadButtonContents(content, "menu/button_rev_up", "menu/button_rev_down");
         quickPlay.LoadButtonContents(content, "menu/button_rev_up", "menu/button_rev_down");


         playGameMenuEntry.AdditionalText = "Play the game";
         tutorialGameMenuEntry.AdditionalText = "Learn about the basics of Neo Terra";
         quickPlay.AdditionalText = "Play a quick game against the AI";
         tellAFriendMenuEntry.AdditionalText = "Tell a friend about Neo Terra";
         creditsMenuEntry.AdditionalText = "People who contributed to the game";
         exitMenuEntry.AdditionalText = "Exit the game";


         playGameMenuEntry.ManualPosition = true;
         tutorialGameMenuEntry.ManualPosition = true;
         quickPlay.ManualPosition = true;
         creditsMenuEntry.ManualPosition = true;
         exitMenuEntry.ManualPosition = true;

         // The pinned x values run left to right in the same order the entries are added (credits,
         // tutorial, play, quick play, quit at 240, 430, 640, 850, 1040), so left and right input
         // moves to the visually neighbouring button.
         playGameMenuEntry.Position = new Vector2(640f, 550f);
         tutorialGameMenuEntry.Position = new Vector2(430f, 530f);
         quickPlay.Position = new Vector2(850f, 530f);
         creditsMenuEntry.Position = new Vector2(240f, 550f);
         exitMenuEntry.Position = new Vector2(1040f, 550f);


         playGameMenuEntry.BigFont = true;
         tutorialGameMenuEntry.Scale = 0.8f;
         quickPlay.Scale = 0.8f;
         creditsMenuEntry.Scale = 0.8f;
         exitMenuEntry.Scale = 0.8f;
      }

      public MainMenuScreen()
          : base("", true)
      {
         playGameMenuEntry.Selected += PlayGameMenuEntrySelected;
         creditsMenuEntry.Selected += CreditsMenuEntrySelected;
         tellAFriendMenuEntry.Selected += TellAFriendMenuEntrySelected;
         tutorialGameMenuEntry.Selected += TutorialMenuEntrySelected;
         quickPlay.Selected += QuickPlaySelected;
         exitMenuEntry.Selected += Exit;

         MenuEntries.Add(creditsMenuEntry);
         MenuEntries.Add(tutorialGameMenuEntry);
         MenuEntries.Add(playGameMenuEntry);
         MenuEntries.Add(quickPlay);
         MenuEntries.Add(exitMenuEntry);

         // Index 2 is Play, so the menu opens with the centre button selected.
         selectedEntry = 2;

         TransitionOnTime = TimeSpan.FromSeconds(1f);
         NorvoTra.Game.Reticule.Instance.DrawReticule = true;

         AudioManager.Instance.PlayWMA("Sound/Music/menu", true);
      }

      public override void HandleInput(InputState input)
      {


         // Hover selection runs first so that the click test below applies to the entry under the
         // cursor. If several entries overlap the cursor, the last one in list order wins.
         for (int i = 0; i < menuEntries.Count; i++)
         {
            if (isMenuCollision(i))
            {
               selectedEntry = i;
            }
         }

         if (GameInputManager.Instance.WasButtonPressed(Buttons.LeftThumbstickLeft) ||
            GameInputManager.Instance.WasButtonPressed(Buttons.DPadLeft))
         {
            // Wraps past either end, so pressing left on Credits (0) goes to Quit (4).
            selectedEntry--;

            if (selectedEntry < 0)
               selectedEntry = menuEntries.Count - 1;
         }

         if (GameInputManager.Instance.WasButtonPressed(Buttons.LeftThumbstickRight) ||
             GameInputManager.Instance.WasButtonPressed(Buttons.DPadRight))
         {
            selectedEntry++;

            if (selectedEntry >= menuEntries.Count)
               selectedEntry = 0;
         }


         // Have any of the players pressed the start button?
         if (GameInputManager.Instance.WasButtonPressed(Buttons.A) ||
                GameInputManager.Instance.WasButtonPressed(Buttons.Start))
         {
            // GameInputManager only reports that some pad pressed. This loop finds the first
            // connected pad with a new press and passes its index to OnSelectEntry, which is where
            // QuickPlaySelected later reads it from the entry.
            for (PlayerIndex i = 0; i <= PlayerIndex.Four; i++)
            {
               if (GamePad.GetState(i).IsConnected)
               {
                  if (inputs[(int)i].IsNewButtonPress(Buttons.A) ||
                     inputs[(int)i].IsNewButtonPress(Buttons.Start))
                  {
                     OnSelectEntry(selectedEntry, i);
                     break;
                  }
               }
            }
         }
         else if (input.MenuSelectMouse)
         {
            // Reached only when there was no A or Start press this frame, and a click away from
            // every entry selects nothing.
            if (isMenuCollision(selectedEntry))
            {
               OnSelectEntry(selectedEntry);
            }
         }

            // Then we see if any of the players cancelled the menu.
         else if (GameInputManager.Instance.WasButtonPressed(Buttons.B) ||
                     GameInputManager.Instance.WasButtonPressed(Buttons.Back))
         {
            // Cancel is checked last in the else-if chain, so a frame that has both a select and a
            // cancel press selects.
            OnCancel();
         }
         PlayerIndex playerIndex = PlayerIndex.One;

         for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
         {
            // If the player is logged in, we check for the marketplace(X button)

            GamePadState state = GamePad.GetState(i);
            // Tests whether X is held rather than newly pressed, and runs for every pad whatever
            // happened in the select and cancel branches above.
            if (state.Buttons.X == ButtonState.Pressed)
            {
               playerIndex = i;

               // SignedInGamers returns null for a pad with no signed-in profile, which leads to
               // the sign-in message below.
               SignedInGamer changeIndex = Gamer.SignedInGamers[playerIndex];

               if (changeIndex != null)
               {
                  // The marketplace is only requested while the Guide is not already showing.
                  if (!Guide.IsVisible)
                  {
                     if (changeIndex.Privileges.AllowPurchaseContent)
                     {
                        Guide.ShowMarketplace(playerIndex);
                     }
                     else
                     {
                        ScreenManager.AddScreen(new ConfirmationScreenOK("Player is not allowed to purchase content"));
                     }
                  }
               }
               else
               {
                  ScreenManager.AddScreen(new ConfirmationScreenOK("Player needs to be signed in to buy"));
               }
            }
         }
      }

      public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                               bool coveredByOtherScreen)
      {
         base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

         // Once trial mode ends, the full background replaces the trial one. Repeated loads of the
         // same asset name are served from the content manager's cache.
         if (!Guide.IsTrialMode)
         {
            backgroundImage = content.Load<Texture2D>("Menu/background");
         }
      }

      void TellAFriendMenuEntrySelected(object sender, EventArgs e)
      {
      }

      void TutorialMenuEntrySelected(object sender, EventArgs e)
      {
         // The tutorial replaces this menu, unlike Play and Credits, which add their screens on
         // top of it.
         ExitScreen();
         ScreenManager.AddScreen(new TutorialMenuScreen());
      }

      void QuickPlaySelected(object sender, EventArgs e)
      {
         QuickGameplayScreen quick = new QuickGameplayScreen();
         // The pressing pad's index travels on the selected entry, so quick play is bound to the
         // controller that chose it. The mouse path calls OnSelectEntry without an index.
         quick.PlayerIndex = ((MenuEntry)sender).PlayerIndex;
         LoadingScreen.Load(ScreenManager, false, true, quick);

      }

      void PlayGameMenuEntrySelected(object sender, EventArgs e)
      {
         ScreenManager.AddScreen(new LevelSelectMenuScreen());
      }

      void CreditsMenuEntrySelected(object sender, EventArgs e)
      {
         ScreenManager.AddScreen(new CreditsMenuScreen());
      }
      public void Exit(object sender, EventArgs e)
      {
         OnCancel();
      }
      /// <summary>
      /// Both B/Back and the Quit entry end here, so both routes ask for confirmation instead of
      /// leaving directly.
      /// </summary>
      protected override void OnCancel()
      {
         ConfirmationScreen confirmexitmessagebox = new ConfirmationScreen("Exit Neo Terra?");
         confirmexitmessagebox.Yes += ConfirmExitMessageBoxAccepted;

         ScreenManager.AddScreen(confirmexitmessagebox);
      }

      void ConfirmExitMessageBoxAccepted(object sender, EventArgs e)
      {
         // A trial player who confirms gets the upsell screen and the game keeps running; the game
         // exits here only in the full version.
         if (Guide.IsTrialMode)
         {
            ScreenManager.AddScreen(new UpSellScreen());
            return;
         }
         ScreenManager.Game.Exit();
      }

      public override void Draw(GameTime gameTime)
      {
         base.Draw(gameTime);

         spriteBatch.Begin();

         // White tinted with TransitionAlpha fades the background in over the one-second
         // TransitionOnTime set in the constructor.
         spriteBatch.Draw(backgroundImage, Vector2.Zero, new Color((byte)255, (byte)255, (byte)255, TransitionAlpha));

         spriteBatch.End();
      }
   }
}
