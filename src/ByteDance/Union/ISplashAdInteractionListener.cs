/*
 * Callback contract for splash clicks and shows with a type, plus skip and time-over.
 */
using UnityEngine;
namespace ByteDance.Union
{
	public interface ISplashAdInteractionListener
	{
		void OnAdClicked(int type);

		void OnAdShow(int type);

		void OnAdSkip();

		void OnAdTimeOver();
	}
}
