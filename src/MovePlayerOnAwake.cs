using UnityEngine;

/// <summary>
/// Sits on the level's start object and puts the player there.
/// </summary>
public class MovePlayerOnAwake : MonoBehaviour
{
    public void Move()
    {
        PlayerCharacter.Get().transform.position = transform.position;
    }
}
