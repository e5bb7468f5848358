using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using NorvoTra.Game;

namespace GameStateManagement
{
   /// <summary>
   /// Menu entry that cycles through a list of text options
   /// with a left and a right button.
   /// </summary>
   public class MenuEntryMultiSelectAI : MenuEntry
   {
      List<string> options = new List<string>();

      public MenuEntry Left
      {
         get { return left; }
         set { left = value; }
      }
      MenuEntry left = new MenuEntry("");
      public MenuEntry Right
      {
         get { return right; }
         set { right = value; }
      }
      MenuEntry right = new MenuEntry("");

      int currentEntry;
      int buttonTextDistance = 100;
      public int ButtonTextDistance
      {
         get { return buttonTextDistance; }
         set { buttonTextDistance = value; }
      }

      public override void LoadButtonContents(ContentManager content, string buttonImagePath, string buttonHoverImagePath)
      {
         base.LoadButtonContents(content, buttonImagePath, buttonImagePath);
         left.LoadButtonContents(content, "Menu/button5", "Menu/button5_down");
         right.LoadButtonContents(content, "Menu/halfround_btn_UP", "Menu/halfround_btn_down");

         left.ManualPosition = true;
         right.ManualPosition = true;
      }

      // Normal constructor

      public MenuEntryMultiSelectAI()
         : base("")
      {
         left.Selected += left_Selected;
         right.Selected += right_Selected;
      }


      /// <summary>
      /// Gets the currently selected entry.
      /// </summary>
      public string GetSelectedEntry()
      {
         // Throws if no options have been added yet, since currentEntry starts at 0.
         return options[currentEntry];
      }

      /// <summary>
      /// Sets the selected entry to be the default entry
      /// </summary>
      public void SetDefaultEntry(int index)
      {
         // Ignores indices past the end; negative values are not rejected.
         if (index < options.Count)
         {
            currentEntry = index;
         }
      }


      /// <summary>
      /// Adds entries to the control.
      /// </summary>
      /// <param name="entries"></param>
      public void AddEntry(params string[] entries)
      {
         foreach (string entry in entries)
         {
            options.Add(entry);
         }
      }

      /// <summary>
      /// Removes an entry from the list.
      /// </summary>
      /// <param name="entry"></param>
      public void RemoveEntry(string entry)
      {
         options.Remove(entry);
         // Removing the last option while it is selected wraps the choice to the first.
         if (currentEntry >= options.Count)
         {
            currentEntry = 0;
         }
      }

      /// <summary>
      /// Selecting the entry itself does nothing.
      /// </summary>
      protected internal override void OnSelectEntry()
      {
      }

      public override void Update(GameScreen screen, bool isSelected, GameTime gameTime)
      {

         base.Update(screen, isSelected, gameTime);
         // Text is refreshed from the list every update, so any directly assigned Text is
         // overwritten.
         Text = options[currentEntry];

         ScreenManager screenManager = screen.ScreenManager;
         SpriteFont font = screenManager.Font;

         // The right button is kept on the right edge of the main button, 16 px in and 2 px up.
         right.Position = position + new Vector2((buttonTexture.Width / 2) - 16, -2);
      }

      /// <summary>
      /// Moves to the next option
      /// </summary>
      void right_Selected(object sender, EventArgs e)
      {
         currentEntry++;
         if (currentEntry >= options.Count)
         {
            currentEntry = 0;
         }

         Text = options[currentEntry];
      }


      /// <summary>
      /// Moves to the previous option
      /// </summary>
      void left_Selected(object sender, EventArgs e)
      {
         currentEntry--;
         if (currentEntry < 0)
         {
            currentEntry = options.Count - 1;
         }

         Text = options[currentEntry];
      }

      public override void Draw(GameScreen screen, Vector2 positionPassedIn, bool isSelected, GameTime gameTime)
      {

         //make manual position options
         if (manualPosition == false)
         {
            position = positionPassedIn;
         }


         //Then calculate teh dimensions
         dimensions = screen.ScreenManager.Font.MeasureString(Text);
         //if there's a button, then make it the correct size for that too
         if (buttonTexture != null)
         {
            dimensions.X = buttonTexture.Width;
            dimensions.Y = buttonTexture.Height;
         }

         Color color = isSelected ? selectedColor : regularColor;

         double time = gameTime.TotalGameTime.TotalSeconds;

         // Modify the alpha to fade text out during transitions.
         color = new Color(color.R, color.G, color.B, screen.TransitionAlpha);

         // Draw text, centered on the middle of each line.
         ScreenManager screenManager = screen.ScreenManager;
         SpriteBatch spriteBatch = screenManager.SpriteBatch;
         SpriteFont font = screenManager.SmallFont;

         //Draw Button
         spriteBatch.Draw(buttonTexture, position, null, new Color((byte)255, (byte)255, (byte)255, screen.TransitionAlpha), 0,
                                 new Vector2(buttonTexture.Width / 2, buttonTexture.Height / 2),
                                 scale, SpriteEffects.None, 0);

         Vector2 origin = position;

         // Text starts 10 px inside the left edge of the button and 13 px above centre.
         origin.X -= ((buttonTexture.Width / 2) - 10);

         origin.Y -= 13;


         // use different shadow color from the menu
         if (displayText)
         {
            spriteBatch.DrawString(font, text, new Vector2(origin.X + 2, origin.Y + 2), new Color(shadowColor.R, shadowColor.G, shadowColor.B, screen.TransitionAlpha), 0,
                                   Vector2.Zero, scale, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, text, origin, new Color(textColor.R, textColor.G, textColor.B, screen.TransitionAlpha), 0,
                                   Vector2.Zero, scale, SpriteEffects.None, 0);
         }
      }
   }
}
