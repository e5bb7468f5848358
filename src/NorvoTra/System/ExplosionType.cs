/*
 * Names the kinds of explosion effect; with no access modifier, the enum is internal to its
 * assembly.
 */
namespace NorvoTra.System
{
    enum ExplosionType
    {
        Enemy,  // enemy gunfire
        Missile, // rocket
        Big, // big exp
        Warp,
        Sphere,
        Crescent,
        CrescentSmall,
        Spark,
        SuperExplosion,
        GodRay,
        Ring,
        Dust,
        Smoke,
        Electric,
        X,
        H,
    }
}
