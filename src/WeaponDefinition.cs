using UnityEngine;

/// <summary>
/// Scriptable object for a weapon's ammo, projectile and rate of fire.
/// </summary>
[CreateAssetMenu]
public class WeaponDefinition : ScriptableObject
{
    /// <summary>
    /// AmmoDefinition.AmmoType's members, in its order.
    /// </summary>
    public enum AmmoType
    {
        Bullet,
        Shell,
        Energy,
        Explosive
    }

    public AmmoType ammoType;

    public GameObject projectilePrefab;

    public float projectileSpeed = 10f;

    public float shotsPerSecond = 4f;

    /// <summary>
    /// A weapon that is not automatic fires once per StartShooting...StopShooting run.
    /// </summary>
    public bool automatic = true;
}
