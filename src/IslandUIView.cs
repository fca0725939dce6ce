/*
 * Labels an island on the map with its localized spot name and points its quest badge at that
 * spot's id.
 */
using UnityEngine;
using Zenject;
using TMPro;

namespace Briletec
{
	public class IslandUIView : MonoBehaviour
	{
		[Inject]
		private StringFactory stringFactory;

		public TextMeshProUGUI IslandName;
		public SpotQuestNotificationBadgeWidget SpotQuestNotificationBadgeWidget;

		public void SetProperties(SpotVO spotVO)
		{
			this.IslandName.text = this.stringFactory.GetSpotName(spotVO.Definition.Id);
			this.SpotQuestNotificationBadgeWidget.SpotId = spotVO.Definition.Id;
		}
	}
}
