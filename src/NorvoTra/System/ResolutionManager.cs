/*
 * Maps each ScreenMode to a back buffer size from a fixed table and builds a matrix scaling the
 * current size against a base size. Setting Mode only stages the width, height and widescreen
 * flag. SetResolution pushes the staged size to the GraphicsDeviceManager, applies it and
 * recomputes the scale against BaseMode. Initialize sets both modes to the same value, so the
 * first scale is 1 on each axis, and it must run before any member that reads the graphics
 * manager. To switch size later, set Mode and then call SetResolution.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace NorvoTra.System
{
    public class ResolutionManager
    {
        private static readonly ResolutionManager instance = new ResolutionManager();

        /// <summary>
        /// The staged size from the table only reaches the device in SetResolution; ScreenWidth and
        /// ScreenHeight report the graphics manager's preferred size instead.
        /// </summary>
        private int screenWidth;
        private int screenHeight;

        private bool widescreen = false;

        /// <summary>
        /// Ratio of the current size to the base size, refreshed only in SetResolution.
        /// </summary>
        private Matrix scale;

        private ScreenMode currentMode;
        /// <summary>
        /// Reference mode for Scale; changing it has no effect until SetResolution runs again.
        /// </summary>
        private ScreenMode baseMode;

        private GraphicsDeviceManager graphics;

        /// <summary>
        /// Indexed by (int)ScreenMode. Rows 0-9 are 4:3 and 5:4 sizes, and rows from 10 on, but for
        /// row 20 (640x480), are counted as widescreen by Mode. Reordering the rows changes both the
        /// resolution picked and the widescreen flag.
        /// </summary>
        private static readonly int[,] resolutions = { { 800, 600 },
                                                        { 1024, 768 },
                                                        { 1280, 1024 },
                                                        { 1600, 1200 },
                                                        { 2048, 1536 },
                                                        { 2560, 2048 },
                                                        { 3200, 2400 },
                                                        { 4096, 3072 },
                                                        { 5120, 4096 },
                                                        { 6400, 4800 },
                                                        {1280,  720  },
                                                        { 1440, 900  },
                                                        { 1680, 1050 },
                                                        { 1920, 1200 },
                                                        { 2560, 1600 },
                                                        { 3200, 2048 },
                                                        { 3840, 2400 },
                                                        { 5120, 3200 },
                                                        { 6400, 4096 },
                                                        { 7680, 4800 },
                                                        {640, 480 },
                                                        {1280, 720 },
                                                        {1920, 1080}};

        public static ResolutionManager Instance
        {
            get
            {
                return instance;
            }
        }

        public GraphicsDevice GraphicsDevice
        {
            get
            {
                return graphics.GraphicsDevice;
            }
        }

        public int ScreenWidth
        {
            get
            {
                return graphics.PreferredBackBufferWidth;
            }
        }

        public int ScreenHeight
        {
            get
            {
                return graphics.PreferredBackBufferHeight;
            }
        }

        public bool WideScreen
        {
            get { return widescreen; }
        }

        public Matrix Scale
        {
            get
            {
                return scale;
            }
        }

        /// <summary>
        /// Reads the table for the current mode, so it shows a staged mode even before
        /// SetResolution applies it; 1280 by 720 gives "1280X720".
        /// </summary>
        public String ResolutionString
        {
            get
            {
                return resolutions[(int)currentMode, 0].ToString() + "X" + resolutions[(int)currentMode, 1].ToString();
            }
        }

        public ScreenMode BaseMode
        {
            get
            {
                return baseMode;
            }
            set
            {
                baseMode = value;
            }
        }

        public ScreenMode Mode
        {
            get
            {
                return currentMode;
            }
            set
            {
                currentMode = value;

                // The enum value is used as a row index, so each ScreenMode value must fall within
                // the 23 rows.
                screenWidth = resolutions[(int)currentMode, 0];
                screenHeight = resolutions[(int)currentMode, 1];

                // Row 20 (640x480) is 4:3, so it is the one row from 10 on that is not widescreen.
                if (currentMode >= ScreenMode.WXGA && currentMode != ScreenMode.tv480i)
                {
                    widescreen = true;
                }
                else
                {
                    widescreen = false;
                }
            }
        }

        public void Initialize(GraphicsDeviceManager graphics, ScreenMode mode)
        {
            // Mode is set through the property so the size and widescreen flag are staged, and the
            // result is then copied as the base.
            Mode = mode;
            baseMode = currentMode;

            // The graphics manager is stored before SetResolution, which writes to it.
            this.graphics = graphics;

            SetResolution();
        }

        public void SetResolution()
        {
            graphics.PreferredBackBufferWidth = screenWidth;
            graphics.PreferredBackBufferHeight = screenHeight;

            // Each axis is scaled on its own: with base 1280 by 720, mode 1920 by 1080 gives 1.5
            // and 1.5, while 800 by 600 gives 0.625 and about 0.833.
            scale = Matrix.CreateScale((float)screenWidth / (float)resolutions[(int)baseMode, 0], (float)screenHeight / (float)resolutions[(int)baseMode, 1], 1.0f);

            // ApplyChanges makes the new preferred size take effect on the device.
            graphics.ApplyChanges();
        }
    }
}
