/*
 * Runs an enemy as a four-state machine (Idle, Patrol, Attack, Flee) stepped once per frame in
 * Update, steering through EntityMovement and firing a weapon that exposes WeaponInterface. The
 * agro and flee triggers report the player's arrival and departure through events whose handlers
 * set bAttackIfSeen and bFleeIfSeen, while AgroStay refreshes the player's offset and a
 * line-of-sight flag each frame the player stays in agro range. Patrol and Attack walk up to two
 * legs, counted by Moves, before choosing the next state, and Flee scores ray directions away from
 * the player. After the state step, a timer block aims and fires whenever bShouldShoot is set.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

//A top down bandit AI that will attack the player if they are visible, and flee if they get too close
public class BanditAI : MonoBehaviour
{
    //Movement
    [Header("Movement")]
    [SerializeField] private float maxWalkVelocity = 1.0f;
    /// <summary>
    /// walkAcceleration and walkDeceleration go to every MoveEntity call, Flee included, so they
    /// also shape how fast fleeing reaches maxFleeVelocity.
    /// </summary>
    [SerializeField] private float walkAcceleration = 0.1f;
    [SerializeField] private float walkDeceleration = 0.1f;

    //Patrolling
    [Header("Patrolling")]
    [Range(0.0f, 1.0f)]
    [SerializeField] private float chanceToMoveAgain = 0.65f;

    /// <summary>
    /// Compared as Random.value &lt;= chance: 0.5 aims at the leg's target on about half the legs,
    /// otherwise at a random direction.
    /// </summary>
    [Range(0.0f, 1.0f)]
    [SerializeField] private float chanceToAimWhereMoving = 0.5f;

    [Space(8f)]
    [SerializeField] private float minPatrolDist = 10f;
    /// <summary>
    /// Each leg length is Random.Range(minPatrolDist, maxPatrolDist); with both at 10 every leg is
    /// 10 units unless a wall is closer. maxPatrolDist + 10 also bounds the wall cast in
    /// PickPatrolTarget.
    /// </summary>
    [SerializeField] private float maxPatrolDist = 10f;

    /// <summary>
    /// A leg in Patrol or Attack ends only once the bandit is closer than this to PatrolTarget or a
    /// trigger handler changes the state.
    /// </summary>
    [SerializeField] private float PatrolAccuracy = 0.7f;

    [Space(8f)]
    [SerializeField] private float minIdleTime = 10f;
    /// <summary>
    /// Patrol rests for Random.Range(minIdleTime, maxIdleTime) seconds; Attack uses the shorter
    /// attack idle range instead.
    /// </summary>
    [SerializeField] private float maxIdleTime = 10f;

    //Attacking
    [HeaderAttribute("Attacking")]
    [SerializeField] GameObject currentWeapon;
    /// <summary>
    /// Chance per Attack leg of heading along playerDirection rather than to a PickPatrolTarget
    /// point.
    /// </summary>
    [Range(0.0f, 1.0f)]
    [SerializeField] private float chanceToMoveTowardsPlayer = 0.65f;

    [Space(8f)]
    [SerializeField] private float minAttackIdleTime = 0.5f;
    [SerializeField] private float maxAttackIdleTime = 2.0f;

    [Space(8f)]
    [SerializeField] private float minShootTime = 0.5f;
    /// <summary>
    /// The delay between aiming and firing is Random.Range(minShootTime, maxShootTime); the next
    /// shot is aimed and scheduled on the frame after firing.
    /// </summary>
    [SerializeField] private float maxShootTime = 2.0f;

    /// <summary>
    /// Patrol sets this false, Attack true and Flee per bShootWhileFleeing; Idle leaves it as it
    /// is, so a bandit idling after Attack keeps firing.
    /// </summary>
    bool bShouldShoot;

    /// <summary>
    /// False means the next frame with bShouldShoot stops the weapon, aims and schedules a shot;
    /// true means a shot is waiting for shootTime.
    /// </summary>
    bool bShootDirectionSet;

    float shootTime;

    /// <summary>
    /// Fixed when the shot is scheduled, so the shot goes where the player was then, not where they
    /// are at shootTime.
    /// </summary>
    Vector2 shootDirection;

    //Fleeing
    [SerializeField] private float distanceToFlee = 3.0f;
    [SerializeField] private float maxFleeVelocity = 5.0f;
    /// <summary>
    /// Ray length in FindFleeDirection, and the distance score a ray gets when it hits no wall.
    /// </summary>
    [SerializeField] private float FleeLookAhead = 10.0f;
    /// <summary>
    /// Since score = distance × sqrt((1 − directionScore) × weight), any positive weight scales
    /// every score by the same factor and leaves the chosen direction unchanged; zero or below
    /// gives no positive score, so the zero vector is returned.
    /// </summary>
    [SerializeField] private float FleeAngleWeight = 5.0f;
    [SerializeField] private int NumFleeRaycasts = 12;

    [Header("Fleeing")]
    [SerializeField] private bool bShootWhileFleeing;

    //Transitions
    [HeaderAttribute("Transitions")]
    [SerializeField] AgroTriggerSimple AgroTrigger;
    /// <summary>
    /// Both triggers must be assigned before Awake, which subscribes to their events.
    /// </summary>
    [SerializeField] FleeTriggerSimple FleeTrigger;

    //Debugging
    [Header("Debugging")]
    public Text DebuggingText;
    /// <summary>
    /// Only toggles the Text component in Start; Update writes the state name into DebuggingText
    /// either way, so it must be assigned.
    /// </summary>
    public bool bEnableDebuggingText = true;

    [Space(5f)]
    public bool bEnablePatrolPositions;
    public bool bEnablePatrolDirection;
    [Space(5f)]
    public bool bEnableFleeDirection;
    public bool bEnablePossibleFleeDirections;
    public float patrolTargetDrawSize = 0.2f;

    //states
    [Space(5f)]
    [SerializeField] bool bAttackIfSeen;
    /// <summary>
    /// Set by the trigger handlers below, each of which leaves at most one of the two flags true.
    /// </summary>
    [SerializeField] bool bFleeIfSeen;

    /// <summary>
    /// Leg counter for Patrol and Attack: 0 picks a new target, 1 is the first leg, 2 the second
    /// and last. Every state change inside Update resets it to 0, but EndAgro does not, so a leg in
    /// progress carries into Patrol.
    /// </summary>
    int Moves;

    /// <summary>
    /// World-space end of the current leg, shared by Patrol and Attack and drawn by the debug line
    /// and gizmo.
    /// </summary>
    Vector2 PatrolTarget;

    public BanditStates state { get; private set; } = BanditStates.Patrol;
    public enum BanditStates
    {
        Idle,
        Patrol,
        Attack,
        Flee,
    }

    float distanceFleed;
    /// <summary>
    /// Replaced in Start by 80% of the CircleCollider2D radius; PickPatrolTarget casts a circle of
    /// this size.
    /// </summary>
    float CircleCastRadius = 0.5f;
    float idleUntil;
    /// <summary>
    /// Records whether the weapon's y scale and enemyView.flipX are in their right-facing form, so
    /// SetWeaponPosition flips only when the aim crosses sides.
    /// </summary>
    bool bWeaponFacingRight = true;
    /// <summary>
    /// Written only by AgroStay, so it keeps its last value after the player leaves the agro
    /// trigger.
    /// </summary>
    bool bIsVisible;

    Vector2 playerPosition;
    /// <summary>
    /// Offset from the bandit to the player's last reported point, not normalized; zero until the
    /// first AgroStay.
    /// </summary>
    Vector2 playerDirection;

    /// <summary>
    /// One-shot flag that makes the Flee case reset distanceFleed and the shooting choice on its
    /// first frame.
    /// </summary>
    bool bStartFlee = true;

    //components
    EntityMovement entityMovement;
    EnemyShooting enemyShooting;

    Rigidbody2D rigidbody2D;

    [SerializeField] SpriteRenderer enemyView;

    void Awake()
    {
        AgroTrigger.events.OnPlayerAgroEnter.AddListener(Agro);
        AgroTrigger.events.OnPlayerAgroStay.AddListener(AgroStay);
        AgroTrigger.events.OnPlayerAgroExit.AddListener(EndAgro);

        FleeTrigger.events.OnPlayerFleeEnter.AddListener(Flee);
        FleeTrigger.events.OnPlayerFleeExit.AddListener(EndFlee);
    }

    void Start()
    {
        entityMovement = GetComponent<EntityMovement>();
        enemyShooting = GetComponent<EnemyShooting>();
        CircleCastRadius = GetComponent<CircleCollider2D>().radius * 0.8f;

        rigidbody2D = GetComponent<Rigidbody2D>();

        DebuggingText.enabled = bEnableDebuggingText;
    }

    void Update()
    {
        DebuggingText.text = state.ToString();
        switch (state)
        {
            case BanditStates.Idle:
            
            // Idle ends once Time.time passes idleUntil; Moves is already 0 on entry, so whichever
            // state follows picks a new target.
            if (Time.time > idleUntil)
            {
                if (bIsVisible && bAttackIfSeen) { state = BanditStates.Attack; }
                else if (bIsVisible && bFleeIfSeen) { state = BanditStates.Flee; }
                else { state = BanditStates.Patrol; }
            }

            // Zero direction and zero target speed each frame let MoveEntity slow the bandit to
            // rest.
            entityMovement.MoveEntity(Vector3.zero, Vector3.zero, walkAcceleration, walkDeceleration);
            
            break;
            case BanditStates.Patrol:
            //first Move
            if (Moves == 0)
            {
                // First leg: choose the target and the aim once, then Moves = 1 keeps this block
                // from running again until the leg sequence ends.
                PatrolTarget = PickPatrolTarget();

                //decides if the enemy will aim where it is moving or to a random direction
                if (Random.value <= chanceToAimWhereMoving) { SetWeaponPosition((PatrolTarget - (Vector2)transform.position).normalized); }
                else 
                {
                    // Components drawn from −1 to 1 give a point in a square, so after
                    // normalizing, diagonal aims come up more often than axis ones.
                    Vector2 aimDirection = new Vector2(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));

                    SetWeaponPosition(aimDirection.normalized);
                }

                // Patrol never shoots; clearing this also drops any pending shot in the firing
                // block below.
                bShouldShoot = false;

                Moves = 1;
            }

            Vector3 patrolMoveDirection = (Vector3)PatrolTarget - transform.position;
            // The target velocity is maxWalkVelocity along the leg, recomputed each frame from the
            // current position.
            entityMovement.MoveEntity(patrolMoveDirection, patrolMoveDirection.normalized * maxWalkVelocity, walkAcceleration, walkDeceleration);

            //second move
            if (Moves == 1 && Vector2.Distance(PatrolTarget,transform.position) < PatrolAccuracy) {
                //if the player is in sight and can see the player
                if (bIsVisible && bFleeIfSeen) {
                    Moves = 0;
                    state = BanditStates.Flee;
                }
                else if (bIsVisible && bAttackIfSeen) {
                    Moves = 0;
                    state = BanditStates.Attack;
                }
                //chance to go again
                else if (Random.value <= chanceToMoveAgain) {
                    // A second leg is taken only on chance; the state stays Patrol and Moves 2
                    // marks the last leg.
                    PatrolTarget = PickPatrolTarget();
                    Moves = 2;

                    //decides if the enemy will aim where it is moving or to a random direction
                    if (Random.value <= chanceToAimWhereMoving) { SetWeaponPosition((PatrolTarget - (Vector2)transform.position).normalized); }
                    else 
                    {
                        Vector2 aimDirection = new Vector2(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));
                        SetWeaponPosition(aimDirection.normalized);
                    }
                }
                //no chance to go again
                else {
                    Moves = 0;
                    // With the default min and max of 10, the bandit rests exactly 10 seconds.
                    idleUntil = Time.time + Random.Range(minIdleTime, maxIdleTime);
                    entityMovement.MoveEntity(Vector3.zero, Vector3.zero, walkAcceleration, walkDeceleration);
                    state = BanditStates.Idle;
                }
            }
            //last move
            else if (Moves == 2 && Vector2.Distance(PatrolTarget, transform.position) < PatrolAccuracy) {
                Moves = 0;
                idleUntil = Time.time + Random.Range(minIdleTime, maxIdleTime);
                entityMovement.MoveEntity(Vector3.zero, Vector3.zero, walkAcceleration, walkDeceleration);
                state = BanditStates.Idle;       
            }

            break;
            case BanditStates.Attack:
            // With chanceToMoveTowardsPlayer the leg runs along playerDirection for min(random
            // patrol distance, player distance): a 10-unit leg with the player 4 units away ends
            // at the player's last point. That target skips the wall cast PickPatrolTarget uses.
            if (Moves == 0) {
                //decides the direction to go next
                if (Random.value <= chanceToMoveTowardsPlayer) { PatrolTarget = Mathf.Min(Random.Range(minPatrolDist,maxPatrolDist),playerDirection.magnitude) * playerDirection.normalized + (Vector2)transform.position; }
                else { PatrolTarget = PickPatrolTarget(); }

                // Turns on the firing block: its first frame aims at playerDirection and schedules
                // a shot.
                bShouldShoot = true;

                Moves = 1;
            }

            Vector3 attackMoveDirection = (Vector3)PatrolTarget - transform.position;
            entityMovement.MoveEntity(attackMoveDirection, attackMoveDirection.normalized * maxWalkVelocity, walkAcceleration, walkDeceleration);

            //first move
            if (Moves == 1 && Vector2.Distance(PatrolTarget, transform.position) < PatrolAccuracy) {
                //if the player is in sight and can see the player
                //flee
                if (bIsVisible && bFleeIfSeen) {
                    Moves = 0;
                    state = BanditStates.Flee;
                }
                //attack
                else if (bIsVisible && bAttackIfSeen) {
                    //chance to attack again
                    if (Random.value <= chanceToMoveAgain) {
                        //decide direction
                        if (Random.value <= chanceToMoveTowardsPlayer) { PatrolTarget = Mathf.Min(Random.Range(minPatrolDist,maxPatrolDist),playerDirection.magnitude) * playerDirection.normalized + (Vector2)transform.position; }
                        else { PatrolTarget = PickPatrolTarget(); }

                        Moves = 2;
                    }
                    //no chance to attack again
                    else {
                        Moves = 0;
                        // Attack rests only minAttackIdleTime to maxAttackIdleTime seconds, 0.5 to
                        // 2 by default, before Idle re-checks the flags.
                        idleUntil =  Time.time + Random.Range(minAttackIdleTime, maxAttackIdleTime);
                        entityMovement.MoveEntity(Vector3.zero, Vector3.zero, walkAcceleration, walkDeceleration);
                        state = BanditStates.Idle;
                    }
                }
                //back to patrolling
                else {
                    // Player unseen or flags cleared: Patrol starts with Moves 0, so it picks a
                    // fresh target and stops shooting.
                    Moves = 0;
                    state = BanditStates.Patrol;
                }
            }
            //last move
            else if (Moves == 2 && Vector2.Distance(PatrolTarget,transform.position) < PatrolAccuracy) {
                // Moves is cleared before branching, so whichever state follows starts with a new
                // target.
                Moves = 0;

                //if the player is in sight and can see the player
                //flee
                if (bIsVisible && bFleeIfSeen) { state = BanditStates.Flee;  }
                //attack
                else if (bIsVisible && bAttackIfSeen) {
                    idleUntil =  Time.time + Random.Range(minAttackIdleTime, maxAttackIdleTime);
                    entityMovement.MoveEntity(Vector3.zero, Vector3.zero, walkAcceleration, walkDeceleration);
                    state = BanditStates.Idle;
                }
                //back to patrolling
                else { state = BanditStates.Patrol; }
            }
            break;
            case BanditStates.Flee:
            if (bStartFlee) {
                distanceFleed = 0.0f;
                if (bShootWhileFleeing) {
                    bShouldShoot = true;
                }
                else {
                    bShouldShoot = false;
                }
                bStartFlee = false;
            }


            // Re-scored every frame, so the heading follows the player's latest reported position.
            Vector2 flee = FindFleeDirection();

            // bestDirection carries the player's distance as its length, so only its normalized
            // form sets the speed; a zero vector gives zero target speed.
            entityMovement.MoveEntity(flee, flee.normalized * maxFleeVelocity, walkAcceleration, walkDeceleration);
            // Measured from the rigidbody's actual speed, so a bandit pressed against a wall adds
            // little and keeps fleeing.
            distanceFleed += rigidbody2D.velocity.magnitude * Time.deltaTime;

            // With distanceToFlee 3 and maxFleeVelocity 5, an open run ends after about 0.6 s plus
            // the time spent accelerating.
            if (distanceFleed >= distanceToFlee)
            {
                distanceFleed = 0.0f;

                // Re-armed even when staying in Flee, so a continuing flee re-runs its setup and
                // measures another distanceToFlee.
                bStartFlee = true;
                //If the player is not still in flee range
                if (!bIsVisible || !bFleeIfSeen) {
                    if (bIsVisible && bAttackIfSeen) { state = BanditStates.Attack; }
                    else { state = BanditStates.Patrol; }
                }
                
            }
            break;
        }

        if (bShouldShoot)
        {
            if (!bShootDirectionSet)
            {
                // Stops the previous shot one frame after StartShooting, then re-aims; if
                // bShouldShoot turns false first, this stop is not reached.
                currentWeapon.GetComponent<WeaponInterface>().StopShooting();
                // Uses the last offset AgroStay stored, which is zero if the player has never been
                // reported.
                shootDirection = playerDirection.normalized;
                SetWeaponPosition(shootDirection);
                shootTime = Time.time + Random.Range(minShootTime, maxShootTime);

                bShootDirectionSet = true;
            }
            else if (Time.time >= shootTime)
            {
                Debug.Log("Shoot");
                currentWeapon.GetComponent<WeaponInterface>().StartShooting(shootDirection, gameObject);

                bShootDirectionSet = false;

                // Raised once per StartShooting call, after the weapon is told to fire.
                events.OnShoot.Invoke();
            }
        }
        else
        {
            bShootDirectionSet = false;
        }

        if (bEnablePatrolDirection) {  
            if (state == BanditStates.Patrol || state == BanditStates.Attack) { Debug.DrawLine(transform.position, PatrolTarget); } 
        }
    }

    /// <summary>
    /// Returns a point a random leg length away in a random direction, pulled in to where the
    /// bandit-sized circle would first touch a wall.
    /// </summary>
    Vector2 PickPatrolTarget()
    {
        Vector2 direction = new Vector2(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));
        // The patrol distance is capped by the distance to the first wall hit, so the target stays
        // short of the wall; with no wall hit it is not capped.
        RaycastHit2D wallHit = Physics2D.CircleCast(transform.position, CircleCastRadius, direction, maxPatrolDist + 10.0f, LayerMask.GetMask("Walls"));
        // Example: leg length 10 and a wall hit at 4 give 4, leaving the circle touching the wall;
        // no hit keeps 10.
        float patrolDist = Mathf.Min(Random.Range(minPatrolDist, maxPatrolDist), wallHit ? wallHit.distance : Mathf.Infinity);
        return (Vector2)transform.position + direction.normalized * patrolDist;
    }

    /// <summary>
    /// Rotates playerDirection through NumFleeRaycasts steps, casts each against walls, and returns
    /// the highest-scoring direction unnormalized; a strict greater-than gives ties to the earlier
    /// ray.
    /// </summary>
    Vector2 FindFleeDirection()
    {
        // Only a score above zero replaces the default zero vector, which is what is returned if
        // none beats it.
        float maxScore = 0.0f;
        Vector2 bestDirection = default;

        // Integer division: 12 rays give 30° steps, 7 give 51°, and a count of zero throws before
        // any ray is cast.
        float angle = 360 / NumFleeRaycasts;

        //raycasts to find the directions that are the most away from the player general heading
        for (int i = 0; i < NumFleeRaycasts; i++)
        {
            //get the direction currently being raycasted
            float currentDegree = angle * i * Mathf.Deg2Rad;
            float sinAngle = Mathf.Sin(currentDegree);
            float cosAngle = Mathf.Cos(currentDegree);

            // 2D rotation of playerDirection by currentDegree; ray 0 points at the player and, for
            // an even count, ray NumFleeRaycasts / 2 points straight away.
            Vector2 direction = new Vector2((playerDirection.x * cosAngle) - (playerDirection.y * sinAngle), (playerDirection.y * cosAngle) + (playerDirection.x * sinAngle));
            //cast a ray in that direction
            Vector2 hitPoint = Physics2D.Raycast(transform.position, direction, FleeLookAhead, LayerMask.GetMask("Walls")).point;

            // A miss leaves the hit point at (0, 0) and scores FleeLookAhead; a hit scores by how
            // far the wall point lies from the player.
            float distanceScore = hitPoint == new Vector2(0.0f, 0.0f) ? FleeLookAhead : (hitPoint - playerPosition).magnitude;
            // directionScore falls evenly from 1 (score 0) for the ray at the player to 0 for the
            // ray straight away from it.
            float directionScore = Mathf.Abs(i / (NumFleeRaycasts / 2.0f) - 1);
            // With 12 rays and weight 5, ray 3 scores distance × sqrt(0.5 × 5) ≈ 1.58 × distance
            // and ray 6 scores ≈ 2.24 × distance; ray 0 always scores 0.
            float score = distanceScore * Mathf.Sqrt((1.0f - directionScore) * FleeAngleWeight);

            if (score > maxScore) {
                maxScore = score;
                bestDirection = direction;
            }

            if (bEnablePossibleFleeDirections) {
                if (hitPoint == new Vector2(0.0f, 0.0f)) { Debug.DrawLine(transform.position, (Vector2)transform.position + direction.normalized * FleeLookAhead, Color.red); }
                else { Debug.DrawLine(transform.position, hitPoint, Color.red); }
            }
        }

        if (bEnableFleeDirection) { Debug.DrawLine(transform.position, (Vector2)transform.position + bestDirection.normalized * FleeLookAhead, Color.green); }

        return bestDirection;
    }

    /// <summary>
    /// On agro entry, chooses flee if the player is already inside the flee trigger, otherwise
    /// attack.
    /// </summary>
    void Agro()
    {
        //if the player is in flee range, flee
        if (FleeTrigger.bIsInFleeRange) {
            bFleeIfSeen = true;
            bAttackIfSeen = false;
        }
        else {
            bFleeIfSeen = false;
            bAttackIfSeen = true;
        }
    }

    /// <summary>
    /// Runs while the player is inside the agro trigger; stores the offset and point that aiming,
    /// attack targets and flee scoring read.
    /// </summary>
    void AgroStay(Vector2 collisionPosition)
    {
        Vector2 direction = collisionPosition - (Vector2)transform.position;

        playerDirection = direction;
        playerPosition = collisionPosition;

        RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, Mathf.Infinity, LayerMask.GetMask("Player", "Walls"));
        // The ray has no length limit and sees only players and walls, so not this bandit's own
        // colliders; with nothing hit the player is not visible.
        bIsVisible = hit && hit.transform.tag == "Player";
    }

    /// <summary>
    /// Clears both flags and switches to Patrol at once, even from Idle or Flee; bIsVisible keeps
    /// its last value.
    /// </summary>
    void EndAgro()
    {
        bAttackIfSeen = false;
        bFleeIfSeen = false;
        // A flee cut short here sets up again, from zero distance, the next time.
        bStartFlee = true;

        state = BanditStates.Patrol;
    }

    /// <summary>
    /// Only sets flags; the state changes at the next decision point in Update.
    /// </summary>
    void Flee()
    {
        bFleeIfSeen = true;
        bAttackIfSeen = false;
    }

    /// <summary>
    /// On leaving flee range, returns to attacking if still in agro range; an ongoing Flee ends
    /// only when its current distanceToFlee run finishes.
    /// </summary>
    void EndFlee()
    {
        //if the player is still in agro range, agro
        if (AgroTrigger.bIsInAgroRange) {
            bAttackIfSeen = true;
            bFleeIfSeen = false;
        }
        else {
            bAttackIfSeen = false;
            bFleeIfSeen = false;
        }
    }
    
    /// <summary>
    /// Rotates the weapon to the aim angle, mirrors its y scale and the body sprite when the aim
    /// crosses sides, and places it 0.25 units out along the aim, which callers pass normalized.
    /// Example: aim (−1, 0) gives 180°, inside 90–270, so it flips once; aim (0, −1) gives −90°,
    /// read back as 270°, so it stays right-facing.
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

    /// <summary>
    /// Draws the current leg's target as a sphere of patrolTargetDrawSize in Patrol and Attack
    /// only.
    /// </summary>
    void OnDrawGizmos()
    {
        if (bEnablePatrolPositions)
        {
            switch (state)
            {
                case BanditStates.Patrol:
                case BanditStates.Attack:
                Gizmos.DrawSphere(PatrolTarget, patrolTargetDrawSize);
                break;
            }
        }
    }

    [System.Serializable]
    public struct BanditShootingEvents
    {
        public UnityEvent OnShoot;
    }
    /// <summary>
    /// OnShoot must be set up, since it is invoked on every shot.
    /// </summary>
    public BanditShootingEvents events;
}
