/*
 * Each frame places this object at the target's screen-space position plus a pixel offset, so a
 * screen-space element follows a world object.
 */
using UnityEngine;

public class ObjectUIMagnet : MonoBehaviour {

    public Transform targetObject;

    public float offsetX;
    public float offsetY;

    public float fixedZPosition;

	public void Update () {

        if(targetObject != null)
        {
            Vector3 pos = Camera.main.WorldToScreenPoint(targetObject.position);
            pos.x += offsetX;
            pos.y += offsetY;
            // WorldToScreenPoint returns depth in z, which is replaced with a fixed value.
            pos.z = fixedZPosition;

            transform.position = pos;
        }
        
	}
}
