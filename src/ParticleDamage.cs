using UnityEngine;

/// <summary>
/// Put on each flame ParticleSystem; needs a FlameParticles on a parent to read the damage value.
/// </summary>
public class ParticleDamage : MonoBehaviour
{
    FlameParticles flameObj;
    float damageDone;
    ParticleSystem flames;

    private LayerMask player, enemy;

    private void Start()
    {
        player = LayerMask.GetMask("Player");
        enemy = LayerMask.GetMask("Enemy");
        flameObj = GetComponentInParent<FlameParticles>();
        // Damage is copied once at Start, so later changes to particleDamage are not picked up.
        damageDone = flameObj.particleDamage;
        flames = GetComponent<ParticleSystem>();
    }

    private void OnParticleCollision(GameObject other)
    {
        // An object with EntityHealth on the Player layer is hit on every particle collision
        // message, and one on the Enemy layer only when the flames damage enemies.
        int otherLayer = 1 << other.layer;
        bool canHurt = (player & otherLayer) != 0 || (flameObj.damagesEnemies && (enemy & otherLayer) != 0);
        if (canHurt && other.GetComponent<EntityHealth>() != null)
        {
            other.GetComponent<EntityHealth>().DealDamage(damageDone);
        }
    }
}
