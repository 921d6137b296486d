using UnityEngine;
using UnityEngine.Events;
using DorsaFen.Audio;

/// <summary>
/// Buff asset. active is runtime state, and ApplyBuff notifies listeners such as DynamicBuff.
/// </summary>
[CreateAssetMenu(fileName = "New BasicBuff", menuName = "Buffs/ BasicBuff")]
public class Buff : ScriptableObject
{
    public Sprite image;

    public string description;
    
    public bool active { get; set; }

    public AudioEvent audioOnApplyBuff;

    [SerializeField]
    protected UnityEvent OnApplyBuff;

    public void ApplyBuff()
    {
        // With an audio event set, a camera tagged MainCamera must exist. With no event, no sound
        // is posted.
        audioOnApplyBuff?.PostWwiseEvent(Camera.main.gameObject);
        OnApplyBuff.Invoke();
    }

    /// <summary>
    /// Adds a unity event listener with the provided action.
    /// </summary>
    public void AddListener(UnityAction call)
    {
        OnApplyBuff.AddListener(call);
    }

    /// <summary>
    /// Removes a unity event listener with the provided action.
    /// </summary>
    public void RemoveListener(UnityAction call)
    {
        OnApplyBuff.RemoveListener(call);
    }
}
