/*
 * Oscillates an object's rotation, scale and local position, each enabled separately and each able
 * to wait a random number of frames before starting. Start turns the inspector speeds and limits
 * into running state: direction flags, mirrored rotation limits, the starting scale and absolute
 * position bounds. Every Update moves each active axis by speed times deltaTime times a
 * multiplier, and reverses that axis when it passes its limit in its current direction.
 * Translation can also ease its speed near the bounds.
 */
using UnityEngine;

public class Wiggle : MonoBehaviour {

	[Header("Roation")]
	public bool applyRoation = false;
	public float xRotationSpeed;
	public float yRotationSpeed;
	public float zRotationSpeed;

	/// <summary>
	/// These are the signed rotation rates actually applied. Their sign flips at each limit, and
	/// the inspector speeds stay as set.
	/// </summary>
	private float xRotator;
	private float yRotator;
	private float zRotator;

	private bool xIncreasing = true;
	private bool yIncreasing = true;
	private bool zIncreasing = true;


	public float maxXRotation;
	public float maxYRotation;
	public float maxZRotation;
	/// <summary>
	/// Mirrors of the max rotations, set in Start, so rotation swings between -max and +max
	/// degrees.
	/// </summary>
	private float minXRotation;
	private float minYRotation;
	private float minZRotation;

	public float overalRotationSpeedMult = 1;

	public int rotationRandomFrameStart = 0;
	private int rotationRandomCount = 0;
	private bool rotationRandomStart = false;

	[Header("Scale")]
	public bool applyScale = false;
	public float xScaleSpeed;
	public float yScaleSpeed;
	public float zScaleSpeed;

	/// <summary>
	/// Set in Start, so an axis bounces only if its speed is nonzero and its limit is positive.
	/// </summary>
	private bool scaleX = false;
	private bool scaleY = false;
	private bool scaleZ = false;

	private bool scaleXIncreasing = true;
	private bool scaleYIncreasing = true;
	private bool scaleZIncreasing = true;

	private Vector3 initialScale;
	public float maxXScaleDif;
	public float maxYScaleDif;
	public float maxZScaleDif;

	public float overalScaleSpeedMult = 1;

	public int scaleRandomFrameStart = 0;
	private int scaleRandomCount = 0;
	private bool scaleRandomStart = false;

	[Header("Translate")]
	public bool translate = false;
	public bool lerp = false;
	/// <summary>
	/// Fractions of the full travel span (twice the max offset): the first sets where easing
	/// begins, the second where its lowest speed takes over.
	/// </summary>
	public float initiateLerpAtPercentage;
	public float stopLerpAtPercentage;
	private float initiateLerpX;
	private float initiateLerpY;
	private float initiateLerpZ;
	private float stopLerpX;
	private float stopLerpY;
	private float stopLerpZ;


	public float xTranslateSpeed;
	public float yTranslateSpeed;
	public float zTranslateSpeed;

	private bool translateX = false;
	private bool translateY = false;
	private bool translateZ = false;

	private bool translateXIncreasing = true;
	private bool translateYIncreasing = true;
	private bool translateZIncreasing = true;

	/// <summary>
	/// Absolute local-position bounds: the Start position plus and minus each max offset, not
	/// differences.
	/// </summary>
	private Vector3 maxTranslateDif;
	private Vector3 minTranslateDif;
	public float maxXTranslateDif;
	public float maxYTranslateDif;
	public float maxZTranslateDif;

	public float overalTranslateSpeedMult = 1;

	public int translateRandomFrameStart = 0;
	private int translateRandomCount = 0;
	private bool translateRandomStart = false;
	// Use this for initialization
	public void Start () {
		
		xRotator = xRotationSpeed;
		yRotator = yRotationSpeed;
		zRotator = zRotationSpeed;
		// A negative speed starts the axis moving down, so its first reversal happens at the lower
		// limit.
		xIncreasing = xRotationSpeed > 0;
		yIncreasing = yRotationSpeed > 0;
		zIncreasing = zRotationSpeed > 0;

		minXRotation = maxXRotation * -1;
		minYRotation = maxYRotation * -1;
		minZRotation = maxZRotation * -1;

		scaleX = xScaleSpeed != 0 && maxXScaleDif > 0;
		scaleY = yScaleSpeed != 0 && maxYScaleDif > 0;
		scaleZ = zScaleSpeed != 0 && maxZScaleDif > 0;

		scaleXIncreasing = xScaleSpeed > 0;
		scaleYIncreasing = yScaleSpeed > 0;
		scaleZIncreasing = zScaleSpeed > 0;

		translateX = xTranslateSpeed != 0 && maxXTranslateDif > 0;
		translateY = yTranslateSpeed != 0 && maxYTranslateDif > 0;
		translateZ = zTranslateSpeed != 0 && maxZTranslateDif > 0;
		
		translateXIncreasing = xTranslateSpeed > 0;
		translateYIncreasing = yTranslateSpeed > 0;
		translateZIncreasing = zTranslateSpeed > 0;

		if (lerp) {
			if(translateX){
				// Example: maxXTranslateDif 10, initiate 0.25 and stop 0.05 give a span of 20, an
				// initiateLerpX of 5 and a stopLerpX of 1.
				initiateLerpX = maxXTranslateDif * 2.0f * initiateLerpAtPercentage; 
				stopLerpX = maxXTranslateDif * 2.0f * stopLerpAtPercentage;
			}

			if(translateY){
				initiateLerpY = maxYTranslateDif * 2.0f * initiateLerpAtPercentage; 
				stopLerpY = maxYTranslateDif * 2.0f * stopLerpAtPercentage;
			}

			if(translateZ){
				initiateLerpZ = maxZTranslateDif * 2.0f * initiateLerpAtPercentage; 
				stopLerpZ = maxZTranslateDif * 2.0f * stopLerpAtPercentage;
			}
		}


		// Scale and position limits are fixed relative to the transform as it is when Start runs.
		initialScale = new Vector3 (transform.localScale.x,
								    transform.localScale.y,
									transform.localScale.z);

		maxTranslateDif = new Vector3 (transform.localPosition.x + maxXTranslateDif,
									 transform.localPosition.y + maxYTranslateDif,
									 transform.localPosition.z + maxZTranslateDif);

		minTranslateDif = new Vector3 (transform.localPosition.x - maxXTranslateDif,
									 transform.localPosition.y - maxYTranslateDif,
									 transform.localPosition.z - maxZTranslateDif);

		scaleRandomStart = (scaleRandomFrameStart > 0);
		rotationRandomStart = (rotationRandomFrameStart > 0);
		translateRandomStart = (translateRandomFrameStart > 0);
		// Random.Range with ints excludes the upper bound, so a setting of 10 becomes 0 to 9. The
		// counting in Update then holds the effect back for 1 to 10 frames.
		if (scaleRandomStart) {
			scaleRandomFrameStart = UnityEngine.Random.Range (0, scaleRandomFrameStart);
		}
		if (rotationRandomStart) {
			rotationRandomFrameStart = UnityEngine.Random.Range (0, rotationRandomFrameStart);
		}
		if (translateRandomStart) {
			translateRandomFrameStart = UnityEngine.Random.Range (0, translateRandomFrameStart);
		}
	}
	
	// Update is called once per frame
	public void Update () {

		if (applyRoation) {
			// While the delay runs the effect is skipped entirely, and the counter ends the delay
			// once it passes the chosen frame count.
			if (rotationRandomStart) {
				rotationRandomCount++;
				rotationRandomStart = rotationRandomCount <= rotationRandomFrameStart;
			} else {
				Vector3 eulerRot = transform.eulerAngles;
				// eulerAngles come back in the range 0 to 360, so angles above 180 are mapped to
				// negative values for comparison with the -max to +max limits; for example 350
				// becomes -10.
				float eulerRot_x = (eulerRot.x > 180) ? eulerRot.x - 360 : eulerRot.x;
				float eulerRot_y = (eulerRot.y > 180) ? eulerRot.y - 360 : eulerRot.y;
				float eulerRot_z = (eulerRot.z > 180) ? eulerRot.z - 360 : eulerRot.z;

				if (xRotationSpeed != 0) {
					// The direction flag stops the sign from flipping again on later frames while
					// the angle is still beyond the limit.
					if (eulerRot_x >= maxXRotation && xIncreasing) {
						xRotator *= -1;
						xIncreasing = false;
					} else if (eulerRot_x <= minXRotation && !xIncreasing) {
						xRotator *= -1;
						xIncreasing = true;
					}
				}

				if (yRotationSpeed != 0) {
					if (eulerRot_y >= maxYRotation && yIncreasing) { 
						yRotator *= -1;
						yIncreasing = false;
					} else if (eulerRot_y <= minYRotation && !yIncreasing) {
						yRotator *= -1;
						yIncreasing = true;
					}
				}

				if (zRotationSpeed != 0) {
					if (eulerRot_z >= maxZRotation && zIncreasing) {
						zRotator *= -1;
						zIncreasing = false;
					} else if (eulerRot_z <= minZRotation && !zIncreasing) {
						zRotator *= -1;
						zIncreasing = true;
					}
				}

				// Rotate works in local space by default, so the rates turn the object about its
				// own axes.
				transform.Rotate (new Vector3 (xRotator, yRotator, zRotator) * Time.deltaTime * overalRotationSpeedMult);
			}
		}

		if (applyScale) {
			if (scaleRandomStart) {
				scaleRandomCount++;
				scaleRandomStart = scaleRandomCount <= scaleRandomFrameStart;
			} else {
				Vector3 curScale = transform.localScale;
				if (scaleX) {
					// The limits are the initial scale plus and minus the max difference. The sign
					// of the public speed field itself is flipped, so its inspector value changes
					// while running.
					if (curScale.x > (initialScale.x + maxXScaleDif) && scaleXIncreasing) {
						xScaleSpeed *= -1;
						scaleXIncreasing = false;
					} else if (curScale.x < (initialScale.x - maxXScaleDif) && !scaleXIncreasing) {
						xScaleSpeed *= -1;
						scaleXIncreasing = true;
					}
				}

				if (scaleY) {
					if (curScale.y > (initialScale.y + maxYScaleDif) && scaleYIncreasing) {
						yScaleSpeed *= -1;
						scaleYIncreasing = false;
					} else if (curScale.y < (initialScale.y - maxYScaleDif) && !scaleYIncreasing) {
						yScaleSpeed *= -1;
						scaleYIncreasing = true;
					}
				}

				if (scaleZ) {
					if (curScale.z > (initialScale.z + maxZScaleDif) && scaleZIncreasing) {
						zScaleSpeed *= -1;
						scaleZIncreasing = false;
					} else if (curScale.z < (initialScale.z - maxZScaleDif) && !scaleZIncreasing) {
						zScaleSpeed *= -1;
						scaleZIncreasing = true;
					}
				}

				// The step is added on all three axes, so an axis whose scale flag is false is
				// never reversed and keeps moving at its speed.
				transform.localScale = new Vector3 (curScale.x + (xScaleSpeed * Time.deltaTime * overalScaleSpeedMult),
	                                           curScale.y + (yScaleSpeed * Time.deltaTime * overalScaleSpeedMult),
	                                           curScale.z + (zScaleSpeed * Time.deltaTime * overalScaleSpeedMult));
			}
		}

		if (translate) {
			if (translateRandomStart) {
				translateRandomCount++;
				translateRandomStart = translateRandomCount <= translateRandomFrameStart;
			} else {
				Vector3 curPos = transform.localPosition;

				// Translation uses the same default: an axis that is not enabled moves at its raw
				// speed without bouncing.
				float xChange = xTranslateSpeed;
				float yChange = yTranslateSpeed;
				float zChange = zTranslateSpeed;

				if (translateX) {
					if (curPos.x > maxTranslateDif.x && translateXIncreasing) {
						xTranslateSpeed *= -1;
						translateXIncreasing = false;
					} else if (curPos.x < minTranslateDif.x && !translateXIncreasing) {
						xTranslateSpeed *= -1;
						translateXIncreasing = true;
					}

					// Read after any reversal, so the eased value below uses the new direction.
					xChange = xTranslateSpeed;

					if (lerp) {
						// Within initiateLerpX of a bound, the speed is scaled by the distance to
						// the bound over initiateLerpX, whichever way the axis is moving, and
						// stopLerpX/initiateLerpX is the lowest factor. With the numbers above,
						// the factor is 0.6 at 3 from the top and stays at 0.2 within 1. That
						// floor lets the axis cross the bound and reverse instead of creeping
						// toward it.
						if (curPos.x > maxTranslateDif.x - initiateLerpX) {
							if (curPos.x > maxTranslateDif.x - stopLerpX) {
								xChange = xTranslateSpeed * stopLerpX / initiateLerpX;
							} else {
								xChange = xTranslateSpeed * (maxTranslateDif.x - curPos.x) / initiateLerpX;
							}
						} else if (curPos.x < minTranslateDif.x + initiateLerpX) {
							if (curPos.x < minTranslateDif.x + stopLerpX) {
								xChange = xTranslateSpeed * stopLerpX / initiateLerpX;
							} else {
								xChange = xTranslateSpeed * (curPos.x - minTranslateDif.x) / initiateLerpX;
							}
						}
					}
				}

				// Y repeats the X logic with its own bounds and easing distances.
				if (translateY) {
					if (curPos.y > maxTranslateDif.y && translateYIncreasing) {
						yTranslateSpeed *= -1;
						translateYIncreasing = false;
					} else if (curPos.y < minTranslateDif.y && !translateYIncreasing) {
						yTranslateSpeed *= -1;
						translateYIncreasing = true;
					}

					yChange = yTranslateSpeed;

					if (lerp) {
						if (curPos.y > maxTranslateDif.y - initiateLerpY) {
							if (curPos.y > maxTranslateDif.y - stopLerpY) {
								yChange = yTranslateSpeed * stopLerpY / initiateLerpY;
							} else {
								yChange = yTranslateSpeed * (maxTranslateDif.y - curPos.y) / initiateLerpY;
							}
						} else if (curPos.y < minTranslateDif.y + initiateLerpY) {
							if (curPos.y < minTranslateDif.y + stopLerpY) {
								yChange = yTranslateSpeed * stopLerpY / initiateLerpY;
							} else {
								yChange = yTranslateSpeed * (curPos.y - minTranslateDif.y) / initiateLerpY;
							}
						}
					}
				}

				// Z repeats the X logic as well.
				if (translateZ) {
					if (curPos.z > maxTranslateDif.z && translateZIncreasing) {
						zTranslateSpeed *= -1;
						translateZIncreasing = false;
					} else if (curPos.z < minTranslateDif.z && !translateZIncreasing) {
						zTranslateSpeed *= -1;
						translateZIncreasing = true;
					}

					zChange = zTranslateSpeed;

					if (lerp) {
						if (curPos.z > maxTranslateDif.z - initiateLerpZ) {
							if (curPos.z > maxTranslateDif.z - stopLerpZ) {
								zChange = zTranslateSpeed * stopLerpZ / initiateLerpZ;
							} else {
								zChange = zTranslateSpeed * (maxTranslateDif.z - curPos.z) / initiateLerpZ;
							}
						} else if (curPos.z < minTranslateDif.z + initiateLerpZ) {
							if (curPos.z < minTranslateDif.z + stopLerpZ) {
								zChange = zTranslateSpeed * stopLerpZ / initiateLerpZ;
							} else {
								zChange = zTranslateSpeed * (curPos.z - minTranslateDif.z) / initiateLerpZ;
							}
						}
					}
				}

				// The eased changes are scaled like rotation and scale: per second, times the
				// overall multiplier.
				transform.localPosition = new Vector3 (curPos.x + (xChange * Time.deltaTime * overalTranslateSpeedMult),
				                                       curPos.y + (yChange * Time.deltaTime * overalTranslateSpeedMult), 
				                                       curPos.z + (zChange * Time.deltaTime * overalTranslateSpeedMult));
			}
		}
	}
}
