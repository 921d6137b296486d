/*
 * Reports the player's presence in a 2D trigger without driving any movement or shooting. Enter
 * and exit fire events and set bIsInAgroRange. Every stay callback forwards the player's current
 * position through a Vector2 event.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A concrete serializable subclass, so a UnityEvent with a Vector2 parameter can be wired in the
/// Inspector.
/// </summary>
[System.Serializable]
public class Vec2Event : UnityEvent<Vector2>
{
}

/// <summary>
/// Simple agro trigger which does not require triggering locomotion scripts which take a long time (via comparison)
/// </summary>
public class AgroTriggerSimple : MonoBehaviour
{
    [System.Serializable]
    public struct AgroEvents
    {
        public UnityEvent OnPlayerAgroEnter;
        public UnityEvent OnPlayerAgroExit;

        public Vec2Event OnPlayerAgroStay; // Param 1: player Vector2
    }

    public AgroEvents events;

    /// <summary>
    /// Set true on enter and false on exit of a Player-tagged collider, so it reflects only the
    /// latest of those two callbacks.
    /// </summary>
    public bool bIsInAgroRange { get; private set; }
    public bool bIsVisible { get; private set; }



    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.gameObject.transform.tag == "Player")
        {
            // The transform's Vector3 position is converted to Vector2 here, which drops z.
            events.OnPlayerAgroStay.Invoke(collision.gameObject.transform.position);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.transform.tag == "Player")
        {
            events.OnPlayerAgroEnter.Invoke();
            bIsInAgroRange = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.transform.tag == "Player")
        {
            events.OnPlayerAgroExit.Invoke();
            bIsInAgroRange = false;
        }
    }
}
