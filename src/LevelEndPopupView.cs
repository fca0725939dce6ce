/*
 * One script serves two popups. With a buy-more-moves button it is the full level end popup;
 * without one it is the simple popup. It shows why the level ended, offers extra turns for hard
 * currency when the run ran out of turns, and lets the player give up. Buying only fires a signal,
 * and the popup closes when a successful result comes back. Giving up closes the popup at once and
 * fires the give-up signal. Both paths report to tracking.
 */
using System;
using TMPro;
using UnityEngine.UI;
using Zenject;
namespace Briletec
{
    public class LevelEndPopupView : PopupView
    {
        public TextMeshProUGUI ReasonText;
        
        public CostLabelButton BuyMoreMovesCostLabelButton;
        public Button GiveUpRunButton;

        [Inject]
        BuyMoreMovesSignal buyMoreMovesSignal;
        [Inject]
        BuyMoreMovesResultSignal buyMoreMovesResultSignal;
        [Inject]
        GiveUpSpotSignal giveUpSpotSignal;
        [Inject]
        TrackingService trackingService;

        private void Awake()
        {
            this.CloseOnTapOnBackground = false;

            this.GiveUpRunButton.onClick.AddListener(this.OnGiveUpRun);

            // The check uses Unity's null test, so a missing or destroyed button counts as null;
            // this decides which popup this is.
            if (this.BuyMoreMovesCostLabelButton != null)
            {
                this.viewName = PopupNameEnum.LevelEndPopup.ToString();
                this.BuyMoreMovesCostLabelButton.onClick.AddListener(this.OnBuyMoreMoves);
            }
            else
            {
                this.viewName = PopupNameEnum.LevelEndSimplePopup.ToString();
            }
        }

        public override void SetProperties(IPopupProperties properties)
        {
            LevelEndPopupProperties popupProperties = (LevelEndPopupProperties)properties;

            // The key is "LevelEndReason_" followed by the enum name; for example, OUT_OF_TURNS
            // gives "LevelEndReason_OUT_OF_TURNS".
            ReasonText.text = L10N.GetTextId("LevelEndReason_" + popupProperties.LevelEndReason);

            if (this.BuyMoreMovesCostLabelButton != null)
            {
                this.openOverlaySignal.Fire(new OpenOverlaySignal.Parameter(OverlayNameEnum.CurrencyOverlay));
                // The button is shown only for OUT_OF_TURNS, but its cost and label are set either
                // way.
                this.BuyMoreMovesCostLabelButton.gameObject.SetActive(popupProperties.LevelEndReason == LevelEndReason.OUT_OF_TURNS);
                this.BuyMoreMovesCostLabelButton.SetCost(BalancingValues.EXTRA_TURNS_COST, CurrencyType.HC, L10N.GetTextId("LevelEndPopup_Button_MoreTurns", BalancingValues.EXTRA_TURNS_COUNT));
            }

            // Both variants listen for buy results, and the Unlisten in DisableView ends the
            // subscription.
            buyMoreMovesResultSignal.Listen(OnBuyMoreMovesResult);
        }

        protected override void DisableView()
        {
            buyMoreMovesResultSignal.Unlisten(OnBuyMoreMovesResult);
        }

        void OnBuyMoreMoves()
        {
            // Closing waits for OnBuyMoreMovesResult, so a failed purchase leaves the popup open.
            buyMoreMovesSignal.Fire();
        }

        void OnGiveUpRun()
        {
            Close();

            giveUpSpotSignal.Fire(new GiveUpSpotSignal.Parameter(true));

            // false records that the player gave up; true is sent after a successful purchase.
            trackingService.TrackOutOfMoves(false);
        }

        void OnBuyMoreMovesResult(BuyMoreMovesResultSignal.Parameter parameter)
        {
            if (parameter.Success)
            {
                Close();

                trackingService.TrackOutOfMoves(true);
            }
        }
    }
}
