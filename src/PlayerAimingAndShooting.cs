/*
 * Handles player aiming, firing and the two-weapon swap. Each frame the reticle moves by mouse
 * delta and is clamped to the screen. The aim direction is the normalized vector from the player
 * to the reticle, and the held weapon is rotated, flipped and offset along it. While enabled, the
 * component draws an aim line and raises aim events if needToAim is set, and forwards fire input
 * to the current WeaponInterface. The held weapon is this component's currentWeapon, while the
 * spare lives in PlayerInventory.secondaryWeapon. UpdateCurrentWeapon changes the held object and
 * UpdateCurrentWeaponInterface changes the interface used for firing, and neither calls the other.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayerAimingAndShooting : MonoBehaviour
{
    [System.Serializable]
    public struct AimingEvents
    {
        public UnityEvent OnStartAiming;
        public UnityEvent OnStopAiming;
    }

    [SerializeField]
    private float mouseAimSensitivity = 1.0f;
    [SerializeField]
    private float aimRotateSpeed = 1.2f;

    private PlayerInputController playerInput;

    [SerializeField]
    private SpriteRenderer playerView;
    [SerializeField]
    private GameObject currentWeapon;
    private WeaponInterface currentWeaponInterface;
    private PlayerInventory inventory;
    private GameObject primaryWeapon;

    [SerializeField]
    private GameObject _Reticle;
    [SerializeField]
    private LineRenderer _AimLineRenderer;
    [SerializeField]
    private LayerMask aimCollisionMask;

    [SerializeField]
    private bool needToAim;

    private Vector2 finalLookDirection;
    private Vector2 currentAimDirection;
    private bool aimingLastFrame = false;
    private bool canAimAndShoot = true;

    private bool weaponFacingRight = true;

    public AimingEvents events;

    private bool shootingLastFrame = false;

    private void Start()
    {
        // The hidden, locked cursor is never read. The reticle is driven only by mouse delta.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        // Transform.Find with a plain name searches only direct children. If "Current Weapon" is
        // absent, reading .gameObject throws.
        primaryWeapon = transform.Find("Current Weapon").gameObject;

        playerInput = GetComponent<PlayerInputController>();
        inventory = GetComponent<PlayerInventory>();

        // currentWeaponInterface is still null at this point, so the inventory's secondary
        // interface is set to null.
        if (currentWeapon != null)
        {
            UpdateCurrentWeaponInterface(currentWeapon);
        }
        ResetAimLine();
    }
    private void Update()
    {
        // The order matters: the reticle moves first, the aim direction is taken from its new
        // position, and the weapon placement uses that direction.
        DetermineCrosshairPosition();
        DetermineAimDirection();
        if (currentWeapon != null)
        {
            SetWeaponPosition();
        }

        if (canAimAndShoot)
        {
            if (needToAim)
            {
                DetermineIfAiming();
            }
            // With no weapon held there is nothing to fire.
            if (currentWeaponInterface != null)
            {
                Shooting();
            }
        }
        // Switching is checked even while aiming and shooting are disabled.
        if(playerInput.switchWeaponInput)
        {
            switchWeapons();
        }
    }

    private void DetermineCrosshairPosition()
    {
        Vector2 possibleReticlePos;

        if (playerInput.mouseDelta != Vector2.zero)
        {
            // Using unscaledDeltaTime keeps the reticle speed independent of Time.timeScale, so it
            // still moves when the time scale is 0.
            possibleReticlePos = (Vector2)_Reticle.transform.position + playerInput.mouseDelta * Time.unscaledDeltaTime * mouseAimSensitivity;

            _Reticle.transform.position = possibleReticlePos;
        }

        // The clamp keeps the reticle between 1% and 99% of the viewport on each axis. The
        // viewport z holds the camera distance, so converting back to world space keeps the
        // reticle's depth.
        var newPos = Camera.main.WorldToViewportPoint(_Reticle.transform.position);
        const float minX = 0.01f, maxX = 0.99f;
        const float minY = 0.01f, maxY = 0.99f;
        newPos.x = Mathf.Clamp(newPos.x, minX, maxX);
        newPos.y = Mathf.Clamp(newPos.y, minY, maxY);
        _Reticle.transform.position = Camera.main.ViewportToWorldPoint(newPos);
    }

    private void DetermineAimDirection()
    {
        // When the reticle sits exactly on the player, normalized returns the zero vector.
        currentAimDirection = (_Reticle.transform.position - transform.position).normalized;
    }

    private void SetWeaponPosition()
    {
        // Atan2 gives -180 to 180 degrees, but eulerAngles.z reads back as 0 to 360, so the left
        // half is 90 to 270. Example: aiming down-left at (-0.7, -0.7) gives -135, which reads
        // back as 225 and triggers the flip.
        Quaternion newRotation = Quaternion.Euler(0, 0, Mathf.Atan2(currentAimDirection.y, currentAimDirection.x) * Mathf.Rad2Deg);
        currentWeapon.transform.rotation = newRotation;
        float angle = currentWeapon.transform.rotation.eulerAngles.z;

        // Negating the local y scale keeps the weapon sprite from showing upside down on the left.
        // weaponFacingRight makes each flip happen once per crossing, and exactly 90 or 270 counts
        // as the right side.
        if ((90f < angle) && (angle < 270f) && weaponFacingRight)
        {
            Vector3 pscale = currentWeapon.transform.localScale;
            pscale.y *= -1;
            currentWeapon.transform.localScale = pscale;
            playerView.flipX = true; //flip player sprite
            weaponFacingRight = false;
        }
        else if ((angle <= 90f || angle >= 270f))
        {
            if (weaponFacingRight == false)
            {
                Vector3 pscale = currentWeapon.transform.localScale;
                pscale.y *= -1;
                currentWeapon.transform.localScale = pscale;
                playerView.flipX = false; //flip back player
                weaponFacingRight = true;
            }
        }
        // To put weapon in front of player
        currentWeapon.transform.position = transform.position + (Vector3)(currentAimDirection * 0.25f);
    }
    private void DetermineIfAiming()
    {
        if (playerInput.aimInput)
        {
            // The ray has unlimited length and tests only aimCollisionMask. When nothing is hit,
            // the line keeps its previous vertices.
            var hit = Physics2D.Raycast(transform.position, currentAimDirection, Mathf.Infinity, aimCollisionMask);

            if (hit)
            {
                // The line starts 0.35 units ahead of the player's centre, just past the 0.25-unit
                // weapon offset.
                Vector2 startLinePosition = (Vector2)(transform.position + (Vector3)(currentAimDirection * 0.35f));
                _AimLineRenderer.SetPosition(0, startLinePosition); // first vertex
                _AimLineRenderer.SetPosition(1, hit.point); // second vertex
            }

            // First frame of pressing aim
            if (aimingLastFrame == false)
            {
                events.OnStartAiming.Invoke();
                aimingLastFrame = true;
            }
        }
        else
        {
            // first frame of releasing aim
            if (aimingLastFrame == true)
            {
                aimingLastFrame = false;
                ResetAimLine();
                events.OnStopAiming.Invoke();
            }
        }
    }

    private void Shooting()
    {
        if (playerInput.fireInput)
        {
            // This condition equals (!needToAim || aimInput). StartShooting is sent every frame
            // the condition holds. Releasing aim while fire is still held neither starts nor stops
            // shooting, so StopShooting is sent once, only when fire is released.
            if ((playerInput.aimInput && needToAim) || !needToAim)
            {
                shootingLastFrame = true;
                currentWeaponInterface.StartShooting(currentAimDirection, gameObject);
            }
        }
        else
        {
            if (shootingLastFrame)
            {
                shootingLastFrame = false;
                currentWeaponInterface.StopShooting();
            }
        }
    }

    /// <summary>
    /// This skips only the aim line, aim events and firing. Reticle movement, weapon placement and
    /// switching still run.
    /// </summary>
    public void DisableAimingAndShooting()
    {
        canAimAndShoot = false;
    }

    public void EnableAimingAndShooting()
    {
        canAimAndShoot = true;
    }

    public Vector2 GetCurrentAimDir()
    {
        return currentAimDirection;
    }

    public void ResetAimLine()
    {
        _AimLineRenderer.SetPosition(0, transform.position);
        _AimLineRenderer.SetPosition(1, transform.position);
    }

    /// <summary>
    /// This applies the counter-clockwise 2D rotation matrix. Example: (1, 0) rotated by 90 degrees
    /// gives (cos 90, sin 90) = (0, 1).
    /// </summary>
    Vector2 RotateVector2(Vector2 inVec, float degree)
    {
        float rad = degree * Mathf.Deg2Rad;
        float[] m = { Mathf.Cos(rad), -Mathf.Sin(rad), Mathf.Sin(rad), Mathf.Cos(rad) };
        return new Vector2(inVec.x * m[0] + inVec.y * m[1], inVec.x * m[2] + inVec.y * m[3]);
    }

    /// <summary>
    /// When the spare slot is full, the object held by the spare's WeaponPickup is spawned at the
    /// player and the spare is destroyed. Then the held weapon moves to the spare slot and is
    /// hidden, and the new one is parented under "Current Weapon". So taking a third weapon drops
    /// the spare, not the held one.
    /// </summary>
    public void UpdateCurrentWeapon(GameObject weapon)
    {
        if (inventory.secondaryWeapon != null)
        {
            GameObject storedWeapon = inventory.secondaryWeapon;
            //drop secondary weapon in world
            GameObject droppedWeapon = Instantiate(storedWeapon.GetComponent<WeaponPickup>().WeaponPickedUp, transform.position, transform.rotation);
            droppedWeapon.SetActive(true);
            Destroy(storedWeapon);
        }
        
        GameObject oldWeapon = currentWeapon;
        currentWeapon = weapon;
        weapon.transform.GetComponent<WeaponInterface>().setInventory(inventory);
        weapon.transform.SetParent(primaryWeapon.transform);
        inventory.secondaryWeapon = oldWeapon;
        // With no weapon held before, there is no old weapon to hide.
        if (oldWeapon != null)
        {
            inventory.secondaryWeapon.SetActive(false);
        }
    }

    public void UpdateCurrentWeaponInterface(GameObject weapon)
    {
        // The old interface is moved to the secondary slot before it is replaced.
        inventory.secondaryWeaponInterface = currentWeaponInterface;
        inventory.primaryWeaponInterface = weapon.GetComponent<WeaponInterface>();
        currentWeaponInterface = weapon.GetComponent<WeaponInterface>();
        Debug.Log(currentWeaponInterface);
    }

    private void switchWeapons()
    {
        // With no spare weapon, the switch input does nothing.
        if (inventory.secondaryWeapon != null)
        {
            Debug.Log("SWITCHING WEAPONS!!");
            GameObject oldPrimary = currentWeapon;
            // The stored weapon is set upright again; the next aim update flips the new primary if
            // the aim is to the left.
            if (!weaponFacingRight)
            {
                Vector3 pscale = oldPrimary.transform.localScale;
                pscale.y *= -1;
                oldPrimary.transform.localScale = pscale;
                weaponFacingRight = true;
            }
            // The swap: the spare becomes held and active, and the old held weapon becomes the
            // spare and is hidden.
            currentWeapon = inventory.secondaryWeapon;
            inventory.primaryWeaponInterface = currentWeapon.GetComponent<WeaponInterface>();

            inventory.secondaryWeapon = oldPrimary;
            inventory.secondaryWeaponInterface = oldPrimary.GetComponent<WeaponInterface>();
            currentWeaponInterface = inventory.primaryWeaponInterface;
            currentWeapon.SetActive(true);
            inventory.secondaryWeapon.SetActive(false);
            currentWeapon.transform.SetParent(primaryWeapon.transform);
        }
    }
}
