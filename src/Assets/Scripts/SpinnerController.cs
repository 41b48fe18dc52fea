/*
 * Drives one spinner's dollar display. GenerateValue draws a random amount, DisplayMultiplier sets
 * a target of that amount times a multiplier, and Update then steps the shown number toward that
 * target once per frame until it reaches it. StartAnimation turns on the attached rotation and
 * wiggle components.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinnerController : MonoBehaviour
{
    public int multiplier = 100;
    public enum SpinnerType {GOOD, MED, BAD};
    public SpinnerType spinnerType;
    public Vector2 spinnerRange;
    public Text textValue;
    public GameObject multiplierContainer;
    public Text multiplierTextValue;
    public Rotator[] rotators;
    public Wiggle[] wiggles;
    int value;
    bool updatingValue;
    bool negativeValue;
    int currentValue;
    int targetValue;
    int updateValueIncrement;

    public void Update() 
    {
        if(updatingValue)
        {
            if(currentValue != targetValue)
            {
                if(negativeValue == true)
                {
                    // Clamps to the target, so stepping past it never shows on screen.
                    currentValue = currentValue + updateValueIncrement <= targetValue ? targetValue : currentValue + updateValueIncrement; 
                }
                else
                {
                    currentValue = currentValue + updateValueIncrement >= targetValue ? targetValue : currentValue + updateValueIncrement; 
                }
            }
            else
            {
                // The flag clears one frame after the target is reached, and DisplayValue still
                // runs on that frame.
                updatingValue = false;
            }

            DisplayValue(currentValue);
        }    
    }

    public void GenerateValue()
    {
        // The float result of Random.Range is truncated to an int before scaling. For example,
        // with a range of (1,5), a draw of 3.7 becomes 3, times 100 gives 300.
        value = (int)Random.Range(spinnerRange.x, spinnerRange.y) * multiplier;
    }

    public int GetValue()
    {
        return value;
    }

    public void DisplayValue()
    {
        textValue.text = "$" + value;
    }

    public void DisplayValue(int value)
    {
        textValue.text = "$" + value;
    }

    public void DisplayMultiplier(float multValue)
    {
        multiplierContainer.SetActive(true);
        multiplierTextValue.text = multValue.ToString("0.00");
        targetValue = (int)Mathf.Round(value * multValue);
        // One hundredth of the change, so the count takes about 100 frames. For example, 300 with
        // a multiplier of 1.5 targets 450 with steps of 1, while 300 with 1.2 targets 360: 60/100
        // is 0, so the step becomes 1.
        updateValueIncrement = (targetValue - value)/100;
        if(updateValueIncrement == 0)
        {
            // When the target equals the value the step is -1, and Update stops on its first
            // frame.
            updateValueIncrement = targetValue > value ? 1 : -1;
        }
        currentValue = value;

        negativeValue = false;
        if(updateValueIncrement < 0)
        {
            negativeValue = true;
        }

        updatingValue = true;
    }

    public void StartAnimation()
    {
        foreach(Rotator rotator in rotators)
        {
            rotator.enabled = true;
        }

        foreach(Wiggle wiggle in wiggles)
        {
            wiggle.enabled = true;
        }
    }
}
