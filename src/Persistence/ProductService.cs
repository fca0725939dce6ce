/*
 * Defines shop products and grants their rewards. A ProductItem describes one reward (item type,
 * id, amount, refill flag) and converts to and from ProductItemPO for saving. A ProductDefinition
 * combines a payout item, a price (store package id, video placement, currency cost, timer length)
 * and display metadata. ProductService stores definitions by ProductId and subscribes in
 * Initialize to payment receipts and rewarded-ad results. Both paths end in GrantPayout, which
 * hands the item to the service that owns its type, plays a sound, may open a popup, tracks the
 * purchase and fires ProductGrantedSignal. IsProductAvailable checks each price condition against
 * the payment, ad and timer services.
 */
using System;
using System.Collections.Generic;
using Briletec.Persistence;
using UnityEngine;
using Zenject;

namespace Briletec.Persistence
{

/// <summary>
/// Saved form of a ProductItem. Type holds the ItemTypeEnum value as an int, so saved data depends
/// on the enum's numeric values and reading it back needs the same numbering.
/// </summary>
[Serializable]
public class ProductItemPO
{
    public int Id;
    public int Type;
    public int Amount;
    public bool Refill;
}

} //namespace Briletec.Persistence

namespace Briletec
{
    
/// <summary>
/// One reward. ItemId is read differently per ItemType: as a CurrencyType, a BoosterType or an
/// EnvironmentCategoryEnum for those types, and as a plain id for fish, equipment and gacha boxes.
/// </summary>
public class ProductItem
{
    public ItemTypeEnum ItemType;
    public int ItemId;
    public int Amount;
    public bool Refill;
    
    /// <summary>
    /// Leaves Amount at 0 and Refill false. Because FillFromPO returns the instance, a saved item
    /// can be restored in one expression as new ProductItem().FillFromPO(po).
    /// </summary>
    public ProductItem()
    {
        
    }
    
    /// <summary>
    /// Single-unit shorthand: Amount is set to 1 and Refill to false.
    /// </summary>
    public ProductItem(ItemTypeEnum itemType, int itemId)
    {
        this.ItemType = itemType;
        this.ItemId = itemId;
        this.Amount = 1;
        this.Refill = false;
    }
    
    /// <summary>
    /// When refill is true, a CURRENCY grant calls FillCurrency and Amount is not used.
    /// </summary>
    public ProductItem(ItemTypeEnum itemType, int itemId, int amount, bool refill = false)
    {
        this.ItemType = itemType;
        this.ItemId = itemId;
        this.Amount = amount;
        this.Refill = refill;
    }
    
    /// <summary>
    /// Copies the four fields into a new PO and casts the enum to int.
    /// </summary>
    public ProductItemPO GetPO()
    {
        var po = new ProductItemPO
        {
            Type = (int)ItemType, 
            Id = ItemId, 
            Amount = Amount,
            Refill = Refill
            
        };
        return po;
    }

    /// <summary>
    /// Overwrites every field from the PO and returns this so calls can be chained. A Type with no
    /// matching enum member still casts, and GrantProductItem then matches none of its cases.
    /// </summary>
    public ProductItem FillFromPO(ProductItemPO po)
    {
        this.ItemType = (ItemTypeEnum)po.Type;
        this.ItemId = po.Id;
        this.Amount = po.Amount;
        this.Refill = po.Refill;
        return this;
    }
}

/// <summary>
/// Holds one reward. When Item is null, GrantPayout grants nothing but still tracks the purchase
/// and fires a successful ProductGrantedSignal.
/// </summary>
public class ProductPayout
{
    public ProductItem Item;
}

/// <summary>
/// Each field is a separate condition. A null or empty RealMoneyPackage means the product is not
/// sold in the store. A non-null Video needs a rewarded video for that placement. A Time above 0
/// blocks the product while a timer keyed by its ProductId exists. Currency is checked by
/// CanAfford.
/// </summary>
public class ProductPrice
{
    public string RealMoneyPackage;
    public string Video;
    /// <summary>
    /// Maps each currency to its cost. It starts empty, so a price with no entries passes the check
    /// in CurrencyService.CanAfford in whatever way that service treats an empty dictionary.
    /// </summary>
    public Dictionary<CurrencyType, int> Currency = new Dictionary<CurrencyType, int>();
    public int Time;
}

public class ProductDefinition
{
    /// <summary>
    /// Key in ProductService's dictionary. The same id is used to look up receipts, to name the
    /// purchase in tracking and to find the product's timer.
    /// </summary>
    public string ProductId;
    public ProductPayout Payout;
    public ProductPrice Price;
    public ProductMetaData MetaData;
}

/// <summary>
/// Optional. GrantPayout checks MetaData for null before it reads ShowSuccessPopup.
/// </summary>
public class ProductMetaData
{
    public int Discount;
    public int Bonus;
    public string ProductIcon;
    public bool ShowSuccessPopup;
}

/// <summary>
/// Product id strings, each built by adding a suffix to a prefix field declared above it. As static
/// readonly fields they are set in declaration order when the type initializes, so each prefix
/// field has to stay above the fields that use it.
/// </summary>
public class ProductIds
{
    public static readonly string
        REAL_MONEY_PACKAGE_ID = "com.velvaza.briletec";

    /// <summary>
    /// Receipts are matched to definitions by receipt.productID, so a store definition's ProductId
    /// must equal its store id exactly, including these suffixes.
    /// </summary>
    public static readonly string REAL_MONEY_PACKAGE_HCPACKAGE_1 = REAL_MONEY_PACKAGE_ID + ".hcpackage.1";
    public static readonly string REAL_MONEY_PACKAGE_HCPACKAGE_2 = REAL_MONEY_PACKAGE_ID + ".hcpackage.2";
    public static readonly string REAL_MONEY_PACKAGE_HCPACKAGE_3 = REAL_MONEY_PACKAGE_ID + ".hcpackage.3";
    public static readonly string REAL_MONEY_PACKAGE_HCPACKAGE_4 = REAL_MONEY_PACKAGE_ID + ".hcpackage.4";
    public static readonly string REAL_MONEY_PACKAGE_HCPACKAGE_5 = REAL_MONEY_PACKAGE_ID + ".hcpackage.5";
    public static readonly string REAL_MONEY_PACKAGE_HCPACKAGE_6 = REAL_MONEY_PACKAGE_ID + ".hcpackage.6";
    
    public static readonly string REAL_MONEY_PACKAGE_HCPACKAGE_1_PT_100 = REAL_MONEY_PACKAGE_ID + ".hcpackage.1.p100";
    public static readonly string REAL_MONEY_PACKAGE_HCPACKAGE_2_PT_100 = REAL_MONEY_PACKAGE_ID + ".hcpackage.2.p100";
    public static readonly string REAL_MONEY_PACKAGE_HCPACKAGE_3_PT_100 = REAL_MONEY_PACKAGE_ID + ".hcpackage.3.p100";
    public static readonly string REAL_MONEY_PACKAGE_HCPACKAGE_4_PT_100 = REAL_MONEY_PACKAGE_ID + ".hcpackage.4.p100";
    public static readonly string REAL_MONEY_PACKAGE_HCPACKAGE_5_PT_100 = REAL_MONEY_PACKAGE_ID + ".hcpackage.5.p100";
    public static readonly string REAL_MONEY_PACKAGE_HCPACKAGE_6_PT_100 = REAL_MONEY_PACKAGE_ID + ".hcpackage.6.p100";
    
    public static readonly string REAL_MONEY_PACKAGE_LIMITEDOFFER_1 = REAL_MONEY_PACKAGE_ID + ".limitedoffer.1";
    public static readonly string REAL_MONEY_PACKAGE_LIMITEDOFFER_2 = REAL_MONEY_PACKAGE_ID + ".limitedoffer.2";
    public static readonly string REAL_MONEY_PACKAGE_LIMITEDOFFER_3 = REAL_MONEY_PACKAGE_ID + ".limitedoffer.3";
    public static readonly string REAL_MONEY_PACKAGE_LIMITEDOFFER_4 = REAL_MONEY_PACKAGE_ID + ".limitedoffer.4";

    public static readonly string
        LOCAL_PACKACGE_VIDEO_ID = "video.package";

    public static readonly string LOCAL_PACKACGE_VIDEO_HC = LOCAL_PACKACGE_VIDEO_ID + ".hc";
    public static readonly string LOCAL_PACKACGE_VIDEO_ENERGY = LOCAL_PACKACGE_VIDEO_ID + ".energy";
    public static readonly string LOCAL_PACKACGE_VIDEO_DOUBLE_LEVEL_REWARD = LOCAL_PACKACGE_VIDEO_ID + ".doublelevelreward";
    public static readonly string LOCAL_PACKACGE_VIDEO_BOTTLE = LOCAL_PACKACGE_VIDEO_ID + ".bottle";

    public static readonly string
        LOCAL_PACKACGE_HC_RETRY_CATCH = "local.package.hc.retrycatch";

    public static readonly string LOCAL_PACKACGE_HC_RETRY_CATCH_FREE = "local.package.hc.retrycatch.free";

    public static readonly string
        LOCAL_PACKAGE_ENERGY_REFILL = "local.package.energyrefill";

    public static readonly string
        LOCAL_PACKAGE_SC_ID = "local.package.scpackage";

    public static readonly string LOCAL_PACKAGE_SC_1 = LOCAL_PACKAGE_SC_ID + ".1";
    public static readonly string LOCAL_PACKAGE_SC_2 = LOCAL_PACKAGE_SC_ID + ".2";
    public static readonly string LOCAL_PACKAGE_SC_3 = LOCAL_PACKAGE_SC_ID + ".3";
    
    public static readonly string
        LOCAL_PACKAGE_TIMER_ID = "local.package.timer";

    public static readonly string LOCAL_PACKAGE_TIMER_BOX_SMALL = LOCAL_PACKAGE_TIMER_ID + ".small";
    public static readonly string LOCAL_PACKAGE_TIMER_BOX_BIG = LOCAL_PACKAGE_TIMER_ID + ".big";

    public static readonly string
        LOCAL_PACKAGE_TACKLE_BOX_ID = "local.package.tacklebox";

    public static readonly string LOCAL_PACKAGE_TACKLE_BOX_EQUIPMENT_SMALL = LOCAL_PACKAGE_TACKLE_BOX_ID + ".equipment.small";
    public static readonly string LOCAL_PACKAGE_TACKLE_BOX_EQUIPMENT_MEDIUM = LOCAL_PACKAGE_TACKLE_BOX_ID + ".equipment.medium";
    public static readonly string LOCAL_PACKAGE_TACKLE_BOX_EQUIPMENT_BIG = LOCAL_PACKAGE_TACKLE_BOX_ID + ".equipment.big";
    
    public static readonly string LOCAL_PACKAGE_TACKLE_BOX_CONSUMABLES_SMALL = LOCAL_PACKAGE_TACKLE_BOX_ID + ".consumables.small";
    public static readonly string LOCAL_PACKAGE_TACKLE_BOX_CONSUMABLES_MEDIUM = LOCAL_PACKAGE_TACKLE_BOX_ID + ".consumables.medium";
    public static readonly string LOCAL_PACKAGE_TACKLE_BOX_CONSUMABLES_BIG = LOCAL_PACKAGE_TACKLE_BOX_ID + ".consumables.big";
    
    
    public static readonly string
        LOCAL_PACKAGE_BOOSTER_ID = "local.package.booster";

    public static readonly string LOCAL_PACKAGE_BOOSTER_DYNAMITE = LOCAL_PACKAGE_BOOSTER_ID + ".dynamite";
    public static readonly string LOCAL_PACKAGE_BOOSTER_SONAR = LOCAL_PACKAGE_BOOSTER_ID + ".sonar";
    public static readonly string LOCAL_PACKAGE_BOOSTER_SUPERPULL = LOCAL_PACKAGE_BOOSTER_ID + ".superpull";
    public static readonly string LOCAL_PACKAGE_BOOSTER_SLOWMO = LOCAL_PACKAGE_BOOSTER_ID + ".slowmo";

    public static readonly string
        LOCAL_PACKAGE_BAIT_ID = "local.bait";
}

/// <summary>
/// Central point where products are granted. Definitions come in through AddProductDefinition, and
/// rewards are applied through the item services injected below.
/// </summary>
public class ProductService : IInitializable
{
    [Inject] private PaymentService paymentService;
    [Inject] private IAdService adService;
    [Inject] private TimerService timerService;
    [Inject] private CurrencyService currencyService;
    [Inject] private EquipmentService equipmentService;
    [Inject] private FishService fishService;
    [Inject] private BoosterService boosterService;
    [Inject] private OpenGachaBoxSignal openGachaBoxSignal;
    [Inject] private OpenPopupSignal openPopupSignal;
    [Inject] private ProductGrantedSignal productGrantedSignal;
    [Inject] private SoundService soundService;
    [Inject] private TrackingService trackingService;

    /// <summary>
    /// Keyed by ProductDefinition.ProductId. The definitions held here are the ones that receipts,
    /// ad results and availability checks can find.
    /// </summary>
    private readonly Dictionary<string, ProductDefinition> productDefinitions = new Dictionary<string, ProductDefinition>();
    public readonly List<string> RealMoneyPackageList = new List<string>();
    /// <summary>
    /// Product ids tried in order by GetProductDefinitionByVideo. A video product needs both an
    /// entry here and a definition in productDefinitions.
    /// </summary>
    public readonly List<string> VideoPackageList = new List<string>();

    /// <summary>
    /// Runs as Zenject's IInitializable hook after injection. Receipts or ad results that arrive
    /// before these handlers are attached reach no grant code here.
    /// </summary>
    public void Initialize()
    {
        paymentService.OnReceiveValidReceipts += OnReceiveValidReceipts;
        adService.OnAdResult += OnAdResult;
    }
    
    /// <summary>
    /// Adding a ProductId again replaces the earlier definition, so the last one added wins.
    /// </summary>
    public void AddProductDefinition(ProductDefinition productDefinition)
    {
        this.productDefinitions[productDefinition.ProductId] = productDefinition;
    }
    
    /// <summary>
    /// Returns null when no definition has this id.
    /// </summary>
    public ProductDefinition GetProductDefinitionById(string productId)
    {
        ProductDefinition definition;
        this.productDefinitions.TryGetValue(productId, out definition);
        return definition;
    }
    
    /// <summary>
    /// Searches only VideoPackageList, in list order, and returns the first definition whose
    /// Price.Video equals the placement name. It returns null when nothing matches.
    /// </summary>
    public ProductDefinition GetProductDefinitionByVideo(string videoName)
    {
        for (int index = 0; index < this.VideoPackageList.Count; index++)
        {
            string productId = this.VideoPackageList[index];
            ProductDefinition definition = this.GetProductDefinitionById(productId);
            if (definition.Price.Video == videoName)
            {
                return definition;
            }
        }
        return null;
    }
    
    /// <summary>
    /// For each receipt, the definition with the same id is granted, and then the store product is
    /// confirmed. Because of this order, a purchase is marked complete only after its payout has
    /// been applied.
    /// </summary>
    public void OnReceiveValidReceipts(List<UnityEngine.Purchasing.Security.IPurchaseReceipt> receipts)
    {
        for (var i = 0; i < receipts.Count; i++)
        {
            var receipt = receipts[i];
            UnityEngine.Purchasing.Product product = paymentService.GetProductById(receipt.productID);
            ProductDefinition productDefinition = GetProductDefinitionById(receipt.productID);
            GrantPayout(productDefinition);
            paymentService.ConfirmPendingPurchase(product);
        }
    }

    /// <summary>
    /// Finds the product by ad placement. An unknown placement sends a failed grant signal with no
    /// definition and shows the ad error popup. Success grants the payout. Failed sends a failed
    /// grant signal with the definition and shows the same popup. Any other result value grants
    /// nothing and sends no signal.
    /// </summary>
    private void OnAdResult(AdResult result, string placementId)
    {
        ProductDefinition productDefinition = GetProductDefinitionByVideo(placementId);
        if (productDefinition == null)
        {
            this.productGrantedSignal.Fire(new ProductGrantedSignal.Parameter(null, false));
            this.openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.AlertPopup,
                new AlertPopupProperties(L10N.GetTextId("Common_Error"), L10N.GetTextId("Error_AdFailedToLoad"), null, null)));
            return;
        }
        
        switch (result)
        {
            case AdResult.Success:
                GrantPayout(productDefinition);
                break;
            case AdResult.Failed:
                this.productGrantedSignal.Fire(new ProductGrantedSignal.Parameter(productDefinition, false));
                this.openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.AlertPopup,
                    new AlertPopupProperties(L10N.GetTextId("Common_Error"), L10N.GetTextId("Error_AdFailedToLoad"), null, null)));
                break;
        }
    }

    /// <summary>
    /// Passes false to GrantProductItem so its popup for a single item stays closed. Instead, the
    /// popup for the whole definition opens when the metadata asks for it. Tracking and the success
    /// signal run even when there is no payout item.
    /// </summary>
    public void GrantPayout(ProductDefinition productDefinition)
    {
        if (productDefinition.Payout.Item != null)
        {
            this.GrantProductItem(productDefinition.Payout.Item, false);

            if (productDefinition.MetaData != null && productDefinition.MetaData.ShowSuccessPopup)
            {
                this.openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.PaymentSuccessPopup,
                    new PaymentSuccessPopupProperties(productDefinition)));
            }
        }
        
        this.trackingService.TrackBuyProduct(productDefinition.ProductId);
        this.productGrantedSignal.Fire(new ProductGrantedSignal.Parameter(productDefinition, true));
    }

    /// <summary>
    /// Maps a ProductItem to the object held by the service that owns its type, and reads ItemId as
    /// that service's key. GACHA_BOX and any other type return null.
    /// </summary>
    public IItem GetItemByProductItem(ProductItem productItem)
    {
        switch (productItem.ItemType)
        {
            case ItemTypeEnum.CURRENCY:
                return this.currencyService.GetCurrency((CurrencyType) productItem.ItemId);
            case ItemTypeEnum.BOOSTER:
                return this.boosterService.GetBooster((BoosterType) productItem.ItemId);
            case ItemTypeEnum.FISH:
                return this.fishService.GetFish(productItem.ItemId);
            case ItemTypeEnum.EQUIPMENT:
                return this.equipmentService.GetEquipment(productItem.ItemId);
            case ItemTypeEnum.EQUIPMENT_SET:
                return this.equipmentService.GetEquipmentSetForEnvironment((EnvironmentCategoryEnum) productItem.ItemId);
        }

        return null;
    }
    
    /// <summary>
    /// Each branch first changes the owning service's state and then plays a sound. For fish and
    /// equipment, the sound is chosen by the item's rarity, which is read after the grant. A type
    /// that no case handles grants nothing, but the popup still opens if showSuccessPopup is true.
    /// </summary>
    public void GrantProductItem(ProductItem productItem, bool showSuccessPopup)
    {
        switch (productItem.ItemType)
        {
            case ItemTypeEnum.CURRENCY:
                var currencyType = (CurrencyType) productItem.ItemId;
                // A refill tops the currency up through FillCurrency, and Amount is not used.
                // Otherwise Amount is added.
                if (productItem.Refill)
                {
                    this.currencyService.FillCurrency(currencyType);
                }
                else
                {
                    this.currencyService.AddCurrency(currencyType, productItem.Amount);
                }
                
                // Soft and hard currency each have their own sound. Every other currency plays the
                // common rarity sound.
                switch (currencyType)
                {
                    case CurrencyType.SC:
                        this.soundService.PlaySfx(SoundId.GP_SoftCurrency);
                        break;
                    case CurrencyType.HC:
                        this.soundService.PlaySfx(SoundId.GP_HardCurrency);
                        break;
                    default:
                        this.soundService.PlaySfx(SoundId.GP_RarityLong_COMMON);
                        break;
                }
                break;
            case ItemTypeEnum.BOOSTER:
                this.boosterService.AddBooster((BoosterType) productItem.ItemId, productItem.Amount);
                this.soundService.PlaySfx(SoundId.GP_RarityLong_COMMON);
                break;
            case ItemTypeEnum.FISH:
                this.fishService.CollectCard(productItem.ItemId, productItem.Amount);
                this.soundService.PlaySfx(SoundId.GetRarityLongSfx(this.fishService.GetFish(productItem.ItemId).Rarity));
                break;
            case ItemTypeEnum.EQUIPMENT:
                this.GrantEquipmentItem(productItem);
                this.soundService.PlaySfx(SoundId.GetRarityLongSfx(this.equipmentService.GetEquipment(productItem.ItemId).Rarity));
                break;
            case ItemTypeEnum.EQUIPMENT_SET:
                this.equipmentService.UnlockEquipmentSet((EnvironmentCategoryEnum) productItem.ItemId);
                this.soundService.PlaySfx(SoundId.GP_RarityLong_EPIC);
                break;
            
            // A gacha box grants nothing itself. It fires OpenGachaBoxSignal with the box id and
            // always turns off the success popup, even if the caller asked for it.
            case ItemTypeEnum.GACHA_BOX:
                showSuccessPopup = false;
                this.openGachaBoxSignal.Fire(new OpenGachaBoxSignal.Parameter(productItem.ItemId));
                break;
        }

        if (showSuccessPopup)
        {
            this.openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.PaymentSuccessPopup,
                new PaymentSuccessPopupProperties(productItem)));
        }
        
        
    }

    /// <summary>
    /// Upgradeable equipment goes through card collection. Other equipment changes its owned amount
    /// directly. In both cases Amount is passed unchanged.
    /// </summary>
    private void GrantEquipmentItem(ProductItem productItem)
    {
        EquipmentVO equipment = this.equipmentService.GetEquipment(productItem.ItemId);

        if (equipment.Definition.IsUpgradeable)
        {
            this.equipmentService.CollectCard(productItem.ItemId, productItem.Amount);
        }
        else
        {
            this.equipmentService.ChangeEquipmentAmount(productItem.ItemId, productItem.Amount);
        }
    }
    
    /// <summary>
    /// Convenience overload. An unknown id gives a null definition, and the other overload returns
    /// false for it.
    /// </summary>
    public bool IsProductAvailable(string productId)
    {
        return this.IsProductAvailable(this.GetProductDefinitionById(productId));
    }
    
    /// <summary>
    /// Returns false at the first condition that fails. For example, with Price.Time = 3600 and a
    /// running timer named after ProductId, the product is unavailable until that timer is gone. A
    /// null definition is also unavailable.
    /// </summary>
    public bool IsProductAvailable(ProductDefinition productDefinition)
    {
        if (productDefinition == null)
        {
            return false;
        }

        if (!string.IsNullOrEmpty(productDefinition.Price.RealMoneyPackage) && this.paymentService.GetProductById(productDefinition.Price.RealMoneyPackage) == null)
        {
            return false;
        }
        
        // Video is checked only for null here, unlike RealMoneyPackage above, so an empty
        // placement string still goes through the ad check.
        if (productDefinition.Price.Video != null && !this.adService.IsRewardedVideoAvalible(productDefinition.Price.Video))
        {
            return false;
        }
        
        if (productDefinition.Price.Time > 0 && this.timerService.HasTimer(productDefinition.ProductId))
        {
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// Checks only the currency cost. Store, video and timer conditions are handled by
    /// IsProductAvailable.
    /// </summary>
    public bool CanAfford(ProductPrice price)
    {
        return this.currencyService.CanAfford(price.Currency);
    }
}

} //namespace Briletec
