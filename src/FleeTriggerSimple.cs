/*
 * Watches a 2D trigger for colliders tagged Player and raises enter and exit events, keeping
 * bIsInFleeRange in step. The flag is set after each event is invoked, so listeners reading it
 * during the event still see the previous value.
 */
using UnityEngine;
using UnityEngine.Events;

//Triggers events based on an object that is in a flee-range
public class FleeTriggerSimple : MonoBehaviour
{
    public bool bIsInFleeRange { get; private set; }

    [System.Serializable]
    public struct AgroEvents {
        public UnityEvent OnPlayerFleeEnter;
        public UnityEvent OnPlayerFleeExit;
    }

    public AgroEvents events;
    

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.transform.tag == "Player") {
            events.OnPlayerFleeEnter.Invoke();
            bIsInFleeRange = true;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.transform.tag == "Player") {
            events.OnPlayerFleeExit.Invoke();
            bIsInFleeRange = false;
        }
    }
}
