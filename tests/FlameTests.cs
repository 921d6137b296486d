using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class FlameTests : GameTest
{
    FlameParticles trap;
    ParticleSystem[] jets = new ParticleSystem[4];
    int on, off;

    // A trap wall with its right, left, upper and lower jets, 2 units out; active.
    void Trap()
    {
        GameObject wall = Make("Flame Trap", Vector3.zero);
        trap = wall.AddComponent<FlameParticles>();
        string[] fields = { "flamesRight", "flamesLeft", "flamesAbove", "flamesBelow" };
        Vector3[] at = { Vector3.right, -Vector3.right, Vector3.up, -Vector3.up };
        for (int i = 0; i < 4; i++)
        {
            GameObject jet = Child(wall, fields[i], at[i] * 2f);
            jets[i] = jet.AddComponent<ParticleSystem>();
            jets[i].Play(); // as Unity's play on awake
            jet.AddComponent<ParticleDamage>();
            jet.AddComponent<BoxCollider2D>().isTrigger = true;
            Set(trap, fields[i], jets[i]);
        }
        ((UnityEvent)Get(trap, "soundOn")).AddListener(() => on++);
        ((UnityEvent)Get(trap, "soundOff")).AddListener(() => off++);
        wall.SetActive(true);
    }

    // Steps to the given second, then checks the burning jets (right, left, above, below) and the sounds.
    void At(float second, string burning, int ons, int offs)
    {
        Engine.Step((int)(second * 60) - Time.frameCount);
        Assert.Equal(burning, string.Concat(jets.Select(j => j.isPlaying ? 1 : 0)));
        Assert.Equal((ons, offs), (on, off));
    }

    [Fact]
    public void TrapAlternatesHorizontalAndVerticalBurstsWithPauses()
    {
        Trap();
        float burn = (float)Get(trap, "timeToAlternate"), idle = (float)Get(trap, "idleTime"), cycle = burn + idle;
        At(burn / 2, "1100", 1, 0);
        At(burn + idle / 2, "0000", 1, 1);
        At(cycle + burn / 2, "0011", 2, 1);
        At(cycle + burn + idle / 2, "0000", 2, 2);
        At(2 * cycle + burn / 2, "1100", 3, 2);
    }

    [Fact]
    public void BurningJetHurtsPlayerAndEnemiesOnlyWhenSet()
    {
        Trap();
        Manager();
        GameObject player = Player(Vector3.right * 2f);
        player.SetActive(true);
        GameObject enemy = Enemy(-Vector3.right * 2f);
        enemy.SetActive(true);
        Engine.Step(6);
        Assert.InRange(player.GetComponent<EntityHealth>().currentHealth, 1f, 9f);
        Assert.Equal(3f, enemy.GetComponent<EntityHealth>().currentHealth);
        trap.damagesEnemies = true;
        Engine.Step(3);
        Assert.True(enemy.GetComponent<EntityHealth>().currentHealth < 3f);
    }
}
