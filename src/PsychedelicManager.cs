/*
 * Plays the listed particle systems in turn, 15 seconds each, looping until
 * StopGeneratingParticles clears the flag and stops the current one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PsychedelicManager : MonoBehaviour
{
    public List<ParticleSystem> particleSystems;
    private bool isGeneratingParticles = true;
    private int currentParticle;

    void Start()
    {
        StartCoroutine("CycleParticleBackgrounds");
    }

    IEnumerator CycleParticleBackgrounds()
    {
        // Needs a non-empty list; the last system's own sorting order is saved for restoring.
        Renderer lastParticleRenderer = particleSystems[particleSystems.Count - 1].GetComponent<Renderer>();
        int lastParticleRendererSortingOrder = lastParticleRenderer.sortingOrder;
        int firstParticleRendererSortingOrder = particleSystems[0].GetComponent<Renderer>().sortingOrder;

        while (isGeneratingParticles)
        {
            for (int i = 0; i < particleSystems.Count && isGeneratingParticles; i++)
            {
                currentParticle = i;
                particleSystems[i].Play();
                yield return new WaitForSeconds(15);

                if (i == 0)
                    lastParticleRenderer.sortingOrder = lastParticleRendererSortingOrder;

                particleSystems[i].Stop();
            }
            // After a pass, the last system drops below the first so its lingering particles draw
            // behind the restarted first one; its order is restored once the first finishes.
            lastParticleRenderer.sortingOrder = firstParticleRendererSortingOrder - 1;
        }
    }

    public void StopGeneratingParticles()
    {
        isGeneratingParticles = false;
        particleSystems[currentParticle].Stop();
    }
}
