/*
 * Declares the enumerations for match options: mutators for degradation, strategic-point
 * visibility and ship movement, plus planet density, game type, AI difficulty, map type and
 * reticule type.
 */
using Microsoft.Xna.Framework;

using NorvoTra.Game;

namespace NorvoTra.Game
{
    public enum DegradationMutator
    {
        None,
        Normal,
        Fast,
    }

    public enum PlanetDensity
    {
        Light,
        Medium,
        Heavy,
    }

    public enum StrategicPointVisibiltyMutator
    {
        Show,
        Hide,
    }

    public enum GameType
    {
        Conquest,
        KingOfTheHill,
        Domination,
        Tutorial,
        Demo,
    }

    /// <summary>
    /// Ordered from weakest to strongest; the technology AI maps each level to a shorter attack
    /// interval.
    /// </summary>
    public enum AIDifficulty
    {
        Easy,
        Mediocre,
        Casual,
        Skilled,
        Masterful,
        Expert,
    }

    public enum ShipMovementMutator
    {
        Slow,
        Normal,
        Fast,
    }

    public enum MapType
    {
        Donut,
        OneLine,
        CrossShaped,
        LeftVsRight,
        Tutorial,
        Normal,
    }

    public enum ReticuleType
    {
        Targetting,
        Menu,
    }

    
}
