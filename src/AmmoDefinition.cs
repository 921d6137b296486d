using UnityEngine;

/// <summary>
/// Scriptable object for storing metadata/charateristics of an AmmoType.
/// </summary>
[CreateAssetMenu]
public class AmmoDefinition : ScriptableObject
{
    public enum AmmoType
    {
        // Default
        Bullet,

        // Ideas
        Shell,
        Energy,
        Explosive
    }

    public Sprite collectibleSprite;
    public Sprite UISprite;

    public AmmoType ammoType;

    /// <summary>
    /// Unsigned, so ammo amounts set in the inspector cannot go negative.
    /// </summary>
    public uint baseMaxAmmo = 100;

    /// <summary>
    /// Ammount of ammo to restore upon an 'ammo Collectible' pickup of this AmmoType.
    /// </summary>
    public uint basePickupAmount = 30;
}
