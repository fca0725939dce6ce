/*
 * Owns the fixed set of ships, built once from the upgrade definitions and keyed by id, and
 * persists their levels. A ship at level 0 is locked. CheckShipUnlocks raises ships to level 1
 * once enough fishgrounds are unlocked. Any later change a ship reports through ValuesUpdated is
 * saved and broadcast on shipUpdatedSignal. A ship counts as busy when an unlocked fishground from
 * SpotService carries its id, and as free otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using Briletec.Definition;
using Briletec.Persistence;
using Zenject;

namespace Briletec
{
    public class ShipService : PersistentModel<ShipServicePO>
    {
        public readonly Dictionary<int, ShipVO> ShipCollection = new Dictionary<int, ShipVO>();

        [Inject] private ShipUpdatedSignal shipUpdatedSignal;
        [Inject] private OpenPopupSignal openPopupSignal;
        [Inject] private SpotService spotService;

        private bool isShipFeatureEnabled = false;

        public ShipService()
        {
        }

        public void InitDefinitions(ShipUpgradeDefinitionList shipUpgradeDefinitionList)
        {
            // Builds ships with ids from 500 upward, so i = 2 gives id 502.
            // FISHGROUNDS_FOR_SHIP_UNLOCK needs at least MAX_SHIPS entries. MaxLevel is the
            // definition count minus one because the level indexes the definition list, with level
            // 0 as the locked state.
            for (int i = 0; i < BalancingValues.MAX_SHIPS ; i++)
            {
                var ship = new ShipVO
                {
                    ShipUpgradeDefinition = shipUpgradeDefinitionList.ShipUpgradeDefinition,
                    Id = 500 + i,
                    FishgroundsNeededForUnlock = BalancingValues.FISHGROUNDS_FOR_SHIP_UNLOCK[i],
                    Level = new LevelVO {MaxLevel = shipUpgradeDefinitionList.ShipUpgradeDefinition.Count - 1}
                };
                ship.ValuesUpdated += OnShipUpdated;
                ShipCollection.Add(ship.Id, ship);
            }
        }

        public bool IsShipFeatureEnabled()
        {
            // Once more than three unlocked fishgrounds have been seen, the result stays true for
            // the rest of the session even if the count later drops. The flag is not part of the
            // saved data.
            if (isShipFeatureEnabled) return true;

            if (spotService.GetUnlockedFishgrounds().Count > 3)
            {
                isShipFeatureEnabled = true;
            }

            return isShipFeatureEnabled;
        }

        private void OnShipUpdated(ShipVO shipVO)
        {
            PersistModel();
            shipUpdatedSignal.Fire(shipVO);
        }

        public ShipVO GetShip(int id)
        {
            return ShipCollection[id];
        }

        public void CheckShipUnlocks(bool showNotification = true)
        {
            int unlockedFishgrounds = spotService.UnlockedFishgrounds;

            foreach (ShipVO ship in ShipCollection.Values)
            {
                if (unlockedFishgrounds >= ship.FishgroundsNeededForUnlock && ship.IsLocked())
                {
                    // Sets the level directly and fires shipUpdatedSignal itself rather than
                    // calling the ship's ValuesChanged.
                    ship.Level.CurrentLevel = 1;
                    shipUpdatedSignal.Fire(ship);

                    if (showNotification)
                    {
                        openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.UnlockShipPopup, new UnlockShipPopupProperties(ship.Id)));
                    }
                }
            }
        }

        public List<ShipVO> GetFreeShips()
        {
            return ShipCollection.Values.Where(shipVO => !shipVO.IsLocked() && IsShipFree(shipVO)).ToList();
        }

        public List<ShipVO> GetBusyShips()
        {
            return ShipCollection.Values.Where(shipVO => !shipVO.IsLocked() && !IsShipFree(shipVO)).ToList();
        }

        public bool IsShipFree(ShipVO shipVO)
        {
            List<FishgroundVO> unlockedFishgrounds = spotService.GetUnlockedFishgrounds();
            // A ship is free when no unlocked fishground lists it as its ship. The callers above
            // filter out locked ships.
            return unlockedFishgrounds.Count(f => f.ShipId == shipVO.Id) == 0;
        }

        public FishgroundVO GetFishgroundForShip(ShipVO shipVO)
        {
            List<FishgroundVO> unlockedFishgrounds = spotService.GetUnlockedFishgrounds();
            // Returns null when the ship is assigned to no unlocked fishground.
            return unlockedFishgrounds.Find(f => f.ShipId == shipVO.Id);
        }

        public int GetTotalEquipmentCatchForAllShip()
        {
            // Includes locked ships, which contribute the EquipmentPerHour of their level 0
            // definition.
            return ShipCollection.Values.Sum(shipVO => shipVO.EquipmentPerHour);
        }

        public override ShipServicePO GetPO()
        {
            var po = new ShipServicePO();
            foreach (ShipVO shipVO in ShipCollection.Values)
            {
                // Only unlocked ships are written. Locked ones keep their initial level and are
                // re-evaluated by CheckShipUnlocks after loading.
                if (!shipVO.IsLocked())
                {
                    po.Ships.Add(shipVO.GetPO());
                }
            }

            return po;
        }

        public override void FillWithDefaults()
        {
            // Passing false keeps unlock popups from opening while defaults or saved data are
            // being loaded.
            CheckShipUnlocks(false);
        }

        public override void FillFromPO(ShipServicePO po)
        {
            foreach (ShipPO shipPO in po.Ships)
            {
                ShipVO shipVO;
                // Saved ids with no matching ship are skipped. CheckShipUnlocks then unlocks any
                // ship whose threshold has been reached but which was not saved.
                ShipCollection.TryGetValue(shipPO.Id, out shipVO);
                if (shipVO != null)
                {
                    shipVO.FillFromPO(shipPO);
                }
            }
            CheckShipUnlocks(false);
        }
    }
}
