/*
 * Base behaviour for pickups. On Start it caches the first player's transform and starts several
 * coroutines: one scatters the item to a random nearby point, one enables pickup and attraction
 * after a delay, and, when willDespawn is set, others destroy it after a timeout and flash it
 * first. Each frame Update measures the distance to the player and, once enabled, pulls the item
 * toward the player within attractionRadius. Player overlap invokes OnPickup and then the
 * subclass's PickUpCollectible. The scene needs GameManager.instance with at least one player.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Collectibles
{
    public class Collectible : MonoBehaviour
    {
        [System.Serializable]
        public struct PickupEvents
        {
            public UnityEvent OnPickup;
            public UnityEvent Despawning;
        }

        #region Collection Parameters

        [Header("Collection Parameters")]
        [Tooltip("Distance from collectible at which it travels towards the player")]
        [SerializeField] protected float attractionRadius = 3f;

        [SerializeField] protected float attractionSpeed = 1.75f;

        [Tooltip("Time in seconds player must wait before pickup of newly spawned collectible")]
        [SerializeField] protected float disablePickupTime = 1f;

        #endregion

        #region Despawn Parameters

        [Header("Despawn Parameters")]
        [SerializeField] protected bool willDespawn = false;
        [SerializeField] protected float timeUntilDespawn = 6f;

        [Tooltip("Time in seconds collectible will start flashing before despawn")]
        [SerializeField] protected float startFlashTime = 4f;

        [Tooltip("Duration in seconds of flash color")]
        [SerializeField] protected float FlashSpeed = 0.5f;

        [SerializeField] public Color despawnFlashColor;

        #endregion

        #region Spawn Scatter

        [Header("Spawn Scatter Parameters")]
        [Tooltip("Time spent scattering")]
        [SerializeField] protected float scatterTime = 0.3f;

        [SerializeField] protected float scatterRadius = 10f; // in terms of Unity units

        /// <summary>
        /// Cleared by touching a Wall, which ends ScatterObject early. The shown code never sets it
        /// back to true.
        /// </summary>
        protected bool canScatter = true;

        #endregion

        protected BoxCollider2D pickupCollider;
        protected Transform playerTransform;
        protected Vector2 directionToPlayer;
        protected float distanceToPlayer;

        protected bool attracted = false;
        protected bool canPickup = false;
        protected bool canAttract = false;

        public PickupEvents events;

        #region Methods

        protected virtual void Start()
        {
            // Only the first player is tracked, and the transform is cached once at Start.
            playerTransform = GameManager.instance.Players[0].transform;
            pickupCollider = GetComponent<BoxCollider2D>();

            StartCoroutine(ScatterObject());
            StartCoroutine(EnablePickup());

            if (willDespawn)
            {
                // despawn so uncollected collectibles won't clog up memory
                StartCoroutine(Despawn());

                // flash before despawn
                StartCoroutine(DespawnFlash());
            }
        }

        protected virtual void Update()
        {
            // If the player is gone, distanceToPlayer keeps its last value; Attraction also checks
            // for null, so nothing moves.
            if (playerTransform != null) 
            {
                distanceToPlayer = Vector2.Distance(playerTransform.position, transform.position);
            }


            if (canAttract)
            {
                // attraction radius gets checked continuously in case change in value
                Attraction(attractionRadius);
            }
        }
        #region Collectible object behaviours

        protected virtual void PickUpCollectible() { }
        protected virtual void Attraction(float radius)
        {
            // MoveTowards does not overshoot. For example, at 1.75 units per second and 60 frames
            // per second, the item moves about 0.029 units each frame.
            if (distanceToPlayer <= radius && playerTransform != null)
            {
                transform.position = Vector2.MoveTowards(transform.position, playerTransform.position, attractionSpeed * Time.deltaTime);
            }
        }

         private IEnumerator Despawn() 
         {
            yield return new WaitForSeconds(timeUntilDespawn);
            
            // invoke event
            events.Despawning.Invoke();

            // Destroying the object also stops its running coroutines, including the endless
            // DespawnFlash loop.
            Destroy(gameObject);
        }

        private IEnumerator DespawnFlash() 
        {
            SpriteRenderer collectibleSR = GetComponent<SpriteRenderer>();
            Color originalColor = collectibleSR.color;
            // With the defaults, 6 - 4 = 2, so flashing starts 2 seconds in and runs for the last
            // 4 seconds.
            float timeUntilFlash = timeUntilDespawn - startFlashTime;
            yield return new WaitForSeconds(timeUntilFlash);
               
            // Each cycle lasts twice FlashSpeed (1 second by default) and alternates the flash and
            // original colours until the object is destroyed.
            while (true)
            {
                collectibleSR.color = despawnFlashColor;
                yield return new WaitForSeconds(FlashSpeed);
                collectibleSR.color = originalColor;
                yield return new WaitForSeconds(FlashSpeed);
            }   
        }

        private IEnumerator EnablePickup()
        {
            // reset to make sure
            canAttract = false;
            canPickup = false;

            yield return new WaitForSeconds(disablePickupTime);

            canAttract = true;
            canPickup = true;
        }

        private IEnumerator ScatterObject()
        {
            // Each axis is offset independently by up to ±scatterRadius, so the target lies in a
            // square around the spawn point, not a circle; z is forced to 0.
            float randomX = this.transform.position.x + Random.Range(-scatterRadius, scatterRadius);
            float randomY = this.transform.position.y + Random.Range(-scatterRadius, scatterRadius);

            Vector3 targetPosition = new Vector3(randomX, randomY, 0);
            Vector3 velocity = Vector3.zero;

            // Unity's Vector3 equality is approximate, so the loop ends once SmoothDamp gets close
            // enough to the target.
            while (transform.position != targetPosition)
            {
                if (!canScatter) { break; }

                transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity , scatterTime); 
                // Waits about one frame; scatterTime is the SmoothDamp smoothing time, so the item
                // gets roughly near the target in that time.
                yield return new WaitForSeconds(Time.deltaTime);
            }
            yield return null;
        }

        #endregion


        protected void OnTriggerStay2D(Collider2D collision)
        {
            // Pick up collectible
            if (collision.tag == "Player" )
            {
                // OnTriggerStay2D repeats while the player overlaps, so a player already touching
                // the item collects it on the first physics step after disablePickupTime ends.
                // OnPickup fires before PickUpCollectible, which destroys the object in the shown
                // subclasses.
                if (canPickup) 
                {
                    events.OnPickup.Invoke();
                    PickUpCollectible();
                }
            }

            if (collision.tag == "Wall")
            {
                canScatter = false;
            }
        }


        #endregion
    }
}
