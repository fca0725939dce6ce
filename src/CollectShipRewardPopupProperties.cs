/*
 * Carries the ShipRewardVO that a ship reward collection popup receives as its properties.
 */
using UnityEngine;


namespace Briletec
{
    public class CollectShipRewardPopupProperties : IPopupProperties
    {
        public ShipRewardVO ShipRewardVO;

        public CollectShipRewardPopupProperties(ShipRewardVO shipRewardVo)
        {
            ShipRewardVO = shipRewardVo;
        }
        
    }
}
