/*
 * Callback contract for express ad loading: an error, or a List of ExpressAd results.
 */
using System.Collections.Generic;
using UnityEngine;
namespace ByteDance.Union
{
	public interface IExpressAdListener
	{
		void OnError(int code, string message);

		void OnExpressAdLoad(List<ExpressAd> ads);
	}
}
