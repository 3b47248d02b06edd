/*
 * Spins the object about its Y axis at velocity degrees per second, independent of frame rate, and
 * Restart resets it to no rotation.
 */
using UnityEngine;

public class ConstantRotation : MonoBehaviour {

    public float velocity = 30.0f;

    public void Restart()
    {
        transform.rotation = Quaternion.identity;
    }

    void Update () {
        transform.Rotate(0, velocity * Time.deltaTime, 0);
	}
}
