/*
 * On pickup, adds EXPAmount (15 by default) to the game manager's experience, shows "+15 XP" text,
 * and destroys the item.
 */
using UnityEngine;

namespace Collectibles.EXP
{
    public class EXPCollectible : Collectible
    {
        [Header("EXP Attributes")]
        [SerializeField] private uint EXPAmount = 15;
        public GameObject CollectionText;

        protected override void PickUpCollectible()
        {
            GameManager.instance.AddExperience(EXPAmount);
            Instantiate(CollectionText, transform.position , Quaternion.identity).GetComponent<ManageCollectionText>().makeText("+" + EXPAmount.ToString() + " XP");
            Destroy(gameObject);
        }
    }
}
