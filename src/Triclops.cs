/*
 * Runs a two-phase boss. In phase one, a looping coroutine plays seven attacks in order, and each
 * attack coordinates shot controllers, hand moves, eye and head animator flags, and particles.
 * Attacks on both hands usually start the right hand's move without waiting and yield on the left
 * hand's move, which has the same duration, so the two finish together. Once health falls to 200,
 * Damage stops the loop and the running attack, explodes the phase-one hands and loops slam
 * attacks with the phase-two hands until death. The death path stops every shot and explodes, and
 * ExplodeFromParent tears the boss down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Triclops : Boss {
    /// <summary>
    /// Health at or below which Damage switches to the final phase, once.
    /// </summary>
    const float FinalPhaseHealth = 200f;
    /// <summary>
    /// Used as the stagger between the right and left finger guns, as each recoil move's duration
    /// and as the shake's first argument.
    /// </summary>
    const float FingerGunDelay = 0.08f;
    /// <summary>
    /// Used for the slam stagger, each slam's wind-up wait and reset move, and the random roar's
    /// hand-move duration.
    /// </summary>
    const float SlamDelay = 0.1f;

    [SerializeField]SoundManager _soundManager;
    [SerializeField]Animator _headAnimator;
    [SerializeField]Animator _eyeAnimator;
    [SerializeField]TriclopsHand _rightHandPhase1, _leftHandPhase1;
    [SerializeField]TriclopsHand _rightHandPhase2, _leftHandPhase2;
    [SerializeField]UbhShotCtrl _randomRoarShot, _squeezeShot, _sideToSideShot, _fingerGunsShotRight, 
        _fingerGunsShotLeft, _spiralShot, _snapShot, _holeShot, _slamShotRight, _slamShotLeft;
    [SerializeField]ParticleSystem _roarParticles, _orbParticlesRight, _orbParticlesLeft, _fingerGunParticlesRight, 
        _fingerGunParticlesLeft, _snappingParbticlesRight, _snappingParticlesLeft;
    [SerializeField]GameObject _bloodEffects1GameObject;

    /// <summary>
    /// _attackCoroutine is the first phase-one loop, started in Init. _activeAttack is the attack
    /// or final-phase routine currently being awaited, which Damage stops.
    /// </summary>
    Coroutine _attackCoroutine, _activeAttack;
    FollowAnimationCurve _followAnimationCurve;
    MoveToAnimationCurve _moveToAnimationCurve;
    /// <summary>
    /// Set once by Damage. The phase-one loop and the finger guns check it so they stop starting
    /// new work.
    /// </summary>
    bool finalPhaseStarted;

    public override void OnStart() {
        DisplayHealthBar();
        DisplayBossName();
        PlayBossMusic(null, 0.25f);
    }

    public override void Init() {
        _followAnimationCurve = GetComponent<FollowAnimationCurve>();
        _moveToAnimationCurve = GetComponent<MoveToAnimationCurve>();
        // Only the first Attack run is stored here; later rounds are started by Attack itself.
        _attackCoroutine = StartCoroutine(Attack());
    }

    /// <summary>
    /// StopMoving on a hand also records its local position, which ReturnToPreviousPosition later
    /// moves back to, so attacks call this before moving hands away.
    /// </summary>
    void StopMoving(params TriclopsHand[] hands) {
        foreach (TriclopsHand hand in hands) { hand.StopMoving(); }
    }

    void ResumeMoving(params TriclopsHand[] hands) {
        foreach (TriclopsHand hand in hands) { hand.ResumeMoving(); }
    }

    void UpdateAnimation(string flag, bool state, params TriclopsHand[] hands) {
        foreach (TriclopsHand hand in hands) { hand.UpdateAnimation(flag, state); }
    }

    void StartRoar() {
        _roarParticles.Play();
        _eyeAnimator.SetBool("isAngry", true);
        _headAnimator.SetBool("isRoaring", true);
    }

    void StopRoar() {
        _roarParticles.Stop();
        _eyeAnimator.SetBool("isAngry", false);
        _headAnimator.SetBool("isRoaring", false);
    }

    void RollEyesBack() {
        _eyeAnimator.SetBool("isWhite", true);
    }

    void RollEyesForward() {
        _eyeAnimator.SetBool("isWhite", false);
    }

    /// <summary>
    /// Stops every shot controller, including any still firing, and clears the white-eye flag. It
    /// runs on entering the final phase and on death.
    /// </summary>
    void CleanUp() {
        RollEyesForward();
        _randomRoarShot.StopShotRoutineAndPlayingShot();
        _squeezeShot.StopShotRoutineAndPlayingShot();
        _sideToSideShot.StopShotRoutineAndPlayingShot();
        _fingerGunsShotRight.StopShotRoutineAndPlayingShot();
        _fingerGunsShotLeft.StopShotRoutineAndPlayingShot();
        _spiralShot.StopShotRoutineAndPlayingShot();
        _snapShot.StopShotRoutineAndPlayingShot();
        _holeShot.StopShotRoutineAndPlayingShot();
        _slamShotLeft.StopShotRoutineAndPlayingShot();
        _slamShotRight.StopShotRoutineAndPlayingShot();
    }

    /// <summary>
    /// Builds fresh iterators for each round, since a finished IEnumerator cannot be run again. The
    /// order of the adds is the order of the attacks.
    /// </summary>
    List<IEnumerator> GetAttacksList() {
        List<IEnumerator> attacks = new List<IEnumerator>();
        attacks.Add(RandomRoarShot());
        attacks.Add(SqueezeShot());
        attacks.Add(SideToSideShot());
        attacks.Add(FingerGunsShot());
        attacks.Add(SpiralShot());
        attacks.Add(SnapShot());
        attacks.Add(HoleShot());
        return attacks;
    }

    /// <summary>
    /// Waits 4 s, then runs each attack to completion. The phase check before each attack means a
    /// switch mid-round skips the rest, and a new round, with its own 4 s wait, starts only while
    /// the boss lives in phase one.
    /// </summary>
    IEnumerator Attack() {
        yield return new WaitForSeconds(4f);
        foreach (IEnumerator attack in GetAttacksList()) {
            if (!isDead && !finalPhaseStarted) {
                _activeAttack = StartCoroutine(attack);
                // Storing the attack first lets Damage stop it directly when the phase changes or
                // the boss dies.
                yield return _activeAttack;
            }
        }
        if (!isDead && !finalPhaseStarted) {
            StartCoroutine(Attack());
        }
    }

    IEnumerator RandomRoarShot() {
        StartRoar();
        StopMoving(_rightHandPhase1, _leftHandPhase1);
        UpdateAnimation("isFist", true, _rightHandPhase1, _leftHandPhase1);
        _rightHandPhase1.MoveToPoint(_rightHandPhase1._randomShotMoveTo, SlamDelay);
        _leftHandPhase1.MoveToPoint(_leftHandPhase1._randomShotMoveTo, SlamDelay);
        // Reads the after-delay of the last entry in the shot list, so that list must not be
        // empty. The value is passed to the screen shake as its first argument.
        float shotTime = 
            _randomRoarShot.m_shotList[_randomRoarShot.m_shotList.Count - 1].m_afterDelay;
        ScreenShakeController.TriggerShake(shotTime, 0.015f, false);
        _randomRoarShot.StartShotRoutine(0f);
        // Waits on the controller's shooting flag rather than a fixed time, so the attack lasts as
        // long as the shot pattern.
        yield return new WaitUntil(() => !_randomRoarShot.shooting);
        StopRoar();
        _rightHandPhase1.ReturnToPreviousPosition(0.5f);
        // Both returns take 0.5 s, so yielding on the left one covers the right as well.
        yield return _leftHandPhase1.ReturnToPreviousPosition(0.5f);
        UpdateAnimation("isFist", false, _rightHandPhase1, _leftHandPhase1);
        ResumeMoving(_rightHandPhase1, _leftHandPhase1);
    }

    IEnumerator SqueezeShot() {
        RollEyesBack();
        StopMoving(_rightHandPhase1, _leftHandPhase1);
        UpdateAnimation("isSqueezing", true, _rightHandPhase1, _leftHandPhase1);
        // Half a second of squeezing animation plays before the shot starts.
        yield return new WaitForSeconds(0.5f);
        _squeezeShot.StartShotRoutine(0f);
        // The hands close in over 4 s and back out over 5 s while the shot fires. Only after those
        // 9 s and the end of the shot do the hands explode.
        _rightHandPhase1.MoveToPoint(_rightHandPhase1._squeezeShotMoveTo, 4f);
        yield return _leftHandPhase1.MoveToPoint(_leftHandPhase1._squeezeShotMoveTo, 4f);
        _rightHandPhase1.ReturnToPreviousPosition(5f);
        yield return _leftHandPhase1.ReturnToPreviousPosition(5f);
        yield return new WaitUntil(() => !_squeezeShot.shooting);
        // The explosions are placed at each hand's transform as it stands once the moves and the
        // shot have finished.
        _explosionController.Explode(
            _rightHandPhase1.transform, _explosionController.explosionPoolMedium, explosionColor);
        _explosionController.Explode(
            _leftHandPhase1.transform, _explosionController.explosionPoolMedium, explosionColor);
        _orbParticlesRight.Play();
        _orbParticlesLeft.Play();
        // Fists show for 1 s after the hands resume following their curve, then open.
        UpdateAnimation("isFist", true, _rightHandPhase1, _leftHandPhase1);
        UpdateAnimation("isSqueezing", false, _rightHandPhase1, _leftHandPhase1);
        ResumeMoving(_rightHandPhase1, _leftHandPhase1);
        yield return new WaitForSeconds(1f);
        UpdateAnimation("isFist", false, _rightHandPhase1, _leftHandPhase1);
    }

    IEnumerator SideToSideShot() {
        StartRoar();
        _sideToSideShot.StartShotRoutine(0f);
        yield return new WaitUntil(() => !_sideToSideShot.shooting);
        // Also clears the white-eye flag.
        RollEyesForward();
        StopRoar();
    }

    IEnumerator FingerGunsShot() {
        StopMoving(_rightHandPhase1, _leftHandPhase1);
        _rightHandPhase1.MoveToPoint(_rightHandPhase1._fingerGunShotMoveTo, 0.5f);
        yield return _leftHandPhase1.MoveToPoint(_leftHandPhase1._fingerGunShotMoveTo, 0.5f);
        RollEyesBack();
        UpdateAnimation("isFingerGun", true, _rightHandPhase1, _leftHandPhase1);
        // The right gun starts without being awaited, and the left starts FingerGunDelay later and
        // is awaited, so the two fire 0.08 s apart, with 12 shots each.
        StartCoroutine(FireFingerGun(_rightHandPhase1, 12, _fingerGunsShotRight, _fingerGunParticlesRight));
        yield return new WaitForSeconds(FingerGunDelay);
        yield return StartCoroutine(
            FireFingerGun(_leftHandPhase1, 12, _fingerGunsShotLeft, _fingerGunParticlesLeft));
        RollEyesForward();
        UpdateAnimation("isFingerGun", false, _rightHandPhase1, _leftHandPhase1);
        _rightHandPhase1.ReturnToPreviousPosition(0.5f);
        yield return _leftHandPhase1.ReturnToPreviousPosition(0.5f);
        ResumeMoving(_rightHandPhase1, _leftHandPhase1);
        // A 2 s pause before the next attack in the round.
        yield return new WaitForSeconds(2f);
    }
    
    IEnumerator FireFingerGun(TriclopsHand hand, int count, UbhShotCtrl shot, ParticleSystem particles) {
        // Stopping FingerGunsShot does not stop this child, so it checks the phase itself.
        for (int i = 0; i < count && !finalPhaseStarted; i++) {
            // For each shot: trigger the animation, play particles, fire and shake, recoil to the
            // fire point and back in 0.08 s each, then wait for the shot to finish. So 12 shots
            // take at least 12 × 0.16 = 1.92 s.
            hand.TriggerAnimation("Fire Finger Gun");
            particles.Play();
            shot.StartShotRoutine(0f);
            ScreenShakeController.TriggerShake(FingerGunDelay, 0.015f, false);
            yield return hand.MoveToPoint(hand._fingerGunFireMoveTo, FingerGunDelay);
            yield return hand.MoveToPoint(hand._fingerGunShotMoveTo, FingerGunDelay);
            yield return new WaitUntil(() => !shot.shooting);
        }
    }

    IEnumerator SpiralShot() {
        RollEyesBack();
        StartRoar();
        _spiralShot.StartShotRoutine(0f);
        yield return new WaitUntil(() => !_spiralShot.shooting);
        RollEyesForward();
        StopRoar();
    }

    IEnumerator SnapShot() {
        UpdateAnimation("isSnapping", true, _rightHandPhase1, _leftHandPhase1);
        // The hands hold the snapping pose for 1 s before the snap, sound, particles and shot.
        yield return new WaitForSeconds(1f);
        _rightHandPhase1.TriggerAnimation("Snap");
        _leftHandPhase1.TriggerAnimation("Snap");
        _soundManager.PlaySound("Snap");
        _snappingParbticlesRight.Play();
        _snappingParticlesLeft.Play();
        _snapShot.StartShotRoutine(0f);
        yield return new WaitUntil(() => !_snapShot.shooting);
        UpdateAnimation("isSnapping", false, _rightHandPhase1, _leftHandPhase1);
    }

    IEnumerator HoleShot() {
        StopMoving(_rightHandPhase1, _leftHandPhase1);
        _rightHandPhase1.MoveToPoint(_rightHandPhase1._holeShotMoveTo, 0.5f);
        yield return _leftHandPhase1.MoveToPoint(_leftHandPhase1._holeShotMoveTo, 0.5f);
        UpdateAnimation("isOpen", true, _rightHandPhase1, _leftHandPhase1);
        RollEyesBack();
        _holeShot.StartShotRoutine(0f);
        // Unlike the other attacks, this one runs a fixed 15 s and then stops the shot directly,
        // whatever its state.
        yield return new WaitForSeconds(15f);
        _holeShot.StopShotRoutineAndPlayingShot();
        UpdateAnimation("isOpen", false, _rightHandPhase1, _leftHandPhase1);
        RollEyesForward();
        _rightHandPhase1.ReturnToPreviousPosition(0.5f);
        yield return _leftHandPhase1.ReturnToPreviousPosition(0.5f);
        ResumeMoving(_rightHandPhase1, _leftHandPhase1);
    }

    IEnumerator FinalPhaseShot() {
        // Stops phase-one shots that may still be firing from the interrupted attack.
        CleanUp();
        // The phase-one hands explode in their own coroutines and hide themselves when done. The
        // phase-two hands appear at the same moment.
        StartCoroutine(_rightHandPhase1.Explode());
        StartCoroutine(_leftHandPhase1.Explode());
        _rightHandPhase2.gameObject.SetActive(true);
        _leftHandPhase2.gameObject.SetActive(true);
        StartRoar();
        _soundManager.PlaySound("Roar Fill");
        _bloodEffects1GameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        StopRoar();
        yield return new WaitForSeconds(1f);
        // Stored in _activeAttack so that a death hit in Damage stops the slam loop.
        _activeAttack = StartCoroutine(SlamShot());
        yield return _activeAttack;
    }

    IEnumerator SlamShot() {
        StopMoving(_rightHandPhase2, _leftHandPhase2);
        UpdateAnimation("isSlamming", true, _rightHandPhase2, _leftHandPhase2);
        // Loops until death. Each round slams right, then left 0.1 s later, waits for the left
        // slam to finish and roars for 1 s.
        while (!isDead) {
            StartCoroutine(Slam(_rightHandPhase2, _slamShotRight));
            yield return new WaitForSeconds(SlamDelay);
            yield return StartCoroutine(Slam(_leftHandPhase2, _slamShotLeft));
            StartRoar();
            _soundManager.PlaySound("Roar Fill");
            yield return new WaitForSeconds(1f);
            StopRoar();
        }
    }

    IEnumerator Slam(TriclopsHand hand, UbhShotCtrl shot) {
        // Each slam waits 0.1 s, drops to the slam point in 0.05 s, shakes and fires, waits for
        // the shot plus 0.2 s, then rises to the reset point in 0.1 s. The Slam trigger is set
        // before each of the three moves.
        float slamMoveDuration = 0.05f;
        yield return new WaitForSeconds(SlamDelay);
        hand.TriggerAnimation("Slam");
        yield return hand.MoveToPoint(hand._slamShotMoveTo, slamMoveDuration);
        hand.TriggerAnimation("Slam");
        ScreenShakeController.TriggerShake(SlamDelay, slamMoveDuration, false);
        shot.StartShotRoutine(0f);
        yield return new WaitUntil(() => !shot.shooting);
        yield return new WaitForSeconds(0.2f);
        hand.TriggerAnimation("Slam");
        yield return hand.MoveToPoint(hand._slamShotResetMoveTo, SlamDelay);
    }

    /// <summary>
    /// When canTakeDamage is false, the hit is ignored entirely: no sound, no bar update and no
    /// flash.
    /// </summary>
    public override void Damage(float damage) {
        if (canTakeDamage) {
            health -= damage;
            PlayEnemyHitSound();
            UpdateHealthBar(health);
            // Checked before the death case, so the hit that first brings health to 200 or less
            // always enters the final phase; for example, 210 health hit for 20 leaves 190. The
            // death branch runs only on later hits, and !isDead keeps it to one run.
            if (health <= FinalPhaseHealth && !finalPhaseStarted) {
                finalPhaseStarted = true;
                // Both coroutines are stopped so that no phase-one attack or round continues or
                // restarts. FinalPhaseShot then becomes the active attack.
                if (_activeAttack != null) { StopCoroutine(_activeAttack); }
                if (_attackCoroutine != null) { StopCoroutine(_attackCoroutine); }
                _activeAttack = StartCoroutine(FinalPhaseShot());
            }
            else if (health <= 0 && !isDead) {
                FadeOutHealthBar();
                // In the final phase, _activeAttack is FinalPhaseShot or the slam loop, so
                // stopping it ends the slams.
                if (_activeAttack != null) { StopCoroutine(_activeAttack); }
                if (_attackCoroutine != null) { StopCoroutine(_attackCoroutine); }
                isDead = true;
                CleanUp();
                Explode();
            }
            // The flash runs on every accepted hit, but only when the component is active and not
            // already flashing.
            if (isActiveAndEnabled && !_isFlashing) {
                StartCoroutine(Flash());
            }
        }
    }

    /// <summary>
    /// Scores, fades the music, sets the phase-two hands to dying, roars and releases bullets.
    /// After 1 s it runs the explosion chain alongside a flicker.
    /// </summary>
    public override IEnumerator ExplodeFromParent(GameObject explosionPointsGroup) {
        float waitTime = 0.03f;
        HandleScore(600f);
        FadeOutBossMusic();
        UpdateAnimation("isDying", true, _rightHandPhase2, _leftHandPhase2);
        StartRoar();
        _soundManager.PlaySound("Roar Fill");
        ReleaseBullets();
        List<Transform> explosionPoints = GetExplosionPointsFromParent(explosionPointsGroup);
        yield return new WaitForSeconds(1f);
        // The flicker lasts points × 0.03 s, so 20 points give 0.6 s, using the same waitTime that
        // is handed to the chain.
        StartCoroutine(Flicker(explosionPoints.Count * waitTime));
        yield return StartCoroutine(_explosionController.Explode(
            _explosionController.explosionPoolMedium, explosionPoints, waitTime, explosionColor));
        // Detaching the boss explosion keeps it alive when this object is destroyed below, since
        // Unity destroys children along with their parent.
        bossExplosion.transform.parent = null;
        bossExplosion.SetActive(true);
        // The hands are children of this object, so it waits for their chains (the same length)
        // before it is destroyed.
        StartCoroutine(_rightHandPhase2.Explode());
        yield return StartCoroutine(_leftHandPhase2.Explode());
        Destroy(gameObject);
    }
}
