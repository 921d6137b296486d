/*
 * Performs a timed burst of velocity when the ability input fires. During the dash it may swap the
 * player to the Dashing layer, and it can pause aiming and shooting. Movement is always paused.
 * After dashLength it restores everything, then runs a cooldown before another dash is allowed.
 * The input, movement, aiming and Rigidbody2D components are fetched from the same GameObject in
 * Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Dash : MonoBehaviour
{
    [SerializeField]
    private float dashSpeed = 5f;

    [SerializeField]
    private float dashLength = 0.2f;

    [SerializeField]
    private float dashCooldownLength = 0.5f;

    public bool dashInvulerability = true;

    public bool disableShootingWhileDashing = false;

    private PlayerInputController playerInput;
    private PlayerMovement playerMovement;
    private PlayerAimingAndShooting playerAimingAndShooting; //Handles player aiming and shooting logic
    private Rigidbody2D playerRigi;

    /// <summary>
    /// Cleared only during the cooldown after a dash; currentlyDashing covers the dash itself.
    /// Update needs both to be clear before starting a new dash.
    /// </summary>
    private bool canDash = true;
    private bool currentlyDashing;

    public DashEvents events;

    [System.Serializable]
    public struct DashEvents
    {
        public UnityEvent OnStartDash;
        public UnityEvent OnEndDash;
    }

    void Start()
    {
        playerInput = GetComponent<PlayerInputController>();
        playerMovement = GetComponent<PlayerMovement>();
        playerAimingAndShooting = GetComponent<PlayerAimingAndShooting>();
        playerRigi = GetComponent<Rigidbody2D>();
    }
    
    void Update()
    {
        if(playerInput.abilityTrigger && canDash && !currentlyDashing)
        {
            StartCoroutine(PerformDash());
        }       
    }

    private IEnumerator PerformDash()
    {
        events.OnStartDash.Invoke();
        currentlyDashing = true;

        // Called once before and once after the dash, so the layer flips to Dashing and back.
        ToggleInvulnerable();
        if(disableShootingWhileDashing)
        {
            playerAimingAndShooting.DisableAimingAndShooting();
        }
        // Movement is paused for the dash duration so that only the velocity set below drives the
        // body.
        playerMovement.DisableMovement();
        
        //Set the Dash's direction
        Vector2 dashDir;
        // Dashes along movement input when there is any; a standing player dashes toward the
        // current aim direction instead.
        if(playerInput.movementDir != Vector2.zero)
        {
            dashDir = playerInput.movementDir.normalized;
        }
        else
        {
            dashDir = playerAimingAndShooting.GetCurrentAimDir().normalized;
        }
        
        //Dash
        playerRigi.velocity = dashDir * dashSpeed;
        yield return new WaitForSeconds(dashLength);

        events.OnEndDash.Invoke();
        currentlyDashing = false;

        ToggleInvulnerable();
        if(disableShootingWhileDashing)
        {
            playerAimingAndShooting.EnableAimingAndShooting();
        }
        playerMovement.EnableMovement();

        // The cooldown starts only after the dash ends, so with the defaults the earliest next
        // dash comes 0.2 + 0.5 = 0.7 seconds after this one began.
        StartCoroutine(DashCooldown());
    }

    private IEnumerator DashCooldown()
    {
        canDash = false;
        yield return new WaitForSeconds(dashCooldownLength);
        canDash = true;
    }

    /// <summary>
    /// Flips between the Dashing and Player layers based on the current layer, so it only restores
    /// the layer correctly when calls come in pairs.
    /// </summary>
    private void ToggleInvulnerable()
    {
        if(dashInvulerability)
        {
            if(gameObject.layer == LayerMask.NameToLayer("Dashing"))
            {
                gameObject.layer = LayerMask.NameToLayer("Player");
            }
            else
            {
                gameObject.layer = LayerMask.NameToLayer("Dashing");
            }
        }
    }
}
