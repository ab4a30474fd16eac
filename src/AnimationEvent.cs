/*
 * Holds handlers for animation events on this object. Two hide the GameObject, one enables the
 * main menu button, and three clear a bool on the attached Animator.
 */
using UnityEngine;
using FenteDor.UI;


public class AnimationEvent : MonoBehaviour
{
    private static AnimationEvent mAnimationEvent;
    public MainMenuButton mMainMenuButton;

    public static AnimationEvent Instance
    {
        get
        {
            if(mAnimationEvent == null)
            {
                mAnimationEvent = FindObjectOfType<AnimationEvent>();
            }
            return mAnimationEvent;
        }
    }

    public void FireEvent()
    {
        gameObject.SetActive(false);
    }
    public void AnimationEffectEvent()
    {
        gameObject.SetActive(false);
    }
    public void MainMenuStart()
    {
        // mMainMenuButton must be assigned in the inspector, and the menu becomes usable only when
        // the animation reaches this event.
        mMainMenuButton.enabled = true;
    }

    public void FrogLegAnimation()
    {
        transform.GetComponent<Animator>().SetBool("isGround",false);
    }
    public void FrogLegJumpAnimation()
    {
        transform.GetComponent<Animator>().SetBool("isJump", false);
    }
    public void FrogEatAnimation()
    {

        transform.GetComponent<Animator>().SetBool("isFindEnemy", false);
    }

    public void FrogColliderAnimation(int fram)
    {

       
    }

    public void FrogStartEat()
    {
    }
}
