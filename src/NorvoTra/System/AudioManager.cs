namespace NorvoTra.System
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Media;
    using NorvoTra.Game;
    using global::System.Collections.Generic;

    /// <summary>
    /// Singleton responsible for all of the audio, primarily sounds, but can also
    /// play the music.
    /// </summary>
    class AudioManager
    {
        private static readonly AudioManager instance = new AudioManager();

        private ContentManager content;
        /// <summary>
        /// Holds the path of the song now playing. PlayWMA ignores a request for this same path.
        /// StopWMA clears it, so the same song can then be started again.
        /// </summary>
        private string currentSongPath = "";
        private string previousSongPath = "";
        private Song songWMA;
        private TimePair songTime = new TimePair(10000);

        public static AudioManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Initializes the manager with the provided Content Manager
        /// </summary>
        /// <param name="content"></param>
        public void Initialize( ContentManager content )
        {
            this.content = content;

            // set the song time to max to force the first song played
            // to comply
            songTime.CurrentTime = songTime.MaxTime;
            // This needs content, so the assignment above must come first.
            PreLoadSounds();
        }

        /// <summary>
        /// Updates this class. Must be called every game frame.
        /// </summary>
        /// <param name="gameTime">GameTime object carrying game timing info.</param>
		public void Update( GameTime gameTime )
		{
			// This is the only place this class advances songTime. Without it, the gate in PlayWMA
			// is never advanced between songs.
			songTime.Update( gameTime );
		}

       
        /// <summary>
        /// Ensure all of these WMAs are preloaded in the content manager.
        /// </summary>
        /// <param name="wmas"></param>
        public void PreloadWMA( params string[] wmas )
        {
            foreach ( string wma in wmas )
                content.Load<Song>( wma );
        }

        /// <summary>
        /// Plays a specific background WMA
        /// </summary>
        /// <param name="songPath">The path to the song content resource.</param>
        public void PlayWMA( string songPath, bool ignoreSongTime )
        {
            // ignore the call if we don't need to restart the song
            if ( currentSongPath == songPath )
                return;

            // Don't change songs until we've played
			// at least one song for a couple seconds
            if ( !ignoreSongTime && !songTime.IsTriggered( false ) )
                return;

            // The timer restarts only when a song really starts. The next change then waits again
            // unless ignoreSongTime is set.
            songTime.Reset();
            currentSongPath = songPath;
            songWMA = content.Load<Song>( songPath );
            // The song loops until another path is played or StopWMA is called.
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Volume = 0.2f;
            MediaPlayer.Play( songWMA );
        }

        /// <summary>
        /// Stops any current WMA
        /// </summary>
        public void StopWMA()
        {
            previousSongPath = currentSongPath;
            currentSongPath = "";
            MediaPlayer.Stop();
        }

		public void PreLoadSounds()
		{
			content.Load<SoundEffect>( "sound/planetChange" );
            content.Load<SoundEffect>("sound/solarwarning");
		}

        public void Play( string name )
        {
            // ContentManager caches loaded assets, so repeated names reuse one SoundEffect.
            // PreLoadSounds front-loads two of them so their first play needs no load.
            content.Load<SoundEffect>( name ).Play();
        }
    }
}
