/*
 * Gameplay top bar showing the turns left and a preview of the level's items. It subscribes to the
 * TurnsLeft Updated event while enabled and unsubscribes in DisableView.
 */
using TMPro;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class GameplayTopBarView : PanelView
    {
        public TextMeshProUGUI TextRemainingTurns;
        public ItemPreviewWidget ItemPreviewWidget;

        [Inject] GameplayModel gameplayModel;

        private void Awake()
        {
            viewName = PanelNameEnum.GameplayTopBar.ToString();
        }

        public override void EnableView()
        {
            gameplayModel.TurnsLeft.Updated += OnTurnsLeftUpdated;
            UpdateTurnsText();

            this.ItemPreviewWidget.FillList(gameplayModel.Level);
        }

        protected override void DisableView()
        {
            gameplayModel.TurnsLeft.Updated -= OnTurnsLeftUpdated;
        }

        /// <summary>
        /// The passed value is ignored; UpdateTurnsText reads TurnsLeft.Value directly.
        /// </summary>
        private void OnTurnsLeftUpdated(int turns)
        {
            UpdateTurnsText();
        }

        private void UpdateTurnsText()
        {
            TextRemainingTurns.text = gameplayModel.TurnsLeft.Value.ToString();
        }
    }
}
