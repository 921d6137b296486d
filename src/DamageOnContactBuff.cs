/*
 * A player add-on that stays hidden and harmless until its watched buff applies. Awake turns the
 * circle trigger and sprite off, and ApplyToPlayer turns both on. After that, enemies entering the
 * trigger take touchDamage.
 */
using UnityEngine;

public class DamageOnContactBuff :  DynamicBuff
{
    /// <summary>
    /// EntityHealth.DealDamage ignores amounts below 1, so this must be at least 1 to hurt.
    /// </summary>
    [SerializeField]
    private float touchDamage = 1f;

    private CircleCollider2D trigger;

    private SpriteRenderer deletThis;

    protected override void Awake()
    {
        base.Awake();

        trigger = GetComponent<CircleCollider2D>();
        deletThis = GetComponent<SpriteRenderer>();

        trigger.enabled = false;
        deletThis.enabled = false;
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Enemy")
        {
            // Assumes every Enemy-tagged collider has an EntityHealth on the same object.
            other.transform.GetComponent<EntityHealth>().DealDamage(touchDamage);
        }
    }

    protected override void ApplyToPlayer()
    {
        trigger.enabled = true;
        deletThis.enabled = true;
    }
}
