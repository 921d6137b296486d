using UnityEngine;

/// <summary>
/// On every weapon object. While the weapon lies in the world, held by no one, the player touching
/// its trigger takes it.
/// </summary>
public class WeaponPickup : MonoBehaviour
{
    /// <summary>
    /// The world pickup dropped in place of this weapon when it is the stored one.
    /// </summary>
    public GameObject WeaponPickedUp;

    [Tooltip("Time in seconds before a newly placed or dropped weapon can be taken")]
    [SerializeField] private float disablePickupTime = 1f;

    private float pickupFrom;

    private void Start()
    {
        // A weapon dropped at the player's feet is not taken back at once.
        pickupFrom = Time.time + disablePickupTime;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Held weapons sit under the entity that holds them.
        bool held = GetComponentInParent<EntityHealth>() != null;
        if (other.tag != "Player" || held || Time.time < pickupFrom)
        {
            return;
        }

        PlayerAimingAndShooting playerAimingAndShooting = other.GetComponent<PlayerAimingAndShooting>();
        playerAimingAndShooting.UpdateCurrentWeapon(gameObject);
        playerAimingAndShooting.UpdateCurrentWeaponInterface(gameObject);
    }
}
