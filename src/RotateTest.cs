using UnityEngine;

/// <summary>
/// Spins this object about its local Z axis at rotateSpeed degrees per second, independent of frame
/// rate.
/// </summary>
public class RotateTest : MonoBehaviour {

	public float rotateSpeed;

	// Update is called once per frame
	void Update () {

		transform.Rotate (new Vector3(0,0,1)*Time.deltaTime*rotateSpeed);
	}
}
