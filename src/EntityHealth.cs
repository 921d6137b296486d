/*
 * Tracks an entity's health against a BuffableInt maximum. Damage below 1 is ignored. Optional
 * invulnerability frames and an invincible flag limit damage, and health changes raise events.
 * Death happens once, clamps health to 0, triggers a freeze frame and fires OnDeath; for the
 * player, that returns to the menu.
 */
using UnityEngine;
using UnityEngine.Events;

public class EntityHealth : MonoBehaviour
{
    [SerializeField]
    public float currentHealth;

    [SerializeField]
    public BuffableInt maxHealth;

    [SerializeField]
    private float onDeathFreezeFrameLength = 0.3f;

    [SerializeField]
    private bool iframesEnabled;

    [SerializeField]
    private float iframeLength = 2f;

    [SerializeField]
    public bool isInvincible;

    private float iframesEnd;

    private bool entityDead;
    [System.Serializable]
    public struct HealthEvents
    {
        public UnityEvent OnHeal;
        public UnityEvent OnDamage;
        public UnityEvent OnDeath;
        public UnityEvent OnHealthChanged;
    }

    public HealthEvents events;

    void Start()
    {
        if(gameObject.tag == "Player") {
            // Requires GameManager.instance to exist at Start for the Player-tagged entity.
            events.OnDeath.AddListener(GameManager.instance.ReturnToMenu);
        }
    }

    public void DealDamage(float amount)
    {
        if(amount < 1f)
        {
            return;
        }

        // Example: with iframeLength 2, a hit at time 5 blocks further hits until time 7. A damage
        // call that passes this check restarts the window even if the entity is invincible.
        if (iframesEnabled)
        {
            if (Time.time < iframesEnd)
                return;

            iframesEnd = Time.time + iframeLength;
        }

        // Invincible entities still raise OnDamage and OnHealthChanged; only the health loss and
        // death are skipped.
        if (!isInvincible)
        {
            currentHealth -= amount;
        }

        events.OnDamage.Invoke();

        // entityDead keeps OnDeath from firing more than once.
        if (currentHealth <= 0f && !entityDead && !isInvincible)
        {
            entityDead = true;
            currentHealth = 0f;

            FreezeFrame.EnableFreezeFrame(onDeathFreezeFrameLength);
            events.OnDeath.Invoke();
        }

        events.OnHealthChanged.Invoke();
    }

    public void Heal(float amount)
    {
        // Capped at the buffed maximum, so active max-health buffs raise the ceiling. A negative
        // amount lowers health without any death check.
        currentHealth = Mathf.Clamp(currentHealth + amount, 0f, maxHealth.Get());
        events.OnHeal.Invoke();
        events.OnHealthChanged.Invoke();
    }
}
