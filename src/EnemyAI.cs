using UnityEngine;

/// <summary>
/// Moves its enemy towards a target while enabled by an AgroTrigger.
/// </summary>
public class EnemyAI : MonoBehaviour
{
    [SerializeField]
    private float speed = 2f;
    [SerializeField]
    private float accelerationTime = 0.2f;
    [SerializeField]
    private float decelerationTime = 0.3f;

    private EntityMovement entityMovement;
    private Transform target;

    private void Start()
    {
        entityMovement = GetComponent<EntityMovement>();
    }

    private void Update()
    {
        // With no target the move direction is zero, so the enemy comes to rest.
        Vector3 moveDir = target != null ? target.position - transform.position : Vector3.zero;
        entityMovement.MoveEntity(moveDir, moveDir.normalized * speed, accelerationTime, decelerationTime);
    }

    public void EnableEnemyMovement(Transform target)
    {
        this.target = target;
    }

    public void DisableEnemyMovement()
    {
        target = null;
    }
}
