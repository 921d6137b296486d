/*
 * Switches an enemy's aggro on and off from a 2D trigger volume. While a Player-tagged collider
 * stays inside, it enables the linked EnemyAI movement and EnemyShooting toward the player's
 * transform; when that collider leaves, it disables both. With requireLineOfSight set, aggro waits
 * until a ray reaches the player first.
 */
using UnityEngine;
using UnityEngine.Events;

public class AgroTrigger : MonoBehaviour
{
    [SerializeField]
    private EnemyAI enemyAI;

    [SerializeField]
    private EnemyShooting enemyShooting;

    [SerializeField]
    private bool requireLineOfSight;

    /// <summary>
    /// True from AgroEnemy until the matching exit. It stops the stay callback from re-enabling the
    /// enemy every step, and stops exit from disabling an enemy that never aggroed.
    /// </summary>
    private bool enemyAgroed;

    [System.Serializable]
    public struct AgroEvents
    {
        public UnityEvent OnPlayerAgroEnter;
        public UnityEvent OnPlayerAgroExit;
    }

    public AgroEvents events;

    /// <summary>
    /// Uses the stay callback rather than enter so that a player who entered while hidden behind a
    /// wall is picked up on a later step, once the ray reaches them.
    /// </summary>
    private void OnTriggerStay2D(Collider2D otherCollider)
    {
        if (otherCollider.tag == "Player" && !enemyAgroed)
        {
            GameObject playerObj = otherCollider.gameObject;
            if(requireLineOfSight)
            {
                Vector3 dir = playerObj.transform.position - transform.position;
                // The ray is unlimited and sees only players and walls, not this enemy's own colliders.
                // Only a first hit on the Player aggroes.
                RaycastHit2D hit = Physics2D.Raycast(transform.position, dir, Mathf.Infinity, LayerMask.GetMask("Player", "Walls"));
                if(!hit || hit.transform.tag != "Player")
                {
                    return;
                }
            }
            AgroEnemy(playerObj);
        }
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.tag == "Player" && enemyAgroed)
        {
            enemyAI.DisableEnemyMovement();
            enemyShooting.DisableEnemyShooting();
            events.OnPlayerAgroExit.Invoke();
            enemyAgroed = false;
        }
    }
    
    /// <summary>
    /// Both components get the same player transform to track, and the flag is set after the enter
    /// event fires.
    /// </summary>
    private void AgroEnemy(GameObject playerObj)
    {
        enemyAI.EnableEnemyMovement(playerObj.transform);
        enemyShooting.EnableEnemyShooting(playerObj.transform);
        events.OnPlayerAgroEnter.Invoke();
        enemyAgroed = true;
    }
}
