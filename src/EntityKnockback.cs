/*
 * Pushes an entity by teleporting its transform rather than by physics. Calls closer together than
 * knockbackInterval are dropped. A raycast along the push against canCollideWith stops the entity
 * short of any obstacle, and OnKnockBack fires after each move.
 */
using UnityEngine;
using UnityEngine.Events;

public class EntityKnockback : MonoBehaviour
{
    private Rigidbody2D entityRigidbody;
    private bool applyKnockback;
    private Vector2 knockbackVelocity;

    [SerializeField]
    private float knockbackInterval;
    private float lastKnockback;

    [SerializeField]
    private LayerMask canCollideWith;

    [System.Serializable]
    public struct EntityKnockbackEvents
    {
        public UnityEvent OnKnockBack;
    }

    public EntityKnockbackEvents events;

    private void Awake()
    {
        entityRigidbody = GetComponent<Rigidbody2D>();
    }

    public void ApplyKnockback(Vector2 dir, float knockbackIntensity)
    {
        // Stored before the rate check, but DoKnockback reads it only when the check passes.
        knockbackVelocity = dir * knockbackIntensity;

        if(Time.time - lastKnockback < knockbackInterval)
        {
            return;
        }

        DoKnockback();
        lastKnockback = Time.time;
    }

    private void DoKnockback()
    {
        Vector2 start = transform.position;
        Vector2 end = start + knockbackVelocity;
        Vector2 dir = (end - start).normalized; // knockback direction
        float dist = (end - start).magnitude; // knockback distance

        // The ray covers exactly the push distance, so only obstacles between the start and end
        // points count.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, knockbackVelocity.normalized, dist, canCollideWith);

        if (hit)
        {
            // Do custom physics so entity doesn't collide with knockback hit object
            // (otherwise multiple free game objects could fly off screen and cause problems)
            end = hit.point + (dir * -0.25f);
        }

        // Example: at (0,0), dir (1,0) with intensity 3 targets (3,0); a wall hit at (2,0) places
        // the entity at (1.75,0).
        transform.position = end;

        events.OnKnockBack.Invoke();
    }
}
