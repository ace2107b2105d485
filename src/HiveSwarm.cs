/*
 * Drives the hive's particle swarm and buzzing sound. IncreaseParticleAmmount raises the emission
 * rate of both particle systems and ramps up the volume. Stop silences everything, waits for the
 * particles to die out and then destroys the swarm.
 */
using System.Collections;
using UnityEngine;

public class HiveSwarm : MonoBehaviour
{
    public float numberOfParticles = 5f;

    public ParticleSystem mainHiveParticles;
    public ParticleSystem darkerHiveParticles;

    public AudioSource buzzing;

    /// <summary>
    /// Cached in Start; setting rateOverTime on these modules changes the live particle systems.
    /// </summary>
    private ParticleSystem.EmissionModule mainEmissionModule;
    private ParticleSystem.EmissionModule darkerEmissionModule;

    public void IncreaseParticleAmmount(float n)
    {
        numberOfParticles += n;
        StartCoroutine(IncreaseBuzing());
        mainEmissionModule.rateOverTime = numberOfParticles;
        darkerEmissionModule.rateOverTime = numberOfParticles;
    }

    public IEnumerator Stop()
    {
        buzzing.Stop();
        mainHiveParticles.Stop();
        darkerHiveParticles.Stop();
        yield return new WaitUntil(() => { return !mainHiveParticles.IsAlive() && !darkerHiveParticles.IsAlive(); });
        Destroy(gameObject);
    }

    void Start()
    {
        mainEmissionModule = mainHiveParticles.emission;
        darkerEmissionModule = darkerHiveParticles.emission;
    }

    IEnumerator IncreaseBuzing()
    {
        for (int i = 0; i < 5; i++)
        {
            // Adds 0, 0.02, 0.04, 0.06 and 0.08 in turn, so each call raises the volume by 0.2
            // over about a second.
            buzzing.volume += 0.02f * i;
            yield return new WaitForSeconds(0.2f);
        }
    }

}
