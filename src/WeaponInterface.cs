using UnityEngine;

/// <summary>
/// On every weapon object: fires its WeaponDefinition's projectiles. A weapon held by the player
/// has the player's inventory and spends its ammo; an enemy's weapon has none and never runs out.
/// </summary>
public class WeaponInterface : MonoBehaviour
{
    [SerializeField]
    private WeaponDefinition weaponDefinition;

    private PlayerInventory inventory;

    private float nextShotTime;
    private bool firedThisRun;

    private void Start()
    {
        // The player's starting weapon sits under the player; picked up weapons get setInventory.
        if (inventory == null)
        {
            inventory = GetComponentInParent<PlayerInventory>();
        }
    }

    public void setInventory(PlayerInventory playerInventory)
    {
        inventory = playerInventory;
    }

    public void StartShooting(Vector2 direction, GameObject shooter)
    {
        if (Time.time < nextShotTime || (firedThisRun && !weaponDefinition.automatic))
        {
            return;
        }

        float shotInterval = 1f / weaponDefinition.shotsPerSecond;
        if (inventory != null)
        {
            if (AmmoLeft() == 0)
            {
                return;
            }
            inventory.DecrementAmmo(weaponDefinition.ammoType);
            // Only the player's weapons follow the stress buff's fire rate.
            shotInterval /= StressBuff.GetRateAdjustment();
        }

        nextShotTime = Time.time + shotInterval;
        firedThisRun = true;
        FireProjectile(direction, shooter);
    }

    public void StopShooting()
    {
        firedThisRun = false;
    }

    private void FireProjectile(Vector2 direction, GameObject shooter)
    {
        // The projectile's sprite faces its local up axis, hence the minus 90 degrees.
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f;
        GameObject projectileObject = Instantiate(weaponDefinition.projectilePrefab, transform.position, Quaternion.Euler(0, 0, angle));

        Projectile projectile = projectileObject.GetComponent<Projectile>();
        projectile.velocity = direction.normalized * weaponDefinition.projectileSpeed;
        projectile.SetShooter(shooter);

        // The projectile starts inside its shooter, which it must not push or hit.
        Physics2D.IgnoreCollision(projectileObject.GetComponent<Collider2D>(), shooter.GetComponent<Collider2D>());
    }

    private uint AmmoLeft()
    {
        switch (weaponDefinition.ammoType)
        {
            case WeaponDefinition.AmmoType.Shell:
                return inventory.shellAmmo;
            case WeaponDefinition.AmmoType.Energy:
                return inventory.energyAmmo;
            case WeaponDefinition.AmmoType.Explosive:
                return inventory.explosiveAmmo;
            default:
                return inventory.bulletAmmo;
        }
    }
}
