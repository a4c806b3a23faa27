/*
 * Drives four walk flags on an Animator from W, S, A and D each frame. Each held key sets its own
 * flag and clears the other three. The blocks run in the order W, S, A, D, so with several keys
 * held the last one wins: W plus D leaves only "Walk Right" set. With none of the four held, all
 * flags are cleared.
 */
using UnityEngine;

public class AnimationFriend : MonoBehaviour
{
    public Animator mAnimator;
    public Transform target;
    void Start()
    {

    }

    void Update()
    {
        if (Input.GetKey(KeyCode.W))
        {
            mAnimator.SetBool("Walk", true);
            mAnimator.SetBool("Walk Back", false);
            mAnimator.SetBool("Walk Left", false);
            mAnimator.SetBool("Walk Right", false);
        }

        if (Input.GetKey(KeyCode.S))
        {
            mAnimator.SetBool("Walk", false);
            mAnimator.SetBool("Walk Back", true);
            mAnimator.SetBool("Walk Left", false);
            mAnimator.SetBool("Walk Right", false);
        }

        if (Input.GetKey(KeyCode.A))
        {
            // Only the A branch changes the Animator's root rotation, setting it to -90 degrees
            // about X; the other keys leave it as it is.
            mAnimator.rootRotation = Quaternion.Euler(-90, 0, 0);
            mAnimator.SetBool("Walk", false);
            mAnimator.SetBool("Walk Back", false);
            mAnimator.SetBool("Walk Left", true);
            mAnimator.SetBool("Walk Right", false);
        }

        if (Input.GetKey(KeyCode.D))
        {
            mAnimator.SetBool("Walk", false);
            mAnimator.SetBool("Walk Back", false);
            mAnimator.SetBool("Walk Left", false);
            mAnimator.SetBool("Walk Right", true);
        }

        if (!Input.GetKey(KeyCode.W) && !Input.GetKey(KeyCode.S) && !Input.GetKey(KeyCode.A) && !Input.GetKey(KeyCode.D))
        {
            mAnimator.SetBool("Walk", false);
            mAnimator.SetBool("Walk Back", false);
            mAnimator.SetBool("Walk Left", false);
            mAnimator.SetBool("Walk Right", false);
        }
    }
}
