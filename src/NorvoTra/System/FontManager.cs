/*
 * Queues text and later draws it with a 2 px black drop shadow. Each game-text request takes a
 * FontLocation from fontLocationPool, fills it with text, layout and the font chosen by the
 * calling method, and adds it to gameMessages. Update and ClearMessages hand every queued entry
 * back to the pool and empty the list, so each request lasts until the next Update. Debug strings
 * are kept only while ShowDebugText is set. Initialize must run before any text is queued, because
 * it loads the fonts the entries point at and seeds the pool with ten entries. ScreenManager calls
 * Update at the start of its update and DrawDebugText after all screens are drawn.
 */
namespace NorvoTra.System
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using NorvoTra.Game;
    using global::System.Collections.Generic;
    using global::System.Text.RegularExpressions;

    /// <summary>
    /// One queued text request. Entries are reused through the pool, and every field is overwritten
    /// on each fetch.
    /// </summary>
    public class FontLocation
    {
        public string Text;
        public Vector2 Position;
        public float Scale;
        public Color Color;
        public Justification TextJustification;
        public bool Drawn;
        public SpriteFont Font;
    }

    public class FontManager
    {
        private static readonly FontManager instance = new FontManager();
        private List<string> debugMessages = new List<string>();
        private List<FontLocation> gameMessages = new List<FontLocation>();
        private SmartPool<FontLocation> fontLocationPool = new SmartPool<FontLocation>();
        private SpriteFont debugFont = null;
        private SpriteFont gameFont = null; 
        private SpriteFont numberFont = null;
        private SpriteFont bigFont = null;
        private Color fontColor = new Color(245, 245, 245, 200);
        /// <summary>
        /// Scratch values shared by the Display methods and by Draw; each call overwrites them.
        /// </summary>
        private FontLocation tempFontLocation;
        private Vector2 fontPosition;
        private bool showDebugText;

        public static FontManager Instance
        {
            get { return instance; }
        }

        public bool ShowDebugText
        {
            get { return showDebugText; }
            set { showDebugText = value; }
        }

        public void DisplayDebugText( string text )
        {
            // When the flag is off, messages are dropped rather than stored.
            if ( showDebugText )
                debugMessages.Add( text );
        }

        public void ClearMessages()
        {
            for ( int i = 0; i < gameMessages.Count; i++ )
                fontLocationPool.Insert( gameMessages[ i ] );

            gameMessages.Clear();
        }

        public void DisplayGameText( string text, Vector2 position, float scale,
            Justification horizontalJustification, Color color )
        {
            // This fill is the same as in DisplayGameTextBig and DisplayGameTextNumber; only the
            // font differs.
            tempFontLocation = fontLocationPool.Fetch( typeof( FontLocation ) );
            tempFontLocation.Text = text;
            tempFontLocation.Position = position;
            tempFontLocation.TextJustification = horizontalJustification;
            tempFontLocation.Scale = scale;
            tempFontLocation.Color = color;
            tempFontLocation.Drawn = false;
            tempFontLocation.Font = gameFont;
            gameMessages.Add( tempFontLocation );
        }

        public void DisplayGameTextBig( string text, Vector2 position, float scale,
            Justification horizontalJustification, Color color )
        {
            tempFontLocation = fontLocationPool.Fetch( typeof( FontLocation ) );
            tempFontLocation.Text = text;
            tempFontLocation.Position = position;
            tempFontLocation.TextJustification = horizontalJustification;
            tempFontLocation.Scale = scale;
            tempFontLocation.Color = color;
            tempFontLocation.Drawn = false;
            tempFontLocation.Font = bigFont; 
            gameMessages.Add( tempFontLocation );
        }

        public void DisplayGameTextNumber( string text, Vector2 position, float scale,
            Justification horizontalJustification, Color color )
        {
            tempFontLocation = fontLocationPool.Fetch( typeof( FontLocation ) );
            tempFontLocation.Text = text;
            tempFontLocation.Position = position;
            tempFontLocation.TextJustification = horizontalJustification;
            tempFontLocation.Scale = scale;
            tempFontLocation.Color = color;
            tempFontLocation.Drawn = false;
            tempFontLocation.Font = numberFont;
            gameMessages.Add( tempFontLocation );
        }

        public void Initialize( ContentManager content )
        {
            debugFont = content.Load<SpriteFont>( "Menu/Debug" );
            gameFont = content.Load<SpriteFont>( "Menu/menuFont" );
            bigFont = content.Load<SpriteFont>( "Menu/bigFont" );
            numberFont = content.Load<SpriteFont>( "Menu/numberFont" );
            fontLocationPool.Clear();

            for ( int i = 0; i < 10; i++ )
                fontLocationPool.Insert( new FontLocation() );
        }

        public void Update()
        {
            if ( showDebugText )
                debugMessages.Clear();

            // Returns last frame's entries to the pool before new requests arrive, so queued text
            // must be added again every frame to stay on screen.
            for ( int i = 0; i < gameMessages.Count; i++ )
                fontLocationPool.Insert( gameMessages[ i ] );

            gameMessages.Clear();
        }

        public void DrawDebugText( SpriteBatch spriteBatch )
        {
            // Begins and ends its own batch even when debug text is off, so the caller must not
            // already have this batch open.
            spriteBatch.Begin();

            if ( showDebugText )
            {
                Vector2 drawPosition = new Vector2();

                for ( int i = 0; i < debugMessages.Count; i++ )
                {
                    spriteBatch.DrawString( debugFont, debugMessages[ i ],
                        new Vector2( drawPosition.X + 2, drawPosition.Y + 2 ), Color.Black );
                    spriteBatch.DrawString( debugFont, debugMessages[ i ],
                        drawPosition, Color.White );
                    // Each line is placed below the previous one by its measured height, starting
                    // at the top-left corner.
                    drawPosition.Y += debugFont.MeasureString( debugMessages[ i ] ).Y;
                }
            }

            spriteBatch.End();
        }

        public void Draw( SpriteBatch spriteBatch )
        {
            // Unlike DrawDebugText, this method does not call Begin or End, so the caller must
            // already have the batch begun.
            foreach ( FontLocation fl in gameMessages )
            {
                fontPosition = fl.Position;
                fl.Drawn = true;

                // don't justify left
                switch ( fl.TextJustification )
                {
                    // Center moves X left by half the scaled width and Right moves it by the full
                    // scaled width, so Position marks the text's middle or right edge.
                    case Justification.Center:
                        fontPosition.X -=
                            fl.Font.MeasureString( fl.Text ).X / 2 * fl.Scale;
                        break;
                    case Justification.Right:
                        fontPosition.X -=
                            fl.Font.MeasureString( fl.Text ).X * fl.Scale;
                        break;
                    case Justification.Left:
                        break;
                }

                // Y is always shifted up by half the scaled height, so Position is the vertical
                // centre. For text measuring 100x20 at scale 2, centred at (400, 300), the draw
                // point becomes (300, 280).
                fontPosition.Y -= fl.Font.MeasureString( fl.Text ).Y / 2 * fl.Scale;

                // The black copy, offset 2 px right and down, is drawn first so the coloured text
                // lands on top of its shadow.
                spriteBatch.DrawString( fl.Font, fl.Text,
                    new Vector2( fontPosition.X + 2, fontPosition.Y + 2 ),
                    Color.Black, 0, Vector2.Zero, fl.Scale, 0, 0 );
                spriteBatch.DrawString( fl.Font, fl.Text, fontPosition, fl.Color,
                    0, Vector2.Zero, fl.Scale, 0, 0 );
            }
        }
    }
}
