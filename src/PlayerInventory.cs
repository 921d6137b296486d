/*
 * Tracks ammo per type with a cap for each, the primary and secondary weapon interfaces and the
 * spare weapon object. Restock adds up to the cap, and DecrementAmmo takes one away but never goes
 * below zero. Both always raise OnAmmoChanged, even when no count changed. The two methods take
 * ammo types from two different enums.
 */
using UnityEngine;
using UnityEngine.Events;


public class PlayerInventory : MonoBehaviour
{
    public uint bulletAmmo = 100;
    public uint shellAmmo = 0;
    public uint energyAmmo = 0;
    public uint explosiveAmmo = 0;
    public uint maxBulletAmmo = 100;
    public uint maxShellAmmo = 100;
    public uint maxEnergyAmmo = 100;
    public uint maxExplosiveAmmo = 100;
    public WeaponInterface primaryWeaponInterface;
    public WeaponInterface secondaryWeaponInterface;

    public GameObject secondaryWeapon;

    [System.Serializable]
    public struct GameEvents
    {
        public UnityEvent OnAmmoChanged;
    }

    public GameEvents events;

    public void Restock(uint amount, AmmoDefinition.AmmoType ammoType)
    {
        switch (ammoType)
        {
            case AmmoDefinition.AmmoType.Bullet:
                // The unsigned sum goes through Mathf.Min's float overload and is cast back.
                // Example: 90 bullets plus 25 with a cap of 100 gives min(115, 100) = 100.
                bulletAmmo = (uint)Mathf.Min(bulletAmmo + amount, maxBulletAmmo);
                break;

            case AmmoDefinition.AmmoType.Shell:
                shellAmmo = (uint)Mathf.Min(shellAmmo + amount, maxShellAmmo);
                break;

            case AmmoDefinition.AmmoType.Energy:
                energyAmmo = (uint)Mathf.Min(energyAmmo + amount, maxEnergyAmmo);
                break;

            case AmmoDefinition.AmmoType.Explosive:
                explosiveAmmo = (uint)Mathf.Min(explosiveAmmo + amount, maxExplosiveAmmo);
                break;
        }

        // A type matching no case changes no count, but the event is still raised.
        events.OnAmmoChanged.Invoke();
    }

    public void DecrementAmmo(WeaponDefinition.AmmoType ammoType)
    {
        switch (ammoType)
        {
            case WeaponDefinition.AmmoType.Bullet:
                // This check keeps the unsigned count from wrapping around to its maximum value
                // when it is already 0.
                if (bulletAmmo > 0)
                {
                    bulletAmmo -= 1;
                }
                break;

            case WeaponDefinition.AmmoType.Shell:
                if (shellAmmo > 0)
                {
                    shellAmmo -= 1;
                }
                break;

            case WeaponDefinition.AmmoType.Energy:
                if (energyAmmo > 0)
                {
                    energyAmmo -= 1;
                }
                break;

            case WeaponDefinition.AmmoType.Explosive:
                if (explosiveAmmo > 0)
                {
                    explosiveAmmo -= 1;
                }
                break;
        }

        events.OnAmmoChanged.Invoke();
    }
}
