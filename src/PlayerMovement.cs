/*
 * While movement is enabled, each Update normalizes the movement input and scales it by the
 * buffable base speed. It passes the direction, target velocity and acceleration and deceleration
 * times to EntityMovement.MoveEntity. DisableMovement also sets the Rigidbody2D velocity to zero.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    private EntityMovement entityMovement;
    private PlayerInputController playerInput;
    private Rigidbody2D playerRigi;

    [SerializeField]
    private BuffableFloat baseMovementSpeed;
    [SerializeField]
    private float accelerationTime = 0.2f;
    [SerializeField]
    private float decelerationTime = 0.3f;

    private bool canMove = true;

    private void Start()
    {
        playerRigi = GetComponent<Rigidbody2D>();
        playerInput = GetComponent<PlayerInputController>();
        entityMovement = GetComponent<EntityMovement>();
    }

    private void Update()
    {
        if (canMove)
        {
            MovePlayer();
        }
    }

    private void MovePlayer()
    {
        // Normalizing stops diagonal input from moving faster. Example: (1, 1) becomes about
        // (0.707, 0.707), which has length 1. Zero input stays zero.
        Vector3 normalizedMoveDir = playerInput.movementDir.normalized;
        Vector3 movementVector = normalizedMoveDir * baseMovementSpeed.Get();

        entityMovement.MoveEntity(normalizedMoveDir, movementVector, accelerationTime, decelerationTime);
    }

    public void EnableMovement()
    {
        canMove = true;
    }

    public void DisableMovement()
    {
        canMove = false;
        playerRigi.velocity = Vector2.zero;
    }
}
