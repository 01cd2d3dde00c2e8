/*
 * Callback contract for splash loading: an error code and message, or the SplashAd.
 */
using UnityEngine;
namespace ByteDance.Union
{
	public interface ISplashAdListener
	{
		void OnError(int code, string message);

		void OnSplashAdLoad(SplashAd ad);
	}
}
