using UnityEngine;

/// <summary>
/// Brings the entity's Rigidbody2D velocity towards a target velocity with acceleration and
/// deceleration times.
/// </summary>
public class EntityMovement : MonoBehaviour
{
    private Rigidbody2D entityRigidbody;

    private float topSpeed;

    private void Awake()
    {
        entityRigidbody = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// With moveDir non-zero the velocity reaches targetVelocity from rest in accelerationTime;
    /// with moveDir zero it comes to rest from the last moving speed in decelerationTime.
    /// </summary>
    public void MoveEntity(Vector3 moveDir, Vector3 targetVelocity, float accelerationTime, float decelerationTime)
    {
        bool moving = moveDir != Vector3.zero;
        Vector2 target = moving ? (Vector2)targetVelocity : Vector2.zero;
        float time = moving ? accelerationTime : decelerationTime;

        if (moving)
        {
            topSpeed = target.magnitude;
        }

        float speed = Mathf.Max(topSpeed, entityRigidbody.velocity.magnitude);
        float maxChange = time > 0f ? speed / time * Time.deltaTime : Mathf.Infinity;
        entityRigidbody.velocity = Vector2.MoveTowards(entityRigidbody.velocity, target, maxChange);
    }
}
