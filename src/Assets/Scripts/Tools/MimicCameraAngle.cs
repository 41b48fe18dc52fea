/*
 * Each frame turns the object to face the main camera. The up vector comes from the object's own
 * up, its parent's up, or world up, in that priority.
 */
using UnityEngine;

public class MimicCameraAngle : MonoBehaviour {

    /// <summary>
    /// If both flags are true, maintainLocalUp wins because its branch returns first;
    /// maintainParentUp requires the object to have a parent.
    /// </summary>
    [Header("Only one can be true")]
	public bool maintainLocalUp = true;
    public bool maintainParentUp;
	

	// Update is called once per frame
	void Update () {

        if (maintainLocalUp)
        {
            transform.LookAt(Camera.main.transform.position, transform.up);
            return;
        }

        if (maintainParentUp)
        {
            transform.LookAt(Camera.main.transform.position, transform.parent.up);
            return;
        }

        transform.LookAt(Camera.main.transform.position, Vector3.up);
        
	}
}
