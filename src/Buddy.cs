/*
 * Drives a boss fight. Init caches the rotation, path-following and tentacle components, then
 * starts Attack, which runs five attack coroutines in a fixed order, fires a transition shot
 * between them and then restarts the cycle. Each attack coroutine may change the rotation speed,
 * pause movement or shorten the tentacles, and it restores them before it ends. Damage tracks
 * health: at or below 150 it stops the cycle and starts the final phase once, and at zero or below
 * it stops the final-phase shot and calls Explode. ExplodeFromParent plays the death sequence and
 * then destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MyBox;
using UnityEngine;

public class Buddy : Boss {

    private const float ONE_HUNDRED_AND_EIGHTY = 180f;
    private const float SEVEN_HUNDRED_AND_TWENTY = 720f;
    /// <summary>
    /// Health at or below which Damage leaves the attack cycle and starts the final phase.
    /// </summary>
    private const float FINAL_PHASE_HEALTH = 150f;
    
    /// <summary>
    /// Line renderers that FlashTint tints together with the sprite renderers.
    /// </summary>
    [SerializeField] private List<LineRenderer> _lineRenderers;
    [SerializeField] private UbhShotCtrl _tentacleSpinningAimedAttack;
    [SerializeField] private UbhShotCtrl _circleShot;
    [SerializeField] private UbhShotCtrl _spiralShot;
    [SerializeField] private UbhShotCtrl _aimedLineShot;
    [SerializeField] private UbhShotCtrl _wavesShot;
    [SerializeField] private UbhShotCtrl _transitionShot;
    [SerializeField] private UbhShotCtrl _finalPhaseShot;
    [SerializeField] private UbhShotCtrl _deathCryShot;
    [SerializeField] private Animator _eyeAnimator;
    [SerializeField] private GameObject _bloodEffects1GameObject;
    [SerializeField] private GameObject _bloodEffects2GameObject;
    [SerializeField] private SoundManager _soundManager;
    
    private Coroutine _attackCoroutine;
    /// <summary>
    /// The attack coroutine now running; Damage stops it when the final phase starts or when the
    /// boss dies.
    /// </summary>
    private Coroutine _activeAttack;
    private RotateConstantly _rotateConstantly;
    private FollowAnimationCurve _followAnimationCurve;
    private List<BuddyTentacle> _tentacles;
    /// <summary>
    /// Tentacle distance and rotate speed captured in Init, which ExpandTentacles and
    /// ResetRotateSpeed restore.
    /// </summary>
    private float _originalTargetDistance;
    private float _originalRotateSpeed;
    /// <summary>
    /// Set once by Damage; Attack reads it to stop starting attacks, and Damage reads it so the
    /// final phase begins only once.
    /// </summary>
    private bool finalPhaseStarted;
    private MoveToAnimationCurve _moveToAnimationCurve;


    public override void OnStart() {
        DisplayHealthBar();
        DisplayBossName();
        PlayBossMusic(null, 0.25f);

    }

    public override void Init() {
        _rotateConstantly = GetComponent<RotateConstantly>();
        _followAnimationCurve = GetComponent<FollowAnimationCurve>();
        _moveToAnimationCurve = GetComponent<MoveToAnimationCurve>();
        // Every child tentacle is collected, but the original distance comes from the first one,
        // so at least one must exist, and all of them are later reset to that value.
        _tentacles = GetComponentsInChildren<BuddyTentacle>().ToList();
        _originalTargetDistance = _tentacles[0].targetDist;
        _originalRotateSpeed = _rotateConstantly.rotateSpeed;
        // Attack starts last so that every field above is set before any attack uses it.
        _attackCoroutine = StartCoroutine(Attack());
    }

    /// <summary>
    /// Divides the stored distance by x for every tentacle; e.g. an original 1.2 with x = 3 gives
    /// 0.4. Callers pass 2, 3 or 4.
    /// </summary>
    private void ShrinkTentacles(float x) {
        foreach (var tentacle in _tentacles) {
            tentacle.targetDist = _originalTargetDistance / x;
        }
    }
    
    private void ExpandTentacles() {
        foreach (var tentacle in _tentacles) {
            tentacle.targetDist = _originalTargetDistance;
        }
    }

    private void ChangeRotateSpeed(float x) {
        _rotateConstantly.rotateSpeed = x;
    }

    private void ResetRotateSpeed() {
        _rotateConstantly.rotateSpeed = _originalRotateSpeed;
    }

    private void StopMoving() {
        _followAnimationCurve.isPlaying = false;
    }

    private void ResumeMoving() {
        _followAnimationCurve.isPlaying = true;
    }

    private void StopRotating() {
        _rotateConstantly.isRotating = false;
    }

    private void ResumeRotating() {
        _rotateConstantly.isRotating = true;
    }

    /// <summary>
    /// Restores tentacles, spin speed, movement and rotation, and stops every attack shot except
    /// the final-phase and death-cry shots, so the final phase starts from a neutral state.
    /// </summary>
    private void CleanUp() {
        ExpandTentacles();
        ResetRotateSpeed();
        ResumeMoving();
        ResumeRotating();
        _tentacleSpinningAimedAttack.StopShotRoutineAndPlayingShot();
        _circleShot.StopShotRoutineAndPlayingShot();
        _spiralShot.StopShotRoutineAndPlayingShot();
        _aimedLineShot.StopShotRoutineAndPlayingShot();
        _wavesShot.StopShotRoutineAndPlayingShot();
        _transitionShot.StopShotRoutineAndPlayingShot();
    }

    /// <summary>
    /// Builds new iterators on each call, because a finished IEnumerator can't run again and each
    /// cycle needs fresh ones.
    /// </summary>
    private List<IEnumerator> GetAttacksList() {
        var attackList = new List<IEnumerator>();
        attackList.Add(SpinShot());
        attackList.Add(CircleShot());
        attackList.Add(SpiralShot());
        attackList.Add(AimedLineShot());
        attackList.Add(WavesShot());
        return attackList;
    }

    private void FireTransitionShot() {
        if (isDead == false) {
            _transitionShot.StartShotRoutine();
        }
    }

    private IEnumerator Attack() {
        // Each attack runs to the end before the next one starts; the flags are checked again
        // after the wait because Damage may have started the final phase or killed the boss in the
        // meantime.
        foreach (var attack in GetAttacksList()) {
            if (isDead == false && finalPhaseStarted == false) {
                _activeAttack = StartCoroutine(attack);
                yield return _activeAttack;
            }
            if (isDead == false && finalPhaseStarted == false) {
                FireTransitionShot();
            }
        }

        if (isDead == false && finalPhaseStarted == false) {
            // Restarts the cycle as a new coroutine rather than looping.
            StartCoroutine(Attack());
        }
    }

    private IEnumerator SpinShot() {
        // Waits 4 s, spins at 720, waits 0.5 s, fires until the controller stops shooting, waits 1
        // s, then restores the original spin.
        yield return new WaitForSeconds(4);
        ChangeRotateSpeed(SEVEN_HUNDRED_AND_TWENTY);
        yield return new WaitForSeconds(0.5f);
        _tentacleSpinningAimedAttack.StartShotRoutine();
        yield return new WaitUntil(() => _tentacleSpinningAimedAttack.shooting == false);
        yield return new WaitForSeconds(1);
        ResetRotateSpeed();
    }       
    
    
    private IEnumerator CircleShot() {
        StopMoving();
        StopRotating();
        ShrinkTentacles(2);
        yield return new WaitForSeconds(3f);

        // Five circle volleys; each starts only after the previous one has finished.
        for (int i = 0; i < 5; i++) {
            _circleShot.StartShotRoutine();
            yield return new WaitUntil(() => _circleShot.shooting == false);
        }
        ExpandTentacles();
        yield return new WaitForSeconds(1f);
        ResumeMoving();
        ResumeRotating();
    }
    
    private IEnumerator SpiralShot() {
        ShrinkTentacles(4);
        yield return new WaitForSeconds(3f);
        ChangeRotateSpeed(ONE_HUNDRED_AND_EIGHTY);
        _spiralShot.StartShotRoutine();
        yield return new WaitUntil(() => _spiralShot.shooting == false);
        ExpandTentacles();
        yield return new WaitForSeconds(1f);
        ResetRotateSpeed();
    }

    private IEnumerator AimedLineShot() {
        StopMoving();
        StopRotating();
        ShrinkTentacles(3);
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < 3; i++) {
            _aimedLineShot.StartShotRoutine();
            yield return new WaitUntil(() => _aimedLineShot.shooting == false);
        }
        ExpandTentacles();
        yield return new WaitForSeconds(1f);
        ResumeMoving();
        ResumeRotating();
    }
    
    private IEnumerator WavesShot() {
        ChangeRotateSpeed(ONE_HUNDRED_AND_EIGHTY);
        yield return new WaitForSeconds(0.5f);
        _wavesShot.StartShotRoutine();
        yield return new WaitUntil(() => _wavesShot.shooting == false);
        ResetRotateSpeed();
    }

    /// <summary>
    /// Damage starts this once health crosses the threshold. It resets state, reverses rotation,
    /// slows path playback to 0.4 and starts the final-phase shot after one second.
    /// </summary>
    private IEnumerator FinalPhaseShot() {
        CleanUp();
        _rotateConstantly.rotationDirection = RotateConstantly.RotationDirections.LEFT;
        _followAnimationCurve.playSpeed = 0.4f;
        _eyeAnimator.SetBool("isDialated", true);
        _bloodEffects1GameObject.SetActive(true);
        _soundManager.PlaySound("Hurt");
        yield return new WaitForSeconds(1);
        _finalPhaseShot.StartShotRoutine();
    }

    public override void FlashTint(bool flash) {
        
        var spriteRenderers = new List<SpriteRenderer>();
        
        // If the list is empty on a call, _spriteRenderer is only added to flashSpriteRenderers,
        // so it is tinted from the next call on.
        if (flashSpriteRenderers.Count > 0) {
            spriteRenderers = flashSpriteRenderers;
        }
        else if(_spriteRenderer) {
            flashSpriteRenderers.Add(_spriteRenderer);
        }
        
        foreach (var spriteRenderer in spriteRenderers) {
            spriteRenderer?.material.SetFloat("_FlashAmount", flash ? 1.0f : 0.0f);
        }

        foreach (var rend in _lineRenderers) {
            rend?.material.SetFloat("_FlashAmount", flash ? 1.0f : 0.0f);
        }
    }


    public override void Damage(float damage) {

        if (canTakeDamage == false) {
            return;
        }
        
        health -= damage;
            
        PlayEnemyHitSound(); 
        UpdateHealthBar(health);

        // Death is an else branch, so the hit that first crosses 150 never runs the death steps,
        // even when it takes health to zero or below; they run on a later hit. Example: health 160
        // and damage 200 give -40, which starts only the final phase.
        if (health <= FINAL_PHASE_HEALTH && finalPhaseStarted == false) {
            finalPhaseStarted = true;
            StopCoroutine(_activeAttack);
            StopCoroutine(_attackCoroutine);
            _activeAttack = StartCoroutine(FinalPhaseShot());
        }
        else if (health <= 0 && isDead == false) {
            FadeOutHealthBar();
            StopCoroutine(_activeAttack);
            _finalPhaseShot.StopShotRoutineAndPlayingShot();
            isDead = true;
            Explode();
        }

        // Flash starts only when this component is active and no flash is already running.
        if (isActiveAndEnabled && _isFlashing == false) {
            StartCoroutine(Flash());
        }
    }
    
    public override IEnumerator ExplodeFromParent(GameObject explosionPointsGroup) {
            
            var waitTime = 0.03f;

            HandleScore(600);
                
            FadeOutBossMusic();
            
            StopMoving();
            
            ShrinkTentacles(4);
            
            ReleaseBullets();
            
            _soundManager.PlaySound("Dying");
            
            _bloodEffects2GameObject.SetActive(true);

            var explosionPoints = GetExplosionPointsFromParent(explosionPointsGroup);
            
            // Flicker lasts the death cry's first after-delay plus 0.03 s per explosion point;
            // e.g. 20 points add 0.6 s.
            StartCoroutine(Flicker(_deathCryShot.m_shotList[0].m_afterDelay + explosionPoints.Count * waitTime));
            _deathCryShot.StartShotRoutine();
            yield return new WaitUntil(() => _deathCryShot.shooting == false);

            // The explosion object is detached so that it survives the Destroy below.
            bossExplosion.transform.parent = null;
            bossExplosion.SetActive(true);

            // Waits for the whole explosion sequence before the boss object is destroyed.
            yield return StartCoroutine(_explosionController
                .Explode(_explosionController.explosionPoolMedium, explosionPoints, waitTime, explosionColor));

            Destroy(gameObject);
            
        }


}
