/*
 * Callback contract for banner loading: an error code and message, or the loaded BannerAd.
 */
using UnityEngine;
namespace ByteDance.Union
{
	public interface IBannerAdListener
	{
		void OnError(int code, string message);

		void OnBannerAdLoad(BannerAd ad);
	}
}
