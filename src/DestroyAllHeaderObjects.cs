/*
 * On Start, destroys every listed object and then this component's own GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class DestroyAllHeaderObjects : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> headerObjects;

    private void Start()
    {
        // The loop variable shadows the inherited gameObject, but the final Destroy after the loop
        // refers to this object itself.
        foreach(GameObject gameObject in headerObjects)
        {
            Destroy(gameObject);
        }

        Destroy(gameObject);
    }
}
