/*
 * Names the kinds of planet upgrade; None is the zero default value.
 */
namespace NorvoTra.Game
{
    public enum UpgradeType
    {
        None,
        Regeneration,
        Defense,
        Offense,
        PlanetCap,
    }
}
