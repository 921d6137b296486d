/*
 * Drives an enemy between two states: Move walks a random heading for a random distance, and Idle
 * rests briefly before the next move. A shot happens only when a move starts, and only if the agro
 * trigger reports the player in range, the last visibility check saw them and the weapon isn't
 * empty. AgroStay, subscribed in Awake, keeps the player offset and visibility current, and wall
 * collisions reflect the heading mid-move.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

//A top down Scorpion AI that will attack the player if they are visible and wander clumsily
public class ScorpionAI : MonoBehaviour
{
    //components
    Rigidbody2D rigidbody2D;
    EntityMovement entityMovement;

    //Movement
    [HeaderAttribute("Movement")]
    [SerializeField] private float maxWalkVelocity = 1.0f;
    [SerializeField] private float walkAcceleration = 0.1f;
    [SerializeField] private float walkDeceleration = 0.1f;

    //Patrolling
    [HeaderAttribute("Patrolling")]
    [SerializeField] private float minWalkDistance = 6f;
    [SerializeField] private float maxWalkDistance = 10f;

    [SerializeField] private float minIdleTime = 0.25f;
    [SerializeField] private float maxIdleTime = 0.5f;

    [SerializeField] private float walkAngle = 30f;

    //Attacking
    [HeaderAttribute("Attacking")]
    [SerializeField] GameObject currentWeapon;
    [Range(0.0f, 1.0f)]
    [SerializeField] private float chanceToEmpty = 0.125f;
    [Range(0.0f, 1.0f)]
    [SerializeField] private float chanceToReload = 0.5f;

    [SerializeField] SpriteRenderer enemyView;


    //motion states
    public ScorpionStates state{ get; private set; } = ScorpionStates.Move;

    public enum ScorpionStates
    {
        Idle,
        Move,
    }

    bool bWeaponFacingRight = true;

    //Transitions
    [HeaderAttribute("Transitions")]
    [SerializeField] AgroTriggerSimple AgroTrigger;

    //Debugging
    [HeaderAttribute("Debugging")]
    public Text DebuggingText;
    public bool bEnableDebuggingText;

    [SerializeField] bool bEnablePatrolHeading;

    //movement variables
    float idleUntil;

    /// <summary>
    /// While true, move starts skip shooting; each move start rolls chanceToReload to clear it.
    /// </summary>
    [Space(8f)]
    [SerializeField] bool bIsEmpty;

    bool bStartMove = true;
    
    float headingAngle;
    /// <summary>
    /// Unit heading for the current move, picked at its start and reflected by OnCollisionEnter2D.
    /// </summary>
    Vector2 currentHeading;

    float distanceToMove;
    float distanceMoved;

    Vector2 playerDirection;
    Vector2 playerPosition;

    bool bIsVisible;

    void Awake()
    {
        AgroTrigger.events.OnPlayerAgroStay.AddListener(AgroStay);
    }

    void Start()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();
        entityMovement = GetComponent<EntityMovement>();

        DebuggingText.enabled = bEnableDebuggingText;
    }

    void Update()
    {
        if (bEnableDebuggingText) { DebuggingText.text = state.ToString(); }
        switch (state) {
            case ScorpionStates.Idle:
            // Idle returns to Move once idleUntil passes, while MoveEntity with zero target speed
            // slows the scorpion.
            if (Time.time >= idleUntil) { state = ScorpionStates.Move; }
            entityMovement.MoveEntity(Vector3.zero, Vector3.zero, walkAcceleration, walkDeceleration);
            break;
            case ScorpionStates.Move:
            if (bStartMove) {
                // A uniform angle gives a unit heading, so speed is exactly maxWalkVelocity.
                headingAngle = Random.Range(0.0f, 2 * Mathf.PI);
                currentHeading = new Vector2(Mathf.Cos(headingAngle), Mathf.Sin(headingAngle));
                distanceToMove = Random.Range(minWalkDistance, maxWalkDistance);

                distanceMoved = 0.0f;
                // bIsVisible is updated only while the player stays in the trigger, so the range
                // check keeps a stale true from firing after the player leaves.
                if (AgroTrigger.bIsInAgroRange && bIsVisible && !bIsEmpty) {
                    SetWeaponPosition(playerDirection.normalized);
                    currentWeapon.GetComponent<WeaponInterface>().StartShooting(playerDirection, gameObject);
                    events.OnShoot.Invoke();
                    // Stop follows start in the same frame, so each qualifying move start yields
                    // one OnShoot.
                    currentWeapon.GetComponent<WeaponInterface>().StopShooting();

                    bIsEmpty = Random.value <= chanceToEmpty;
                }

                // With defaults, a shot empties the weapon with 0.125 chance and the same-step
                // reload clears half of those, leaving 0.0625; a weapon already empty reloads with
                // 0.5 chance per move start.
                if (bIsEmpty) { bIsEmpty = !(Random.value <= chanceToReload); }
                
                bStartMove = false;
            }

            entityMovement.MoveEntity(currentHeading, currentHeading * maxWalkVelocity, walkAcceleration, walkDeceleration);
            // Measured from actual rigidbody speed, so a blocked scorpion adds little and keeps
            // walking.
            distanceMoved += rigidbody2D.velocity.magnitude * Time.deltaTime;

            if (distanceMoved >= distanceToMove) {
                idleUntil = Time.time + Random.Range(minIdleTime, maxIdleTime);
                state = ScorpionStates.Idle;
                // Re-arms the setup so the next Move after Idle picks a new heading, distance and
                // shot.
                bStartMove = true;
            }

            if (bEnablePatrolHeading) { Debug.DrawRay(transform.position, currentHeading); }
            break;
        }
        
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Change direction randomly so entity doesn't get stuck on walls
        foreach (ContactPoint2D contact in collision.contacts) {
            if (contact.collider.tag == "Wall") {
                //if the angle is to agressive (within 90 degrees of the normal),
                //it will attempt to go then it ( likely back toward the wall it was hitting
                //because that is the preferred direction
                if (Vector2.Angle(contact.normal,currentHeading) > 90.0) {
                    float projectionScalar = Vector2.Dot(contact.normal, currentHeading);

                    Vector2 correctedProjection = (-1 * projectionScalar) * contact.normal;
                    Vector2 correctedHeading = correctedProjection + currentHeading;

                    // This adds −2 × dot(normal, heading) × normal, reflecting the heading: normal
                    // (1, 0) and heading (−0.6, 0.8) give dot −0.6 and a new heading (0.6, 0.8),
                    // still unit length.
                    currentHeading = (-1 * projectionScalar) * contact.normal + correctedHeading;

                    // Only the first qualifying wall contact reflects the heading.
                    return;
                }
            }
        }
        
    }

    /// <summary>
    /// Same player tracking as the bandit: stores the offset and point, then raycasts against
    /// players and walls for line of sight.
    /// </summary>
    void AgroStay(Vector2 collisionPosition)
    {
        Vector2 direction = collisionPosition - (Vector2)transform.position;

        playerDirection = direction;
        playerPosition = collisionPosition;

        RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, Mathf.Infinity, LayerMask.GetMask("Player", "Walls"));
        // The ray has no length limit and sees only players and walls, so not this scorpion's own
        // colliders; with nothing hit the player is not visible.
        bIsVisible = hit && hit.transform.tag == "Player";
    }

    /// <summary>
    /// Rotates the weapon to the aim, mirrors weapon and sprite when crossing between right and
    /// left halves, and sets it 0.25 units out along the aim.
    /// </summary>
    void SetWeaponPosition(Vector2 currentAimDirection)
    {
        Quaternion currentRotation = Quaternion.Euler(0, 0, Mathf.Atan2(currentAimDirection.y, currentAimDirection.x) * Mathf.Rad2Deg);
        currentWeapon.transform.rotation = currentRotation;

        float currentZRotation = currentWeapon.transform.rotation.eulerAngles.z;

        if (90f < currentZRotation && currentZRotation < 270f && bWeaponFacingRight) {
            Vector3 weaponScale = currentWeapon.transform.localScale;
            weaponScale.y *= -1;
            currentWeapon.transform.localScale = weaponScale;

            enemyView.flipX = true;
            bWeaponFacingRight = false;
        }
        else if (currentZRotation <= 90f || currentZRotation >= 270f) {
            if (!bWeaponFacingRight) {
                Vector3 weaponScale = currentWeapon.transform.localScale;
                weaponScale.y *= -1;
                currentWeapon.transform.localScale = weaponScale;

                enemyView.flipX = false;
                bWeaponFacingRight = true;
            }
        }

        currentWeapon.transform.position = transform.position + (Vector3)currentAimDirection * 0.25f;
    }

    [System.Serializable]
    public struct EnemyShootingEvents
    {
        public UnityEvent OnShoot;
    }
    /// <summary>
    /// OnShoot is invoked once per shot at the start of a move.
    /// </summary>
    public EnemyShootingEvents events;
}
