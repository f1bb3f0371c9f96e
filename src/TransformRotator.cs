/*
 * Spins the object about its y axis at rotateSpeed degrees per second, using a coroutine that
 * measures elapsed time each frame.
 */
using System.Collections;
using UnityEngine;


public class TransformRotator : MonoBehaviour
{
    public float rotateSpeed = 0.2f;

	void Start () {
		StartCoroutine (RotateMe ());
	}

	IEnumerator RotateMe () {
		var coDeltaTime = Time.time;
		while (true) {
			coDeltaTime = Time.time - coDeltaTime;
			transform.Rotate (Vector3.up * (rotateSpeed * coDeltaTime));
			coDeltaTime = Time.time;
			yield return null;
		}
	}

}
