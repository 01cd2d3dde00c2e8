/*
 * Callback contract for feed ad loading: an error code and message, or the FeedAd items.
 */
using System.Collections.Generic;
using UnityEngine;
namespace ByteDance.Union
{
	public interface IFeedAdListener
	{
		void OnError(int code, string message);

		void OnFeedAdLoad(IList<FeedAd> ads);
	}
}
