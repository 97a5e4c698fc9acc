/*
 * Wraps the Animator in an AnimatorManager keyed by AnimatorParam and sets the attack parameter
 * true on Start.
 */
using UnityEngine;

public class KnightController : MonoBehaviour
{
    private enum AnimatorParam { speed, atk_speed, attack, run }
    private enum MotionState { Idle, Walk, Run, Attack, Hit, Jump }

    private Animation.AnimatorManager<AnimatorParam> _mAnimator;
    private MotionState currentState;

    private void Start()
    {
        _mAnimator = new Animation.AnimatorManager<AnimatorParam>(GetComponent<Animator>());
        _mAnimator.SetValue(AnimatorParam.attack, true);
    }

    private void Update()
    {

    }

    public void Hit()
    {
        // Clears the attack flag set in Start, so another attack needs it set true again.
        _mAnimator.SetValue(AnimatorParam.attack, false);
        Debug.Log("Knight Hit!");
    }

    public void FootR()
    {
        
    }

    public void FootL()
    {

    }
}
