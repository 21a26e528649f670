/*
 * Stat names used as labels in tooltip lines and as keys that the upgrade classes compare against
 * ability stat names.
 */
using UnityEngine;

public static class Constants
{ 
    public static string DAMAGESTAT = "Damage";
    public static string RADIUSSTAT = "Radius";
    public static string DURATIONSTAT = "Duration";
    public static string COOLDOWNSTAT = "Cooldown";
    public static string SHOOTRATE = "Shootrate";
    public static string PROJECTILE = "Projectiles";
    public static string SLOW = "Slow";
    public static string MOVESPEEDPERCENT = "Movespeed";
}
