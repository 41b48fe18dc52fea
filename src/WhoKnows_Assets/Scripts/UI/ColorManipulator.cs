/*
 * Cycles the colors of an optional Text, Image and Outline, and skips any of them that is null.
 * Start can give each one a random opaque color. Every few frames Update passes each current color
 * through GetColor, which steps it by the chosen algorithm and returns the next color. GetColor
 * keeps its phase in fields shared by all three targets, so their calls within one Update read and
 * advance the same phase.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorManipulator : MonoBehaviour {

	[Header("Either can be null")]
	public Text text;
	public Outline outline;

	public Image image;

	public bool randomInitialColor = true;

	public enum ColorManipulatorType { UpDown, BackForth };
	public ColorManipulatorType algorithm;

	[Header("Algorith BackForth")]
	public Color32 backForth1;
	public Color32 backForth2;
	private int framCount = 0;
	public int frameSkip = 5;

	int algo0Step = 0;
	bool algo1GoinUp = false;

	// Use this for initialization
	public void Start () {
		// Random.Range with int bounds excludes the upper one, so each channel gets 0 to 254, and
		// alpha is fixed at 255.
		if (randomInitialColor) {
			if(text != null){
				Color32 newColor = new Color32((byte)UnityEngine.Random.Range(0, 255),
				                               (byte)UnityEngine.Random.Range(0, 255),
				                               (byte)UnityEngine.Random.Range(0, 255), 255);
				text.color = newColor;
			}

			if(image != null){
				Color32 newColor = new Color32((byte)UnityEngine.Random.Range(0, 255),
				                               (byte)UnityEngine.Random.Range(0, 255),
				                               (byte)UnityEngine.Random.Range(0, 255), 255);
				image.color = newColor;
			}

			if(outline != null){
				Color32 newColor = new Color32((byte)UnityEngine.Random.Range(0, 255),
				                               (byte)UnityEngine.Random.Range(0, 255),
				                               (byte)UnityEngine.Random.Range(0, 255), 255);
				outline.effectColor = newColor;
			}
		}
	}
	
	// Update is called once per frame
	public void Update () {
		// With frameSkip 5, the first change comes on the seventh frame, and after that one comes
		// every six frames.
		if (framCount > frameSkip) {
			if(text != null){
				Color newColor = GetColor(text.color);
				text.color = newColor;
			}
		
			if(image != null){
				Color newColor = GetColor(image.color);
				image.color = newColor;
			}
		
			if(outline != null){
				Color newColor = GetColor(outline.effectColor);
				outline.effectColor = newColor;
			}

			framCount = 0;
		}
		framCount++;
	}

	public Color GetColor(Color32 color){
		int r = color.r;
		int g = color.g;
		int b = color.b;
		int a = color.a;

		switch (algorithm) {
		case ColorManipulatorType.UpDown:
			// UpDown walks six phases in steps of 5: red up to 255, green down to 0, blue up, red
			// down, green up, blue down, then phase 0 again. Each clamp keeps the value within a
			// byte for the cast below; for example red 252 becomes 257, is clamped to 255 and
			// moves to phase 1.
			switch (algo0Step) {
			case 0:
				r += 5;
				if (r >= 255) {
					r = 255;
					algo0Step ++;
				}
				break;			
			case 1:
				g -= 5;
				if (g <= 0) {
					g = 0;
					algo0Step ++;
				}
				break;			
			case 2:
				b += 5;
				if (b >= 255) {
					b = 255;
					algo0Step ++;
				}
				break;			
			case 3:
				r -= 5;
				if (r <= 0) {
					r = 0;
					algo0Step ++;
				}
				break;			
			case 4:
				g += 5;
				if (g >= 255) {
					g = 255;
					algo0Step ++;
				}
				break;			
			case 5:
				b -= 5;
				if (b <= 0) {
					b = 0;
					algo0Step = 0;
				}
				break;
			}
			break;
		case ColorManipulatorType.BackForth:
			int targetR;
			int targetG;
			int targetB;
			if(algo1GoinUp){
				targetR = backForth2.r;
				targetG = backForth2.g;
				targetB = backForth2.b;
			} else {
				targetR = backForth1.r;
				targetG = backForth1.g;
				targetB = backForth1.b;
			}
			// BackForth moves each channel by 1 toward the current target, and once all three
			// match, the target switches to the other color. Alpha is never changed.
			r = r != targetR ? (r < targetR ? r+1 : r-1) : r;
			g = g != targetG ? (g < targetG ? g+1 : g-1) : g;
			b = b != targetB ? (b < targetB ? b+1 : b-1) : b;

			if(r == targetR && g == targetG && b == targetB)
				algo1GoinUp = !algo1GoinUp;

			break;
		}
		
		Color newColor = new Color32((byte) r, (byte) g, (byte) b, (byte) a);

		return newColor;
	}
}
