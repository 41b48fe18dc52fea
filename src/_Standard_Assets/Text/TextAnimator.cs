/*
 * Tweens a Text object's local position, scale and color from their Start values to set targets
 * over animationDuration seconds, then destroys its GameObject. currentTime serves as a normalized
 * progress value from 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextAnimator : MonoBehaviour {

	public float animationDuration = 2f;
	Text text;
	float currentTime;

	[Header("Position")]
	public bool changePosition = false;
	public int finalXPositionDisplacement;
	public int finalYPositionDisplacement;
	Vector3 finalPosition;

	[Header("Color")]
	public bool changeColor = false;
	public Color finalColor;

	[Header("Scale")]
	public bool changeScale = false;
	public Vector3 finalScale = Vector3.one;

	Vector3 initialPosition;
	Vector3 initialScale;

	Vector3 initialColor;
	float initialAlpha;

	void Start () {
		if (text == null) {
			text = this.GetComponent<Text>();
		}
		initialPosition = transform.localPosition;
		initialScale = transform.localScale;


		initialColor = new Vector3 (text.color.r, text.color.g, text.color.b);
		initialAlpha = text.color.a;


		// finalPosition is the Start position offset by the whole-number displacements.
		finalPosition = new Vector3 (transform.localPosition.x + finalXPositionDisplacement,
									 transform.localPosition.y + finalYPositionDisplacement,
									 transform.localPosition.z);
	}
	
	void Update () {
		if (currentTime < 1) {
			// Example: a duration of 2 at 60 frames per second adds about 0.0083 per frame, about
			// 120 frames in all. Lerp clamps its t, so a last step past 1 lands exactly on the
			// target, and the object is destroyed on the frame after.
			currentTime += Time.deltaTime / animationDuration;
			if(changePosition){
				transform.localPosition = Vector3.Lerp(initialPosition, finalPosition, currentTime); 
			}

			if(changeScale){
				transform.localScale = Vector3.Lerp(initialScale, finalScale, currentTime);
			}

			if(changeColor){
				Vector3 interpolatedColor = Vector3.Lerp (initialColor, new Vector3 (finalColor.r, finalColor.g, finalColor.b), currentTime);
				Color newColor = new Color(interpolatedColor.x, interpolatedColor.y, interpolatedColor.z, Mathf.Lerp (initialAlpha, finalColor.a, currentTime));
				text.color = newColor;
			}

		} else {
			DestinationReached();
		}
	}

	void DestinationReached(){
		Destroy(gameObject);
	}

	/// <summary>
	/// If this is called before Start runs, Start re-reads text.color afterward, so the color tween
	/// begins from the color passed here.
	/// </summary>
	public void Initialize(string textVal, Color color){
		if (text == null) {
			text = this.GetComponent<Text>();
		}

		initialColor = new Vector3 (text.color.r, text.color.g, text.color.b);
		initialAlpha = text.color.a;

		text.text = textVal;
		text.color = color;
	}
}
