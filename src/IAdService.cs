/*
 * Ad service contract: check for and show rewarded videos per placement, with outcomes raised
 * through OnAdResult.
 */
using System;

namespace Briletec
{
	public interface IAdService
	{
		event Action<AdResult, string> OnAdResult;
		
		bool IsRewardedVideoAvalible(string placementId);
		void ShowRewardedVideo(string placementId);
	}
}
