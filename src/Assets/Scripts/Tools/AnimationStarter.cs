/*
 * Turns an Animator on after a random delay and flips its bool parameters on request. Start
 * schedules the first enable. Each later DisableAnimator call can schedule the next one, so the
 * enable and disable cycle repeats only while something keeps calling DisableAnimator.
 */
using UnityEngine;

public class AnimationStarter : MonoBehaviour
{
    public string parameterName;
    public Animator animator;

    /// <summary>
    /// Delay bounds in seconds, with x as the minimum and y as the maximum; float Random.Range may
    /// return either end.
    /// </summary>
    public Vector2 randomRangeSecs = new Vector2(5,100);

    public bool enableAtRandom;

    public bool repeateEnableAtRandom;
	
    private float nextRandomTime;

    // Use this for initialization
    public void Start () {
        

        if(enableAtRandom)
        {
            nextRandomTime = Random.Range(randomRangeSecs.x, randomRangeSecs.y);
            // Invoke finds the method by its name string, so renaming EnableAimator stops this
            // call from working without any compile error.
            Invoke("EnableAimator", nextRandomTime);
        }
    }

    public void ToggleAnimation()
    {
        if(animator != null)
        {
            // Reads the current value and writes its opposite, so false becomes true; with a null
            // animator nothing happens.
            bool active = animator.GetBool(parameterName);
            animator.SetBool(parameterName, !active);
        }
    }

    public void EnableAimator()
    {
        animator.enabled = true;
    }

    public void DisableAnimator()
    {

        animator.enabled = false;

        if (repeateEnableAtRandom)
        {
            nextRandomTime = Random.Range(randomRangeSecs.x, randomRangeSecs.y);
            Invoke("EnableAimator", nextRandomTime);
        }
    }

    public void SetParemeter(bool val)
    {
        animator.SetBool(parameterName, val);
    }

    public void ToogleAnimation(string parameter)
    {
        if (animator != null)
        {
            bool active = animator.GetBool(parameter);
            animator.SetBool(parameter, !active);
        }
    }
   
}
