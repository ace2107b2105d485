/*
 * When an animator state exits, moves the parent object to the animated object's world position.
 */
using UnityEngine;

public class OnExit : StateMachineBehaviour
{
  public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
  {
    animator.transform.parent.position = animator.transform.position;
  }
}
