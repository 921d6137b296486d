/*
 * A player buff that scales the rate adjustment with missing health. Once enabled, each frame it
 * recomputes a static scale that GetRateAdjustment returns. Until any DynamicBuff applies,
 * GetRateAdjustment returns 1.
 */
using UnityEngine;

public class StressBuff : DynamicBuff
{
    /// <summary>
    /// This component's own BuffableInt, set in the Inspector; EntityHealth's maxHealth is not used
    /// here.
    /// </summary>
    [SerializeField]
    private BuffableInt maxHealth;

    [SerializeField]
    private BuffableFloat fireRateAdjustment;

    private static float rateScale = 1f;

    private float curHealth;

    private EntityHealth playerHealth;

    protected override void Awake()
    {
        base.Awake();

        playerHealth = GetComponent<EntityHealth>();
    }

    void Update()
    {
        if (!isEnabled) return;

        curHealth = playerHealth.currentHealth;
        float deltaHealth = maxHealth.Get() - curHealth;

        // Example: max 10, current 6 and adjustment 0.05 give 1 + 4 × 0.05 = 1.2.
        rateScale = 1 + (deltaHealth * fireRateAdjustment.Get());

    }

    public static float GetRateAdjustment()
    {
        if (isEnabled) return rateScale;

        return 1f;
    }
}
