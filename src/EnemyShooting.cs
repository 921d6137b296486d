using UnityEngine;

/// <summary>
/// Fires its weapon at a target every shootInterval while enabled by an AgroTrigger.
/// </summary>
public class EnemyShooting : MonoBehaviour
{
    [SerializeField]
    private GameObject weapon;

    [SerializeField]
    private float shootInterval = 1f;

    private WeaponInterface weaponInterface;
    private Transform target;
    private float nextShotTime;

    private void Start()
    {
        weaponInterface = weapon.GetComponent<WeaponInterface>();
    }

    private void Update()
    {
        if (target == null || Time.time < nextShotTime)
        {
            return;
        }

        Vector2 direction = target.position - transform.position;
        weapon.transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
        // One shot each interval, so a single-shot weapon fires again on the next one.
        weaponInterface.StartShooting(direction, gameObject);
        weaponInterface.StopShooting();
        nextShotTime = Time.time + shootInterval;
    }

    public void EnableEnemyShooting(Transform target)
    {
        this.target = target;
    }

    public void DisableEnemyShooting()
    {
        target = null;
    }
}
