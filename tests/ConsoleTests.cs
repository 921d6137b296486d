using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Collectibles.EXP;
using DorsaFen.Audio;
using Xunit;

public class ConsoleTests : GameTest
{
    GameManager gm;
    EntityHealth hp;

    // The manager with its buffs and the player (inactive), whose speed takes the numeric ones.
    GameObject Scene(params Buff[] buffs)
    {
        gm = Manager(buffs);
        GameObject p = Player(Vector3.zero, Float(3f, buffs.OfType<NumericBuff>().ToArray()));
        hp = p.GetComponent<EntityHealth>();
        return p;
    }

    void Cmd(params string[] lines)
    {
        foreach (string line in lines) gm.GetComponent<DeveloperConsoleBehaviour>().ProcessCommand(line);
    }

    static string Active => SceneManager.GetActiveScene().name;

    static T Ref<T>(string name) where T : WwiseObjectReference
    {
        T r = ScriptableObject.CreateInstance<T>();
        r.ObjectName = name;
        r.Id = 7;
        return r;
    }

    [Fact]
    public void ConsoleHelpLogAndInvincibility()
    {
        Scene().SetActive(true);
        Engine.Step(1);
        log.Clear();
        Cmd("/help", "/log a b");
        Assert.Equal(new[] { "/level <int>", "/level next", "/changescene <string>", "/log <string>", "/isinvincible <bool>", "a b" },
            log.Select(l => l.Trim().Split(" :")[0]));
        foreach ((string arg, bool on) in new[] { ("true", true), ("0", false), ("1", true), ("false", false) })
        {
            Cmd("/isinvincible " + arg);
            Assert.Equal(on, hp.isInvincible);
        }
        log.Clear();
        Cmd(@"\log x", "isinvincible true", "/invincible true", "/isinvincible yes");
        Assert.Empty(log);
        Assert.False(hp.isInvincible);
        Cmd("/isinvincible 1");
        hp.DealDamage(50f);
        Engine.Step(1);
        Assert.Equal(10f, hp.currentHealth);
        Assert.Equal("", Active);
    }

    [Fact]
    public void ConsoleChangesScene()
    {
        GameObject p = Scene();
        p.SetActive(true);
        Engine.Step(1);
        Cmd("/changescene GameScene");
        Engine.Step(1);
        Assert.Equal("GameScene", Active);
        Assert.False(p);
        Cmd("/changescene Nowhere", "/changescene", "/scene MainMenu", "changescene MainMenu");
        Engine.Step(1);
        Assert.Equal("GameScene", Active);
        Cmd("/changescene mainmenu");
        Engine.Step(1);
        Assert.Equal("MainMenu", Active);
        Assert.True(gm);
    }

    [Fact]
    public void PlayerDeathFreezesTimeAndReturnsToMenuAndRtpcFollowsHealth()
    {
        GameObject p = Scene();
        AK.Wwise.RTPC rtpc = p.AddComponent<UpdatePlayerRTPC>().PlayerHealthRTPC;
        rtpc.ObjectReference = Ref<WwiseRtpcReference>("PlayerHealth");
        p.SetActive(true);
        Engine.Step(1);
        hp.DealDamage(4f);
        Engine.Step(1);
        Assert.Equal(6f, rtpc.GetGlobalValue());
        float t = Time.time;
        int freeze = (int)(60 * (float)Get(hp, "onDeathFreezeFrameLength"));
        hp.DealDamage(6f);
        Engine.Step(freeze - 2);
        Assert.Equal(0f, rtpc.GetGlobalValue());
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(t, Time.time);
        Assert.Equal("MainMenu", Active);
        Assert.False(p);
        Engine.Step(3);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void CollectingExpLevelsUpAndBuffsSpeedWithSound()
    {
        NumericBuff fast = Numeric(NumericBuff.NumericBuffType.Multiplicative, 2f);
        fast.audioOnApplyBuff = ScriptableObject.CreateInstance<AudioEvent>();
        fast.audioOnApplyBuff.wwiseEvent.ObjectReference = Ref<WwiseEventReference>("LevelUp");
        GameObject p = Scene(fast);
        p.SetActive(true);
        GameObject text = Prefab("Text");
        text.AddComponent<Text>();
        text.AddComponent<ManageCollectionText>();
        GameObject orb = Make("EXP", Vector3.zero);
        orb.AddComponent<BoxCollider2D>().isTrigger = true;
        EXPCollectible exp = orb.AddComponent<EXPCollectible>();
        exp.CollectionText = text;
        Set(exp, "scatterRadius", 0f);
        orb.SetActive(true);
        gm.AddExperience(90);

        int wait = (int)(60 * (float)Get(exp, "disablePickupTime"));
        Engine.Step(wait - 5);
        Assert.Equal(90u, gm.experience);
        Assert.False(fast.active);
        Engine.Step(10);
        Assert.False(orb);
        Assert.Equal(5u, gm.experience);
        Assert.True(fast.active);
        Assert.Equal("+15 XP", Object.FindObjectOfType<ManageCollectionText>().GetComponent<Text>().text);
        Assert.Contains(log, l => l.StartsWith("AkSoundEngine.PostEvent LevelUp"));

        Input.SetAxis("Horizontal", 1f);
        Engine.Step(40);
        Assert.Equal(6f, p.GetComponent<Rigidbody2D>().velocity.x, 2);
    }

    [Fact]
    public void EachLevelUpAppliesOneInactiveBuff()
    {
        Buff[] buffs = { ScriptableObject.CreateInstance<Buff>(), ScriptableObject.CreateInstance<Buff>() };
        gm = Manager(buffs);
        int applied = 0;
        foreach (Buff b in buffs) b.AddListener(() => applied++);
        gm.AddExperience(99);
        Assert.Equal(0, applied);
        gm.AddExperience(1);
        Assert.Equal(1, applied);
        gm.AddExperience(550);
        Assert.Equal(2, applied);
        Assert.All(buffs, b => Assert.True(b.active));
        Assert.Equal(50u, gm.experience);
    }

    [Fact]
    public void StressBuffFiresFasterFromHurtPlayerOnceApplied()
    {
        Buff stress = ScriptableObject.CreateInstance<Buff>();
        GameObject p = Scene(stress);
        StressBuff sb = p.AddComponent<StressBuff>();
        Set(sb, "watchEnabled", stress);
        Set(sb, "maxHealth", hp.maxHealth);
        Set(sb, "fireRateAdjustment", Float(0.2f));
        p.SetActive(true);
        PlayerInventory inv = p.GetComponent<PlayerInventory>();
        Press("Fire1");
        uint Shots()
        {
            uint before = inv.bulletAmmo;
            Engine.Step(60);
            return before - inv.bulletAmmo;
        }

        hp.DealDamage(5f);
        Assert.InRange(Shots(), 9u, 11u);
        gm.AddExperience(100);
        Assert.InRange(Shots(), 18u, 21u);
        hp.Heal(5f);
        Assert.InRange(Shots(), 9u, 11u);
    }

    [Fact]
    public void ContactBuffDamagesTouchingEnemyOnlyOnceApplied()
    {
        Buff touch = ScriptableObject.CreateInstance<Buff>();
        GameObject p = Scene(touch);
        GameObject aura = Child(p, "Aura", Vector3.zero);
        CircleCollider2D reach = aura.AddComponent<CircleCollider2D>();
        reach.isTrigger = true;
        reach.radius = 1f;
        SpriteRenderer look = aura.AddComponent<SpriteRenderer>();
        Set(aura.AddComponent<DamageOnContactBuff>(), "watchEnabled", touch);
        p.SetActive(true);
        GameObject enemy = Enemy(new Vector3(0.8f, 0f, 0f));
        enemy.SetActive(true);
        EntityHealth eh = enemy.GetComponent<EntityHealth>();

        Engine.Step(10);
        Assert.Equal(3f, eh.currentHealth);
        Assert.False(look.enabled);
        gm.AddExperience(100);
        Engine.Step(10);
        Assert.True(look.enabled);
        Assert.Equal(2f, eh.currentHealth);
    }
}
