/*
 * Callback contract for native ad loading, passing a Java-side AndroidJavaObject list together
 * with the NativeAd.
 */
using UnityEngine;
namespace ByteDance.Union
{
	public interface INativeAdListener
	{
		void OnError(int code, string message);

		void OnNativeAdLoad(AndroidJavaObject list, NativeAd ad);
	}
}
