/*
 * Keeps the displayed score multiplier. A local spin result can raise or reset it at once, and the
 * server's value later overwrites it through the integer overload, which also turns the star
 * particles on at x5 and above. The value before each change is kept for GetLastMultiplier.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplierController : MonoBehaviour
{
    public Animator animator;
    public Text textValue;
    public float currentMultiplier = 1.0f;
    public float multiplierIncrement = 1.0f;
    /// <summary>
    /// -1 means no multiplier has been recorded yet.
    /// </summary>
    private float lastMultiplier = -1.0f;

    private Color defaultColor;
    private AudioController audioController;

    public 
    void Start()
    {
        audioController = GameManager.instance.audioController;
        defaultColor = textValue.color;
    }

    /// <summary>
    /// GOOD adds multiplierIncrement, e.g. 3.00 becomes 4.00; BAD resets to 1, animating only if it
    /// was not already 1; any other type leaves it unchanged but still records lastMultiplier.
    /// </summary>
    public float UpdateMultiplier(SpinnerController.SpinnerType spinnerType)
    {
        lastMultiplier = currentMultiplier;
        switch (spinnerType)
        {
            case SpinnerController.SpinnerType.GOOD:

                currentMultiplier += multiplierIncrement;
                animator.enabled = true;

                break;
            case SpinnerController.SpinnerType.BAD:

                if (currentMultiplier != 1)
                {
                    currentMultiplier = 1;
                    animator.enabled = true;
                }

                break;
        }

        textValue.text = currentMultiplier.ToString("0.00");
        return currentMultiplier;
    }

    public float UpdateMultiplier(int newValue)
    {
        if (newValue != currentMultiplier)
        {
            animator.enabled = true;
        }
        // On the first call lastMultiplier takes the new value, so last and current match.
        if (lastMultiplier < 0.0f)
        {
            lastMultiplier = newValue;
        } else
        {
            lastMultiplier = currentMultiplier;
        }
        currentMultiplier = newValue;
        textValue.text = currentMultiplier.ToString("0.00");

        // Show particle  with multiplier x5+
        if (currentMultiplier >= 5 && !GameManager.instance.starEmission.enabled)
        {
            Debug.Log("here");
            GameManager.instance.starEmission.enabled = true;
            GameManager.instance.starParticles.Play(); // Play particle when x5+
        }
        else if (currentMultiplier < 5 && GameManager.instance.starEmission.enabled)
        {
            // Turn of particle effect can activate, but must be off when multi < x5
            GameManager.instance.starEmission.enabled = false;
        }
        return currentMultiplier;
    }

    public float GetMutliplier()
    {
        return currentMultiplier;
    }
    public float GetLastMultiplier()
    {
        return lastMultiplier;
    }

    public void ResetSettings()
    {
        animator.enabled = false; 
    }
}
