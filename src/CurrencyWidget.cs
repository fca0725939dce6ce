/*
 * Shows the hard and soft currency amounts and opens the shop from up to three optional buttons,
 * each tagging its own shop source. The texts refresh on enable and on every currency update while
 * enabled, and the listener is removed on disable. OpenShopFullscreen decides whether the shop
 * opens as a popup or as a screen.
 */
using TMPro;

using UnityEngine.UI;

using Zenject;

namespace Briletec
{
    public class CurrencyWidget : UIView
    {
	    [Inject]
	    private CurrencyService currencyService;

	    [Inject]
	    private CurrencyUpdatedSignal currencyUpdatedSignal;

		public TextMeshProUGUI TextHC;
	    public TextMeshProUGUI TextSC;

	    public Button ShopButton;
		public Button ShopButtonSc;
		public Button ShopButtonMain;

	    public bool OpenShopFullscreen = true;

	    private void Awake()
	    {
		    // Each button is optional; a missing reference leaves that source without a click
		    // handler.
		    if (ShopButton != null)
		    { 
				ShopButton.onClick.AddListener(() => OnShopButton(ShopSource.WIDGET_HC));
		    }

		    if (ShopButtonSc != null)
		    {
			    ShopButtonSc.onClick.AddListener(() => OnShopButton(ShopSource.WIDGET_SC));
		    }

		    if (ShopButtonMain != null)
		    {
			    ShopButtonMain.onClick.AddListener(() => OnShopButton(ShopSource.WIDGET_MAIN));
		    }
	    }

	    public override void EnableView()
		{
			currencyUpdatedSignal.Listen(OnCurrencyUpdated);
		    SetCurrencyText();
	    }

        protected override void DisableView()
        {
	        currencyUpdatedSignal.Unlisten(OnCurrencyUpdated);
        }

	    private void OnCurrencyUpdated(CurrencyUpdatedSignal.Parameter parameter)
	    {
		    // Redraws both amounts whichever currency changed.
		    SetCurrencyText();
	    }

	    private void SetCurrencyText()
	    {
		    TextHC.text = L10N.FormatNumber(currencyService.GetCurrency(CurrencyType.HC).Amount);
		    TextSC.text = L10N.FormatNumber(currencyService.GetCurrency(CurrencyType.SC).Amount);
	    }

	    private void OnShopButton(ShopSource shopSource)
	    {
		    // True opens ShopPopup with the fullscreen flag set; false opens ShopScreen instead.
		    if (OpenShopFullscreen)
		    {
			    openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.ShopPopup, new ShopPopupProperties(OpenShopFullscreen, shopSource)));
		    }
		    else
		    {
			    openScreenSignal.Fire(new OpenScreenSignal.Parameter(ScreenNameEnum.ShopScreen, new ShopScreenProperties(shopSource)));
		    }
	    }
    }
}
