/*
 * Drives a player with input set frame by frame, at 60 frames to a second, and asserts how it
 * moves, dashes, aims, shoots, switches and picks up weapons, and how its bullets fly, hit, bounce
 * and decay. Play builds the scene and keeps the player, its aiming component and its inventory in
 * fields that helpers such as Held read. A test must call Play, or set those fields itself, before
 * using them. Fire and Swap release their button afterwards, which lets actions limited to one per
 * press happen again.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void PlayerMovesAtBuffedSpeedWithAccelerationAndDeceleration()
    {
        // A multiplicative buff of 2 on a base speed of 3 gives the top speed of 6 asserted below.
        NumericBuff faster = Numeric(NumericBuff.NumericBuffType.Multiplicative, 2f);
        faster.active = true;
        GameObject player = Player(Vector3.zero, Float(3f, faster));
        player.SetActive(true);
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();

        Input.SetAxis("Horizontal", 1f);
        Engine.Step(3);
        // After 3 frames the speed lies between zero and the top, so it builds up rather than
        // jumping; stopping below works the same way.
        Assert.InRange(body.velocity.x, 0.1f, 5.9f);
        Engine.Step(30);
        Assert.Equal(6f, body.velocity.x, 3);
        Assert.True(player.transform.position.x > 2f);

        Input.SetAxis("Horizontal", 0f);
        Engine.Step(3);
        Assert.InRange(body.velocity.x, 0.1f, 5.9f);
        Engine.Step(30);
        Assert.Equal(0f, body.velocity.magnitude, 3);
    }

    /// <summary>
    /// Set by Play, or by a test directly, and read by the helpers; xUnit builds a new instance for
    /// each test, so nothing carries over.
    /// </summary>
    GameObject p, sec;
    PlayerAimingAndShooting aim;
    PlayerInventory inv;

    // The scene: manager and player holding gun (default: bullets that meet walls, enemies, hazards and players),
    // with second stored inactive under "Current Weapon" as the secondary.
    void Play(WeaponDefinition gun = null, WeaponDefinition second = null, bool needToAim = false)
    {
        Manager();
        p = Player(Vector3.zero, null, gun ?? Gun(Shot()));
        aim = p.GetComponent<PlayerAimingAndShooting>();
        inv = p.GetComponent<PlayerInventory>();
        Set(aim, "needToAim", needToAim);
        if (second != null)
        {
            sec = Weapon(second, Vector3.zero, p.transform.Find("Current Weapon"));
            sec.SetActive(false);
            inv.secondaryWeapon = sec;
        }
        p.SetActive(true);
    }

    static GameObject Shot()
    {
        GameObject bullet = Bullet("Default", "Wall", "Enemy", "Hazard", "Player");
        bullet.tag = "Bullet";
        return bullet;
    }

    static WeaponDefinition Gun(float speed, GameObject bullet = null)
    {
        WeaponDefinition gun = Gun(bullet ?? Shot());
        gun.projectileSpeed = speed;
        return gun;
    }

    GameObject Held => (GameObject)Get(aim, "currentWeapon");

    /// <summary>
    /// Finds any one bullet, so asserting null needs every earlier shot gone.
    /// </summary>
    static BulletProjectile Flying => Object.FindObjectOfType<BulletProjectile>();

    // Moves the mouse so that the reticle moves by (x, y) in one frame.
    static void Mouse(float x, float y)
    {
        // Scaled by 60 frames per second so the axes cover (x, y) in the single step, then zeroed
        // so nothing moves further. The asserts show the reticle starting at (1, 0): Mouse(-2, 1)
        // leaves it at (-1, 1), and Mouse(0, 1) aims at 45 degrees.
        Input.SetAxis("Mouse X", x * 60f);
        Input.SetAxis("Mouse Y", y * 60f);
        Engine.Step(1);
        Input.SetAxis("Mouse X", 0f);
        Input.SetAxis("Mouse Y", 0f);
    }

    static void Fire(int frames = 1)
    {
        // Fire1 is held for the given frames and then released, so a later Fire is a new press.
        Press("Fire1");
        Engine.Step(frames);
        Press("Fire1", false);
    }

    static void Near(Vector2 expected, Vector2 actual) => Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual);

    static GameObject Wall(float x, float height)
    {
        GameObject wall = Wall(new Vector3(x, 0f, 0f));
        // A unit-wide wall of the given height; at 40 the bounce walls act as endless.
        wall.GetComponent<BoxCollider2D>().size = new Vector2(1f, height);
        return wall;
    }

    [Fact]
    public void DashMovesAtDashSpeedOnDashingLayerThenCoolsDown()
    {
        Play();
        Rigidbody2D body = p.GetComponent<Rigidbody2D>();
        int dashing = LayerMask.NameToLayer("Dashing"), player = LayerMask.NameToLayer("Player");
        Input.SetAxis("Vertical", 1f);
        Press("Jump");
        Engine.Step(1);
        Input.SetAxis("Vertical", 0f);
        Engine.Step(10); // dashLength 0.2 s: 12 frames
        Assert.Equal(dashing, p.layer);
        Near(new Vector2(0f, 5f), body.velocity);
        Engine.Step(3);
        Assert.Equal(player, p.layer);
        Engine.Step(28); // cooldown 0.5 s: 30 frames after the dash
        Assert.Equal(player, p.layer);
        Assert.Equal(0f, p.transform.position.x); // no dash along the aim yet
        // Jump has stayed pressed since the start, so a new dash begins as soon as the cooldown
        // ends, 42 frames in.
        Engine.Step(2);
        Assert.Equal(dashing, p.layer);
        Near(new Vector2(5f, 0f), body.velocity); // no movement input: along the aim
    }

    [Fact]
    public void MouseMovesReticleAndWeaponFollowsFlippingPastVertical()
    {
        Play();
        Transform reticle = p.transform.Find("Reticle"), weapon = Held.transform;
        SpriteRenderer view = p.GetComponent<SpriteRenderer>();
        Mouse(-2f, 1f);
        Near(new Vector2(-1f, 1f), reticle.position);
        // Aiming up-left at (-1, 1) gives 135 degrees, with the weapon mirrored on y and the
        // player sprite flipped to face left.
        Assert.Equal(135f, weapon.rotation.eulerAngles.z, 2);
        Assert.Equal(-1f, weapon.localScale.y);
        Assert.True(view.flipX);
        Mouse(0f, -2f);
        Assert.Equal(-1f, weapon.localScale.y);
        // At (1, -1) the aim is right of vertical again: 315 degrees, unmirrored and unflipped,
        // with the weapon 0.25 from the player along the aim.
        Mouse(2f, 0f);
        Assert.Equal(315f, weapon.rotation.eulerAngles.z, 2);
        Assert.Equal(1f, weapon.localScale.y);
        Assert.False(view.flipX);
        Near(new Vector2(1f, -1f).normalized * 0.25f, weapon.position);
        Mouse(0f, 50f); // kept inside the view: 0.99 of its height of 10
        Assert.Equal(4.9f, reticle.position.y, 3);
    }

    [Fact]
    public void NeedToAimFiresOnlyWhileAimingAndDrawsTheAimLineToTheWall()
    {
        Play(null, null, true);
        Wall(new Vector3(5f, 0f, 0f));
        LineRenderer line = (LineRenderer)Get(aim, "_AimLineRenderer");
        // Without Fire2 held, three frames of Fire1 produce no bullet.
        Fire(3);
        Assert.Null(Flying);
        Press("Fire2");
        Engine.Step(1);
        // The aim line runs from 0.35 ahead of the player to 4.5, the near face of the unit-wide
        // wall centred at 5.
        Near(new Vector2(0.35f, 0f), line.GetPosition(0));
        Near(new Vector2(4.5f, 0f), line.GetPosition(1));
        Fire();
        Assert.NotNull(Flying);
        Press("Fire2", false);
        Engine.Step(1);
        Near(Vector2.zero, line.GetPosition(1));
    }

    [Fact]
    public void ShotsFlyAlongTheAimHurtEnemyAndHazardAndPassMateAndShooter()
    {
        Play(Gun(5f)); // slow enough to start inside the shooter
        GameObject enemy = Enemy(new Vector3(3f, 0f, 0f));
        enemy.SetActive(true);
        GameObject mate = Make("Mate", new Vector3(1.5f, 0f, 0f), null, "Player");
        Body<CircleCollider2D>(mate).radius = 0.3f;
        EntityHealth mateHealth = Health(mate, 3f);
        mate.SetActive(true);
        GameObject hazard = Make("Hazard", new Vector3(-3f, 0f, 0f), null, "Hazard");
        hazard.AddComponent<BoxCollider2D>();
        HazardHealth hazardHealth = hazard.AddComponent<HazardHealth>();
        hazard.SetActive(true);

        Fire();
        BulletProjectile shot = Flying;
        Engine.Step(3); // three fixed steps at 5 from the weapon 0.25 ahead
        // 0.55 is 0.25 plus three steps of 5 × 0.02.
        Near(new Vector2(0.55f, 0f), shot.transform.position);
        Near(Vector2.zero, p.transform.position); // not pushed by its own shot
        Engine.Step(30);
        // Unity's equality treats a destroyed object as null, so this form detects the shot's
        // destruction where Assert.Null on the stale reference would not.
        Assert.True(shot == null);
        // The mate keeps its 3 health and moves at most 0.1, while the enemy loses health and is
        // pushed.
        Assert.Equal(3f, mateHealth.currentHealth);
        Assert.InRange(mate.transform.position.x, 1.5f, 1.6f);
        Assert.Equal(2f, enemy.GetComponent<EntityHealth>().currentHealth);
        Assert.InRange(enemy.transform.position.x, 3.5f, 3.6f); // knocked back 0.5
        // The reticle moves from (1, 0) to (-1, 0), aiming left at the hazard at -3.
        Mouse(-2f, 0f);
        Fire();
        Engine.Step(30);
        Assert.Equal(2f, (float)Get(hazardHealth, "currentHealth"));
        Assert.Null(Flying);
    }

    [Fact]
    public void AutomaticFiresAtItsRateOneAmmoAShotUntilEmpty()
    {
        Play(Gun(Shot(), 8f)); // a shot every 7.5 frames
        inv.bulletAmmo = 3;
        Press("Fire1");
        // The first shot leaves at the press and the second about 7.5 frames later, so 8 frames
        // spend one ammo and the ninth a second.
        Engine.Step(8);
        Assert.Equal(2u, inv.bulletAmmo);
        Engine.Step(1);
        Assert.Equal(1u, inv.bulletAmmo);
        Engine.Step(30);
        // Still holding, the third shot empties the ammo and firing stops; all three bullets still
        // exist within their 90-frame decay.
        Assert.Equal(0u, inv.bulletAmmo);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Bullet").Length);
    }

    [Fact]
    public void SemiAutomaticFiresOncePerPress()
    {
        Play(Gun(Shot(), 10f, false));
        // Holding for 30 frames fires once; after a released frame the next press fires again,
        // taking ammo from 100 to 98.
        Fire(30);
        Engine.Step(1);
        Fire();
        Assert.Equal(98u, inv.bulletAmmo);
    }

    [Fact]
    public void BulletDecaysInFlightAndDiesHittingAWallHeadOn()
    {
        Play();
        Fire();
        BulletProjectile shot = Flying;
        // At 1 + 87 = 88 frames the shot is alive; at 92 it is gone.
        Engine.Step(87); // projectileDecayLength 1.5 s: 90 frames from its first
        Assert.True(shot != null);
        Engine.Step(4);
        Assert.True(shot == null);
        Wall(new Vector3(3f, 0f, 0f));
        Fire();
        shot = Flying;
        Engine.Step(20);
        Assert.True(shot == null);

        // A fast shot is pulled back to a thin wall it would pass in one step.
        ((WeaponDefinition)Get(Held.GetComponent<WeaponInterface>(), "weaponDefinition")).projectileSpeed = 30f;
        Mouse(-1f, 2f); // straight up
        // The wall is 0.05 thick, far thinner than the 0.6 a shot at 30 covers in each 0.02 s
        // step.
        Wall(new Vector3(0f, 1.75f, 0f)).GetComponent<BoxCollider2D>().size = new Vector2(4f, 0.05f);
        Fire();
        shot = Flying;
        Engine.Step(10);
        Assert.True(shot == null);
    }

    [Fact]
    public void BulletBouncesReflectedAndSlowedUntilItsBouncesRunOut()
    {
        GameObject bullet = Shot();
        // Set on the prefab before the gun is built, so each bounce halves the shot's speed.
        Set(bullet.GetComponent<BulletProjectile>(), "velocityDecayRatePerBounce", 0.5f);
        Play(Gun(20f, bullet));
        Wall(1.5f, 40f);
        Wall(-1.5f, 40f);
        Mouse(0f, 1f); // aim at 45 degrees
        Fire();
        BulletProjectile shot = Flying;
        float v = 20f * Mathf.Sqrt(0.5f);
        Engine.Step(5);
        // The first hit, on the right wall, reverses x and halves the speed.
        Near(new Vector2(-v, v) * 0.5f, shot.velocity);
        Engine.Step(20);
        // The left wall reverses x again and halves it once more, to a quarter.
        Near(new Vector2(v, v) * 0.25f, shot.velocity);
        Engine.Step(40); // the third wall, before it would decay
        Assert.True(shot == null);
    }

    [Fact]
    public void SwitchWeaponSwapsPrimaryAndSecondaryOncePerPress()
    {
        Play(null, Gun(5f));
        GameObject first = Held;
        Press("Switch Weapon");
        // Two frames after the press the stored weapon is held and active, and the former primary
        // is hidden and stored as the secondary.
        Engine.Step(2);
        Assert.Same(sec, Held);
        Assert.True(sec.activeSelf);
        Assert.False(first.activeSelf);
        Assert.Same(first, inv.secondaryWeapon);
        Fire();
        Assert.Equal(5f, Flying.velocity.magnitude, 3);

        // Swapped while aiming left, each weapon is mirrored only while it is held facing left.
        Mouse(-2f, 0f);
        Swap();
        Assert.Equal(-1f, first.transform.localScale.y);
        Assert.Equal(1f, sec.transform.localScale.y);
        Mouse(4f, 0f);
        Swap();
        Assert.Equal(1f, first.transform.localScale.y);
        Assert.Equal(1f, sec.transform.localScale.y);
    }

    /// <summary>
    /// Each press swaps only once, so the button is released for a frame before pressing again.
    /// </summary>
    static void Swap()
    {
        Press("Switch Weapon", false);
        Engine.Step(1);
        Press("Switch Weapon");
        Engine.Step(2);
    }

    [Fact]
    public void UnarmedPlayerFiresNothingThenTakesAWorldWeapon()
    {
        Manager();
        p = Player(Vector3.zero);
        aim = p.GetComponent<PlayerAimingAndShooting>();
        // The held weapon is destroyed and its reference cleared before activation, so the player
        // starts unarmed.
        Object.DestroyImmediate(Held);
        Set(aim, "currentWeapon", null);
        p.SetActive(true);
        GameObject lying = Weapon(Gun(5f), new Vector3(2f, 0f, 0f));
        // Firing unarmed makes no shot, and the final assert checks it threw nothing.
        Fire(60); // also its pickup delay, 1 s
        Input.SetAxis("Horizontal", 1f);
        // Walking right for 40 frames reaches the weapon lying at 2.
        Engine.Step(40);
        Assert.Same(lying, Held);
        Fire();
        Assert.Equal(5f, Flying.velocity.magnitude, 3);
        Assert.DoesNotContain(log, line => line.Contains("Exception"));
    }

    [Fact]
    public void TouchingAWorldWeaponTakesItAndDropsTheSecondary()
    {
        WeaponDefinition stored = Gun(Shot());
        Play(null, stored);
        GameObject first = Held, lying = Weapon(Gun(5f), new Vector3(2f, 0f, 0f)), enemy = Enemy(new Vector3(1f, 0.7f, 0f));
        Weapon(Gun(Shot()), enemy.transform.position, enemy.transform); // touched on the way, but held
        enemy.SetActive(true);
        Engine.Step(60); // its pickup delay, 1 s
        Input.SetAxis("Horizontal", 1f);
        Engine.Step(40);
        Input.SetAxis("Horizontal", 0f);
        Assert.Same(lying, Held);
        // Taking the new weapon keeps the old primary as the hidden secondary and destroys the old
        // secondary's object.
        Assert.Same(first, inv.secondaryWeapon);
        Assert.False(first.activeSelf);
        Assert.True(sec == null);
        // Single fails unless exactly one weapon has no parent, and that one must carry the stored
        // secondary's definition.
        GameObject dropped = GameObject.FindGameObjectsWithTag("Weapon").Single(w => w.transform.parent == null);
        Assert.Same(stored, Get(dropped.GetComponent<WeaponInterface>(), "weaponDefinition"));
        Fire();
        Assert.Equal(5f, Flying.velocity.magnitude, 3);
        // One shot from the full 100 leaves 99.
        Assert.Equal(99u, inv.bulletAmmo);
    }
}
