/*
 * Controls one phase of the Vaktern boss. StartPhase shows its particles, flies in its segments
 * and starts an endless attack loop that fires each configured shot controller in order. CleanUp
 * stops that loop and every shot. SetUpNextPhase moves this phase to the next phase's position and
 * destroys its segments, and Vaktern waits for it before switching phases. VakternPhaseAttack
 * pairs a shot controller with how many times to fire it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MyBox;
using UnityEngine;

public class VakternPhase : MonoBehaviour
{
    public Transform targetTransform;
    [SerializeField]List<VakternPhaseAttack> _phaseAttacks;
    Coroutine _activeShot;
    Coroutine _activeAttack;
    [SerializeField]Animator _eyeAnimator;
    [SerializeField]List<VakternSegment> _vakternSegments;
    [SerializeField]GameObject _particles;
    [SerializeField]VakternPhase _nextPhase;
    FollowAnimationCurve _followAnimationCurve;
    MoveToAnimationCurve _moveToAnimationCurve;
    SoundManager _soundManager;

    void Awake() {
        _followAnimationCurve = GetComponent<FollowAnimationCurve>();
        _moveToAnimationCurve = GetComponent<MoveToAnimationCurve>();
        // The SoundManager is searched for among the parent's children and may be missing, which
        // SpawnSegments checks.
        _soundManager = transform.parent.gameObject.GetComponentInChildren<SoundManager>();
    }

    public void StartPhase() {
        _particles.SetActive(true);
        SpawnSegments();
        _activeAttack = StartCoroutine(Attack());
    }

    void SpawnSegments() {
        if (_soundManager) {
            _soundManager.PlaySound("Fall");
        }
        foreach (VakternSegment segment in _vakternSegments) {
            StartCoroutine(segment.FlyIn());
        }
    }

    IEnumerator Attack() {
        yield return new WaitForSeconds(2f);
        // Each attack runs numberOfLoops times, and each run waits until its shot stops shooting.
        // An attack with 0 is skipped, and an empty list only repeats the 2 s wait.
        foreach (VakternPhaseAttack attack in _phaseAttacks) {
            for (int i = 0; i < attack.numberOfLoops; i++) {
                _activeShot = StartCoroutine(StartShot(attack.shot));
                yield return _activeShot;
            }
        }
        // The restarted loop replaces _activeAttack, so CleanUp stops whichever round is running.
        _activeAttack = StartCoroutine(Attack());
    }

    IEnumerator StartShot(UbhShotCtrl ubhShotCtrl) {
        ubhShotCtrl.StartShotRoutine(0f);
        yield return new WaitUntil(() => !ubhShotCtrl.shooting);
    }

    public void CleanUp() {
        StopCoroutine(_activeAttack);
        StopCoroutine(_activeShot);
        foreach (VakternPhaseAttack attack in _phaseAttacks) {
            attack.shot.StopShotRoutineAndPlayingShot();
        }
    }
    
    public IEnumerator DestroyVakternSegments() {
        foreach (VakternSegment segment in _vakternSegments) {
            // The Unity null check skips segments that are already destroyed. Each remaining
            // segment takes damage equal to its whole health.
            if (segment) { segment.Damage(segment.health); }
        }
        yield return new WaitForSeconds(0.5f);
        _soundManager.PlaySound("Phase Switch");
        foreach (VakternSegment segment in _vakternSegments) {
            foreach (Transform child in segment._flesh.transform) {
                child.gameObject.SetActive(false);
                // Hides one flesh child per frame.
                yield return null;
            }
        }
    }

    public void DisableParticles() {
        _particles.SetActive(false);
    }

    public IEnumerator SetUpNextPhase() {
        if (_nextPhase != null) {
            DisableParticles();
            _eyeAnimator.SetTrigger("triggerNextPhase");
            _followAnimationCurve.isPlaying = false;
            // Moves over 1 s to the next phase's local position before the segments are destroyed.
            // With no next phase, the coroutine ends at once.
            yield return _moveToAnimationCurve.MoveToPoint(gameObject, _nextPhase.transform.localPosition, 1f, true);
            yield return StartCoroutine(DestroyVakternSegments());
        }
    }
}

[Serializable]
public class VakternPhaseAttack {
    public UbhShotCtrl shot;

    /// <summary>
    /// Attack reads numberOfLoops but not this flag.
    /// </summary>
    public bool loops;

    [ConditionalField("loops", false)]
    public int numberOfLoops = 1;
}
