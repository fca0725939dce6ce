/*
 * Registers a fixed set of product definitions at start-up, then hands the real-money part to the
 * payment layer. Execute first adds every definition to the shared ProductService through
 * AddProductDefinition. It then fills that service's RealMoneyPackageList and VideoPackageList
 * with product ids. Next it passes RealMoneyPackageList to PaymentService.Initialize, and last it
 * reports a loading milestone to TrackingService. Each definition pairs a ProductId with a payout
 * item, a price and optional display metadata. The price is a real-money package, a video, a Time
 * value or a map of HC amounts. InitProductDefinitions calls InitBoosterProducts and
 * InitBaitProducts at its end, so every definition exists before the lists are built.
 */
using Newtonsoft.Json;
using UnityEngine;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Runs as one step of the start-up sequence through its Execute override from AStep. Its only
    /// fields are the three injected service references, and everything it builds is written into
    /// those services. Running Execute a second time would repeat every AddProductDefinition and
    /// list Add call with the same ids. What that does with duplicates depends on ProductService
    /// and its lists, not on this class.
    /// </summary>
    public class InitProductsStep : AStep
    {
        /// <summary>
        /// Holds the catalogue this step fills: every definition and both id lists are written into
        /// this one instance. It is set by Zenject field injection, and Execute dereferences it
        /// without a null check, so the step must be injected before it runs.
        /// </summary>
        [Inject]
        private ProductService productService;

        /// <summary>
        /// Receives RealMoneyPackageList once the catalogue is built. Execute calls it only after
        /// InitProductLists, so the list already holds this step's real-money ids when it is handed
        /// over.
        /// </summary>
        [Inject]
        private PaymentService paymentService;

        /// <summary>
        /// Used once, as the last call of Execute, to report that this stage of app loading has
        /// finished.
        /// </summary>
        [Inject]
        private TrackingService trackingService;

        /// <summary>
        /// The order of the four steps matters. The lists hold bare ids that refer to definitions
        /// added earlier, and Initialize is given RealMoneyPackageList itself. If InitProductLists
        /// ran after the Initialize call, the list would not yet hold any of the 16 real-money ids
        /// from this step at call time. If any call throws, the method ends before TrackAppLoading,
        /// so the completion event is sent only when every earlier call returned.
        /// </summary>
        protected override void Execute()
        {
            // init product definitions
            InitProductDefinitions();

            // init product lists
            InitProductLists();

            // init payment service
            paymentService.Initialize(productService.RealMoneyPackageList);

            // Reached only after the definitions, the lists and the payment initialization have
            // all returned; AppLoadingStep.InitGameProductsComplete marks that point.
            trackingService.TrackAppLoading(AppLoadingStep.InitGameProductsComplete);
        }

        /// <summary>
        /// Adds definitions one at a time, grouped by how each product is paid for. Real-money
        /// packages use Price.RealMoneyPackage. Video and timer products use Price.Video and/or
        /// Price.Time, and hard-currency purchases use a Price.Currency map keyed by
        /// CurrencyType.HC. Each object is built with a target-typed new(), so its type is whatever
        /// AddProductDefinition takes. Booster and bait tiers come last through two helpers, which
        /// keeps all definitions in place before InitProductLists refers to their ids. The first
        /// entry, HCPACKAGE_1, pays out 80 HC.
        /// </summary>
        private void InitProductDefinitions()
        {
            // Real Money
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_1,
                MetaData = new ProductMetaData
                {
                    ShowSuccessPopup = true,
                    ProductIcon = "HC_Package_1",
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.CURRENCY,
                        ItemId = (int)CurrencyType.HC,
                        Amount = 80
                    }
                },
                Price = new ProductPrice
                {
                    RealMoneyPackage = ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_1,
                },
            });
            // Same shape as HCPACKAGE_1. In every real-money entry, Price.RealMoneyPackage is the
            // same constant as the ProductId, so changing one id constant changes both the product
            // key and the package it is priced by. This tier pays out 500 HC.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_2,
                MetaData = new ProductMetaData
                {
                    ShowSuccessPopup = true,
                    ProductIcon = "HC_Package_2",
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.CURRENCY,
                        ItemId = (int)CurrencyType.HC,
                        Amount = 500
                    }
                },
                Price = new ProductPrice
                {
                    RealMoneyPackage = ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_2,
                },
            });
            // Pays out 1200 HC. Across the six base packages the payout rises 80, 500, 1200, 2500,
            // 6500, 14000, and the ProductIcon string follows the tier number from HC_Package_1 to
            // HC_Package_6.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_3,
                MetaData = new ProductMetaData
                {
                    ShowSuccessPopup = true,
                    ProductIcon = "HC_Package_3",
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.CURRENCY,
                        ItemId = (int)CurrencyType.HC,
                        Amount = 1200
                    }
                },
                Price = new ProductPrice
                {
                    RealMoneyPackage = ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_3,
                },
            });
            // Pays out 2500 HC with icon HC_Package_4. ShowSuccessPopup is set on all twelve HC
            // packages but on none of the four limited offers further down.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_4,
                MetaData = new ProductMetaData
                {
                    ShowSuccessPopup = true,
                    ProductIcon = "HC_Package_4",
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.CURRENCY,
                        ItemId = (int)CurrencyType.HC,
                        Amount = 2500
                    }
                },
                Price = new ProductPrice
                {
                    RealMoneyPackage = ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_4,
                },
            });
            // Pays out 6500 HC. Like the other base tiers it sets no Bonus, so Bonus keeps
            // whatever value ProductMetaData starts with.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_5,
                MetaData = new ProductMetaData
                {
                    ShowSuccessPopup = true,
                    ProductIcon = "HC_Package_5",
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.CURRENCY,
                        ItemId = (int)CurrencyType.HC,
                        Amount = 6500
                    }
                },
                Price = new ProductPrice
                {
                    RealMoneyPackage = ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_5,
                },
            });
            // The largest base tier, at 14000 HC; its PT_100 counterpart below pays 28000.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_6,
                MetaData = new ProductMetaData
                {
                    ShowSuccessPopup = true,
                    ProductIcon = "HC_Package_6",
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.CURRENCY,
                        ItemId = (int)CurrencyType.HC,
                        Amount = 14000
                    }
                },
                Price = new ProductPrice
                {
                    RealMoneyPackage = ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_6,
                },
            });
            // First of six PT_100 variants. Each one reuses the icon of its base tier, sets Bonus
            // = 100 and pays exactly double the base amount: 80 becomes 160 here, which fits a 100
            // bonus read as a percentage. It has its own ProductId and its own RealMoneyPackage,
            // so it is a separate store product with its own price, not a modifier applied to
            // HCPACKAGE_1.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_1_PT_100,
                MetaData = new ProductMetaData
                {
                    ShowSuccessPopup = true,
                    ProductIcon = "HC_Package_1",
                    Bonus = 100
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.CURRENCY,
                        ItemId = (int)CurrencyType.HC,
                        Amount = 160
                    }
                },
                Price = new ProductPrice
                {
                    RealMoneyPackage = ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_1_PT_100,
                },
            });
            // Double the 500 HC base tier: 500 × 2 = 1000. The doubled amount is a literal, so
            // changing a base amount leaves its PT_100 twin unchanged; both have to be edited
            // together to keep the ratio.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_2_PT_100,
                MetaData = new ProductMetaData
                {
                    ShowSuccessPopup = true,
                    ProductIcon = "HC_Package_2",
                    Bonus = 100
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.CURRENCY,
                        ItemId = (int)CurrencyType.HC,
                        Amount = 1000
                    }
                },
                Price = new ProductPrice
                {
                    RealMoneyPackage = ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_2_PT_100,
                },
            });
            // 1200 × 2 = 2400 HC, with the icon shared with HC_Package_3.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_3_PT_100,
                MetaData = new ProductMetaData
                {
                    ShowSuccessPopup = true,
                    ProductIcon = "HC_Package_3",
                    Bonus = 100
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.CURRENCY,
                        ItemId = (int)CurrencyType.HC,
                        Amount = 2400
                    }
                },
                Price = new ProductPrice
                {
                    RealMoneyPackage = ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_3_PT_100,
                },
            });
            // 2500 × 2 = 5000 HC, with Bonus 100 like the other PT_100 entries.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_4_PT_100,
                MetaData = new ProductMetaData
                {
                    ShowSuccessPopup = true,
                    ProductIcon = "HC_Package_4",
                    Bonus = 100
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.CURRENCY,
                        ItemId = (int)CurrencyType.HC,
                        Amount = 5000
                    }
                },
                Price = new ProductPrice
                {
                    RealMoneyPackage = ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_4_PT_100,
                },
            });
            // 6500 × 2 = 13000 HC.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_5_PT_100,
                MetaData = new ProductMetaData
                {
                    ShowSuccessPopup = true,
                    ProductIcon = "HC_Package_5",
                    Bonus = 100
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.CURRENCY,
                        ItemId = (int)CurrencyType.HC,
                        Amount = 13000
                    }
                },
                Price = new ProductPrice
                {
                    RealMoneyPackage = ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_5_PT_100,
                },
            });
            // 14000 × 2 = 28000 HC, the largest single HC payout in this step.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_6_PT_100,
                MetaData = new ProductMetaData
                {
                    ShowSuccessPopup = true,
                    ProductIcon = "HC_Package_6",
                    Bonus = 100
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.CURRENCY,
                        ItemId = (int)CurrencyType.HC,
                        Amount = 28000
                    }
                },
                Price = new ProductPrice
                {
                    RealMoneyPackage = ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_6_PT_100,
                },
            });
            // First of four limited offers. Each pays out one GACHA_BOX whose id is a numeric
            // literal rather than a GachaStaticValues constant. Their metadata holds only an icon,
            // with no ShowSuccessPopup. They are still real-money products whose package constant
            // equals their ProductId.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.REAL_MONEY_PACKAGE_LIMITEDOFFER_1,
                MetaData = new ProductMetaData
                {
                    ProductIcon = "EventIcon_StarterPack",
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.GACHA_BOX,
                        ItemId = 9008,
                        Amount = 1
                    }
                },
                Price = new ProductPrice
                {
                    RealMoneyPackage = ProductIds.REAL_MONEY_PACKAGE_LIMITEDOFFER_1,
                },
            });
            // Second limited offer: the same structure as the first, differing only in its icon
            // string and box id.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.REAL_MONEY_PACKAGE_LIMITEDOFFER_2,
                MetaData = new ProductMetaData
                {
                    ProductIcon = "EventIcon_BaitSuperPack",
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.GACHA_BOX,
                        ItemId = 9009,
                        Amount = 1
                    }
                },
                Price = new ProductPrice
                {
                    RealMoneyPackage = ProductIds.REAL_MONEY_PACKAGE_LIMITEDOFFER_2,
                },
            });
            // Third limited offer. The box ids of the four offers are consecutive literals, so a
            // fifth offer needs its box id chosen and written in by hand.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.REAL_MONEY_PACKAGE_LIMITEDOFFER_3,
                MetaData = new ProductMetaData
                {
                    ProductIcon = "EventIcon_EquipmentSuperPack",
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.GACHA_BOX,
                        ItemId = 9010,
                        Amount = 1
                    }
                },
                Price = new ProductPrice
                {
                    RealMoneyPackage = ProductIds.REAL_MONEY_PACKAGE_LIMITEDOFFER_3,
                },
            });
            // Last limited offer and the last real-money definition. The 16 real-money ids
            // registered up to here are exactly the 16 that InitProductLists puts into
            // RealMoneyPackageList.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.REAL_MONEY_PACKAGE_LIMITEDOFFER_4,
                MetaData = new ProductMetaData
                {
                    ProductIcon = "EventIcon_EquipmentCrazyOffer",
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.GACHA_BOX,
                        ItemId = 9011,
                        Amount = 1
                    }
                },
                Price = new ProductPrice
                {
                    RealMoneyPackage = ProductIds.REAL_MONEY_PACKAGE_LIMITEDOFFER_4,
                },
            });

            // Video
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_TIMER_BOX_SMALL,
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.GACHA_BOX,
                        ItemId = 9006,
                        Amount = 1
                    }
                },
                Price = new ProductPrice
                {
                    Time = 4 * 3600,
                    Video = MyUnityAdsService.VIDEO_FREE_BOX,
                },
            });
            // The big timer box sets only Time = 24 * 3600 = 86400. The small box above sets Time
            // = 4 * 3600 = 14400 together with a Video price. The products are written as hours
            // times 3600, which is seconds if Time counts seconds. Only the small box goes into
            // VideoPackageList, and the big box goes into neither list.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_TIMER_BOX_BIG,
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.GACHA_BOX,
                        ItemId = 9007,
                        Amount = 1
                    }
                },
                Price = new ProductPrice
                {
                    Time = 24 * 3600,
                },
            });
            // Video-priced HC grant: the VIDEO_HC video pays out 2 HC. Unlike the timer boxes it
            // sets no Time value, only Video.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKACGE_VIDEO_HC,
                MetaData = new ProductMetaData
                {
                    ShowSuccessPopup = true
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.CURRENCY,
                        ItemId = (int)CurrencyType.HC,
                        Amount = 2
                    }
                },
                Price = new ProductPrice
                {
                    Video = MyUnityAdsService.VIDEO_HC,
                },
            });
            // Video-priced grant of 1 ENERGY. Its item id is CurrencyType.ENERGY, the same
            // currency that LOCAL_PACKAGE_ENERGY_REFILL targets further down.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKACGE_VIDEO_ENERGY,
                MetaData = new ProductMetaData
                {
                    ShowSuccessPopup = true
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.CURRENCY,
                        ItemId = (int)CurrencyType.ENERGY,
                        Amount = 1
                    }
                },
                Price = new ProductPrice
                {
                    Video = MyUnityAdsService.VIDEO_ENERGY,
                },
            });

            // Payout is an empty ProductPayout with no Item, so this definition grants nothing
            // through its own payout. It carries only a price, the VIDEO_DOUBLE_FISH_REWARD video.
            // It also has no MetaData, unlike the bottle entry below.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKACGE_VIDEO_DOUBLE_LEVEL_REWARD,
                Payout = new ProductPayout
                {

                },
                Price = new ProductPrice
                {
                    Video = MyUnityAdsService.VIDEO_DOUBLE_FISH_REWARD
                },
            });

            // Empty payout like the entry above, but this one carries metadata with
            // ShowSuccessPopup set. Its price is the VIDEO_BOTTLE video.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKACGE_VIDEO_BOTTLE,
                MetaData = new ProductMetaData
                {
                    ShowSuccessPopup = true
                },
                Payout = new ProductPayout
                {

                },
                Price = new ProductPrice
                {
                    Video = MyUnityAdsService.VIDEO_BOTTLE,
                },
            });

            // Hard Currency

            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKACGE_HC_RETRY_CATCH,
                Payout = new ProductPayout
                {

                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, BalancingValues.RETRY_CATCH_COST_HC }
                    }
                },
            });
            
            // Zero-cost twin of LOCAL_PACKACGE_HC_RETRY_CATCH above. Both have empty payouts and a
            // Currency map with a single HC entry: the paid one takes
            // BalancingValues.RETRY_CATCH_COST_HC and this one 0. The free case therefore has the
            // same Currency price shape as the paid one, not a Video or RealMoneyPackage price.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKACGE_HC_RETRY_CATCH_FREE,
                Payout = new ProductPayout
                {

                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 0  }
                    }
                },
            });

            // Energy refill for 90 HC. The payout item sets Refill = true and never assigns
            // Amount, so the quantity field keeps ProductItem's default rather than a number given
            // here. How Refill is applied is left to the code that pays out the item.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_ENERGY_REFILL,
                MetaData = new ProductMetaData
                {
                    ShowSuccessPopup = true
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.CURRENCY,
                        ItemId = (int)CurrencyType.ENERGY,
                        Refill = true
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 90 }
                    }
                },
            });

            // First of three soft-currency packs bought with HC. Amounts are written as multiples
            // of 1000: 1 * 1000 = 1000 SC for 110 HC, about 9.1 SC per HC.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_SC_1,
                MetaData = new ProductMetaData
                {
                    ShowSuccessPopup = true,
                    ProductIcon = "SC_Package_1"
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.CURRENCY,
                        ItemId = (int)CurrencyType.SC,
                        Amount = 1 * 1000,
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 110 }
                    }
                },
            });
            // 10 * 1000 = 10000 SC for 900 HC, about 11.1 SC per HC, so the rate per HC rises with
            // pack size.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_SC_2,
                MetaData = new ProductMetaData
                {
                    ShowSuccessPopup = true,
                    ProductIcon = "SC_Package_2"
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.CURRENCY,
                        ItemId = (int)CurrencyType.SC,
                        Amount = 10 * 1000,
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 900 }
                    }
                },
            });
            // 100 * 1000 = 100000 SC for 5900 HC, about 16.9 SC per HC, the best rate of the
            // three.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_SC_3,
                MetaData = new ProductMetaData
                {
                    ShowSuccessPopup = true,
                    ProductIcon = "SC_Package_3"
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.CURRENCY,
                        ItemId = (int)CurrencyType.SC,
                        Amount = 100 * 1000,
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 5900 }
                    }
                },
            });
            // First of six tackle boxes. Each is one GACHA_BOX bought with HC, with its box id
            // taken from a GachaStaticValues constant rather than a literal. Equipment boxes cost
            // 210, 410 and 1490 HC for small, medium and big. None of the six sets MetaData.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_TACKLE_BOX_EQUIPMENT_SMALL,
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.GACHA_BOX,
                        ItemId = GachaStaticValues.LOCAL_GACHA_SMALL_EQUIPMENT,
                        Amount = 1
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 210 }
                    }
                },
            });
            // Medium equipment box for 410 HC.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_TACKLE_BOX_EQUIPMENT_MEDIUM,
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.GACHA_BOX,
                        ItemId = GachaStaticValues.LOCAL_GACHA_MED_EQUIPMENT,
                        Amount = 1
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 410 }
                    }
                },
            });
            // Big equipment box for 1490 HC, the most expensive tackle box.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_TACKLE_BOX_EQUIPMENT_BIG,
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.GACHA_BOX,
                        ItemId = GachaStaticValues.LOCAL_GACHA_BIG_EQUIPMENT,
                        Amount = 1
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 1490 }
                    }
                },
            });
            // Consumables boxes cost 140, 380 and 900 HC for small, medium and big, each cheaper
            // than the equipment box of the same size.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_TACKLE_BOX_CONSUMABLES_SMALL,
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.GACHA_BOX,
                        ItemId = GachaStaticValues.LOCAL_GACHA_SMALL_CONSUMABLES,
                        Amount = 1
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 140 }
                    }
                },
            });
            // Medium consumables box for 380 HC.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_TACKLE_BOX_CONSUMABLES_MEDIUM,
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.GACHA_BOX,
                        ItemId = GachaStaticValues.LOCAL_GACHA_MED_CONSUMABLES,
                        Amount = 1
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 380 }
                    }
                },
            });
            // Big consumables box for 900 HC. The 10000 SC pack above has the same price, but the
            // two are separate products that only share the number.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_TACKLE_BOX_CONSUMABLES_BIG,
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.GACHA_BOX,
                        ItemId = GachaStaticValues.LOCAL_GACHA_BIG_CONSUMABLES,
                        Amount = 1
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 900 }
                    }
                },
            });

            // Booster tiers are added before bait tiers. Neither helper adds its ids to
            // RealMoneyPackageList or VideoPackageList.
            InitBoosterProducts();
            // Last call of InitProductDefinitions, so by the time Execute moves on to
            // InitProductLists every definition from this step has been added, including these
            // bait tiers.
            InitBaitProducts();
        }

        /// <summary>
        /// Builds two four-tier ladders of bait sold for HC, one for BAIT_ID_BOSSFISH and one for
        /// BAIT_ID_COTD. Each ProductId is joined at run time from LOCAL_PACKAGE_BAIT_ID, ".", the
        /// bait id and "." plus the tier number. The bait id is an int that concatenation turns
        /// into its decimal text, so the separators and tier suffix are part of the key. Each
        /// payout is EQUIPMENT with the bait id as ItemId, and Discount is a literal that nothing
        /// here computes from the prices. Boss tier 1 gives 10 bait for 200 HC, which is 20 HC
        /// each.
        /// </summary>
        private void InitBaitProducts()
        {
            // BossBait
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_BAIT_ID + "."+BalancingValues.BAIT_ID_BOSSFISH+".1",
                MetaData = new ProductMetaData
                {
                    Discount = 0
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.EQUIPMENT,
                        ItemId = BalancingValues.BAIT_ID_BOSSFISH,
                        Amount = 10
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 200 }
                    }
                },
            });
            // Tier 2 gives 20 bait for 350 HC. At the tier-1 rate of 20 HC each, 20 bait would
            // cost 400, so the saving is 50 / 400 = 12.5%, and Discount holds 12.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_BAIT_ID + "." + BalancingValues.BAIT_ID_BOSSFISH + ".2",
                MetaData = new ProductMetaData
                {
                    Discount = 12
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.EQUIPMENT,
                        ItemId = BalancingValues.BAIT_ID_BOSSFISH,
                        Amount = 20
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 350 }
                    }
                },
            });
            // Tier 3 gives 50 bait for 750 HC, against 50 × 20 = 1000 at the tier-1 rate: a 25%
            // saving, matching Discount = 25.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_BAIT_ID + "." + BalancingValues.BAIT_ID_BOSSFISH + ".3",
                MetaData = new ProductMetaData
                {
                    Discount = 25
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.EQUIPMENT,
                        ItemId = BalancingValues.BAIT_ID_BOSSFISH,
                        Amount = 50
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 750 }
                    }
                },
            });
            // Tier 4 gives 100 bait for 1000 HC, against 2000 at the tier-1 rate: a 50% saving,
            // matching Discount = 50.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_BAIT_ID + "." + BalancingValues.BAIT_ID_BOSSFISH + ".4",
                MetaData = new ProductMetaData
                {
                    Discount = 50
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.EQUIPMENT,
                        ItemId = BalancingValues.BAIT_ID_BOSSFISH,
                        Amount = 100
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 1000 }
                    }
                },
            });

            // COTD Bait
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_BAIT_ID + "." + BalancingValues.BAIT_ID_COTD + ".1",
                MetaData = new ProductMetaData
                {
                    Discount = 0
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.EQUIPMENT,
                        ItemId = BalancingValues.BAIT_ID_COTD,
                        Amount = 1
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 19 }
                    }
                },
            });
            // Tier 2 of the COTD ladder gives 3 bait for 39 HC, Discount 30; tier 1 above sells 1
            // for 19 HC with Discount 0. As with the boss tiers, each Discount is written by hand,
            // so a price change leaves it as it stands.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_BAIT_ID + "." + BalancingValues.BAIT_ID_COTD + ".2",
                MetaData = new ProductMetaData
                {
                    Discount = 30
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.EQUIPMENT,
                        ItemId = BalancingValues.BAIT_ID_COTD,
                        Amount = 3
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 39 }
                    }
                },
            });
            // Tier 3 gives 9 COTD bait for 99 HC, Discount 40.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_BAIT_ID + "." + BalancingValues.BAIT_ID_COTD + ".3",
                MetaData = new ProductMetaData
                {
                    Discount = 40
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.EQUIPMENT,
                        ItemId = BalancingValues.BAIT_ID_COTD,
                        Amount = 9
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 99 }
                    }
                },
            });
            // Tier 4, the largest COTD pack, gives 18 bait for 179 HC, Discount 45. A fifth tier
            // would need a ".5" suffix in the id string plus its own price and Discount.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_BAIT_ID + "." + BalancingValues.BAIT_ID_COTD + ".4",
                MetaData = new ProductMetaData
                {
                    Discount = 45
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.EQUIPMENT,
                        ItemId = BalancingValues.BAIT_ID_COTD,
                        Amount = 18
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 179 }
                    }
                },
            });
        }

        /// <summary>
        /// Builds four-tier ladders for four boosters bought with HC: dynamite, sonar, super pull
        /// and slow motion. Each ProductId is the booster constant plus a ".1" to ".4" suffix, and
        /// the payout is ItemType BOOSTER with an INTERN_BOOSTER_TYPES value. For every booster the
        /// tiers hold 1, 3, 9 and 18 units. Discount is a literal in each block. Dynamite tier 1
        /// sells 1 for 19 HC with Discount 0.
        /// </summary>
        private void InitBoosterProducts()
        {
            // Dynamit
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_BOOSTER_DYNAMITE+".1",
                MetaData = new ProductMetaData
                {
                    Discount = 0
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.BOOSTER,
                        ItemId = INTERN_BOOSTER_TYPES.DYNAMITE,
                        Amount = 1
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 19 }
                    }
                },
            });
            // Tier 2 sells 3 dynamite for 39 HC, against 3 × 19 = 57 at the single price, with
            // Discount 30.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_BOOSTER_DYNAMITE + ".2",
                MetaData = new ProductMetaData
                {
                    Discount = 30
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.BOOSTER,
                        ItemId = INTERN_BOOSTER_TYPES.DYNAMITE,
                        Amount = 3
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 39 }
                    }
                },
            });
            // Tier 3 sells 9 for 99 HC. Nine singles would cost 171, so the pack saves 72 HC,
            // about 42%, and Discount is 42.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_BOOSTER_DYNAMITE + ".3",
                MetaData = new ProductMetaData
                {
                    Discount = 42
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.BOOSTER,
                        ItemId = INTERN_BOOSTER_TYPES.DYNAMITE,
                        Amount = 9
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 99 }
                    }
                },
            });
            // Tier 4 sells 18 for 179 HC, against 342 at the single price: a saving of 163 HC,
            // about 47.7%, with Discount 48.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_BOOSTER_DYNAMITE + ".4",
                MetaData = new ProductMetaData
                {
                    Discount = 48
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.BOOSTER,
                        ItemId = INTERN_BOOSTER_TYPES.DYNAMITE,
                        Amount = 18
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 179 }
                    }
                },
            });

            // Sonar
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_BOOSTER_SONAR + ".1",
                MetaData = new ProductMetaData
                {
                    Discount = 0
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.BOOSTER,
                        ItemId = INTERN_BOOSTER_TYPES.SONAR,
                        Amount = 1
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 9 }
                    }
                },
            });
            // Sonar is the cheapest booster, with tier 1 above selling 1 for 9 HC. Tier 2 sells 3
            // for 19 HC, against 27 bought singly, about 29.6% less, with Discount 30.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_BOOSTER_SONAR + ".2",
                MetaData = new ProductMetaData
                {
                    Discount = 30
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.BOOSTER,
                        ItemId = INTERN_BOOSTER_TYPES.SONAR,
                        Amount = 3
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 19 }
                    }
                },
            });
            // 9 sonar for 49 HC, against 81 bought singly, about 39.5% less, with Discount 40.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_BOOSTER_SONAR + ".3",
                MetaData = new ProductMetaData
                {
                    Discount = 40
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.BOOSTER,
                        ItemId = INTERN_BOOSTER_TYPES.SONAR,
                        Amount = 9
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 49 }
                    }
                },
            });
            // 18 sonar for 89 HC, against 162 bought singly, about 45.1% less, with Discount 45.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_BOOSTER_SONAR + ".4",
                MetaData = new ProductMetaData
                {
                    Discount = 45
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.BOOSTER,
                        ItemId = INTERN_BOOSTER_TYPES.SONAR,
                        Amount = 18
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 89 }
                    }
                },
            });

            // Superpull
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_BOOSTER_SUPERPULL + ".1",
                MetaData = new ProductMetaData
                {
                    Discount = 0
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.BOOSTER,
                        ItemId = INTERN_BOOSTER_TYPES.SUPER_PULL,
                        Amount = 1
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 19 }
                    }
                },
            });
            // Super pull repeats the dynamite prices and discounts exactly: 1 for 19 HC above, and
            // 3 for 39 HC here with Discount 30.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_BOOSTER_SUPERPULL + ".2",
                MetaData = new ProductMetaData
                {
                    Discount = 30
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.BOOSTER,
                        ItemId = INTERN_BOOSTER_TYPES.SUPER_PULL,
                        Amount = 3
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 39 }
                    }
                },
            });
            // 9 super pull for 99 HC, Discount 42, as for dynamite.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_BOOSTER_SUPERPULL + ".3",
                MetaData = new ProductMetaData
                {
                    Discount = 42
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.BOOSTER,
                        ItemId = INTERN_BOOSTER_TYPES.SUPER_PULL,
                        Amount = 9
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 99 }
                    }
                },
            });
            // 18 super pull for 179 HC, Discount 48.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_BOOSTER_SUPERPULL + ".4",
                MetaData = new ProductMetaData
                {
                    Discount = 48
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.BOOSTER,
                        ItemId = INTERN_BOOSTER_TYPES.SUPER_PULL,
                        Amount = 18
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 179 }
                    }
                },
            });

            // Slow mo
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_BOOSTER_SLOWMO + ".1",
                MetaData = new ProductMetaData
                {
                    Discount = 0
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.BOOSTER,
                        ItemId = INTERN_BOOSTER_TYPES.SLOW_MO,
                        Amount = 1
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 19 }
                    }
                },
            });
            // Slow motion also copies the dynamite price and discount ladder; tier 2 is 3 for 39
            // HC with Discount 30. Each booster block holds its own literals, so a price change
            // shared by several boosters has to be made in every block.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_BOOSTER_SLOWMO + ".2",
                MetaData = new ProductMetaData
                {
                    Discount = 30
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.BOOSTER,
                        ItemId = INTERN_BOOSTER_TYPES.SLOW_MO,
                        Amount = 3
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 39 }
                    }
                },
            });
            // 9 slow motion for 99 HC, Discount 42.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_BOOSTER_SLOWMO + ".3",
                MetaData = new ProductMetaData
                {
                    Discount = 42
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.BOOSTER,
                        ItemId = INTERN_BOOSTER_TYPES.SLOW_MO,
                        Amount = 9
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 99 }
                    }
                },
            });
            // Final booster tier and the last definition of the step: 18 slow motion for 179 HC,
            // Discount 48.
            productService.AddProductDefinition(new()
            {
                ProductId = ProductIds.LOCAL_PACKAGE_BOOSTER_SLOWMO + ".4",
                MetaData = new ProductMetaData
                {
                    Discount = 48
                },
                Payout = new ProductPayout
                {
                    Item = new ProductItem
                    {
                        ItemType = ItemTypeEnum.BOOSTER,
                        ItemId = INTERN_BOOSTER_TYPES.SLOW_MO,
                        Amount = 18
                    }
                },
                Price = new ProductPrice
                {
                    Currency = new()
                    {
                        { CurrencyType.HC, 179 }
                    }
                },
            });
        }

        /// <summary>
        /// Writes ids, not definitions, into two lists on ProductService. Every id added here was
        /// registered by InitProductDefinitions, which Execute runs first. Nothing here clears the
        /// lists before adding to them.
        /// </summary>
        private void InitProductLists()
        {
            // Real-money order is the six base HC packages, then the six PT_100 variants, then the
            // four limited offers, 16 ids in all. This is the list Execute passes next to
            // PaymentService.Initialize.
            productService.RealMoneyPackageList.Add(ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_1);
            productService.RealMoneyPackageList.Add(ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_2);
            productService.RealMoneyPackageList.Add(ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_3);
            productService.RealMoneyPackageList.Add(ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_4);
            productService.RealMoneyPackageList.Add(ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_5);
            productService.RealMoneyPackageList.Add(ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_6);
            // PT_100 variants follow the base tiers in the same 1 to 6 order.
            productService.RealMoneyPackageList.Add(ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_1_PT_100);
            productService.RealMoneyPackageList.Add(ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_2_PT_100);
            productService.RealMoneyPackageList.Add(ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_3_PT_100);
            productService.RealMoneyPackageList.Add(ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_4_PT_100);
            productService.RealMoneyPackageList.Add(ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_5_PT_100);
            productService.RealMoneyPackageList.Add(ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_6_PT_100);
            // Limited offers close the real-money list. A new real-money definition needs an Add
            // here as well, or PaymentService.Initialize receives the list without it.
            productService.RealMoneyPackageList.Add(ProductIds.REAL_MONEY_PACKAGE_LIMITEDOFFER_1);
            productService.RealMoneyPackageList.Add(ProductIds.REAL_MONEY_PACKAGE_LIMITEDOFFER_2);
            productService.RealMoneyPackageList.Add(ProductIds.REAL_MONEY_PACKAGE_LIMITEDOFFER_3);
            productService.RealMoneyPackageList.Add(ProductIds.REAL_MONEY_PACKAGE_LIMITEDOFFER_4);

            // VideoPackageList gets the four LOCAL_PACKACGE_VIDEO ids in the order they were
            // defined, then the small timer box. The small timer box is the one Time-priced
            // product that also has a Video price.
            productService.VideoPackageList.Add(ProductIds.LOCAL_PACKACGE_VIDEO_HC);
            productService.VideoPackageList.Add(ProductIds.LOCAL_PACKACGE_VIDEO_ENERGY);
            productService.VideoPackageList.Add(ProductIds.LOCAL_PACKACGE_VIDEO_DOUBLE_LEVEL_REWARD);
            productService.VideoPackageList.Add(ProductIds.LOCAL_PACKACGE_VIDEO_BOTTLE);
            // The big timer box, priced by Time alone, is not added to this list.
            productService.VideoPackageList.Add(ProductIds.LOCAL_PACKAGE_TIMER_BOX_SMALL);
        }
    }
}
