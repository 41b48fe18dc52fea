/*
 * Each frame spins the object by the per-axis degrees per second, all scaled by speed.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {

    public float xRotation = 15;
    public float yRotation = 30;
    public float zRotaiton = 45;

    public float speed = 1f;

	void Update () {

        transform.Rotate(new Vector3(xRotation, yRotation, zRotaiton) * Time.deltaTime * speed);
		
	}
}
