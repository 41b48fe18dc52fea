/*
 * Orbits the object around the pivot at rotateSpeed degrees per second.
 */
using UnityEngine;

public class RotateAroundPivot : MonoBehaviour {

    public GameObject pivot;
    public float rotateSpeed = 5f;

    public bool maintainX;
    public bool maintainY;
    public bool maintainZ;

	void Update () {

        // Each true flag zeroes that axis component, so setting only maintainY gives an axis of
        // (1, 0, 1).
        transform.RotateAround(pivot.transform.position, new Vector3(maintainX ? 0 : 1, maintainY ? 0 : 1, maintainZ ? 0 : 1), rotateSpeed * Time.deltaTime);
		
	}
}
