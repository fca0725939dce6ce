/*
 * Spins its object around the back axis at Speed degrees per second, starting from a random angle.
 */
using UnityEngine;

public class LoadingBlockerRotateCircle : MonoBehaviour {
	public float Speed = -100f;


    void Awake() {
        // Begin random rotate
        transform.Rotate(Vector3.back, Random.value*360f);
    }

    void Update() {
        transform.Rotate(Vector3.back, Speed * Time.deltaTime);
    }
	
}
