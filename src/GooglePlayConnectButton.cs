/*
 * Toggle button whose label reads Connect or Disconnect to match the Google Play sign-in state,
 * refreshed on each ConnectionStateChanged while the button is enabled. A click signs out
 * directly, or fires ConnectToGooglePlaySignal.
 */
using Zenject;
using TMPro;

namespace Briletec
{
	public class GooglePlayConnectButton : DefaultButton
	{
		[Inject] GooglePlayService googlePlayService;
		[Inject] ConnectToGooglePlaySignal connectToGooglePlaySignal;

		TextMeshProUGUI buttonText;

		protected override void Awake()
		{
			base.Awake();

			this.buttonText = this.GetComponentInChildren<TextMeshProUGUI>();
			this.onClick.AddListener(OnClick);
		}

		[Inject]
		void Init()
		{
			// Runs both at injection and from OnEnable; the null check covers the case where
			// OnEnable comes before the service is injected.
			if (googlePlayService != null)
			{
				googlePlayService.ConnectionStateChanged += OnConnectionStateChanged;
				Refresh();
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();

			Init();
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			if (googlePlayService != null)
			{
				googlePlayService.ConnectionStateChanged -= OnConnectionStateChanged;
			}
		}

		void OnConnectionStateChanged(bool success)
		{
			Refresh();
		}

		void Refresh()
		{
			// Null when the button has no TextMeshProUGUI child, and then the label is left
			// unchanged.
			if (this.buttonText != null)
			{
				this.buttonText.text = googlePlayService.IsAuthenticated ? L10N.GetTextId("GooglePlayButton_Disconnect") : L10N.GetTextId("GooglePlayButton_Connect");
			}
		}
		
		void OnClick()
		{
			if (googlePlayService.IsAuthenticated)
			{
				googlePlayService.Disconnect();
			}
			else
			{
				connectToGooglePlaySignal.Fire();
			}
		}
	}
}
