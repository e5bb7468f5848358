/*
 * Draws a player slot in a menu: a button, a caption, a portrait and, when a player is assigned,
 * an active outline. Assigning Player switches the caption from the entry text to the player's
 * name and the portrait from the default to the player's own, and drops the selection colour.
 * Setting Locked swaps in the trial button art, hides everything except that button and makes
 * selection do nothing. LoadButtonContents has to run before Draw, since it loads the portrait,
 * outline and locked textures that Draw uses.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using NorvoTra.Game;
using NorvoTra.System;

namespace GameStateManagement
{
   /// <summary>
   /// Menu entry that shows a player slot with portrait and name.
   /// A locked entry shows a different button and cannot be selected.
   /// </summary>
   public class MenuEntryPlayer : MenuEntry
   {
      /// <summary>
      /// Null means an empty slot, and Draw checks it to choose the caption, portrait, outline and
      /// colour.
      /// </summary>
      GamePlayer player;
      Texture2D defaultProfileTexture;
      Texture2D activeOutlineTexture;

      bool locked;
      Texture2D lockedButtonTexture;

      public bool Locked
      {
         get { return locked; }
         set { locked = value; }
      }

      public GamePlayer Player
      {
         get { return player; }
         set { player = value; }
      }
      
      /// <summary>
      /// A locked slot skips the base selection handling entirely.
      /// </summary>
      protected internal override void OnSelectEntry()
      {
         if (locked == false)
         {
             base.OnSelectEntry();
         }
      }

      public override void LoadButtonContents(ContentManager content, string buttonImagePath, string buttonHoverImagePath)
      {
         // The normal image is passed as the hover image too, so this entry shows no separate
         // hover art.
         base.LoadButtonContents(content, buttonImagePath, buttonImagePath);
         
         defaultProfileTexture = content.Load<Texture2D>("Menu/defaultPlayerPortrait");
         activeOutlineTexture = content.Load<Texture2D>("Menu/playerbox_active_outline");

         // Drawn in place of the normal button whenever Locked is set.
         lockedButtonTexture = content.Load<Texture2D>("menu/playerbox_active_trial");   
      }

      public MenuEntryPlayer(string text)
         : base(text)
      {
      }

      public override void Draw(GameScreen screen,
                          Vector2 positionPassedIn, bool isSelected,
                          GameTime gameTime)
      {
         //make manual position options
         if (manualPosition == false)
         {
            // Unless the entry is pinned with ManualPosition, it takes the menu's layout position
            // on every frame.
            position = positionPassedIn;
         }


         //Then calculate teh dimensions
         dimensions = screen.ScreenManager.Font.MeasureString(Text);
         //if there's a button, then make it the correct size for that too
         if (buttonTexture != null)
         {
            // The button's size overrides the measured text size.
            dimensions.X = buttonTexture.Width;
            dimensions.Y = buttonTexture.Height;
         }

         

         Color color;
         // With a player assigned the slot always uses the regular colour, so selection is
         // highlighted only on an empty slot.
         if (player == null)
         {
             color = isSelected ? selectedColor : regularColor;
         }
         else
         {
             color = regularColor;
         }

         double time = gameTime.TotalGameTime.TotalSeconds;

         // Modify the alpha to fade text out during transitions.
         color = new Color(color.R, color.G, color.B, screen.TransitionAlpha);

         // Draw text, centered on the middle of each line.
         ScreenManager screenManager = screen.ScreenManager;
         SpriteBatch spriteBatch = screenManager.SpriteBatch;
         SpriteFont font = screenManager.SmallFont;


         Texture2D tempTex;

         if (locked)
         {
             tempTex = lockedButtonTexture;
         }
         else
         {
             tempTex = buttonTexture;
         }

         // The check is on buttonTexture even when the locked texture is the one drawn, so a
         // locked slot with no normal button draws no button at all.
         if (buttonTexture != null && !buttonTexture.IsDisposed)
         {
             // The origin is the texture's centre, so the button is centred on position plus
             // addedPosition and scaled about that point.
             spriteBatch.Draw(tempTex, position + addedPosition, null, color, 0,
                                     new Vector2(tempTex.Width / 2, tempTex.Height / 2),
                                     scale, SpriteEffects.None, 0);
         }
         Vector2 origin = position + addedPosition;

         string shownText = player != null ? player.PlayerName : text;
         // Centres the caption on the button and then moves it 40 pixels down. For example, at
         // (400, 300) a name measuring 120x24 starts at (340, 328).
         origin.X -= font.MeasureString(shownText).X / 2;
         origin.Y -= font.MeasureString(shownText).Y / 2;

         origin.Y += 40;

         // Text stays at full size whatever the entry's scale.
         float textScale = 1f;


         // use different shadow color from the menu
         if (!locked)
         {
             // Reached only for unlocked slots, so a locked slot shows just its button.
             // displayText here controls only the caption, not the portrait or the outline.
             if (displayText)
             {
                 if (player != null)
                 {
                     // Each caption is drawn twice, first as a shadow 2 pixels right and down and
                     // then in the text colour on top, both faded with the screen's
                     // TransitionAlpha.
                     spriteBatch.DrawString(font, player.PlayerName, new Vector2(origin.X + 2, origin.Y + 2),
                                    new Color(shadowColor.R, shadowColor.G, shadowColor.B, screen.TransitionAlpha), 0,
                                    Vector2.Zero, textScale, SpriteEffects.None, 0);
                     spriteBatch.DrawString(font, player.PlayerName, origin, new Color(textColor.R, textColor.G, textColor.B, screen.TransitionAlpha), 0,
                                    Vector2.Zero, textScale, SpriteEffects.None, 0);
                 }
                 else
                 {
                     spriteBatch.DrawString(font, text, new Vector2(origin.X + 2, origin.Y + 2), new Color(shadowColor.R, shadowColor.G, shadowColor.B, screen.TransitionAlpha), 0,
                                        Vector2.Zero, textScale, SpriteEffects.None, 0);
                     spriteBatch.DrawString(font, text, origin, new Color(textColor.R, textColor.G, textColor.B, screen.TransitionAlpha), 0,
                                        Vector2.Zero, textScale, SpriteEffects.None, 0);
                 }
             }


            # region Image Drawing
             //Draw Player Portrait
             Vector2 positionImage = Position;
             // The portrait uses the Position property without addedPosition and sits 20 pixels
             // above the slot's centre, while the caption sits 40 below it.
             positionImage.Y -= 20;

             // A player with no portrait falls back to the default image, drawn centred and
             // unscaled just like a player's own.
             if (player != null && player.PlayerPortrait != null)
             {
                 spriteBatch.Draw(
                             player.PlayerPortrait,
                             positionImage,
                             null,
                             new Color((byte)255, (byte)255, (byte)255, screen.TransitionAlpha),
                             0,
                             new Vector2(
                                 player.PlayerPortrait.Width / 2,
                                 player.PlayerPortrait.Height / 2),
                             1,
                             SpriteEffects.None,
                             0);
             }
             else
             {
                 spriteBatch.Draw(
                             defaultProfileTexture,
                             positionImage,
                             null,
                             new Color((byte)255, (byte)255, (byte)255, screen.TransitionAlpha),
                             0,
                             new Vector2(
                                 defaultProfileTexture.Width / 2,
                                 defaultProfileTexture.Height / 2),
                             1,
                             SpriteEffects.None,
                             0);
             }

            // Draw player perimeter

             if (player != null)
             {
                 // The outline marks an occupied slot and is centred on position without
                 // addedPosition, at scale 1.
                 spriteBatch.Draw(
                             activeOutlineTexture,
                             position,
                             null,
                             new Color((byte)255, (byte)255, (byte)255, screen.TransitionAlpha),
                             0,
                             new Vector2(
                                 activeOutlineTexture.Width / 2,
                                 activeOutlineTexture.Height / 2),
                             1,
                             SpriteEffects.None,
                             0);
             }
             

#endregion

         }
      }
   }
}
