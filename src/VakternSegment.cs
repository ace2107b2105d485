/*
 * Segment enemy that flies in along an animation curve and, when its parent starts it, explodes in
 * turn across given points, then hides its sprite and shows a flesh object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VakternSegment : Enemy
{
    MoveToAnimationCurve _moveToAnimationCurve;

    public GameObject _flesh;
    
    public override void Init()
    {
        _moveToAnimationCurve = GetComponent<MoveToAnimationCurve>();
    }

    public IEnumerator FlyIn()
    {
        yield return _moveToAnimationCurve.MoveToPoint(gameObject, true);
        
        // The sound manager is searched from the great-grandparent down, so the segment must sit
        // three levels below that object.
        var soundManager = transform.parent.parent.parent.gameObject.GetComponentInChildren<SoundManager>();
        if (soundManager)
        {
            soundManager.PlaySound("Shot 3");
        }
    }

    public override IEnumerator ExplodeFromParent(GameObject explosionPointsGroup)
    {
        DisableColliders();
        List<Transform> explosionPoints = GetExplosionPointsFromParent(explosionPointsGroup);
        // Flicker lasts as long as the staggered explosions, e.g. 5 points take 5 times
        // EXPLOSION_DELAY.
        StartCoroutine(Flicker(explosionPoints.Count * EXPLOSION_DELAY));

        yield return StartCoroutine(_explosionController.Explode(
            _explosionController.explosionPoolSmall,
            explosionPoints,
            EXPLOSION_DELAY,
            explosionColor));

        _spriteRenderer.enabled = false;
        _flesh.SetActive(true);
    }
}
