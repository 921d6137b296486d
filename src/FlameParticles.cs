/*
 * Runs four flame particle systems in an endless loop. Update starts the DoFlames coroutine
 * whenever no run is active. Each run lights either the left/right pair or the above/below pair,
 * raises soundOn, waits timeToAlternate, stops all four, raises soundOff, waits idleTime and then
 * clears inProgress. The toggle flag switches pairs between runs, starting with the horizontal
 * pair. ParticleDamage reads damagesEnemies and particleDamage from this component.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class FlameParticles : MonoBehaviour
{
    [Header("Damaging")]
    public bool damagesEnemies = false;
    public float particleDamage = 1f;
    [Header("VFX Game Objects")]
    [SerializeField]
    private ParticleSystem flamesRight;
    [SerializeField]
    private ParticleSystem flamesLeft;
    [SerializeField]
    private ParticleSystem flamesAbove;
    [SerializeField]
    private ParticleSystem flamesBelow;
    
    [Header("Timers")]
    [SerializeField]
    private float timeToAlternate = 3f;
    [SerializeField]
    private float idleTime = 2f;

    [Header("SFX")]
    [SerializeField]
    private UnityEvent soundOn;
    [SerializeField]
    private UnityEvent soundOff;

    private bool toggle;
    private bool inProgress;

    private void Start()
    {
        toggle = false;
        inProgress = false;
    }

    void Update()
    {
        if(!inProgress)
        {
            StartCoroutine(DoFlames());
        }
    }

    IEnumerator DoFlames()
    {
        // This is set before the first yield. StartCoroutine runs the body up to that yield at
        // once, so the next Update already sees true and no second run overlaps.
        inProgress = true;

        if(!toggle)
        {
            HorizontalFlamesOn();
        } else
        {
            VerticalFlamesOn();
        }

        soundOn.Invoke();
        toggle = !toggle;

        yield return new WaitForSeconds(timeToAlternate);

        TurnOffAllFlames();

        soundOff.Invoke();

        // With the defaults of 3 and 2 seconds, each pair burns for 3 s, and a full
        // horizontal-then-vertical cycle takes 10 s of scaled game time.
        yield return new WaitForSeconds(idleTime);

        inProgress = false;
    }

    private void TurnOffAllFlames()
    {
        flamesRight.Stop();
        flamesLeft.Stop();
        flamesAbove.Stop();
        flamesBelow.Stop();
    }

    private void VerticalFlamesOn()
    {
        flamesRight.Stop();
        flamesLeft.Stop();
        flamesAbove.Play();
        flamesBelow.Play();
    }

    private void HorizontalFlamesOn()
    {
        flamesRight.Play();
        flamesLeft.Play();
        flamesAbove.Stop();
        flamesBelow.Stop();
    }
}
