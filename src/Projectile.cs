using UnityEngine;

/// <summary>
/// Base projectile: carries its velocity and the shooter's tag, and hands what it touches to a
/// handler by tag.
/// </summary>
public class Projectile : MonoBehaviour
{
    [Header("Projectile")]
    [SerializeField] protected float damage = 1f;
    [SerializeField] protected float knockbackIntensity = 0.5f;
    public bool canHarmSelfType;

    [HideInInspector]
    public Vector2 velocity;

    protected string shooterTag;

    public void SetShooter(GameObject shooter)
    {
        shooterTag = shooter.tag;
    }

    protected virtual void Start() { }

    protected virtual void Update() { }

    protected virtual void FixedUpdate() { }

    /// <summary>
    /// Walls and hazards first; then an object with the shooter's tag is a team mate and any other
    /// player or enemy an opponent.
    /// </summary>
    protected void CheckInteractWithOtherObjects(GameObject other)
    {
        if (other.tag == "Wall")
        {
            InteractWithWall(other);
        }
        else if (other.tag == "Hazard")
        {
            InteractWithHazard(other);
        }
        else if (other.tag == shooterTag)
        {
            InteractWithTeamMate(other);
        }
        else if (other.tag == "Player" || other.tag == "Enemy")
        {
            InteractWithOpponent(other);
        }
    }

    protected virtual void InteractWithWall(GameObject other) { }

    protected virtual void InteractWithHazard(GameObject other)
    {
        other.GetComponent<HazardHealth>().DealDamage(damage);
    }

    protected virtual void InteractWithOpponent(GameObject other)
    {
        other.GetComponent<EntityHealth>().DealDamage(damage);

        EntityKnockback knockback = other.GetComponent<EntityKnockback>();
        if (knockback != null)
        {
            knockback.ApplyKnockback(velocity.normalized, knockbackIntensity);
        }
    }

    protected virtual void InteractWithTeamMate(GameObject other)
    {
        if (canHarmSelfType)
        {
            other.GetComponent<EntityHealth>().DealDamage(damage);
        }
    }
}
