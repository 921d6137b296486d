/*
 * Base for buffs that live on the player. Awake subscribes to the watched Buff asset; on its first
 * application, the subclass's ApplyToPlayer runs once and the listener is dropped.
 */
using UnityEngine;

public abstract class DynamicBuff : MonoBehaviour
{
    [SerializeField]
    private Buff watchEnabled;

    /// <summary>
    /// Static, so one flag is shared by every DynamicBuff instance and subclass.
    /// </summary>
    protected static bool isEnabled;

    protected virtual void Awake()
    {
        watchEnabled.AddListener(ApplyToPlayerParent);
    }

    private void ApplyToPlayerParent()
    {
        watchEnabled.RemoveListener(ApplyToPlayerParent);

        isEnabled = true;
        ApplyToPlayer();
    }

    protected virtual void ApplyToPlayer() { }

    /// <summary>
    /// Unsubscribes in case the buff never applied.
    /// </summary>
    private void OnDestroy()
    {
        watchEnabled.RemoveListener(ApplyToPlayerParent);
    }
}
