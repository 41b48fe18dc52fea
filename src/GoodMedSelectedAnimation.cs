/*
 * Moves a Text element toward targetPosition while it grows from initialScale toward finalScale
 * and fades from initialAlpha toward finalAlpha, then destroys it. Start fixes a random speed and
 * a random per-frame drift, and Update eases position, scale and alpha each frame until the object
 * is within 100 units of the target.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoodMedSelectedAnimation : MonoBehaviour
{
    public Vector2 targetPosition;
    public float maxSpeed = 10;
    public float minSpeed = 20;
    public float initialScale = 0.3f;
    public float finalScale = 1f;
    public float initialAlpha = 0.7f;
    public float finalAlpha = 1f;

    private float speed;

    private float startTime;

    private float journeyLength;
    private Text text;
    public Color currentColor;

    public Vector2 randomXRange;
    public Vector2 randomYRange;

    float randomX;
    float randomY;
    private void Start()
    {
        startTime = Time.time;
        journeyLength = Vector3.Distance(transform.position, targetPosition);
        text = GetComponent<Text>();
        currentColor.a = initialAlpha;
        text.color = currentColor;
        transform.localScale = new Vector3(initialScale, initialScale, initialScale);

        speed = Random.Range(minSpeed, maxSpeed);

        randomX = Random.Range(randomXRange.x, randomXRange.y);
        randomY = Random.Range(randomYRange.x, randomYRange.y);

    }

    /// <summary>
    /// Each frame lerps from the current values rather than the start values, so the motion eases
    /// out, and fracJourney grows with time while Lerp clamps it at 1. The distance check is taken
    /// before the drift is added.
    /// </summary>
    private void Update()
    {
        // Distance moved equals elapsed time times speed..
        float distCovered = (Time.time - startTime) * speed;

        // Fraction of journey completed equals current distance divided by total distance.
        float fracJourney = distCovered / journeyLength;

        transform.position = Vector3.Lerp(transform.position, targetPosition, fracJourney);
        float scaleLerp = Mathf.Lerp(transform.localScale.x, finalScale, fracJourney);
        transform.localScale = new Vector3(scaleLerp, scaleLerp, scaleLerp);
        currentColor.a = Mathf.Lerp(currentColor.a, finalAlpha, fracJourney);
        text.color = currentColor;

        float dis = Vector2.Distance(targetPosition, transform.position);

        transform.position += new Vector3(randomX, randomY, 0);

        if (dis < 100)
        {
            DestinationReached();
        }
    }

    void DestinationReached()
    {
        Destroy(gameObject);
    }

}
