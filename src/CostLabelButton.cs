/*
 * Button with a cost, an optional label and an optional disabled text. The cost turns red when it
 * can't be afforded, and label and cost turn white while not interactable. The currency listener
 * is added on injection and on each enable and removed on disable. SetCost and SetInteractable
 * both end in UpdateTextColor.
 */
using System.Linq;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

using Zenject;

namespace Briletec
{
	public class CostLabelButton : DefaultButton
	{
		/// <summary>
		/// Static, so all instances share it; it colours the label, the cost and the disabled text
		/// while not interactable.
		/// </summary>
		private static Color disabledColor = Color.white;

		[Inject]
		private IconFactory iconFactory;

		[Inject]
		private CurrencyUpdatedSignal currencyUpdatedSignal;

		[Inject]
		private CurrencyService currencyService;

		[SerializeField]
		private Image iconImage;

		[SerializeField]
		private TextMeshProUGUI costText;

		[SerializeField]
		private TextMeshProUGUI labelText;

		[SerializeField]
		private TextMeshProUGUI disabledText;

		private Color cantAffordColor;
		private Color labelColor;
		private CurrencyType costCurrency;
		private int costValue;
		private string disabledString;


		[Inject]
		private void Init()
		{
			cantAffordColor = ColorHelper.ColorFromHexString("#DD0000FF");

			if (currencyUpdatedSignal != null)
			{
				// Runs both on injection and from OnEnable, so removing first keeps the handler
				// from being added twice.
				currencyUpdatedSignal.Unlisten(OnCurrencyUpdated);
				currencyUpdatedSignal.Listen(OnCurrencyUpdated);
			}
		}

		protected override void Awake()
		{
			ButtonSoundId = null;
			// Keeps the label's prefab colour so it can be restored when the button becomes
			// interactable again.
			labelColor = labelText.color;
		}

		protected override void OnEnable()
		{
			Init();
			base.OnEnable();
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			if (currencyUpdatedSignal != null)
			{
				currencyUpdatedSignal.Unlisten(OnCurrencyUpdated);
			}
		}

		public void SetInteractable(bool isInteractable)
		{
			interactable = isInteractable;

			// Icon, label and cost are swapped for the disabled text only when a disabled string
			// was given; without one they stay visible and are only recoloured.
			if (!string.IsNullOrEmpty(disabledString))
			{
				iconImage.gameObject.SetActive(isInteractable);
				labelText.gameObject.SetActive(isInteractable);
				costText.gameObject.SetActive(isInteractable);

				if (disabledText != null)
				{
					disabledText.gameObject.SetActive(!isInteractable);
				}
			}

			UpdateTextColor();
		}

		private void OnCurrencyUpdated(CurrencyUpdatedSignal.Parameter parameter)
		{
			if (parameter.CurrencyType == costCurrency)
			{
				UpdateTextColor();
			}
		}

		public void SetCost(int cost, CurrencyType currency, string labelString = null, string disabledString = null)
		{
			costValue = cost;
			costCurrency = currency;
			iconImage.sprite = iconFactory.CreateCurrencyIcon(currency);
			// A cost of zero hides the currency icon and shows the free text instead of a number.
			iconImage.gameObject.SetActive(costValue > 0);
			costText.text = costValue > 0 ? L10N.FormatNumber(cost) : L10N.GetTextId("Common_Free");
			SetLabel(labelString);
			SetDisabledText(disabledString);
			UpdateTextColor();
		}

		public void SetCost(ProductDefinition productDefinition, string labelString = null, string disabledString = null)
		{
			if (productDefinition != null && productDefinition.Price != null)
			{
				// Only the first currency entry of the price is shown; a null product or price
				// leaves the button unchanged.
				var price = productDefinition.Price.Currency.FirstOrDefault();
				SetCost(price.Value, price.Key, labelString, disabledString);
			}
		}

		public void SetLabel(string labelString)
		{
			// A null label leaves the current label text and its visibility as they are.
			if (labelString != null)
			{
				labelText.gameObject.SetActive(true);
				labelText.text = labelString;
			}
		}

		public void SetDisabledText(string disabledString)
		{
			this.disabledString = disabledString;

			if (disabledText != null && !string.IsNullOrEmpty(disabledString))
			{
				disabledText.text = disabledString;
				disabledText.color = disabledColor;
			}
		}

		private void UpdateTextColor()
		{
			labelText.color = interactable ? labelColor : disabledColor;

			if (interactable)
			{
				costText.color = currencyService.CanAfford(costCurrency, costValue) ? labelColor : cantAffordColor;
			}
			else
			{
				costText.color = disabledColor;
			}
		}
	}
}
