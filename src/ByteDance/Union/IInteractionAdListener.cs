/*
 * Callback contract for interaction ad loading: an error, or the loaded InteractionAd.
 */
using UnityEngine;
namespace ByteDance.Union
{
	public interface IInteractionAdListener
	{
		void OnError(int code, string message);

		void OnInteractionAdLoad(InteractionAd ad);
	}
}
