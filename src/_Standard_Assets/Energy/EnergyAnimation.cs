/*
 * Flies an object toward targetPosition and destroys it once it is within 100 units. Each frame it
 * lerps from its current position by a fraction that grows with elapsed time times a randomly
 * picked speed, so it closes in faster over time. It grows its scale toward finalScale the same
 * way, then adds a fixed random offset chosen in Start.
 */
using UnityEngine;

public class EnergyAnimation : MonoBehaviour {

	public Vector2 targetPosition;

	public float maxSpeed = 10.0f;
	public float minSpeed = 20.0f;
	private float speed;

	public float initialScale = 0.3f;
	public float finalScale = 1.0f;

	public float initialAlpha = 0.7f;
	public float finalAlpha = 1.0f;

	private float startTime;
	private float journeyLength;

	public Vector2 randomXRange;
	public Vector2 randomYRange;

	private float randomX;
	private float randomY;

	void Start () {
		startTime = Time.time;
		journeyLength = Vector3.Distance(this.transform.position, targetPosition); 

		this.transform.localScale = new Vector3 (initialScale, initialScale, initialScale);
		speed = UnityEngine.Random.Range (minSpeed, maxSpeed);
		

		randomX = UnityEngine.Random.Range (randomXRange.x, randomXRange.y);
		randomY = UnityEngine.Random.Range (randomYRange.x, randomYRange.y);
	}
	
	void Update () {
		
		float distCovered = (Time.time - startTime) * speed;
		float fractionOfJourney = distCovered / journeyLength;

		this.transform.position = Vector3.Lerp(this.transform.position, targetPosition, fractionOfJourney);
		float nextScaleVal = Mathf.Lerp (this.transform.localScale.x, finalScale, fractionOfJourney);
		this.transform.localScale = new Vector3 (nextScaleVal, nextScaleVal, nextScaleVal);

		
		// Distance is measured before the offset is added, so the 100-unit check uses the lerped
		// position.
		float distance = Vector2.Distance (targetPosition, this.transform.position);
		this.transform.position += new Vector3 (randomX, randomY, 0);

		if(distance < 100){
			DestinationReached();
		}
	}

	private void DestinationReached(){
		Destroy(this.gameObject);
	}
}
