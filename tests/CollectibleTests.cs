using Collectibles;
using Collectibles.Ammo;
using Collectibles.Medkit;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CollectibleTests : GameTest
{
    readonly GameObject player;

    public CollectibleTests()
    {
        Manager();
        player = Player(Vector3.zero);
        player.SetActive(true);
    }

    // A collectible of kind T at position with its pickup text prefab; fields are name, value pairs.
    static T Item<T>(Vector3 position, params object[] fields) where T : Collectible
    {
        GameObject item = Make("Item", position);
        item.AddComponent<BoxCollider2D>().isTrigger = true;
        item.AddComponent<SpriteRenderer>();
        T collectible = item.AddComponent<T>();
        GameObject text = Prefab("Text");
        text.AddComponent<Text>();
        text.AddComponent<ManageCollectionText>();
        Set(collectible, "CollectionText", text);
        Set(collectible, "scatterRadius", 0f);
        for (int i = 0; i < fields.Length; i += 2) Set(collectible, (string)fields[i], fields[i + 1]);
        item.SetActive(true);
        return collectible;
    }

    static ManageCollectionText Shown => Object.FindObjectOfType<ManageCollectionText>();

    [Fact]
    public void ScattersFromWhereItAppearsAndIsNotDrawnFromBeyondAttractionRadius()
    {
        Random.InitState(1);
        Collectible item = Item<MedkitCollectible>(new Vector3(6f, 0f, 0f), "scatterRadius", 1f);
        Engine.Step(60);
        Vector3 at = item.transform.position;
        Assert.True(at.x != 6f && at.y != 0f);
        Assert.InRange(at.x, 5f, 7f);
        Assert.InRange(at.y, -1f, 1f);
        Engine.Step(60); // attractionSpeed 1.75 would take it far
        Assert.InRange(Vector3.Distance(item.transform.position, at), 0f, 0.05f);
    }

    [Fact]
    public void DrawnToPlayerAfterItsDelayAndPickedUpRestockingAmmoToItsCap()
    {
        PlayerInventory inventory = player.GetComponent<PlayerInventory>();
        inventory.bulletAmmo = 90;
        Collectible item = Item<AmmoCollectible>(new Vector3(2.5f, 0f, 0f), "ammoDefinition", ScriptableObject.CreateInstance<AmmoDefinition>());
        Engine.Step(60); // disablePickupTime 1 s
        Assert.Equal(2.5f, item.transform.position.x);
        Engine.Step(30); // attractionSpeed 1.75
        Assert.InRange(item.transform.position.x, 1.6f, 1.7f);
        Engine.Step(35);
        Assert.True(item == null);
        Assert.Equal(100u, inventory.bulletAmmo);
        ManageCollectionText text = Shown;
        Assert.Equal("+30 Bullet", text.GetComponent<Text>().text);
        Engine.Step(60); // displayTime 1 s
        Assert.True(text == null);
    }

    [Fact]
    public void MedkitHealsUpToTheBuffedMaximum()
    {
        NumericBuff bigger = Numeric(NumericBuff.NumericBuffType.Additive, 5f);
        bigger.active = true;
        EntityHealth health = player.GetComponent<EntityHealth>();
        health.maxHealth = Int(10, bigger);
        health.currentHealth = 13f;
        Item<MedkitCollectible>(Vector3.zero, "HPRestored", 5f); // under the player: taken once the 1 s delay ends
        Engine.Step(58);
        Assert.Equal(13f, health.currentHealth);
        Engine.Step(6);
        Assert.Equal(15f, health.currentHealth);
        Assert.Equal("+5 Health", Shown.GetComponent<Text>().text);
    }

    [Fact]
    public void DespawningItemFlashesThenVanishes()
    {
        Collectible item = Item<MedkitCollectible>(new Vector3(6f, 0f, 0f), "willDespawn", true, "despawnFlashColor", Color.red);
        SpriteRenderer view = item.GetComponent<SpriteRenderer>();
        Engine.Step(90); // flashes from timeUntilDespawn - startFlashTime = 2 s
        Assert.Equal(Color.white, view.color);
        Engine.Step(33);
        Assert.Equal(Color.red, view.color);
        Engine.Step(30); // FlashSpeed 0.5 s each way
        Assert.Equal(Color.white, view.color);
        Engine.Step(206); // gone at timeUntilDespawn, 6 s
        Assert.True(item != null);
        Engine.Step(4);
        Assert.True(item == null);
    }
}
