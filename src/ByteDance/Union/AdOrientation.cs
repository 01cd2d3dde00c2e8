/*
 * Declares the two ad orientations: Vertical is 0 and Horizontal is 1.
 */
using UnityEngine;
namespace ByteDance.Union
{
	public enum AdOrientation
	{
		Vertical,
		Horizontal
	}
}
