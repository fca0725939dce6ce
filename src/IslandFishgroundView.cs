using UnityEngine;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// One fishground of an island on the world map (a child of its IslandSpotView, which gives the
    /// spot id). It carries the fishground's label, IslandFishgroundUIView, and a tap acts on the
    /// fishground: send a ship when it is free, skip the wait, or collect the catch.
    /// </summary>
    public class IslandFishgroundView : UIView, ITouchableObject
    {
        public int FishgroundId;

        [Inject] private SpotService spotService;
        [Inject] private FishgroundCollectShipSignal fishgroundCollectShipSignal;

        private SpotVO spotVO;
        private FishgroundVO fishgroundVO;
        private GameObject fishgroundUI;

        public void Init()
        {
            spotVO = spotService.GetSpot(GetComponentInParent<IslandSpotView>().SpotId);
            fishgroundVO = spotVO.GetFishground(FishgroundId);

            fishgroundUI = prefabFactory.Create("ui", "IslandFishgroundUI");
            fishgroundUI.transform.SetParent(transform, false);
            fishgroundUI.GetComponentInChildren<IslandFishgroundUIView>().SetProperties(spotVO.Definition.Id, FishgroundId);
        }

        /// <summary>
        /// The label shows only for an unlocked fishground on an unlocked island.
        /// </summary>
        public void RefreshView()
        {
            fishgroundUI.SetActive(IsAvailable());
        }

        private bool IsAvailable()
        {
            return spotVO.IsUnlocked && fishgroundVO.FishgroundState != FishgroundStateEnum.LOCKED;
        }

        public void OnTouchTap()
        {
            if (!IsAvailable()) return;

            soundService.PlaySfx(SoundId.GP_FishgroundClick);
            switch (fishgroundVO.FishgroundState)
            {
                case FishgroundStateEnum.FREE:
                    openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.SelectShipPopup, new SelectShipPopupProperties(fishgroundVO)));
                    break;
                case FishgroundStateEnum.FISHING:
                case FishgroundStateEnum.RECOVERING:
                    openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.SkipFishgroundPopup, new SkipFishgroundPopupProperties(fishgroundVO)));
                    break;
                case FishgroundStateEnum.COLLECT_REWARD:
                    fishgroundCollectShipSignal.Fire(fishgroundVO);
                    break;
            }
        }

        public void OnTouchDown()
        {
        }

        public void OnTouchUp()
        {
        }
    }
}
