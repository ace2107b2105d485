/*
 * Runs a three-phase boss whose phases are separate VakternPhase objects, one active at a time.
 * When health crosses 400 and then 200, Damage blocks damage and hands over through
 * StartNextPhase. StartNextPhase cleans up the old phase, waits for its transition, then activates
 * and starts the next phase and retargets enemyTarget. At zero health, Damage cleans up all three
 * phases and explodes, and ExplodeFromParent destroys the last phase's segments and the boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Vaktern : Boss {
    const float PhaseTwoHealth = 400f;
    const float PhaseThreeHealth = 200f;

    public enum VakternPhases { Phase1, Phase2, Phase3 };
    [SerializeField]VakternPhase _vakternPhase1, _vakternPhase2, _vakternPhase3;
    [SerializeField]SoundManager _soundManager;
    /// <summary>
    /// Damage advances this value, which limits each transition to one run.
    /// </summary>
    [SerializeField]VakternPhases _currentPhase;
    FadeInHandler _fadeInHandler;

    public override void OnStart() {
        DisplayHealthBar();
        DisplayBossName();
        PlayBossMusic(bossMusic, 0.25f);
        _vakternPhase1.StartPhase();
        enemyTarget = _vakternPhase1.targetTransform;
    }

    public override void Init() {
        _fadeInHandler = GetComponent<FadeInHandler>();
        _vakternPhase1.gameObject.SetActive(true);
    }

    void CleanUp(params VakternPhase[] phases) {
        foreach (VakternPhase phase in phases) {
            phase.CleanUp();
        }
    }

    public override void Damage(float damage) {
        if (canTakeDamage) {
            health -= damage;
            PlayEnemyHitSound();
            UpdateHealthBar(health);
            if (!isDead) {
                float currentHealth = health;
                // Thresholds are checked in order, with the phase as a gate, so one hit triggers
                // at most one transition. For example, 420 health hit for 250 drops to 170 and
                // starts only phase two; the next accepted hit starts phase three.
                if (currentHealth <= PhaseTwoHealth && _currentPhase == VakternPhases.Phase1) {
                    // Damage stays off until StartNextPhase finishes the transition.
                    canTakeDamage = false;
                    _currentPhase = VakternPhases.Phase2;
                    StartCoroutine(StartNextPhase(_vakternPhase1, _vakternPhase2));
                }
                else if (currentHealth <= PhaseThreeHealth && _currentPhase == VakternPhases.Phase2) {
                    canTakeDamage = false;
                    _currentPhase = VakternPhases.Phase3;
                    StartCoroutine(StartNextPhase(_vakternPhase2, _vakternPhase3));
                }
                else if (currentHealth <= 0) {
                    FadeOutHealthBar();
                    isDead = true;
                    CleanUp(_vakternPhase1, _vakternPhase2, _vakternPhase3);
                    Explode();
                }
            }
            if (isActiveAndEnabled && !_isFlashing) {
                StartCoroutine(Flash());
            }
        }
    }
    
    public IEnumerator StartNextPhase(VakternPhase previousPhase, VakternPhase nextPhase) {
        ReleaseBullets();
        CleanUp(previousPhase);
        yield return StartCoroutine(previousPhase.SetUpNextPhase());
        canTakeDamage = true;
        previousPhase.gameObject.SetActive(false);
        // The next phase is activated before StartPhase, because Unity cannot start coroutines on
        // an inactive object.
        nextPhase.gameObject.SetActive(true);
        nextPhase.StartPhase();
        enemyTarget = nextPhase.targetTransform;
    }

    public override IEnumerator ExplodeFromParent(GameObject explosionPointsGroup) {
        float waitTime = 0.05f;
        HandleScore(600f);
        FadeOutBossMusic();
        // The segment teardown runs alongside the fade-out and the explosion chain rather than
        // being awaited.
        StartCoroutine(_vakternPhase3.DestroyVakternSegments());
        _vakternPhase3.DisableParticles();
        ReleaseBullets();
        List<Transform> explosionPoints = GetExplosionPointsFromParent(explosionPointsGroup);
        // The flicker lasts points × 0.05 s, so 20 points give 1 s.
        StartCoroutine(Flicker(explosionPoints.Count * waitTime));
        _fadeInHandler.StartFadeOut();
        yield return new WaitForSeconds(1f);
        yield return StartCoroutine(_explosionController.Explode(
            _explosionController.explosionPoolMedium, explosionPoints, waitTime, explosionColor));
        // Detached so the boss explosion survives Destroy on this object.
        bossExplosion.transform.parent = null;
        bossExplosion.SetActive(true);
        Destroy(gameObject);
    }
}
