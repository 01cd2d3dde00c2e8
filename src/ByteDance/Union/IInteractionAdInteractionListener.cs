/*
 * Callback contract for an interaction ad being clicked, shown or dismissed, with no arguments.
 */
using UnityEngine;
namespace ByteDance.Union
{
	public interface IInteractionAdInteractionListener
	{
		void OnAdClicked();

		void OnAdShow();

		void OnAdDismiss();
	}
}
