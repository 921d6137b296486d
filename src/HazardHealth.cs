using UnityEngine;
using UnityEngine.Events;

public class HazardHealth : MonoBehaviour
{
    [SerializeField]
    private float maxHealth = 3f;

    private float currentHealth;
    private bool isDestroyed;

    [System.Serializable]
    public struct HazardEvents
    {
        public UnityEvent OnDamage;
        public UnityEvent OnDeath;
    }

    public HazardEvents events;

    void Start()
    {
        currentHealth = maxHealth;
    }

    public void DealDamage(float amount)
    {
        currentHealth -= amount;
        events.OnDamage.Invoke();

        // Dies below 1, not at 0. From 3 health, taking 2.5 leaves 0.5 and destroys it. It dies
        // only once, though Destroy takes effect at the end of the frame.
        if(currentHealth < 1f && !isDestroyed)
        {
            Die();
        }
    }

    private void Die()
    {
        isDestroyed = true;
        // Fires before Destroy, so listeners still see the object this frame.
        events.OnDeath.Invoke();
        Destroy(gameObject);
    }
}
