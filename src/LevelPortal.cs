using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LevelPortal : MonoBehaviour
{
    [SerializeField] float attractionSpeed = 1;
    [SerializeField] float attractionRadius = 0.1f;
    [SerializeField] float attractionMultiplier = 2;

    [SerializeField] float timeTillLevelTransfer = 1;

    Explode exploder;

    List<GameObject> weaponsToTransfer;
    
    float distanceToPlayer;
    float distanceToWeapon;

    bool startedLevelTransfer;

    void Awake()
    {
        // The trigger collider is resized to attractionRadius, so the pull zone and the distance
        // checks use the same radius.
        GetComponent<CircleCollider2D>().radius = attractionRadius;
    }

    void Start()
    {
        StartCoroutine(ExplodeOnSpawn());
    }

    IEnumerator ExplodeOnSpawn()
    {
        //wait till next fram so that othe components of the game react
        yield return null;

        // OnSpawn is invoked one frame after Start, so listeners set up in other objects' Start
        // have run by then.
        events.OnSpawn.Invoke();
        
    }
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            distanceToPlayer = Vector2.Distance(other.transform.position, transform.position);
            //the player is slightly attracted as soon as they enter the radius
            if (distanceToPlayer <= attractionRadius && distanceToPlayer > attractionRadius / 1.5) { other.transform.position = Vector2.MoveTowards(other.transform.position, transform.position, attractionSpeed * Time.deltaTime); }
            //the player is strongly attracted when they get close
            else if (distanceToPlayer <= attractionRadius / 1.5) { other.transform.position = Vector2.MoveTowards(other.transform.position, transform.position, attractionSpeed * attractionMultiplier * Time.deltaTime); }

            // startedLevelTransfer lets the level change start only once, however long the player
            // stays near the centre.
            if (distanceToPlayer < 0.1f && !startedLevelTransfer) {
                startedLevelTransfer = true;
                StartCoroutine(GoNextLevel());
            }
        }

        if (other.gameObject.tag == "Weapon")
        {
            distanceToWeapon = Vector2.Distance(other.transform.position, transform.position);
            
            //the weapon is slightly attracted as soon as they enter the radius
            if (distanceToWeapon <= attractionRadius && distanceToWeapon > attractionRadius / 1.5) { other.transform.position = Vector2.MoveTowards(other.transform.position, transform.position, attractionSpeed * Time.deltaTime); }
            //the weapon is strongly attracted when they get close
            else if (distanceToWeapon <= attractionRadius / 1.5) { other.transform.position = Vector2.MoveTowards(other.transform.position, transform.position, attractionSpeed * 2 * Time.deltaTime); }
        }
    }

    IEnumerator GoNextLevel()
    {
        yield return new WaitForSeconds(timeTillLevelTransfer);
        GameManager.instance.NextLevel();
        
        // The portal is destroyed after NextLevel returns, so it stays alive for the whole delay.
        Destroy(gameObject);
    }

    [System.Serializable]
    public struct GameEvents
    {
        public UnityEvent OnSpawn;
    }

    public GameEvents events;
}
