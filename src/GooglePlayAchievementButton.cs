/*
 * Button that forces itself active and opens the Google Play achievements screen, requesting
 * sign-in first when needed.
 */
using Zenject;

namespace Briletec
{
	public class GooglePlayAchievementButton : DefaultButton
	{
		[Inject] GooglePlayAchievementService googlePlayAchievementService;

		protected override void Awake()
		{
			base.Awake();

			gameObject.SetActive(true);
			onClick.AddListener(OnClick);
		}

		void OnClick()
		{
			googlePlayAchievementService.ShowAchievementUI(true);
		}
	}
}
