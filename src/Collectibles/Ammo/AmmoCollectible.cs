/*
 * On pickup, adds the configured amount of one ammo type to the player's inventory. It then spawns
 * floating text such as "+N Type" and destroys itself.
 */
using UnityEngine;

namespace Collectibles.Ammo
{
    public class AmmoCollectible : Collectible
    {
        [Header("Ammokit Attributes")]
        [SerializeField] private AmmoDefinition ammoDefinition;
        public GameObject CollectionText;
        private PlayerInventory inventory;

        protected override void Start()
        {
            base.Start();
            // Must run after base.Start, because that call assigns playerTransform.
            inventory = playerTransform.GetComponent<PlayerInventory>();
        }

        protected override void PickUpCollectible()
        {
            inventory.Restock(ammoDefinition.basePickupAmount, ammoDefinition.ammoType);
            Instantiate(CollectionText, transform.position , Quaternion.identity).GetComponent<ManageCollectionText>().makeText("+" + ammoDefinition.basePickupAmount + " " + ammoDefinition.ammoType.ToString());
            Destroy(gameObject);
        }
    }
}
