using UnityEngine;

namespace DorsaFen.Audio
{
    [CreateAssetMenu]
    public class AudioEvent : ScriptableObject
    {
        public AK.Wwise.Event wwiseEvent;
        public AudioEvent Value { get; internal set; }

        /// <summary>
        /// Posts the WwiseEvent with chosen caller GameObject.
        /// <para>Will log a warning if wwiseEvent is not present.</para>
        /// For various uses, desinged to not be overridden but can be if needed.
        /// </summary>
        /// <param name="caller">The object which the Wwisevent will play out of.</param>
        public virtual void PostWwiseEvent(GameObject caller)
        {
            // An invalid event does not throw. It only logs a warning naming this asset.
            if (wwiseEvent.IsValid()) 
            {
                // Logs the event name on every post.
                Debug.Log(wwiseEvent.Name);
                wwiseEvent.Post(caller);
            }

            else 
            {
                Debug.LogWarning("Warning: missing audio for audio event: " + this.name);
            }
        }
    }
}
