/*
 * Callback contract for a dislike choice: the picked position and value, or a cancel.
 */
using UnityEngine;
namespace ByteDance.Union
{
	public interface IDislikeInteractionListener
	{
		void OnSelected(int position, string value);

		void OnCancel();
	}
}
