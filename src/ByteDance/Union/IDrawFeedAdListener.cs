/*
 * Callback contract for draw-feed loading: an error, or a list of DrawFeedAd objects.
 */
using System.Collections.Generic;
using UnityEngine;
namespace ByteDance.Union
{
	public interface IDrawFeedAdListener
	{
		void OnError(int code, string message);

		void OnDrawFeedAdLoad(IList<DrawFeedAd> ads);
	}
}
