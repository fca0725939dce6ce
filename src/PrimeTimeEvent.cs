/*
 * A server-driven event that, while running for players at level 3 and above, swaps the shop's
 * hard-currency packages for bonus variants. The product ids of these variants carry a bonus value
 * read from the event info JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Zenject;

namespace Briletec
{
    public class PrimeTimeEvent : SpecialEvent
    {
        public PrimeTimeEvent()
        {
            SpecialEventType = SpecialEventType.PrimeTime;
            IsClientEvent = false;
            StartupPopup = PopupNameEnum.EventPrimeTimePopup;
            PanelPopup = PopupNameEnum.EventPrimeTimePopup;
            StartupPopupInterval = 0;
            PanelIcon = "EventIcon_PrimeTime";
            ShowInEventPanel = true;
            MinLevel = 3;
            MaxLevel = int.MaxValue;
        }

        public PrimeTimeEventInfo EventInfo { get; private set; }

        public class PrimeTimeEventInfo
        {
            public int Bonus;
        }

        public override void ParseEventInfo(string eventInfoJson)
        {
            if (eventInfoJson != null)
            {
                // A null info string leaves EventInfo unset, and GetHcPackages needs it to be set.
                EventInfo = JsonConvert.DeserializeObject<PrimeTimeEventInfo>(eventInfoJson);
            }
        }

        [Inject] private PlayerService playerService;

        public override bool AreStartRequirementsMet()
        {
            return playerService.PlayerLevel >= MinLevel && playerService.PlayerLevel <= MaxLevel;
        }

        public List<string> GetHcPackages()
        {
            // Each id is the normal package id followed by ".p" and the bonus, so a Bonus of 20
            // turns package 1 into its id followed by ".p20". ShopService returns this list
            // instead of its own while the event runs.
            var productList = new List<string>()
            {
                ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_1 + ".p" + EventInfo.Bonus, 
                ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_2 + ".p" + EventInfo.Bonus, 
                ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_3 + ".p" + EventInfo.Bonus, 
                ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_4 + ".p" + EventInfo.Bonus, 
                ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_5 + ".p" + EventInfo.Bonus, 
                ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_6 + ".p" + EventInfo.Bonus
            };
            return productList;
        }
    }
}
