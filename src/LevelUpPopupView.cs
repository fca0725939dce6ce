/*
 * Celebrates a new player level. SetProperties pops in the level number, bounces the reward icon,
 * sets that icon to the level's reward gacha box and plays a win sound. The reward button closes
 * the popup and fires the signal to open the same box, looked up again from the stored level.
 */
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using Zenject;
namespace Briletec
{
    public class LevelUpPopupView : PopupView
    {
        public TextMeshProUGUI NewLevelText;
        public Image RewardIcon;
        public Button GetRewardButton;

        [Inject]
        PlayerService playerService;
        [Inject]
        OpenGachaBoxSignal openGachaBoxSignal;

        LevelUpPopupProperties levelUpPopupProperties;

        private void Awake()
        {
            this.viewName = PopupNameEnum.LevelUpPopup.ToString();
            this.CloseOnTapOnBackground = false;
            
            this.GetRewardButton.onClick.AddListener(this.OnGetRewardButton);
        }

        public override void SetProperties(IPopupProperties properties)
        {
            this.levelUpPopupProperties = (LevelUpPopupProperties)properties;

            this.NewLevelText.text = this.levelUpPopupProperties.NewLevel.ToString();

            // The number starts at scale zero, so the sequence grows it to 1.2 over 0.8 seconds
            // and then settles it at 1 over 0.4 seconds.
            this.NewLevelText.rectTransform.localScale = UnityEngine.Vector3.zero;

            Sequence sequence = DOTween.Sequence()
                .Append(this.NewLevelText.rectTransform.DOScale(1.2f, 0.8f).SetEase(Ease.OutCubic))
                .Append(this.NewLevelText.rectTransform.DOScale(1f, 0.4f).SetEase(Ease.InCubic));

            sequence.Play();

            // The icon makes one jump of 50 units over one second and lands back at its current
            // local position.
            this.RewardIcon.transform.DOLocalJump(this.RewardIcon.transform.localPosition, 50, 1, 1f);
            this.RewardIcon.sprite = iconFactory.CreateGachaBoxIcon(this.playerService.GetPlayerLevelDefinition(this.levelUpPopupProperties.NewLevel).RewardGachaBox);
            
            this.soundService.PlaySfx(SoundId.GP_Win);
        }

        void OnGetRewardButton()
        {
            // The popup closes before the open-box signal fires.
            this.Close();
            this.openGachaBoxSignal.Fire(new OpenGachaBoxSignal.Parameter(this.playerService.GetPlayerLevelDefinition(this.levelUpPopupProperties.NewLevel).RewardGachaBox));
        }
    }
}
