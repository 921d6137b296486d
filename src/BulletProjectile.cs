/*
 * The bullet moves itself by velocity each fixed step and dies after a set lifetime or when it
 * hits the wrong thing. Before each move, it casts a ray over the previous step if that step was
 * longer than the collider's smallest half-size, and it pulls the body back short of any hit so
 * fast shots don't pass through thin walls. Collisions with tagged objects go to
 * CheckInteractWithOtherObjects, and the overrides below react to each kind of contact. A wall hit
 * reads the contact stored by OnCollisionEnter2D to reflect the bullet, so that stored collision
 * must be set before InteractWithWall runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletProjectile : Projectile
{
    [Header("Bullet Projectile Modifiers")]
    [SerializeField] protected List<string> collidable = new List<string>();
    [SerializeField] private bool projectileShouldDecay = true;
    [SerializeField] private float projectileDecayLength = 1.5f;
    [SerializeField] private bool projectileCanBounce = true;
    /// <summary>
    /// The fraction of speed lost on each bounce: 0.75 keeps a quarter of the speed.
    /// </summary>
    [SerializeField] private float velocityDecayRatePerBounce = 0.75f;
    [SerializeField] private int numBounces = 2;
    /// <summary>
    /// A bounce happens only when the hit angle lies strictly between these two bounds; any other
    /// angle destroys the bullet.
    /// </summary>
    [SerializeField] private float bounceMinAngle = 10f;
    [SerializeField] private float boundMaxAngle = 80f;

    private float projectileDecayCounter;
    private int bounceCount;
    /// <summary>
    /// Set on every collision so that CheckBounce can read the contact normal later.
    /// </summary>
    private Collision2D collision;

    [System.Serializable]
    public struct BulletProjectileEvents
    {
        public UnityEngine.Events.UnityEvent OnProjectileDecay;
        public UnityEngine.Events.UnityEvent OnProjectileBounce;
    }

    public BulletProjectileEvents bulletProjectileEvents;

    [Header("Bullet Projectile Collision Detection")]
    // The layers the step ray stops the bullet at, e.g. Walls; the bullet's own layer is left out,
    // or the ray meets the bullet's own collider and holds it back every step.
    public LayerMask layerMask = -1;
    public float skinWidth = 0.1f;

    private Rigidbody2D myRigi;
    private Collider2D myCol;

    private Vector2 previousPosition;
    private float minimumExtent;
    private float partialExtent;
    private float sqrMinimumExtent;
    protected override void Start()
    {
        base.Start();

        projectileDecayCounter = 0;

        myRigi = GetComponent<Rigidbody2D>();
        myCol = GetComponent<Collider2D>();

        previousPosition = myRigi.position;
        // A move longer than the smaller half-size can skip past a thin collider. Example: extents
        // 0.2 by 0.1 give 0.1, so partialExtent with skin 0.1 is 0.09 and sqrMinimumExtent is
        // 0.01.
        minimumExtent = Mathf.Min(myCol.bounds.extents.x, myCol.bounds.extents.y);
        partialExtent = minimumExtent * (1.0f - skinWidth);
        sqrMinimumExtent = minimumExtent * minimumExtent;
    }

    protected override void Update()
    {
        if(projectileShouldDecay)
        {
            projectileDecayCounter += Time.deltaTime;
            if(projectileDecayCounter >= projectileDecayLength)
            {
                bulletProjectileEvents.OnProjectileDecay.Invoke();
                Destroy(this.gameObject);
            }
        }
    }

    protected override void FixedUpdate()
    {
        Vector2 movementDistance = (Vector2)transform.position - previousPosition;
        // Squared lengths are compared so the square root is taken only when the ray is needed.
        float movementDistanceSqrMagnitude = movementDistance.sqrMagnitude;
        if(movementDistanceSqrMagnitude > sqrMinimumExtent)
        {
            float movementDistanceMagnitude = Mathf.Sqrt(movementDistanceSqrMagnitude);
            RaycastHit2D hitInformation = Physics2D.Raycast(previousPosition, movementDistance.normalized, movementDistanceMagnitude, layerMask.value);
            if(hitInformation)
            {
                if(!hitInformation.collider)
                {
                    return;
                }

                // Pulls the body back along the travel direction so it sits partialExtent short of
                // the hit point, letting the next physics step register the contact instead of
                // tunnelling past it. The forward move is skipped this step so it cannot override
                // the pull-back, and the next step measures from the pulled-back position.
                previousPosition = hitInformation.point - (movementDistance / movementDistanceMagnitude) * partialExtent;
                myRigi.MovePosition(previousPosition);
                return;
            }
        }
        // Saved before the move so that the next step measures the distance this move covers.
        previousPosition = transform.position;
        myRigi.MovePosition((Vector2)transform.position + velocity * Time.fixedDeltaTime);
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        // Untagged objects and tags missing from collidable are ignored, but the collision is
        // still stored.
        string tag = other.transform.tag;
        collision = other;

        if(collidable.Contains(tag))
        {
            CheckInteractWithOtherObjects(other.gameObject);
        }
    }

    protected override void InteractWithWall(GameObject other)
    {
        base.InteractWithWall(other);
        CheckBounce();
    }

    protected override void InteractWithHazard(GameObject other)
    {
        base.InteractWithHazard(other);

        Destroy(this.gameObject);
    }

    protected override void InteractWithOpponent(GameObject other)
    {
        base.InteractWithOpponent(other);
        Destroy(this.gameObject);
    }

    protected override void InteractWithTeamMate(GameObject other)
    {
        base.InteractWithTeamMate(other);

        if(canHarmSelfType)
        {
            Destroy(gameObject);
            return;
        }

        // From here on, this bullet passes through the teammate instead of hitting it again.
        Physics2D.IgnoreCollision(myCol, other.transform.GetComponent<Collider2D>());
    }

    private void CheckBounce()
    {
        if(projectileCanBounce)
        {
            // Only the first contact point's normal is used.
            BounceProjectile(collision.contacts[0].normal);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    private void BounceProjectile(Vector2 normal)
    {
        // The angle is taken against the reversed normal, and it is compared with the two angle
        // bounds, so it must use the same units.
        float reflectionAngle = MathLibrary.AngleBetweenVectors(velocity, -normal);
        bool canBounceOffWall = false;
        if(bounceMinAngle < reflectionAngle && reflectionAngle < boundMaxAngle)
        {
            canBounceOffWall = true;
        }

        // The count rises before the check, so with numBounces 2 the third wall hit destroys the
        // bullet.
        ++bounceCount;
        if(bounceCount > numBounces || !canBounceOffWall)
        {
            bulletProjectileEvents.OnProjectileDecay.Invoke();
            Destroy(this.gameObject);
            return;
        }
        
        bulletProjectileEvents.OnProjectileBounce.Invoke();

        velocity = MathLibrary.ReflectVectorAcrossNormal(velocity, normal);
        // Example: a speed of 8 with a rate of 0.75 becomes 2.
        velocity *= 1.0f - velocityDecayRatePerBounce;
        // The rotation is reset first so that Rotate sets an absolute angle. Subtracting 90 turns
        // local up toward the travel direction, so (0,1) gives 90 - 90 = 0.
        transform.rotation = Quaternion.identity;
        Vector2 bounceDirection = velocity.normalized;
        transform.Rotate(0, 0, Mathf.Atan2(bounceDirection.y, bounceDirection.x) * Mathf.Rad2Deg - 90);
    }
}
