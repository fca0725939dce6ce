/*
 * Claims a pending quest reward: the quest is closed first, then at most one reward signal fires.
 */
using UnityEngine;
using UnityEngine.Serialization;
using Zenject;

namespace Briletec
{
	public class ClaimQuestRewardSignal : Signal<QuestVO, ClaimQuestRewardSignal>
	{
	}

	public class ClaimQuestRewardHandler
	{
		[Inject] private QuestService questService;
		[Inject] private OpenGachaBoxSignal openGachaBoxSignal;
		[Inject] private UnlockFishgroundSignal unlockFishgroundSignal;

		public void Execute(QuestVO questVO)
		{
			if (questVO.QuestStatus != QuestStatusEnum.REWARD_PENDING)
			{
				return;
			}

			questService.CloseQuest(questVO);

			// A positive gacha box id wins; otherwise a fishground id of 0 or more unlocks that
			// fishground in the quest's spot, so a negative value fires no reward signal at all.
			if (questVO.Definiton.RewardGachaBox > 0)
			{
				openGachaBoxSignal.Fire(new OpenGachaBoxSignal.Parameter(questVO.Definiton.RewardGachaBox));
			}
			else if (questVO.Definiton.RewardUnlockFishGround >= 0)
			{
				unlockFishgroundSignal.Fire(new UnlockFishgroundSignal.Parameter(questVO.SpotId, questVO.Definiton.RewardUnlockFishGround));
			}
		}
	}
}
