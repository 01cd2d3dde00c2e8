/*
 * Callback contract for banner clicks and shows, each passing an integer type.
 */
using UnityEngine;
namespace ByteDance.Union
{
	public interface IBannerAdInteractionListener
	{
		void OnAdClicked(int type);

		void OnAdShow(int type);
	}
}
