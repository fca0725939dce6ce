/*
 * Touch callbacks for objects: down, up and tap.
 */
using UnityEngine;

namespace Briletec
{
	public interface ITouchableObject
	{
		void OnTouchDown();
		void OnTouchUp();
		void OnTouchTap();
	}
}
