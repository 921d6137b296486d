using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Func = System.Func<bool>;

public class EnemyTests : GameTest
{
    public EnemyTests() => Random.InitState(1);

    static T With<T>(T target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2) Set(target, (string)fields[i], fields[i + 1]);
        return target;
    }

    static GameObject EnemyGun(GameObject enemy)
    {
        GameObject gun = Child(enemy, "Gun", Vector3.right * 0.25f);
        With(gun.AddComponent<WeaponInterface>(), "weaponDefinition", Gun(Bullet("Enemy", "Wall", "Player"), 2f));
        return gun;
    }

    static T Zone<T>(GameObject enemy, float radius) where T : MonoBehaviour
    {
        GameObject zone = Child(enemy, "Zone", Vector3.zero);
        CircleCollider2D circle = zone.AddComponent<CircleCollider2D>();
        circle.isTrigger = true;
        circle.radius = radius;
        return zone.AddComponent<T>();
    }

    static T Ai<T>(float agro, params object[] fields) where T : MonoBehaviour
    {
        GameObject e = Enemy(Vector3.zero);
        T ai = With(e.AddComponent<T>(), "currentWeapon", EnemyGun(e), "enemyView", e.GetComponent<SpriteRenderer>(),
            "DebuggingText", e.GetComponent<Text>(), "AgroTrigger", Zone<AgroTriggerSimple>(e, agro));
        if (ai is BanditAI) Set(ai, "FleeTrigger", Zone<FleeTriggerSimple>(e, 2.5f));
        With(ai, fields);
        e.SetActive(true);
        return ai;
    }

    static Rigidbody2D Chaser(bool sight)
    {
        GameObject c = Enemy(Vector3.zero);
        With(Zone<AgroTrigger>(c, 5f), "enemyAI", c.AddComponent<EnemyAI>(), "requireLineOfSight", sight,
            "enemyShooting", With(c.AddComponent<EnemyShooting>(), "weapon", EnemyGun(c)));
        c.SetActive(true);
        return c.GetComponent<Rigidbody2D>();
    }

    static EntityHealth Target(float x, float y)
    {
        Manager();
        GameObject player = Player(new Vector3(x, y));
        player.SetActive(true);
        return player.GetComponent<EntityHealth>();
    }

    // Four long walls on the given centre lines, flat inside as the tilemap's composite collider.
    static void Room(float x0, float y0, float x1, float y1)
    {
        Side((x0 + x1) / 2, y0, x1 - x0 + 1, 1);
        Side((x0 + x1) / 2, y1, x1 - x0 + 1, 1);
        Side(x0, (y0 + y1) / 2, 1, y1 - y0 + 1);
        Side(x1, (y0 + y1) / 2, 1, y1 - y0 + 1);
    }

    static void Side(float x, float y, float w, float h) => Wall(new Vector3(x, y)).GetComponent<BoxCollider2D>().size = new Vector2(w, h);

    static bool Until(Func done, int frames)
    {
        for (int i = 0; i < frames && !done(); i++) Engine.Step();
        return done();
    }

    static bool Flying => Object.FindObjectOfType<BulletProjectile>() != null;

    // Unity's own defaults: a sight ray then starts inside the enemy's collider and sees its trigger zone.
    static void UnityQueryDefaults() => Physics2D.queriesStartInColliders = Physics2D.queriesHitTriggers = true;

    [Fact]
    public void BanditPatrolsInRoomAttacksSeenPlayerAndPatrolsWhenItLeaves()
    {
        UnityQueryDefaults();
        Room(-4, -4, 4, 4);
        BanditAI ai = Ai<BanditAI>(10f, "minIdleTime", 1f, "maxIdleTime", 1f);
        EntityHealth player = Target(30, 0);
        Engine.Step(2);
        Vector2 target = (Vector2)Get(ai, "PatrolTarget");
        Assert.True(target.magnitude > 0.5f && Mathf.Abs(target.x) < 3.5f && Mathf.Abs(target.y) < 3.5f);

        Engine.Step(60);
        Vector3 at = ai.transform.position;
        player.transform.position = new Vector3(at.x > 0 ? -3 : 3, at.y > 0 ? -3 : 3);
        Assert.True(Until(() => ai.state == BanditAI.BanditStates.Attack, 900));
        Assert.True(Until(() => Flying, 150));

        player.transform.position = new Vector3(30, 0);
        Engine.Step(2);
        Assert.Equal(BanditAI.BanditStates.Patrol, ai.state);
    }

    [Fact]
    public void BanditFleesAwayFromPlayerNotPastIt()
    {
        // A wall close behind, open past the player's flank: integer scoring ran it past the player, a
        // mask that missed walls straight into the wall.
        Room(-4.5f, -6.5f, 10.5f, 6.5f);
        BanditAI ai = Ai<BanditAI>(10f, "minPatrolDist", 0f, "maxPatrolDist", 0f, "minIdleTime", 0f, "maxIdleTime", 0f);
        EntityHealth player = Target(2, 0);
        Assert.True(Until(() => ai.state == BanditAI.BanditStates.Flee, 10));
        Engine.Step(35);
        Assert.True(Vector2.Distance(ai.transform.position, player.transform.position) > 3f);
        Assert.True(Mathf.Abs(ai.transform.position.y) > 0.5f);

        // Left mid-flee, the next flee sets up again.
        Assert.False((bool)Get(ai, "bStartFlee"));
        player.transform.position = new Vector3(30, 0);
        Engine.Step(2);
        Assert.True((bool)Get(ai, "bStartFlee"));
    }

    [Fact]
    public void BanditPatrolsItsFullDistanceInOpenSpace()
    {
        BanditAI ai = Ai<BanditAI>(10f, "minPatrolDist", 4f, "maxPatrolDist", 4f);
        Engine.Step(2);
        Assert.Equal(4f, ((Vector2)Get(ai, "PatrolTarget")).magnitude, 3);
    }

    [Fact]
    public void ScorpionWandersTurnsOffWallsAndIdles()
    {
        Room(-2, -2, 2, 2);
        ScorpionAI ai = Ai<ScorpionAI>(5f, "minWalkDistance", 2f, "maxWalkDistance", 3f);
        Engine.Step();
        Vector2 h = (Vector2)Get(ai, "currentHeading");
        Assert.True(Until(() => (Vector2)Get(ai, "currentHeading") != h, 120));
        Vector2 n = (Vector2)Get(ai, "currentHeading");
        Assert.True(n == new Vector2(-h.x, h.y) || n == new Vector2(h.x, -h.y));
        Assert.True(Until(() => ai.state == ScorpionAI.ScorpionStates.Idle, 300));
        Assert.True(Until(() => ai.state == ScorpionAI.ScorpionStates.Move, 60));
    }

    [Fact]
    public void ScorpionShootsOnlyPlayerItSees()
    {
        UnityQueryDefaults();
        Wall(new Vector3(1.5f, 0));
        ScorpionAI ai = Ai<ScorpionAI>(5f, "minWalkDistance", 0f, "maxWalkDistance", 0f, "chanceToEmpty", 0f);
        int shots = 0;
        ai.events.OnShoot.AddListener(() => shots++);
        EntityHealth player = Target(3, 0);
        Engine.Step(120);
        Assert.Equal(0, shots);
        player.transform.position = new Vector3(0, 3);
        Engine.Step(90);
        Assert.True(player.currentHealth < 10f);
    }

    [Fact]
    public void ChaserChasesAndShootsPlayerInZoneAndRestsWhenItLeaves()
    {
        Rigidbody2D chaser = Chaser(false);
        EntityHealth player = Target(3, 0);
        Engine.Step(60);
        Assert.True(chaser.position.x > 1.5f);
        Assert.True(player.currentHealth < 10f);
        player.transform.position = new Vector3(30, 0);
        Engine.Step(120);
        Assert.Equal(0f, chaser.velocity.magnitude, 3);
        Assert.False(Flying);
    }

    [Fact]
    public void SightChaserIgnoresPlayerBehindWallUntilSeen()
    {
        UnityQueryDefaults();
        Rigidbody2D chaser = Chaser(true);
        Wall(new Vector3(1.5f, 0));
        EntityHealth player = Target(3, 0);
        Engine.Step(60);
        Assert.Equal(Vector2.zero, chaser.position);
        Assert.False(Flying);
        player.transform.position = new Vector3(0, 3);
        Engine.Step(60);
        Assert.True(chaser.position.y > 0.5f && player.currentHealth < 10f);
    }

    [Fact]
    public void PlayerBulletsHurtKnockBackAndKillEnemyOnce()
    {
        Manager();
        GameObject enemy = Enemy(new Vector3(2, 0), 1.5f);
        EntityHealth health = enemy.GetComponent<EntityHealth>();
        int deaths = 0;
        health.events.OnDeath.AddListener(() => deaths++);
        enemy.SetActive(true);
        Player(Vector3.zero, null, Gun(Bullet("Default", "Wall", "Enemy"), 5f)).SetActive(true);
        Press("Fire1");
        Assert.True(Until(() => health.currentHealth < 1.5f, 30));
        Assert.Equal(0.5f, health.currentHealth);
        Assert.True(enemy.transform.position.x > 2.4f);
        Assert.True(Until(() => deaths > 0, 30));
        Assert.Equal(0f, health.currentHealth);
        Engine.Step(60);
        Assert.Equal(1, deaths);
    }
}
