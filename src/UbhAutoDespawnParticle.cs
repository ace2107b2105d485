/*
 * Destroys its object once the particle system and its children have all finished, checking once a
 * second from each enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class UbhAutoDespawnParticle : UbhMonoBehaviour
{
    private void OnEnable() {
        StartCoroutine(CheckIfAliveCoroutine());
    }
    private IEnumerator CheckIfAliveCoroutine() {
        ParticleSystem pSystem = GetComponent<ParticleSystem>();

        while (true) {
            yield return new WaitForSeconds(1f);

            if (!pSystem.IsAlive(true)) {
                Destroy(gameObject);
            }
        }
    }
}
