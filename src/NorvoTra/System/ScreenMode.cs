namespace NorvoTra.System
{
    /// <summary>
    /// Display modes, each commented with its resolution. Members are identified by their order.
    /// </summary>
    public enum ScreenMode
    {
        SVGA, //800x600 ratio 4:3
        XGA, //1024x768 ratio 4:3
        SXGA, //1280x1024 ratio 5:4
        UXGA, //1600x1200 ratio 4:3
        QXGA, //2048x1536 ratio 4:3
        QSXGA, //2560x2048 ratio 5:4
        QUXGA, //3200x2400 ratio 4:3
        HXGA, //4096x3072 ratio 4:3
        HSXGA, //5120x4096 ratio 5:4
        HUXGA, //6400x4800 ratio 4:3
        WXGA, //1366x768 ratio 16:9 (15.98:9)
        WSXGA, //1600x1024 ratio 25:16 (entry-level monitors)
        WSXGAplus, //1680x1050 ratio 8:5 (16:10)
        WUXGA, //1920x1200 ratio 8:5
        WQXGA, //2560x1600 ratio 8:5
        WQSXGA, //3200x2048 ratio 25:16
        WQUXGA, //3840x2400 ratio (16:10)
        WHXGA, //5120x3200 ratio 8:5
        WHSXGA, //6400x4096 ratio 25:16
        WHUXGA, //7680x4800 ratio (16:10)
        tv480i, // 720 x 480
        tv720p, //1280 x 720
        tv1080p, //1920 x 1080
    }
}
