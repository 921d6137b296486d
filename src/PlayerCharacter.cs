/*
 * Keeps a single player object. The first to Awake stores itself in a static field and later
 * copies destroy themselves. OnDestroy clears the field only for the stored object, and Get
 * returns it, logging an error when none exists.
 */
using UnityEngine;

public class PlayerCharacter : MonoBehaviour
{
    private static GameObject _instance;

    private void Awake()
    {
        if (_instance != null)
        {
            Destroy(gameObject);
            Debug.LogWarning("Duplicate player character detected and removed");
            return;
        }
        _instance = gameObject;
    }

    private void OnDestroy()
    {
        if (_instance == gameObject)
        {
            _instance = null;
        }
    }

    public static GameObject Get()
    {
        if (_instance == null)
        {
            Debug.LogError("Attempted to access Player Character but none are present.");
        }
        return _instance;
    }

    private void DestroyPlayer()
    {
        Destroy(gameObject);
    }
}
