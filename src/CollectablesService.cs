/*
 * Manages two collectables, the seagull and the video bottle. Spawning starts a timer under an id
 * built from the type, and while that timer exists no further spawn is allowed. When TimerService
 * reports it finished, a ready-to-spawn signal fires. Collecting a seagull adds 1 or 2 SC.
 * Collecting a bottle writes a random payout onto a product definition and fires BuyProductSignal
 * with it.
 */
using Zenject;
using UnityEngine;

namespace Briletec
{
    public class CollectablesService
    {
        [Inject] private CollectableReadyToSpawnSignal collectableReadyToSpawnSignal;
        [Inject] private CollectCollectableSignal collectCollectableSignal;

        [Inject] private ProductService productService;
        [Inject] private BuyProductSignal buyProductSignal;
        [Inject] private IAdService adService;
        [Inject] private PlayerService playerService;
        [Inject] private CurrencyService currencyService;
        [Inject] private TimerService timerService;
        [Inject] private TimerFinishedSignal timerFinishedSignal;
        [Inject] private SoundService soundService;

        [Inject]
        private void Init()
        {
            collectCollectableSignal.Listen(OnCollectCollectable);
            timerFinishedSignal.Listen(OnTimerFinished);
        }

        private void OnTimerFinished(TimerVO timerVO)
        {
            // The ids come from the enum name, for example "CollectablesType_SEAGULL", and must
            // match those used by the Spawn methods.
            if (timerVO.TimerId == GetTimerId(CollectablesType.SEAGULL))
            {
                collectableReadyToSpawnSignal.Fire(
                    new CollectableReadyToSpawnSignal.Parameter(CollectablesType.SEAGULL));
            }
            else if (timerVO.TimerId == GetTimerId(CollectablesType.VIDEO_BOTTLE))
            {
                collectableReadyToSpawnSignal.Fire(new CollectableReadyToSpawnSignal.Parameter(CollectablesType
                    .VIDEO_BOTTLE));
            }
        }

        public bool CanSpawnCollectable(CollectablesType collectablesType)
        {
            // Tutorial players never get collectables, whatever the type.
            if (playerService.IsTutorialPlayer())
            {
                return false;
            }

            switch (collectablesType)
            {
                case CollectablesType.SEAGULL:
                    return CanSpawnSeagul();
                case CollectablesType.VIDEO_BOTTLE:
                    return CanSpawnVideoBox();

                default: return false;
            }
        }

        private bool CanSpawnSeagul()
        {
            return !timerService.HasTimer(GetTimerId(CollectablesType.SEAGULL));
        }

        private bool CanSpawnVideoBox()
        {
            // The bottle additionally needs a minimum level, no running timer and an available
            // rewarded video, checked in that order.
            if (!playerService.IsAtLeastLevel(LevelRestrictions.MinLevelVideoBox))
            {
                return false;
            }
            
            if (timerService.HasTimer(GetTimerId(CollectablesType.VIDEO_BOTTLE)))
            {
                return false;
            }

            if (!IsBottleVideoAvailable())
            {
                return false;
            }

            return true;
        }
        
        public bool IsBottleVideoAvailable()
        {
            return adService.IsRewardedVideoAvalible("retryfishRewardVideo");
        }

        public void SpawnSeagul()
        {
            if (!CanSpawnSeagul())
            {
                return;
            }

            // Starting the timer blocks further spawns, and its end triggers OnTimerFinished.
            timerService.AddTimer(GetTimerId(CollectablesType.SEAGULL), 180, true);
        }

        public void SpawnVideoBottle()
        {
            if (!CanSpawnVideoBox())
            {
                return;
            }

            timerService.AddTimer(GetTimerId(CollectablesType.VIDEO_BOTTLE), 300, true);
        }

        private void OnCollectCollectable(CollectCollectableSignal.Parameter parameter)
        {
            switch (parameter.CollectablesType)
            {
                case CollectablesType.SEAGULL:
                    // Unity's integer Random.Range excludes the maximum, so this adds 1 or 2 SC.
                    currencyService.AddCurrency(CurrencyType.SC, Random.Range(1, 3));
                    break;
                case CollectablesType.VIDEO_BOTTLE:
                    // The payout is written onto the definition returned by ProductService, so
                    // each collection replaces the previous payout on that object.
                    ProductDefinition productDefinition = productService.GetProductDefinitionById(ProductIds.LOCAL_PACKACGE_VIDEO_BOTTLE);

                    // A single roll picks the prize: below 0.33 gives 1 HC, below 0.66 gives 25
                    // SC, otherwise 3 energy, each at roughly one third.
                    float random = UnityEngine.Random.value;
                    if (random < 0.33f)
                    {
                        productDefinition.Payout = new ProductPayout()
                        {
                            Item = new ProductItem()
                            {
                                ItemType = ItemTypeEnum.CURRENCY, ItemId = (int) CurrencyType.HC,
                                Amount = 1
                            }
                        };
                    }
                    else if (random < 0.66f)
                    {
                        productDefinition.Payout = new ProductPayout()
                        {
                            Item = new ProductItem()
                            {
                                ItemType = ItemTypeEnum.CURRENCY, ItemId = (int) CurrencyType.SC,
                                Amount = 25
                            }
                        };
                    }
                    else
                    {
                        productDefinition.Payout = new ProductPayout()
                        {
                            Item = new ProductItem()
                            {
                                ItemType = ItemTypeEnum.CURRENCY, ItemId = (int) CurrencyType.ENERGY,
                                Amount = 3
                            }
                        };
                    }


                    buyProductSignal.Fire(productDefinition);

                    break;
            }
        }

        private string GetTimerId(CollectablesType collectablesType)
        {
            return "CollectablesType_" + collectablesType;
        }
    }
}
