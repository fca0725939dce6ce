/*
 * Shows one booster slot in gameplay, with its icon, remaining amount and an add-more marker, and
 * turns a click into using the booster or opening its buy popup. SetProperties stores the booster
 * and draws it. Each BoosterUpdatedSignal for the same booster type redraws the slot through
 * RefreshView. Usability comes from GameplayModel; it decides how dim the icon is and whether a
 * click does more than show an overlay message.
 */
using TMPro;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Zenject;

namespace Briletec
{
    public class BoosterElementView : UIView, IPointerClickHandler
    {
        public GameObject Container;
        public Image BoosterImage;
        public Image AddMoreImage;
        public GameObject BoosterCountContainer;
        public TextMeshProUGUI BoosterCountText;
        
        [Inject]
        private GameplayModel gameplayModel;

        [Inject]
        private UseBoosterSignal useBoosterSignal;
        
        [Inject]
        private BoosterUpdatedSignal boosterUpdatedSignal;

        [Inject]
        private PauseCatchFightSignal pauseCatchFightSignal;

        [Inject]
        private ShowOverlayTextSignal showOverlayTextSignal;

        /// <summary>
        /// Set by SetProperties and read by OnBoosterUpdated, RefreshView and OnPointerClick, so
        /// SetProperties must run before any update signal or click arrives.
        /// </summary>
        private BoosterVO boosterVO;


        public void Awake()
        {
            // Subscribes once per instance; the handler compares booster types, so every slot can
            // listen to the same signal.
            boosterUpdatedSignal.Listen(OnBoosterUpdated);
        }

        public void SetProperties(BoosterVO boosterVO)
        {
            this.boosterVO = boosterVO;
            BoosterImage.sprite = iconFactory.CreateItemIcon(this.boosterVO);
            RefreshView();
        }

        protected override void DisableView()
        {
            //Nothing to do
        }

        private void OnBoosterUpdated(BoosterVO boosterVO)
        {
            // Matches by booster type, not by instance, and then redraws from the stored VO rather
            // than from the one passed in.
            if (this.boosterVO.BoosterType == boosterVO.BoosterType)
            {
                RefreshView();                
            }            
        }

        public void RefreshView()
        {
            // The marker shows only when none are left and the booster is still usable; Amount 0
            // and usable shows it, Amount 0 and not usable hides it.
            AddMoreImage.gameObject.SetActive(boosterVO.Amount == 0 && gameplayModel.IsBoosterUsable(boosterVO.BoosterType));
            BoosterCountContainer.gameObject.SetActive(boosterVO.Amount > 0);
            BoosterCountText.text = L10N.FormatNumber(boosterVO.Amount);
            // An unusable booster stays visible but is drawn at 30 percent alpha.
            BoosterImage.color = BoosterImage.color.SetAlpha(gameplayModel.IsBoosterUsable(boosterVO.BoosterType) ? 1.0f : 0.3f);
            Container.SetActive(boosterVO.IsUnocked);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Checked before the amount, so an unusable booster shows the red overlay text even
            // when the player still owns some.
            if (!gameplayModel.IsBoosterUsable(boosterVO.BoosterType))
            {
                showOverlayTextSignal.Fire(new ShowOverlayTextSignal.Parameter(L10N.GetTextId("OverlayText_OnlyOneBoosterPerMatch"), Color.red));
                return;
            }
            if (boosterVO.Amount > 0)
            {
                useBoosterSignal.Fire(new UseBoosterSignal.Parameter(boosterVO.BoosterType)); 
            }
            else
            {
                soundService.PlaySfx(SoundId.UI_Generic);
                // The pause flag is sent before the purchase popup opens.
                pauseCatchFightSignal.Fire(new PauseCatchFightSignal.Parameter(true));
                // Both case groups open the same BuyBoosterPopup for the clicked type; a type not
                // listed opens nothing.
                switch (boosterVO.BoosterType)
                {
                    case BoosterType.SONAR:
                    case BoosterType.DYNAMITE:
                        {
                            openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.BuyBoosterPopup, new BuyBoosterPopupProperties(boosterVO.BoosterType)));
                            
                            break;
                        }
                    case BoosterType.SUPERPULL:
                    case BoosterType.SLOWMO:
                        {
                            openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.BuyBoosterPopup, new BuyBoosterPopupProperties(boosterVO.BoosterType)));
                            break;
                        }
                }                
            }            
        }
    }
}
