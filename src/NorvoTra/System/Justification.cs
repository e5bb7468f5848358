namespace NorvoTra.System
{
    /// <summary>
    /// Justification for strings.
    /// </summary>
    public enum Justification
    {
        /// <summary>
        /// Horizontal alignment used when drawing strings.
        /// </summary>
        Right,
        Center,
        Left,
    }
}
