/*
 * Sizes a UI RectTransform along one axis to the fraction currentValue/maxValue of the size it had
 * when Start ran.
 */
using UnityEngine;

public class ThermometerController : MonoBehaviour {

	public RectTransform thermometer;

	public bool isVerticle = true;

	public bool useAbsoluteValue= true;

	private float originalSizeDeltaY;
	private float originalSizeDeltaX;
	// Use this for initialization
	public void Start () {
	
		originalSizeDeltaX = thermometer.sizeDelta.x;
		originalSizeDeltaY = thermometer.sizeDelta.y;
	}

	/// <summary>
	/// Start must run first so the full size is recorded. Example: vertical, height 200, value -30
	/// (made 30 by useAbsoluteValue), max 60 gives 100.
	/// </summary>
	public void ManipulaterMeter(float currentValue, float maxValue){
		if (currentValue < 0 && useAbsoluteValue) {
			currentValue *= -1;	
		}

		float sizeVal = (isVerticle ? originalSizeDeltaY : originalSizeDeltaX)
						 * currentValue / maxValue;
		thermometer.SetSizeWithCurrentAnchors((isVerticle ? RectTransform.Axis.Vertical : RectTransform.Axis.Horizontal), sizeVal);
	}

	
}
