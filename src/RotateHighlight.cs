/*
 * Turns its object around the z axis at 25 degrees a second, independent of frame rate.
 */
using UnityEngine;

namespace Briletec
{
	public class RotateHighlight : MonoBehaviour
	{
		const int Speed = 25;

		private void Update()
		{
			transform.Rotate(Vector3.back, Speed * Time.deltaTime);
		}
	}
}
