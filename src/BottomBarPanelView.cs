/*
 * Bottom navigation bar whose tab buttons open the main screens, with the selected tab following
 * whichever screen opens. Awake registers every tab through AddButton. EnableView listens for
 * screen opens, level ups and fishground unlocks, refreshes which tabs are visible, then replays
 * the currently active screen through OnOpenScreen so the selection matches at once. The back
 * button and the map tab share a slot: the map screen shows the map tab, and every other screen
 * shows the back button instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    public class BottomBarPanelView : PanelView
    {
        public GameObject BackButtonContainer;
        public Button BackButton;
        public TabButton MapButton;
        public TabButton TimedQuestsButton;
        public TabButton TackleBoxButton;
        public TabButton AquariumButton;
        public TabButton ShipyardButton;
        public TabButton ShopButton;

        [Inject] BackButtonSignal backButtonSignal;
        [Inject] LevelUpSignal levelUpSignal;
        [Inject] UnlockFishgroundSignal unlockFishgroundSignal;
        [Inject] PlayerService playerService;
        [Inject] ShipService shipService;

        /// <summary>
        /// Holds the tabs registered by AddButton, which DeSelectAllButton walks; the back button
        /// is not in this list.
        /// </summary>
        readonly List<TabButton> buttonList = new List<TabButton>();

        private void Awake()
        {
            this.viewName = PanelNameEnum.BottomBarPanel.ToString();

            this.BackButton.onClick.AddListener(backButtonSignal.Fire);

            AddButton(MapButton, () => openScreenSignal.Fire(new OpenScreenSignal.Parameter(ScreenNameEnum.MapScreen)));
            AddButton(TimedQuestsButton, () => openScreenSignal.Fire(new OpenScreenSignal.Parameter(ScreenNameEnum.TimedQuestScreen)));
            AddButton(TackleBoxButton, () => openScreenSignal.Fire(new OpenScreenSignal.Parameter(ScreenNameEnum.TackleBoxScreen)));
            AddButton(AquariumButton, () => openScreenSignal.Fire(new OpenScreenSignal.Parameter(ScreenNameEnum.AquariumScreen)));
            AddButton(ShipyardButton, () => openScreenSignal.Fire(new OpenScreenSignal.Parameter(ScreenNameEnum.ShipyardScreen)));
            // The shop tab also passes MAIN_NAVIGATION as the shop source.
            AddButton(ShopButton, () => openScreenSignal.Fire(new OpenScreenSignal.Parameter(ScreenNameEnum.ShopScreen, new ShopScreenProperties(ShopSource.MAIN_NAVIGATION))));
        }

        /// <summary>
        /// Hides the timed quests tab below its level and the shipyard tab while the ship feature
        /// is off; hidden tabs stay in buttonList and are still deselected with the rest.
        /// </summary>
        private void RefreshButtons()
        {
            this.TimedQuestsButton.gameObject.SetActive(playerService.IsAtLeastLevel(LevelRestrictions.MinLevelTimedQuests));
            this.ShipyardButton.gameObject.SetActive(shipService.IsShipFeatureEnabled());
        }

        public override void EnableView()
        {
            openScreenSignal.Listen(OnOpenScreen);
            levelUpSignal.Listen(OnLevelUp);
            unlockFishgroundSignal.Listen(OnUnlockFishground);

            RefreshButtons();

            // Enum.Parse throws if the active screen's view name is not a ScreenNameEnum member,
            // so any screen that can be active here must be named after one.
            ScreenNameEnum screenName = (ScreenNameEnum)Enum.Parse(typeof(ScreenNameEnum), uiModel.ActiveScreen.ViewName);
            OnOpenScreen(new OpenScreenSignal.Parameter(screenName));
        }

        protected override void DisableView()
        {
            openScreenSignal.Unlisten(OnOpenScreen);
            levelUpSignal.Unlisten(OnLevelUp);
            unlockFishgroundSignal.Unlisten(OnUnlockFishground);
        }

        /// <summary>
        /// The back button and the map tab are toggled together, so only one of them shows.
        /// </summary>
        void EnableBackbutton()
        {
            this.BackButtonContainer.gameObject.SetActive(true);
            this.MapButton.gameObject.SetActive(false);
        }

        void DisableBackbutton()
        {
            this.BackButtonContainer.gameObject.SetActive(false);
            this.MapButton.gameObject.SetActive(true);
        }

        private void OnOpenScreen(OpenScreenSignal.Parameter parameter)
        {
            switch (parameter.ScreenNameEnum)
            {
                case ScreenNameEnum.MapScreen:
                    DisableBackbutton();
                    SelectButton(MapButton);
                    break;
                case ScreenNameEnum.TimedQuestScreen:
                    EnableBackbutton();
                    SelectButton(TimedQuestsButton);
                    break;
                case ScreenNameEnum.TackleBoxScreen:
                    EnableBackbutton();
                    SelectButton(TackleBoxButton);
                    break;
                case ScreenNameEnum.AquariumScreen:
                    EnableBackbutton();
                    SelectButton(AquariumButton);
                    break;
                case ScreenNameEnum.ShipyardScreen:
                    EnableBackbutton();
                    SelectButton(ShipyardButton);
                    break;
                case ScreenNameEnum.ShopScreen:
                    EnableBackbutton();
                    SelectButton(ShopButton);
                    break;
                // Any other screen, such as the popup screen, shows the back button with no tab
                // selected.
                default:
                    EnableBackbutton();
                    DeSelectAllButton();
                    break;
            }
        }

        private void OnLevelUp()
        {
            RefreshButtons();
        }

        /// <summary>
        /// Only refreshes tab visibility; the unlock parameter is not read.
        /// </summary>
        private void OnUnlockFishground(UnlockFishgroundSignal.Parameter parameter)
        {
            RefreshButtons();
        }

        /// <summary>
        /// Records the tab for selection handling and wires its click action; adding a tab twice
        /// would register its listener twice.
        /// </summary>
        private void AddButton(TabButton button, UnityEngine.Events.UnityAction action)
        {
            buttonList.Add(button);
            button.onClick.AddListener(action);
        }

        private void DeSelectAllButton()
        {
            buttonList.ForEach(b =>
            {
                b.SetTabSelected(false);
            });
        }

        /// <summary>
        /// Clearing every tab first keeps at most one tab selected.
        /// </summary>
        private void SelectButton(TabButton button)
        {
            DeSelectAllButton();
            button.SetTabSelected(true);
        }
    }
}
