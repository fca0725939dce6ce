using UnityEngine;

/// <summary>
/// Spins the object continuously; speed is in degrees per second, and a negative value reverses the
/// direction.
/// </summary>
public class RotateFish : MonoBehaviour
{
    public int speed = 100;

    // Update is called once per frame
    void Update()
    {
        // Rotating by the negated speed around Vector3.back turns forward; deltaTime keeps the
        // rate frame-independent.
        transform.Rotate(Vector3.back, -speed * Time.deltaTime);
    }
}
