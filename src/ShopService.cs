/*
 * Runs the shop: fixed lists of package product ids, a rotation of timed limited offers, and a
 * purchase history for each product, all saved through ShopServicePO. Each offer is tied to a
 * TimerService timer named after its offer id. RefreshOffers drops offers whose timer is gone and
 * starts one new offer only when none is running. New accounts get the starter offer while their
 * age is within its runtime and it has not been bought; otherwise a random pool offer runs that
 * differs from the last one stopped. InitDefinitions must run before loading, because refreshing
 * reads ShopOfferDefinitons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briletec.Persistence;
using Zenject;

namespace Briletec
{
    public class ShopOfferVO
    {
        public static readonly string TIMER_ID = "ShopOfferTimer_";

        public ShopOfferId OfferId;
        public int RuntimeInSeconds = 0;
        public ProductDefinition ProductDefinition;

        public ShopOfferVO()
        {
        }

        public string GetTimerId()
        {
            // Concatenating an enum uses its name, so BaitPackage gives
            // "ShopOfferTimer_BaitPackage". This id links the offer to its timer in RefreshOffers
            // and StopOffer.
            return TIMER_ID + OfferId;
        }
    }

    public class ShopService : PersistentModel<ShopServicePO>, IInitializable
    {
        public readonly List<string> FreeProducts = new List<string>();
        public readonly List<string> ShopPackageFreeList = new List<string>();
        public readonly List<string> ShopPackageHcList = new List<string>();
        public readonly List<string> ShopPackageScList = new List<string>();
        public readonly List<string> ShopPackageTackleBoxList = new List<string>();
        public readonly Dictionary<ShopOfferId, ShopOfferVO> ShopOfferDefinitons = new Dictionary<ShopOfferId, ShopOfferVO>();
        public readonly List<ShopOfferId> RandomShopOfferPool = new List<ShopOfferId>();
        public List<ShopOfferVO> RunningShopOffers = new List<ShopOfferVO>();

        /// <summary>
        /// Purchase count for each product id, built up in OnProductGranted and saved as SkuPO
        /// entries.
        /// </summary>
        private Dictionary<string, int> productHistory = new Dictionary<string, int>();

        [Inject] private ProductService productService;
        [Inject] private ProductGrantedSignal productGrantedSignal;
        [Inject] private TimerService timerService;
        [Inject] private TimerFinishedSignal timerFinishedSignal;
        [Inject] private TimedShopOffersUpdatedSignal timedShopOffersUpdatedSignal;
        [Inject] private PlayerService playerService;
        [Inject] private SpecialEventsService specialEventsService;

        /// <summary>
        /// The offer most recently stopped, excluded from the next random pick. It is held only in
        /// memory, so after a restart it has its default value.
        /// </summary>
        private ShopOfferId lastOffer;

        public bool IsPayUser { get; private set; }

        public void Initialize()
        {
            // Without these listeners, purchases are not counted and expired offers are not
            // replaced.
            timerFinishedSignal.Listen(OnTimerFinished);
            productGrantedSignal.Listen(OnProductGranted);
        }

        private void OnProductGranted(ProductGrantedSignal.Parameter parameter)
        {
            if (parameter.Success)
            {
                // The history is saved before the offer is closed, and StopOffer then saves again.
                productHistory.CountToDictionary(parameter.ProductDefinition.ProductId, 1);
                PersistModel();

                //Shop Offers: Close after purchase
                ShopOfferVO shopOfferVO = RunningShopOffers.Find(o => o.ProductDefinition.ProductId == parameter.ProductDefinition.ProductId);
                // Buying the running offer's product stops that offer, and the refresh then starts
                // the next offer at once.
                if (shopOfferVO != null)
                {
                    StopOffer(shopOfferVO);
                    RefreshOffers();
                }
            }
        }

        private int GetProductBuyCount(string productId)
        {
            int count = 0;
            // TryGetValue leaves 0 for products that were never bought.
            productHistory.TryGetValue(productId, out count);
            return count;
        }

        public void InitDefinitions()
        {
            InitShopPackages();
            InitShopOffers();
        }

        private void InitShopPackages()
        {
            ShopPackageFreeList.Add(ProductIds.LOCAL_PACKAGE_TIMER_BOX_SMALL);
            ShopPackageFreeList.Add(ProductIds.LOCAL_PACKAGE_TIMER_BOX_BIG);
            ShopPackageFreeList.Add(ProductIds.LOCAL_PACKACGE_VIDEO_HC);

            ShopPackageTackleBoxList.Add(ProductIds.LOCAL_PACKAGE_TACKLE_BOX_EQUIPMENT_SMALL);
            ShopPackageTackleBoxList.Add(ProductIds.LOCAL_PACKAGE_TACKLE_BOX_EQUIPMENT_MEDIUM);
            ShopPackageTackleBoxList.Add(ProductIds.LOCAL_PACKAGE_TACKLE_BOX_EQUIPMENT_BIG);

            ShopPackageTackleBoxList.Add(ProductIds.LOCAL_PACKAGE_TACKLE_BOX_CONSUMABLES_SMALL);
            ShopPackageTackleBoxList.Add(ProductIds.LOCAL_PACKAGE_TACKLE_BOX_CONSUMABLES_MEDIUM);
            ShopPackageTackleBoxList.Add(ProductIds.LOCAL_PACKAGE_TACKLE_BOX_CONSUMABLES_BIG);

            ShopPackageHcList.Add(ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_1);
            ShopPackageHcList.Add(ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_2);
            ShopPackageHcList.Add(ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_3);
            ShopPackageHcList.Add(ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_4);
            ShopPackageHcList.Add(ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_5);
            ShopPackageHcList.Add(ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_6);

            ShopPackageScList.Add(ProductIds.LOCAL_PACKAGE_SC_1);
            ShopPackageScList.Add(ProductIds.LOCAL_PACKAGE_SC_2);
            ShopPackageScList.Add(ProductIds.LOCAL_PACKAGE_SC_3);

            // Only the two timer boxes count toward FreeOffersAvailable. The video package is in
            // the free list but not in this one.
            FreeProducts.Add(ProductIds.LOCAL_PACKAGE_TIMER_BOX_SMALL);
            FreeProducts.Add(ProductIds.LOCAL_PACKAGE_TIMER_BOX_BIG);
        }

        public List<string> GetShopPackageHcList()
        {
            // While a PrimeTime event runs, its bonus package ids replace the standard list.
            PrimeTimeEvent primeTimeEvent = specialEventsService.GetRunningEvent(SpecialEventType.PrimeTime) as PrimeTimeEvent;
            if (primeTimeEvent != null)
            {
                return primeTimeEvent.GetHcPackages();
            }
            return ShopPackageHcList;
        }

        private void InitShopOffers()
        {
            // Runtimes are in seconds: 60 * 60 * 48 = 172800 for the starter offer, 12 hours for
            // the bait offer and 24 hours for each equipment offer.
            ShopOfferDefinitons[ShopOfferId.StarterPackage] = new ShopOfferVO(){OfferId = ShopOfferId.StarterPackage, RuntimeInSeconds = 60 * 60 * 48, ProductDefinition = productService.GetProductDefinitionById(ProductIds.REAL_MONEY_PACKAGE_LIMITEDOFFER_1)};
            ShopOfferDefinitons[ShopOfferId.BaitPackage] = new ShopOfferVO(){OfferId = ShopOfferId.BaitPackage, RuntimeInSeconds = 60 * 60 * 12, ProductDefinition = productService.GetProductDefinitionById(ProductIds.REAL_MONEY_PACKAGE_LIMITEDOFFER_2)};
            ShopOfferDefinitons[ShopOfferId.EquipmentPackageSmall] = new ShopOfferVO(){OfferId = ShopOfferId.EquipmentPackageSmall, RuntimeInSeconds = 60 * 60 * 24, ProductDefinition = productService.GetProductDefinitionById(ProductIds.REAL_MONEY_PACKAGE_LIMITEDOFFER_3)};
            ShopOfferDefinitons[ShopOfferId.EquipmentPackageBig] = new ShopOfferVO(){OfferId = ShopOfferId.EquipmentPackageBig, RuntimeInSeconds = 60 * 60 * 24, ProductDefinition = productService.GetProductDefinitionById(ProductIds.REAL_MONEY_PACKAGE_LIMITEDOFFER_4)};

            // The starter offer is not in the random pool, so it appears only through the
            // new-account branch of RefreshOffers.
            RandomShopOfferPool.Add(ShopOfferId.BaitPackage);
            RandomShopOfferPool.Add(ShopOfferId.EquipmentPackageSmall);
            RandomShopOfferPool.Add(ShopOfferId.EquipmentPackageBig);
        }

        public int FreeOffersAvailable()
        {
            return FreeProducts.Count(p => productService.IsProductAvailable(p));
        }

        private void OnTimerFinished(TimerVO timerVO)
        {
            // Timer-box timers only need the offer display refreshed. Every finished timer,
            // including offer timers, then runs RefreshOffers.
            if (timerVO.TimerId.Contains(ProductIds.LOCAL_PACKAGE_TIMER_ID))
            {
                timedShopOffersUpdatedSignal.Fire();
            }

            RefreshOffers();
        }

        public void CollectTimedProduct(ProductDefinition productDefinition)
        {
            // The timer is keyed by product id and runs for the product's Price.Time.
            timerService.AddTimer(productDefinition.ProductId, productDefinition.Price.Time, false);
            timedShopOffersUpdatedSignal.Fire();
        }

        private void RefreshOffers()
        {
            //Check if closed
            var offerCopy = new List<ShopOfferVO>(RunningShopOffers);
            // Iterates over a copy because StopOffer removes entries from RunningShopOffers.
            foreach (ShopOfferVO shopOfferVO in offerCopy)
            {
                TimerVO timerVO = timerService.GetTimer(shopOfferVO.GetTimerId());
                // A missing timer means the offer expired or its timer was deleted, so the offer
                // is closed.
                if (timerVO == null)
                {
                    StopOffer(shopOfferVO);
                }
            }

            // New-account branch: while the account age is at most 172800 seconds, the starter
            // offer runs first if it has never been bought, and pool offers run once it has been.
            // After that age only pool offers start.
            if (playerService.GetAccountAge().TotalSeconds <= ShopOfferDefinitons[ShopOfferId.StarterPackage].RuntimeInSeconds)
            {
                if (RunningShopOffers.Count == 0)
                {
                    if (GetProductBuyCount(ProductIds.REAL_MONEY_PACKAGE_LIMITEDOFFER_1) == 0)
                    {
                        StartOffer(ShopOfferDefinitons[ShopOfferId.StarterPackage]);
                    }
                    else
                    {
                        StartRandomOfferFromPool(lastOffer);
                    }
                }
            }
            else
            {
                if (RunningShopOffers.Count == 0)
                {
                    StartRandomOfferFromPool(lastOffer);
                }
            }
        }

        private void StartRandomOfferFromPool(ShopOfferId lastOfferId)
        {
            List<ShopOfferId> offerPool = new List<ShopOfferId>(RandomShopOfferPool);
            // Removing the last offer prevents an immediate repeat, so after BaitPackage the pick
            // is between the two equipment offers. Unity's integer Random.Range excludes its upper
            // bound, so every index of the shortened pool can be chosen.
            offerPool.Remove(lastOfferId);

            StartOffer(ShopOfferDefinitons[offerPool[UnityEngine.Random.Range(0, offerPool.Count)]]);
        }

        private void StartOffer(ShopOfferVO shopOfferVO)
        {
            RunningShopOffers.Add(shopOfferVO);
            timerService.AddTimer(shopOfferVO.GetTimerId(), shopOfferVO.RuntimeInSeconds, false);
            timedShopOffersUpdatedSignal.Fire();

            PersistModel();
        }

        private void StopOffer(ShopOfferVO shopOfferVO)
        {
            // Recorded before removal so that StartRandomOfferFromPool can skip it.
            lastOffer = shopOfferVO.OfferId;
            RunningShopOffers.Remove(shopOfferVO);
            timerService.DeleteTimer(shopOfferVO.GetTimerId());
            timedShopOffersUpdatedSignal.Fire();

            PersistModel();
        }

        public void MarkUserAsPayUser()
        {
            IsPayUser = true;
            PersistModel();
        }

        public override ShopServicePO GetPO()
        {
            var po = new ShopServicePO();
            foreach (ShopOfferVO shopOfferVO in RunningShopOffers)
            {
                // Offers are saved as int enum values; their timers are not stored here.
                po.RunningOffers.Add((int)shopOfferVO.OfferId);
            }

            foreach (KeyValuePair<string,int> pair in productHistory)
            {
                po.Products.Add(new SkuPO(pair.Key, pair.Value));
            }

            po.IsPayUser = IsPayUser;
            return po;
        }

        public override void FillWithDefaults()
        {
            // With no save data, this can start the first offer immediately.
            RefreshOffers();
        }

        public override void FillFromPO(ShopServicePO po)
        {
            foreach (int offerId in po.RunningOffers)
            {
                ShopOfferVO shopOfferVO;
                // Ids with no definition are skipped.
                ShopOfferDefinitons.TryGetValue((ShopOfferId) offerId, out shopOfferVO);
                if (shopOfferVO != null)
                {
                    RunningShopOffers.Add(shopOfferVO);
                }
            }
            foreach (SkuPO skuPO in po.Products)
            {
                productHistory[skuPO.Id] = skuPO.C;
            }
            IsPayUser = po.IsPayUser;
            // Restored offers whose timers no longer exist in TimerService are stopped here, and a
            // new offer starts if none is left.
            RefreshOffers();
        }
    }
}
