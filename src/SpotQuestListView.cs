using UnityEngine;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Quest tab of the spot details popup: one item per quest of the spot, named
    /// SpotQuestListItem_1, _2 ... in list order (the lessons look them up by name).
    /// </summary>
    public class SpotQuestListView : UIView
    {
        public GameObject QuestList;

        [Inject] private SpotQuestUpdatedSignal spotQuestUpdatedSignal;

        private QuestListVO questListVO;

        public void SetProperties(QuestListVO questListVO)
        {
            this.questListVO = questListVO;
            // Unlistened in DisableView, when the tab or the popup is hidden.
            spotQuestUpdatedSignal.Listen(OnSpotQuestUpdated);
            RefreshList();
        }

        protected override void DisableView()
        {
            spotQuestUpdatedSignal.Unlisten(OnSpotQuestUpdated);
        }

        private void OnSpotQuestUpdated(QuestVO questVO)
        {
            if (questVO.SpotId == questListVO.SpotId)
            {
                RefreshList();
            }
        }

        private void RefreshList()
        {
            objectPool.ReturnAllPooledClildren(QuestList);

            for (int i = 0; i < questListVO.QuestList.Count; i++)
            {
                GameObject item = objectPool.GetPooledObject("ui", "SpotQuestListItem");
                item.transform.SetParent(QuestList.transform, false);
                item.name = "SpotQuestListItem_" + (i + 1);
                item.GetComponent<SpotQuestListItemView>().SetProperties(questListVO.QuestList[i]);
            }
        }
    }
}
