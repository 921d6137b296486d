/*
 * On pickup, heals the player by HPRestored, shows "+N Health" text, and destroys the item.
 */
using UnityEngine;

namespace Collectibles.Medkit
{
    public class MedkitCollectible : Collectible
    {
        [Header("Medkit Attributes")]
        [SerializeField] private float HPRestored = 1f;
        private EntityHealth playerHealth;
        public GameObject CollectionText;

        protected override void Start()
        {
            base.Start();
            // Must follow base.Start, which sets playerTransform; the first player needs an
            // EntityHealth component.
            playerHealth = playerTransform.GetComponent<EntityHealth>();
        }

        protected override void PickUpCollectible()
        {
            playerHealth.Heal(HPRestored);
            Instantiate(CollectionText, transform.position , Quaternion.identity).GetComponent<ManageCollectionText>().makeText("+" + HPRestored + " Health");
            Destroy(gameObject);
        }
    }
}
