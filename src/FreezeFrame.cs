using System.Collections;
using UnityEngine;

/// <summary>
/// Stops game time for a moment. Lives on the GameManager's object, so it outlives scene changes.
/// </summary>
public class FreezeFrame : MonoBehaviour
{
    private static FreezeFrame instance;

    private void Awake()
    {
        instance = this;
    }

    public static void EnableFreezeFrame(float length)
    {
        instance.StartCoroutine(instance.Freeze(length));
    }

    private IEnumerator Freeze(float length)
    {
        Time.timeScale = 0f;
        // Real time, as game time stands still until the freeze ends.
        yield return new WaitForSecondsRealtime(length);
        Time.timeScale = 1f;
    }
}
